namespace TelnoVik.Talk.Federations.Calendar
{
    /// <summary>
    /// An attendee who is a user of a linked organisation, known by the federation's key.
    /// </summary>
    public class FederationAttendee : UserAttendee
    {
        public string FederationKey { get; set; }
    }
}
