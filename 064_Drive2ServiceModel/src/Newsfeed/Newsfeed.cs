/*
 * Names a feed and its DocumentPathMask. The constructor throws ArgumentNullException for a null
 * or empty name and for a null mask.
 */
using System;

namespace Drive2.ServiceModel.Newsfeed
{
    public class Newsfeed
    {
        public Newsfeed(string name, DocumentPathMask mask)
        {
            if(string.IsNullOrEmpty(name))
                throw new ArgumentNullException(nameof(name));
            if(mask == null)
                throw new ArgumentNullException(nameof(mask));
            Name = name;
            Mask = mask;
        }

        public string Name { get; }

        public DocumentPathMask Mask { get; }
    }
}
