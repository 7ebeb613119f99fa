/*
 * Declares GoModelRoom, a void call, and a settable field_no.
 */
namespace MyRoom
{
	public interface IGoModelRoomManager
	{
		void GoModelRoom();
		int field_no { get; set; }
	}
}
