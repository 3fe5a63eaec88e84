/*
 * Room kinds, None = 0, Room = 1, Placement = 2.
 */
namespace Portal.DataModel.Fias.Entitites
{
	public enum RoomType
	{
		None = 0,
		Room = 1,
		Placement = 2,
	}
}
