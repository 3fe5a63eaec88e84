/*
 * A claim's name paired with a human-readable description.
 */
namespace Portal.ApiKeys
{
    public class ClaimDto
    {
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
