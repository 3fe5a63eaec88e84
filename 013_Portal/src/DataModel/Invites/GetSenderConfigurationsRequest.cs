/*
 * GetSenderConfigurationsRequest pages through sender configurations: skip 0 and take 100 by
 * default, with IgnoreDeletedConfigurations set to true.
 */
namespace Portal.DataModel.Invites
{
	public class GetSenderConfigurationsRequest
	{
		public int Skip { get; set; } = 0;
		public int Take { get; set; } = 100;
		public bool IgnoreDeletedConfigurations { get; set; } = true;
	}
}
