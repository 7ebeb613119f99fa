public partial class SecondJobChangeMenuManager
{
	// The second job's screens, laid out like the third job's (UI/0990_MainUI/03_ThirdJob).
	const string PREFAB_NAME_MENU = "UI/0990_MainUI/02_SecondJob/0000_MainMenu";
	const string PREFAB_NAME_UNLOCK = "UI/0990_MainUI/02_SecondJob/0003_UnlockMenu";
	const string PREFAB_NAME_LIST = "UI/0990_MainUI/02_SecondJob/0004_SkillListMenu";
	const string PREFAB_OKWINDOW = ConnectDialog.DIALOG_PREFAB;
}
