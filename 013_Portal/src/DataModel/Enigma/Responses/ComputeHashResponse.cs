/*
 * Returns a computed hash as a string.
 */
namespace Portal.DataModel.Enigma.Responses
{
    public class ComputeHashResponse
    {
        public string Hash { get; set; }
    }
}
