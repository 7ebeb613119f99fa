/// <summary>
/// String ids of the room delivery window, cast to StringTable.TableData; they sit above the
/// numbered groups of StringTable (MENU ... MLD_UIITEM), so a language file gives their texts by
/// number.
/// </summary>
public enum StringTablePack
{
	ui_56_deliver_description = 500000,
	ui_39,
	ui_34_confirm_deliver,
	ui_41_deliver,
	ui_cancel,
	ui_deliver_failed,
	ui_deliver_succeeded,
}
