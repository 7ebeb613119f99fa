/*
 * Remark with a write-only chat type and command index; Remark itself takes no arguments.
 */
namespace WvWMenu
{
	public interface ISimpleCommandManager
	{
		void Remark();
		int chat_type { set; }
		int command_index { set; }
	}
}
