/*
 * Contract for turning typed values into body streams and back, plus the Content-Type to declare.
 */
using System;
using System.IO;

namespace Kontur.Api.Client.Vostok.Extensions
{
    public interface IContentSerializer
    {
        string ContentType { get; }

        void Serialize(Stream stream, Type valueType, object value);

        object Deserialize(Stream stream, Type valueType);
    }
}
