/*
 * Path source; Unknown is zero, so an unset value reads as Unknown.
 */
namespace Drive2.ServiceModel
{
	public enum PathOrigin
	{
		Unknown,
		Drive2,
		Drive1
	}
}
