/*
 * Shows a result window after all dungeon rewards are accepted at once. Create loads the prefab
 * and passes the caller's text, success flag, pet flag and callback to Init. Awake sets the title,
 * button and default body text and registers focus targets. Init fills the body from the flags.
 * Pressing OK reports OK on success or BUTTON1 on failure to the callback, and the back key
 * reports OK; both then destroy the window.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 1591

/// <summary>
/// ダンジョン報酬一括受け取り結果ウインドウ.
/// </summary>
public class ChallengeDungeonRewardAllAcceptWindow : UiPanelControl
{
    /// <summary>	タイトル >本文	</summary>
    [SerializeField]	private UILabel	m_TitleLabel;
    /// <summary>	文章				>本文	</summary>
    [SerializeField]	private UILabel	m_TextLabel;
    /// <summary>	リストアイテム		>本文	</summary>
    [SerializeField]	private UILabel	m_AcceptTextLabel;
    /// <summary> OKボタンの文章 		>本文	</summary>
    [SerializeField]	private UILabel	m_OKButtonLabel;
    /// <summary>
    /// Set by Init from the success flag; it decides which result the OK button reports.
    /// </summary>
    bool    m_IsSuccess = false;

    /// <summary>
    /// Caller's callback, assigned only in Init, so the window must be built through Create before
    /// OK or back is pressed.
    /// </summary>
    private System.Action<GameConstants.WindowResult> m_Result;

    /// <summary>
    /// 初期化処理.
    /// </summary>
    public static ChallengeDungeonRewardAllAcceptWindow Create( System.Action<GameConstants.WindowResult> in_result, string text, bool success, bool pet_get)
	{
		ChallengeDungeonRewardAllAcceptWindow win =  CommonApiBase.CreateUi( UiPath.COMMON + "UserReward", "ChallengeDungeonRewardAllAcceptWindow").GetComponent<ChallengeDungeonRewardAllAcceptWindow>();
		win.Init(in_result,  text,  success, pet_get);
        return win;
    }

    void Init(System.Action<GameConstants.WindowResult> in_result, string text, bool success, bool pet_get)
    {
        //メンバー変数へ引数を格納.
        m_Result = in_result;
        m_IsSuccess = success;
    
        m_AcceptTextLabel.text = text;

        if (m_IsSuccess)
        {
            m_TextLabel.text = StringTable.GetStringTable(StringTable.TableData.MainBattleChallengeDungeonUserCompleteContent1002);
            // The pet line is added under the success text only on success; on failure the pet
            // flag has no effect.
            if(pet_get == true)
            {
                m_TextLabel.text = m_TextLabel.text + "\n" + StringTable.GetStringTable(StringTable.TableData.MainBattleChallengeDungeonUserCompleteContent1001);
            }
        }
        else
        {
            m_TextLabel.text = StringTable.GetStringTable(StringTable.TableData.MainBattleChallengeDungeonUserCompleteContent1003);
        }
    }

    protected override void Awake()
	{
        base.Awake();

        m_TitleLabel.text 		= StringTable.GetStringTable(StringTable.TableData.DungeonOldFormatBonusTitle);

		// Default body text, which Init replaces.
		m_TextLabel.text 		= StringTable.GetStringTable(StringTable.TableData.MainBattleChallengeDungeonUserCompleteContent1002);
		m_OKButtonLabel.text 	= StringTable.GetStringTable(StringTable.TableData.WindowOk);

		this.SetFocus();
	}

    /// <summary>
    ///	子オブジェクトをクリックした時の挙動.
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        string componentName = component.name;

		if (componentName == "Button_OK")
		    {
		        if (m_IsSuccess)
		        {
		            // The callback runs before Destroy, while the window still exists.
		            m_Result(GameConstants.WindowResult.OK);
		        }
		        else
		        {
		            m_Result(GameConstants.WindowResult.BUTTON1);
		        }
		        GameObject myObj = gameObject;
		        Destroy(myObj);
		    }
    }

	public override void OnBackKey()
	{
		// The back key does nothing while an overlay panel exists, so this window stays open under
		// it.
		if (OverlayUiPanelControl.isExist) {
			return;
		}
		// Reports OK whatever the success flag, unlike the OK button.
		m_Result (GameConstants.WindowResult.OK);
		GameObject myObj = gameObject;
		Destroy(myObj);
	}

	private void SetFocus()
	{
		UIFocusableComponent.CreateAndSetFocus (this.GetFocusObjList ().ToArray (), UIFocusableComponent.OperationMode.MANUAL, gameObject);
	}
	
	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> ret = new List<GameObject> ();

		// タップ出来る場所
		ret.Add (transform.Find ("Collider_Background").gameObject);			// タイトル横の背景部分
		// The button object is the label's grandparent, so changing the prefab hierarchy changes
		// which object gets focus.
		ret.Add (m_OKButtonLabel.transform.parent.parent.gameObject);	// ボタン
		
		return ret;
	}
}
