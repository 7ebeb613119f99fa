/*
 * Rescue remark with a write-only field number; Remark itself takes no arguments.
 */
namespace WvWMenu
{
	public interface IRescueCommandManager
	{
		void Remark();
		int field_no { set; }
	}
}
