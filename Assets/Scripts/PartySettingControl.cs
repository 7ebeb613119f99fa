/*
 * Shows and toggles two party settings. On Start, member visibility is read from PartyManager, and
 * updateLabelText redraws three labels from the two flags after each change. Toggling member
 * visibility writes the new value back to PartyManager. Toggling experience sharing changes only
 * this component's field. The No button closes the window.
 */
using UnityEngine;

public class PartySettingControl : UiPanelControl
{
    //経験値共有.
    public bool expShare = false;

	//パーティメンバー表示.
	public bool memberVisible = true;

	/// <summary>
	/// Start
	/// </summary>
	void Start()
	{
		//パーティーデータ取得.
		var partyMane = CommonUtilBase.FindUnityComponent<PartyManager>();

		//メンバー表示設定取得.
		memberVisible = partyMane.memberInfoUiShowable;

		//ui更新.
		updateLabelText ();
	}

	//ui更新処理.
	private void updateLabelText(){

		//経験値共有テキスト変更
		var expShareText = gameObject.transform.Find("ExpShare");
		// The children ExpShare, MemberVisible and ExpShareState must each contain a UILabel; all
		// three labels are rewritten on every call.
		var expShareLabel = expShareText.GetComponentInChildren<UILabel>();

		//パーティーメンバー表示.
		var memberVisibleText = gameObject.transform.Find("MemberVisible");
		var memberVisibleLabel = memberVisibleText.GetComponentInChildren<UILabel>();

		//ラベル更新.
		//パーティーメンバー表示.
		if (memberVisible)
		{
			// The memberVisible flag picks between the shown and hidden text.
			memberVisibleLabel.text = string.Format("{0}", "表示");
		}
		else
		{
			memberVisibleLabel.text = string.Format("{0}", "非表示");
		}

		//経験値共有.
		if (expShare)
		{
			expShareLabel.text = string.Format("{0}", "経験値共有");
		}
		else
		{
			expShareLabel.text = string.Format("{0}", "経験値個人");
		}

		//経験値共有状態.
		var expStateText = gameObject.transform.Find("ExpShareState");
		var expStateLabel = expStateText.GetComponentInChildren<UILabel>();

		// ExpShareState mirrors the same expShare flag as ON or OFF, so it always agrees with the
		// ExpShare label set above.
		if (expShare)
		{
			expStateLabel.text = "ON";
		}
		else
		{
			expStateLabel.text = "OFF";
		}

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

        // NO:閉じる
        if ( compName == "NoBtn" )
        {

            // Only this window is destroyed; any member visibility change made so far has already
            // been written to PartyManager.
            DestroyImmediate( gameObject, true );
        }
        // チェンジ:左右のChange
        //メンバー表示権限.
        else if ( compName == "ChgMemberBtn" )
        {
			//表示変更.
			memberVisible = !memberVisible;

			// パーティーメンバー表示.
			CommonUtilBase.FindUnityComponent<PartyManager>().memberInfoUiShowable =  memberVisible;

			//ui更新.
			updateLabelText ();
        }

        // チェンジ:左右のChange
        //経験値フラグ
        else if ( compName == "ChgExpBtn" )
        {
            //経験値フラグ変更.
            expShare = !expShare;

			//ui更新.
			updateLabelText ();

        }
    }
}
