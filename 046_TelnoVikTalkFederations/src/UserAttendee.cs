/*
 * Plain settable data holder for an attendee's key plus optional name, department, post, phone and
 * mailbox values.
 */
namespace TelnoVik.Talk.Federations
{
    public class UserAttendee
    {
        /// <summary>
        /// Key is the only property declared non-nullable.
        /// </summary>
        public string Key { get; set; }
        public string? Firstname { get; set; }
        public string? Surname { get; set; }
        public string? Patronymic { get; set; }
        public string? Department { get; set; }
        public string? Post { get; set; }
        public string? MobilePhone { get; set; }
        public string? Mailbox { get; set; }
    }
}
