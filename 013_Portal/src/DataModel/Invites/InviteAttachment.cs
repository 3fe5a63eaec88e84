/*
 * InviteAttachment is a named file with its content type and raw bytes, sent along with an invite.
 */
namespace Portal.DataModel.Invites
{
    public class InviteAttachment
    {
        public string Name { get; set; }
        public string ContentType { get; set; }
        public byte[] Content { get; set; }
    }
}
