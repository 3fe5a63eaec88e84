/*
 * Uploads a source in parts of a set size while keeping a bounded number of part writes in flight.
 * Run reads a part into a pooled buffer and peeks one byte ahead to learn whether that part is the
 * last. It queues the part's write and carries the peeked byte into the next part. Before queuing,
 * it awaits one queued write when the queue is full or any write has finished, and it returns on
 * the first failure. AwaitLastPart then drains the queue and picks the result.
 */
using System;
using System.Threading.Tasks;
using Drive2.Client.Core;
using Drive2.ServiceModel;
using System.Collections.Generic;

namespace Drive2.Client
{
	internal class ParallelWriter
	{
		private readonly ClientBufferPool buffersPool;
		private readonly int parallelismLevel;
		private readonly int partSize;
		private readonly TimeSpan timeout;

		public ParallelWriter(
			ClientBufferPool buffersPool,
			int parallelismLevel,
			int partSize,
			TimeSpan timeout)
		{
			this.buffersPool = buffersPool;
			this.parallelismLevel = parallelismLevel;
			this.partSize = partSize;
			this.timeout = timeout;
		}

		public delegate Task<int> Reader(byte[] buffer, int length, int offset);

		public delegate Task<T> Writer<T>(
			TimeSpan timeout,
			byte[] buffer,
			int read,
			long written,
			bool isLastPart);
		
		public async Task<Drive2Result<Document>> Run(
			Reader reader,
			Writer<Drive2Result<Document>> writer)
		{
			var pos = 0L;
			var tasksQueue = new TasksQueue<Drive2Result<Document>>(parallelismLevel);
			var buffer = buffersPool.Rent(partSize, out var block);
			var read = await ReaderWriterExntesions.ReadAndDisposeOnFail(reader, block, buffer, block.Length, 0).ConfigureAwait(false);
			
			// An empty source disposes the rented buffer and returns a 400 EmptyContent error
			// instead of uploading.
			if (read == 0)
			{
				buffer.Dispose();
				return new Drive2Result<Document>(
					new DriveError("Can't upload content with zero body size", ErrorStatus.EmptyContent, 400));
			}

			var next = new byte[1];
			
			while (true)
			{
				// A peek that reads anything other than one byte marks the current part as the
				// last; a byte that is read belongs to the next part.
				var isLastPart = await reader(next, 1, 0).ConfigureAwait(false) != 1;
				
				if (tasksQueue.IsFull || tasksQueue.ContainsTask(task => task.IsCompleted))
				{
					var response = await tasksQueue.AwaitOne().ConfigureAwait(false);
					if (!response.IsSuccessful)
						return response;
				}

				var timeoutCopy = this.timeout;
				var task = ReaderWriterExntesions.WriteAndDispose(writer, timeoutCopy, block, buffer, read, pos, isLastPart);
				tasksQueue.Add(task);
				
				pos += read;
				
				if (isLastPart)
					break;

				buffer = buffersPool.Rent(partSize, out block);
				// Slot 0 takes the peeked byte, so the read begins at offset 1 and one is added to
				// its count; for example, a 3-byte read yields a 4-byte part.
				read = await ReaderWriterExntesions.ReadAndDisposeOnFail(reader, block, buffer, block.Length, 1).ConfigureAwait(false) + 1;
				block[0] = next[0];
			}
			
			return await AwaitLastPart(tasksQueue).ConfigureAwait(false);
		}

		private static async Task<Drive2Result<Document>> AwaitLastPart(TasksQueue<Drive2Result<Document>> tasksQueue)
		{
			var responses = new List<Drive2Result<Document>>();
			
			while (tasksQueue.ContainsAny())
			{
				var resultWithTimeout = await tasksQueue.AwaitOne().ConfigureAwait(false);
				responses.Add(resultWithTimeout);
			}

			// The write that returned a document becomes the result. Otherwise the first error is
			// rebuilt with its code and headers, or an unknown error is returned if there is none.
			var finalResponse = responses.Find(result => result.IsSuccessful && result.OkResult != null);
			
			if (finalResponse == null)
			{
				var errorResponse = responses.Find(result => result.IsError);
				if (errorResponse != null)
					return new Drive2Result<Document>(errorResponse.ResponseCode, errorResponse.ErrorResult, errorResponse.Headers);

				return new Drive2Result<Document>(new DriveError("Unknown error while awaiting last part",
					ErrorStatus.Unknown, 0));
			}

			return finalResponse;
		}
	}
}
