/*
 * Holds the settings a parts uploader reads: how many parts may be in flight, how large each part
 * is, and which buffer pool supplies the part buffers. Instances come only from the static
 * factories. They use a 4 MiB part size when none is given and a parallelism of 1 for the
 * sequential variants.
 */
using System;
using Drive2.Client.Core;

namespace Drive2.Client
{
    public class PartsUploadStrategy
    {
        /// <summary>
        /// 4 * 1024 * 1024 = 4,194,304 bytes. It is used by the factories that take no part size.
        /// </summary>
        private const int DefaultPartSize = 4 * 1024 * 1024;

        public static PartsUploadStrategy Parallel(int parallelismLevel, ClientBufferPool bufferPool)
        {
            return new PartsUploadStrategy(parallelismLevel, DefaultPartSize, bufferPool);
        }

        public static PartsUploadStrategy Parallel(int parallelismLevel, int partSize, ClientBufferPool bufferPool)
        {
            return new PartsUploadStrategy(parallelismLevel, partSize, bufferPool);
        }

        public static PartsUploadStrategy Sequential(int partSize)
        {
            return new PartsUploadStrategy(1, partSize, new ClientBufferPool(partSize, 1));
        }

        internal static PartsUploadStrategy Sequential(ClientBufferPool buffersPool)
        {
            return new PartsUploadStrategy(1, DefaultPartSize, buffersPool);
        }

        public static PartsUploadStrategy Sequential(int partSize, ClientBufferPool bufferPool)
        {
            return new PartsUploadStrategy(1, partSize, bufferPool);
        }

        public int ParallelismLevel { get; }
        internal ClientBufferPool BuffersPool { get; }
        internal int PartSize { get; }

        private PartsUploadStrategy(int parallelismLevel, int partSize, ClientBufferPool buffersPool)
        {
            // Only negative values throw. Zero is accepted, and partSize is stored without any
            // check.
            if (parallelismLevel < 0)
                throw new ArgumentException("Parallelism level should be greater than 0", nameof(parallelismLevel));
            
            ParallelismLevel = parallelismLevel;
            BuffersPool = buffersPool ?? throw new ArgumentNullException(nameof(buffersPool));
            PartSize = partSize;
        }
    }
}
