/*
 * Bill states, InProcess = 0 through ConditionallyPaid = 3.
 */
namespace Portal.DataModel.Heracles.Entities
{
	public enum BillState
	{
		InProcess = 0,
		Unpaid = 1,
		Paid = 2,
		ConditionallyPaid = 3
	}
}
