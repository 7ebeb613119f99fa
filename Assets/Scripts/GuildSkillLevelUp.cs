/*
 * Shows one guild skill's name, icon, point cost and description in a panel and lets the player
 * learn it. Create instantiates the prefab and fills it through InfoUpdate. Clicks go from
 * OnChildClick into OnClickTask, which checks the menu's guild points, asks for consent in a
 * yes/no dialog and then runs LearnTask against the server. Results go back to the caller through
 * the stored callback: Back for the back button or back key, and Update once the learn attempt has
 * finished.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class GuildSkillLevelUp : UiPanelControl
{
	[SerializeField] private UILabel TitleLabel;
	[SerializeField] private UILabel BackButtonLabel;
	[SerializeField] private UILabel LearnButtonLabel;
	[SerializeField] private UILabel SkillNameLabel;
	[SerializeField] private UILabel SkillEffectLabel;
	[SerializeField] private UISprite SkillTexture;
	[SerializeField] private UILabel SkillDetailLabel;
	[SerializeField] private GameObject DetailWindow;
	
	private GuildSkillMenu menu;
	private GuildSkillElement element;
	private Action<GuildManager.Result> result;
	
	///<summary>
	///シリアライズ化してない変数の初期化はここで
	///</summary>
	public static GuildSkillLevelUp Create(Action<GuildManager.Result> res, GuildSkillMenu in_menu, GuildSkillElement ele)
	{
		GuildSkillLevelUp ret = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "ComboInfo/GuildSkillLevelUp").GetComponent<GuildSkillLevelUp>();
		// InfoUpdate must run before any click or back key, since result, menu and element are set
		// only there.
		ret.InfoUpdate(res, in_menu, ele);
		return ret;
	}
	
	protected override void Awake()
	{
		base.Awake();
		TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.GuildSkillLevelUpTitle); 
		BackButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CommonBackButton); 
		LearnButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.GuildSkillLearnButton); 
		
		SetFocus();
	}
	
	public void InfoUpdate(Action<GuildManager.Result> res, GuildSkillMenu in_menu, GuildSkillElement ele)
	{
		result = res;
		menu = in_menu;
		element = ele;
		
		SkillNameLabel.text = element.skill_name;
		AtlasResources.inst.SetSkillSpriteAtlas(SkillTexture, element.icon_path);
		SkillDetailLabel.text = StringTable.GetStringTable(StringTable.TableData.SkillCostPoint) + StringTable.GetStringTable(StringTable.TableData.SkillNarrowSpace) + element.cost_point + StringTable.GetStringTable(StringTable.TableData.SkillPoint) + " " + element.skill_description;
		// Rendered height of the detail text, compared with the window's height less a 10-unit
		// margin; with a window scale of 200, a text height of 195 enables the collider and 180
		// disables it.
		float y_val = SkillDetailLabel.relativeSize.y * SkillDetailLabel.transform.localScale.y;
		if (y_val > DetailWindow.transform.localScale.y - 10)
		{
			DetailWindow.GetComponent<Collider>().enabled = true;
		}
		else
		{
			DetailWindow.GetComponent<Collider>().enabled = false;
		}
		
	}
	
	private IEnumerator LearnTask()
	{
		string title = null;
		string message = null;
		ServerApiResult s_result = ServerApiResult.Loading;
		CommonUtilBase.CreateConnectDialog ();
		// s_result starts as Loading and is overwritten only by this callback, so any value other
		// than Success, including one still Loading, shows the error message below.
		yield return CommonApi.LerningGuildSkillStart(res => s_result = res, element.skill_no);
		yield return new WaitForSeconds(0.55f);
		CommonUtilBase.DeleteConnectDialog();
		
		title = StringTable.GetStringTable(StringTable.TableData.GuildSkillLearnTitle);
		if(s_result == ServerApiResult.Success)
		{
			message = StringTable.GetStringTable(StringTable.TableData.GuildSkillLearned);
			
		}
		else
		{
			message = StringTable.GetStringTable(StringTable.TableData.GuildSkillLearnError);
		}
		
		// The panel stays hidden under the OK window, whose callback reports Update on success and
		// on failure alike before destroying the panel.
		CommonUtilBase.SetActiveRecursively(gameObject, false);
		OkWindowExec.Create(res => { result(GuildManager.Result.Update); DestroyImmediate(gameObject); }, title, message);
	}
	
	public override void OnChildClick(GameObject component)
	{
		StartCoroutine(OnClickTask(component));
	}
	
	private IEnumerator OnClickTask(GameObject component)
	{
		string obj_name = component.name;
		
		//戻るボタンを押した
		if (obj_name == transform.Find("Canvas/Frame/BackButton").name)
		{
			result(GuildManager.Result.Back);
			DestroyImmediate(gameObject);
			yield break;
		}
		
		//覚えるボタンを押した
		if (obj_name == transform.Find("Canvas/Frame/LearnButton").name)
		{
			//ポイント足りない
			if(menu.GetGuildPoint() < element.cost_point)
			{
				var message = StringTable.GetStringTable(StringTable.TableData.GuildSkillLearnErrorGuildPoint);
				OkWindowExec.Create(res => { result(GuildManager.Result.Back); }, StringTable.GetStringTable(StringTable.TableData.GuildSkillLearnTitle), message);
				yield break;
			}
			
			// Hidden while the dialog is up; "yes" reactivates the root with its children off so
			// the coroutine can run, and "no" restores the whole panel.
			CommonUtilBase.SetActiveRecursively(gameObject, false);
			YesNoExec.Create((bool res) =>
			{
				if(res)
			    {
					CommonUtilBase.SetActiveRecursively(gameObject, true);
					CommonUtilBase.SetChildActiveRecursively(gameObject, false);
					StartCoroutine(LearnTask());
				}
				else
				{
					CommonUtilBase.SetActiveRecursively(gameObject, true);
				}
			}, StringTable.GetStringTable(StringTable.TableData.GuildSkillConsent), String.Format(StringTable.GetStringTable(StringTable.TableData.GuildSkillExplanation), element.skill_name) + "\n" + StringTable.GetStringTable(StringTable.TableData.GuildSkillUseGuildPoint));
		}
	}
	
	public override void OnBackKey()
	{
		// Same outcome as the back button.
		result(GuildManager.Result.Back);
		DestroyImmediate(gameObject);
	}
	
	private void SetFocus()
	{
		UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.ComboWindow, gameObject);
	}
	
	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> focusObjList = new List<GameObject>();
		// Focus order is close, learn, back; the two button objects are taken as the parents of
		// their labels.
		focusObjList.Add(transform.Find("Canvas/Frame/CloseButton").gameObject);
		focusObjList.Add(LearnButtonLabel.transform.parent.gameObject);
		focusObjList.Add(BackButtonLabel.transform.parent.gameObject);
		
		return focusObjList;
	}
}
