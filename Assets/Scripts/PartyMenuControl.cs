/*
 * Opens a party menu together with a party member popup, and closes both on exit; a separate
 * button opens the party chat window.
 */
using UnityEngine;

public class PartyMenuControl : UiPanelControl
{
    /** マウスオーバー/アウトの数値変更用のターゲットPC */
    public GameObject targetPc = null;
	private GameObject memberMenu;

    /// <summary>
    /// Start
    /// </summary>
    void Start()
    {
		// Kept so that ExitBtn can destroy this popup along with the menu.
		memberMenu = CommonApiBase.CreateUi( "PartyMemberMenu" );
    }

    /// <summary>
    /// ChildClick
    /// </summary>
    public override void OnChildClick( GameObject component )
    {

        string compName = component.name;

        if ( compName == null )
        {
            return;
        }

        // メニューを閉じる
        if (compName == "ExitBtn")
        {
            DestroyImmediate(gameObject, true);
            DestroyImmediate(memberMenu, true);
        }
        else if (compName == "PartyChatBrn")
        {
            // チャット開始.
            CommonApiBase.CreateUi("ChatPartyWindow");

        }
    }
}
