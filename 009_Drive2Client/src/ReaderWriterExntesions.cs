/*
 * Wraps the reader and writer delegates of ParallelWriter so that a pooled buffer's handle is
 * released on the right path.
 */
using System;
using System.Threading.Tasks;
using Drive2.Client.Core;
using Drive2.ServiceModel;

namespace Drive2.Client
{
    internal static class ReaderWriterExntesions
    {
        /// <summary>
        /// The handle is disposed only if the read throws, and the exception is then rethrown.
        /// After a successful read the handle stays open so the write step can still use the
        /// buffer.
        /// </summary>
        public static async Task<int> ReadAndDisposeOnFail(this ParallelWriter.Reader reader, byte[] buffer, IDisposable bufferHandle, int length, int offset)
        {
            try
            {
                return await reader(buffer, length, offset).ConfigureAwait(false);
            }
            catch (Exception)
            {
                bufferHandle.Dispose();
                throw;
            }
        }

        /// <summary>
        /// The finally block disposes the handle whether the write returns or throws, so each
        /// buffer is released after exactly one write attempt.
        /// </summary>
        public static async Task<Drive2Result<Document>> WriteAndDispose(
            this ParallelWriter.Writer<Drive2Result<Document>> writer, TimeSpan timeout, byte[] buffer,
            IDisposable bufferHandle, int read, long bytesWritten, bool isLastPart)
        {
            try
            {
                return await writer(timeout, buffer, read, bytesWritten, isLastPart).ConfigureAwait(false);
            }
            finally
            {
                bufferHandle.Dispose();
            }
        }
    }
}
