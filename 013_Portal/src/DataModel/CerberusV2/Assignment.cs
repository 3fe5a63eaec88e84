/*
 * Holds the name of one role assigned to a principal.
 */
namespace Portal.DataModel.CerberusV2
{
    public class Assignment
    {
        public string Role { get; set; }
    }
}
