/*
 * One stored item with path, size, content type, creation time and string metadata, typed to suit
 * the metadata extension methods.
 */
using System;
using System.Collections.Generic;

namespace Backyard.Barrel.Integration
{
    public class BarrelStorageItem
    {
        public string Path { get; set; }
        public long Size { get; set; }
        public string ContentType { get; set; }
        public DateTime CreatedDate { get; set; }
        public IDictionary<string, string> Metadata { get; set; }
    }
}
