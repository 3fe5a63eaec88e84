/*
 * Carries a content stream with its file name, length, type and attachment flag; disposing it
 * disposes the stream, if there is one.
 */
using System;
using System.IO;

namespace Normativ.PublicApi.Client.Core
{
    public class StreamContent : IDisposable
    {
        public string FileName { get; set; }
        public long ContentLength { get; set; }
        public string ContentType { get; set; }
        public bool IsAttachment { get; set; }
        public Stream Content { get; set; }

        public void Dispose() => Content?.Dispose();
    }
}
