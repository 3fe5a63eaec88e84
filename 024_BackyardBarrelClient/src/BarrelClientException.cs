/*
 * Exception thrown for failed service calls. It carries the path involved, the HTTP status when
 * known and, for structured service errors, the parsed error, whose message becomes the exception
 * message.
 */
using System;
using System.Net;
using Backyard.Barrel.Integration;

namespace Backyard.Barrel.Client
{
	public class BarrelClientException : Exception
	{
		internal BarrelClientException(string message, string filePath, HttpStatusCode? statusCode = null) : base(message)
		{
			FilePath = filePath;
			StatusCode = statusCode;
		}
		
		internal BarrelClientException(BarrelError error, string filePath, HttpStatusCode? statusCode = null) : base(error.Message)
		{
			Error = error;
			FilePath = filePath;
			StatusCode = statusCode;
		}

		public string FilePath { get; }
		
		public HttpStatusCode? StatusCode { get; }
		
		public BarrelError Error { get; }

	}
}
