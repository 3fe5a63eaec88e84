/*
 * Maps a user Uri to a usable Uri paired with its PathOrigin, or throws.
 */
using System;
using Drive2.ServiceModel;

namespace Drive2.Client
{
    public interface IUrlProcessor
    {
        (Uri url, PathOrigin origin) GetUrlAndOriginOrThrow(Uri uri);
    }
}
