/*
 * Serializes to and from streams or strings under a content type, and wraps input as named
 * variables.
 */
using System.IO;

namespace Portal.Common
{
	public interface ISerializer
	{
		string ContentType { get; }

		void Serialize<T>(T item, Stream outputStream);
		string Serialize<T>(T item);

		T Deserialize<T>(Stream inputStream);
		T Deserialize<T>(string inputString);

		ISerializedVariables CreateVariables(Stream inputStream);
		ISerializedVariables CreateVariables(string inputString);
	}
}
