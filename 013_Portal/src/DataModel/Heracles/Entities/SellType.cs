/*
 * Sale kinds, Unknown = 0 through Prolongation = 4.
 */
namespace Portal.DataModel.Heracles.Entities
{
	public enum SellType
	{
		Unknown = 0,
		Sale = 1,
		Rebuy = 2,
		Change = 3,
		Prolongation = 4
	}
}
