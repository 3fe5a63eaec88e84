/*
 * Event base that adds a privilege type and the affected Object.
 */
namespace Portal.DataModel.CerberusV2
{
	public class PrivilegeEvent : CerberusEvent
	{

		public PrivilegeType PrivilegeType { get; set; }

		public Object Object { get; set; }
	}
}
