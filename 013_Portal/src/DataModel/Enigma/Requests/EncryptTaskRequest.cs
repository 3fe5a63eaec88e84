/*
 * Pairs a CryptTask with the zip flag and the zip entry name.
 */
namespace Portal.DataModel.Enigma.Requests
{
    public class EncryptTaskRequest
    {
        public bool Zip { get; set; }
        public string ZipEntryName { get; set; }
        public CryptTask Task { get; set; }
    }
}
