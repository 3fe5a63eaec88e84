/*
 * Two index scopes, Local and Global, with the values zero and one.
 */
namespace Drive2.ServiceModel
{
	public enum IndexType
	{
		Local,
		Global
	}
}
