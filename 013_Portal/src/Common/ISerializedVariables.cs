/*
 * Reads typed values from serialized input, whole or by variable name.
 */
namespace Portal.Common
{
	public interface ISerializedVariables
	{
		T DeserializeAll<T>();
		T Deserialize<T>(string variableName);
		T DeserializeOrDie<T>(string variableName);
	}
}
