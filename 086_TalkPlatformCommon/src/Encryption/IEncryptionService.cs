/*
 * Turns a reference-type object into a protected string and restores it from that string.
 */
namespace Talk.Platform.Common.Encryption;

public interface IEncryptionService
{
	string ProtectValue<T>(T obj)
		where T : class;

	T UnprotectValue<T>(string protectedData)
		where T : class;
}
