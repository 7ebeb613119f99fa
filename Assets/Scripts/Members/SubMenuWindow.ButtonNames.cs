public partial class SubMenuWindow
{
	// Names of the five buttons that open a screen.
	const string V_Button1 = "V_Button1";
	const string V_Button2 = "V_Button2";
	const string V_Button3 = "V_Button3";
	const string V_Button4 = "V_Button4";
	const string V_Button5 = "V_Button5";
}
