/*
 * Shows one guild skill's details in a panel opened from the guild skill menu and runs the learn,
 * level-up and use actions from its two buttons. The guild skill menu calls Create, then
 * InfoUpdate, which fills the labels and decides which buttons are visible and clickable from the
 * skill, the guild's points, rank and logged-in members, and whether the current player is the
 * leader. A cooldown passed to InfoUpdate or SetCoolEndTime is counted down in FixedUpdate, which
 * redraws the remaining minutes and re-enables the use button when it ends. Clicks go through
 * OnClickTask to coroutines that hide this panel and the menu, call the server, and show a result
 * window whose callback refreshes the menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//ギルドスキル詳細クラス
public class GuildSkillDetail : UiPanelControl {
	[SerializeField]
	private UILabel TitleLabel;
	[SerializeField]
	private UILabel UseButtonLabel;
	[SerializeField]
	private UILabel LearnButtonLabel;
	[SerializeField]
	private UILabel SkillNameLabel;
	[SerializeField]
	private UILabel SkillEffectLabel;
	[SerializeField]
	private UISprite SkillTexture;
	[SerializeField]
	private UILabel SkillDetailLabel;
	[SerializeField]
	private GameObject DetailWindow;
	[SerializeField]
	private GameObject UseButtonObj;
	[SerializeField]
	private GameObject LearnButtonObj;

	//通常スキルのボタンスプライト
	[SerializeField]
	private UISlicedSprite UseButtonSprite;

	//非アクティブボタンのスプライトカラー
	private readonly Color32 OFF_BUTTON_COLOR = new Color32(121, 121, 121, 255);

	//使用ボタンの既定位置
	private readonly Vector3 USE_BUTTON_DEFAULT_POS = new Vector3(130.0f , -290.0f , 0.0f);


	/// <summary>
	/// True when the skill is already learned: the learn button then opens the level-up window
	/// instead of the first-learn flow, and the use button may be shown.
	/// </summary>
	private bool learnFlag = false;
	private GuildSkillMenu menu = null;
	/// <summary>
	/// Entry for the next level of this skill; stays null when the player is not the leader, no
	/// such entry exists, or the guild rank is too low.
	/// </summary>
	private GuildSkillElement nextLevelElement = null;
	public GuildSkillElement element = null;

	//クールタイム時間
	private float countTime = 0;
	/// <summary>
	/// Time.fixedTime when the cooldown was set; the remaining time is always measured from here.
	/// </summary>
	private float coolStartTIme = 0f;
	/// <summary>
	/// Cooldown length in seconds as given to SetCoolEndTime.
	/// </summary>
	private float coolEndTime = 0f;
	/// <summary>
	/// Remaining time at the last label redraw, so the label changes only once per 60 seconds.
	/// </summary>
	private float beforeCoolEndTime = 0f;

	//作成
	public static GuildSkillDetail Create(GuildSkillMenu in_menu){
		// The menu must be stored before InfoUpdate runs, since InfoUpdate and every task read
		// guild data from it.
		GuildSkillDetail window = CommonApiBase.CreateUi (GameConstants.UI_ROOT_PATH , GameConstants.GUILD_SKILL_DETAIL).GetComponent<GuildSkillDetail>();
		window.menu = in_menu;
		return window;
	}

	protected override void Awake(){
		base.Awake ();
		TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.GuildSkillDetailTitle);
		UseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Skill);
		// The learn button text is replaced again by InfoUpdate depending on whether the skill is
		// learned.
		LearnButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.available_from_next);
	}

	private void FixedUpdate(){
		if (countTime > 0) {
			// Recomputed from the start time rather than decremented, so the count stays correct
			// however often the step runs.
			countTime = coolEndTime - (Time.fixedTime - coolStartTIme);

			//1分間毎に描画を変更する
			if (beforeCoolEndTime - countTime >= 60) {
				beforeCoolEndTime = countTime;
				// Minutes are rounded up: with 119.5 seconds left, floor(1.99) + 1 shows 2.
				int calcTime = Mathf.FloorToInt (countTime / 60) + 1;
				SkillEffectLabel.text = string.Format (StringTable.GetStringTable (StringTable.TableData.cool_time) , calcTime.ToString ());
			}

			//クールタイム終了
			if (countTime <= 0) {
				// This block runs once, because countTime is no longer above zero on the next
				// step. The button is only turned on here; if points or logins are short it keeps
				// its disabled state from InfoUpdate.
				SkillEffectLabel.text = string.Format (StringTable.GetStringTable (StringTable.TableData.cost_point) , element.use_cost_point);
				// The use cost (use_cost_point) is compared here, as in InfoUpdate.
				if (menu.GetGuildPoint () >= element.use_cost_point && menu.GetLoginMemberNum () >= element.available_loguin_num) {
					UseButtonObj.GetComponent<Collider> ().enabled = true;
					UseButtonLabel.color = Color.white;
					UseButtonSprite.color = Color.white;
				}
			}
		}
	}

	//詳細表示用情報のセット
	public void InfoUpdate(GuildSkillElement ele , float coolTime , bool learn){

		nextLevelElement = null;

		element = ele;
		learnFlag = learn;
		SkillNameLabel.text = element.skill_name;

		//スキルの画像
		string image = element.icon_path;
		AtlasResources.inst.SetSkillSpriteAtlas (SkillTexture , image);

		//詳細情報
		string costInfo = string.Empty;
		string loginInfo = string.Empty;

		// Type 1 is the normal, usable skill; other types hide the use button and effect label and
		// center the learn button on the x axis.
		if (element.skill_type != 1) {
			//通常スキル以外は使用ボタンとスキル効果を表示しない
			CommonUtilBase.SetActiveRecursively (UseButtonObj , false);
			LearnButtonObj.transform.localPosition = new Vector3(0.0f , USE_BUTTON_DEFAULT_POS.y , USE_BUTTON_DEFAULT_POS.z);
			SkillEffectLabel.enabled = false;
		} else {
			CommonUtilBase.SetActiveRecursively (UseButtonObj , learn);

			//習得ボタンのポジションをここで修正する
			if (!learn) {
				LearnButtonObj.transform.localPosition = new Vector3(0.0f , USE_BUTTON_DEFAULT_POS.y , USE_BUTTON_DEFAULT_POS.z);
			} else {
				LearnButtonObj.transform.localPosition = USE_BUTTON_DEFAULT_POS;
			}

			//残り秒・残りポイント
			SkillEffectLabel.enabled = true;
			// A positive cooldown starts the countdown and shows minutes; otherwise the effect
			// label shows the use cost.
			if (coolTime > 0) {
				SetCoolEndTime (coolTime);
			} else {
				countTime = 0;
				SkillEffectLabel.text = string.Format (StringTable.GetStringTable (StringTable.TableData.cost_point) , element.use_cost_point);
			}

			costInfo = string.Format (StringTable.GetStringTable (StringTable.TableData.cost_point) , element.use_cost_point);
			loginInfo = string.Format (StringTable.GetStringTable (StringTable.TableData.available_motion) , menu.GetLoginMemberNum() , element.available_loguin_num);
		}

		if (!learnFlag) {
			// Unlearned skills also show the learning cost before the use cost, login requirement
			// and description.
			SkillDetailLabel.text = StringTable.GetStringTable (StringTable.TableData.learn_cost_point) + element.cost_point + costInfo + loginInfo + element.skill_description;
			LearnButtonLabel.text = StringTable.GetStringTable (StringTable.TableData.available_from_next);
		} else {
			SkillDetailLabel.text = costInfo + loginInfo + element.skill_description;
			LearnButtonLabel.text = StringTable.GetStringTable (StringTable.TableData.available_lvup);
		}

		//ギルドマスター以外は習得不可
		if (menu.IsLeaderFlag ()) {
			// The lookup is by effect kind and the level one above the current one.
			nextLevelElement = GlobalResources.GLOBAL_RESOURCES.guildSkillData.find(element.effect_kind , (byte)(element.effect_level + 1));

			//ギルドランクが足りなければ次のレベルは習得できない
			if (nextLevelElement != null && menu.GetGuildRank () < nextLevelElement.learn_guild_lv) {
				nextLevelElement = null;
			}

			if (nextLevelElement == null) {
				CommonUtilBase.SetActiveRecursively (LearnButtonObj , false);
			} else {
				CommonUtilBase.SetActiveRecursively (LearnButtonObj , true);
			}

			// For effect kind 19 at level 1, an unlearned skill always gets the learn button, and
			// the use button's clickable state is left as it was.
			if (element.effect_kind == 19 && element.effect_level == 1) {
				if (!learnFlag) {
					CommonUtilBase.SetActiveRecursively (LearnButtonObj , true);
				}
			} else {
				//ギルドスキルポイント・汎用条件・クールタイムを見る
				if (menu.GetGuildPoint () >= element.use_cost_point && menu.GetLoginMemberNum () >= element.available_loguin_num && coolTime <= 0) {
					UseButtonObj.GetComponent<Collider> ().enabled = true;
					UseButtonLabel.color = Color.white;
					UseButtonSprite.color = Color.white;
				} else {
					UseButtonObj.GetComponent<Collider> ().enabled = false;
					UseButtonLabel.color = OFF_BUTTON_COLOR;
					UseButtonSprite.color = OFF_BUTTON_COLOR;
				}
			}
		} else {
			CommonUtilBase.SetActiveRecursively (UseButtonObj , false);
			CommonUtilBase.SetActiveRecursively (LearnButtonObj , false);
		}

		//詳細文がウィンドウに収まらない場合はスクロールできるようにする
		Vector2 labelSize = SkillDetailLabel.relativeSize;
		// When the label's scaled height exceeds the window's scaled height less 10 units, the
		// window's collider is enabled so the text can be scrolled.
		if (labelSize.y * SkillDetailLabel.transform.localScale.y > DetailWindow.transform.localScale.y - 10) {
			DetailWindow.GetComponent<Collider> ().enabled = true;
		} else {
			DetailWindow.GetComponent<Collider> ().enabled = false;
		}
	}

	//クールタイムの終了時刻をセット
	public void SetCoolEndTime(float endTIme){
		// Example: 150 seconds gives calcTIme = floor(2.5) + 1 = 3 and beforeCoolEndTime = 180, so
		// the label shows 3 and drops to 2 once about 120 seconds remain.
		countTime = endTIme;
		coolStartTIme = Time.fixedTime;
		coolEndTime = endTIme;
		int calcTIme = Mathf.FloorToInt (coolEndTime / 60) + 1;
		beforeCoolEndTime = calcTIme * 60;
		SkillEffectLabel.text = string.Format (StringTable.GetStringTable (StringTable.TableData.cool_time) , calcTIme.ToString ());
	}

	IEnumerator EnterTask(){

		// Learned skills go to the level-up window for nextLevelElement; unlearned ones go through
		// LearnTask.
		if (learnFlag) {
			Disp (false);

			GuildSkillLevelUp.Create (
				(GuildManager.Result res) => {
					// On a successful update the menu is refreshed and this panel stays hidden;
					// otherwise both the menu and this panel are shown again.
					if (res == GuildManager.Result.Update) {
						menu.Exec (true);
						CommonUtilBase.SetActiveRecursively (menu.gameObject , true);
					} else {
						CommonUtilBase.SetActiveRecursively (menu.gameObject , true);
						Disp (true);
					}
				}
				, menu
				, nextLevelElement
			);

			CommonUtilBase.SetActiveRecursively (menu.gameObject , false);
		} else {
			yield return LearnTask ();
		}
	}

	IEnumerator LearnTask(){
		bool yes_no_flag = false;
		string title = StringTable.GetStringTable (StringTable.TableData.GuildSkillLearnTitle);

		// The learning cost, not the use cost, is compared with the guild's points.
		if (menu.GetGuildPoint () < element.cost_point) {
			//スキルポイント足りません
			Disp (false);
			CommonUtilBase.SetActiveRecursively (menu.gameObject , false);
			OkWindowExec.Create (
				(bool res) =>{
					CommonUtilBase.SetActiveRecursively (menu.gameObject , true);
					Disp (true);
				}
				, title
				, StringTable.GetStringTable (StringTable.TableData.LackGuildSkillPoint)
			);
			yield break;
		}

		string Indent = string.Format(StringTable.GetStringTable (StringTable.TableData.use_skill_acquire) , element.skill_name);
		yield return GuildManager.CreateYesNoWindowTask (
			(bool res) =>{
				yes_no_flag = res;
			}
			, StringTable.GetStringTable (StringTable.TableData.GuildSkillLearnConfirm)
			, Indent + System.Environment.NewLine + StringTable.GetStringTable (StringTable.TableData.DoIt)
		);
		if(!yes_no_flag){
			CommonUtilBase.SetActiveRecursively (menu.gameObject , true);
			Disp (true);
			yield break;
		}

		// Only the children are hidden here, so this object stays active and this coroutine keeps
		// running through the wait and the server call.
		WindowOnOff (false);
		CommonUtilBase.SetActiveRecursively (menu.gameObject , false);
		yield return new WaitForSeconds (0.55f);

		//通信中
		CommonUtilBase.CreateConnectDialog ();

		ServerApiResult result = ServerApiResult.ResultFalse;
		yield return CommonApi.LerningGuildSkillStart (
			(ServerApiResult res) => {
				result = res;
			}
			, element.skill_no
		);
		//通信中終了
		CommonUtilBase.DeleteConnectDialog ();

		string top_mess;
		if (result == ServerApiResult.ResultOk) {
			top_mess = StringTable.GetStringTable (StringTable.TableData.GuildSkillLearnSuccess);
		} else {
			top_mess = StringTable.GetStringTable (StringTable.TableData.UnkownErrorMess);
		}

		// No yield follows, so the result window is still created after this object is
		// deactivated.
		Disp (false);
		OkWindowExec.Create (
			(bool res) =>{
				menu.Exec (true);
			}
			, title
			, top_mess
		);
	}

	IEnumerator UseSkillTask(){
		ServerApiResult s_result = ServerApiResult.ResultFalse;

		//同時に使用できるスキル数の上限
		if (menu.GetUsingSkillCount () >= 3) {
			Disp (false);
			OkWindowExec.Create (
				(bool res) =>{
					menu.Exec (true);
					Disp (true);
				}
				, StringTable.GetStringTable (StringTable.TableData.GuildSkillWindowTitle)
				, StringTable.GetStringTable (StringTable.TableData.use_skill_limit)
			);
			yield break;
		}

		//通信中
		CommonUtilBase.CreateConnectDialog ();

		yield return CommonApi.GuildSkillUseStart (
			(ServerApiResult s_res) => {
				s_result = s_res;
			}
			, element.skill_no
		);

		//通信中終了
		CommonUtilBase.DeleteConnectDialog ();

		// Exec is called with false before the result window and with true when that window is
		// closed.
		menu.Exec (false);
		Disp (false);

		if (s_result != ServerApiResult.ResultOk) {
			//エラーを出して戻る
			OkWindowExec.Create (
				(bool res) =>{
					menu.Exec (true);
				}
				, StringTable.GetStringTable (StringTable.TableData.GuildSkillWindowTitle)
				, StringTable.GetStringTable (StringTable.TableData.use_skill_error)
			);
		} else {
			string headStr = string.Format (StringTable.GetStringTable (StringTable.TableData.use_skill) , element.skill_name);
			string message = string.Format (StringTable.GetStringTable (StringTable.TableData.use_skill_window) , element.skill_name);
			OkWindowExec.Create (
				(bool res) =>{
					menu.Exec (true);
				}
				, headStr
				, message
			);
		}
	}

	/// <summary>
	/// Reapplies InfoUpdate's hiding rules on reshow so that reactivating the object recursively
	/// does not bring back buttons InfoUpdate hid. InfoUpdate must have set element before this is
	/// called with true.
	/// </summary>
	public void Disp(bool enable){

		CommonUtilBase.SetActiveRecursively (gameObject , enable);

		//通常スキル以外、または未習得のスキルは使用ボタンを非表示にする
		if (enable) {
			if (element.skill_type != 1 || !learnFlag) {
				CommonUtilBase.SetActiveRecursively (UseButtonObj , false);
			}
			if (nextLevelElement == null && !(element.effect_kind == 19 && element.effect_level == 1 && !learnFlag)) {
				CommonUtilBase.SetActiveRecursively (LearnButtonObj , false);
			}
		}

	}

	private void WindowOnOff(bool in_switchFlag){
		// Toggles each direct child while leaving this object itself active.
		for(int i = 0;i < transform.childCount;i++){
			GameObject compo = transform.GetChild(i).gameObject;
			CommonUtilBase.SetActiveRecursively (compo , in_switchFlag);
		}
	}

	public override void OnChildClick(GameObject component){
		StartCoroutine (OnClickTask (component));
	}

	IEnumerator OnClickTask(GameObject component){
		string compo_name = component.name;
		// Clicks are routed by the name of the clicked object; names matching neither button do
		// nothing.
		if(compo_name == null){
			yield break;
		}

		if (compo_name == GameConstants.GUILD_SKILL_DETAIL_LEARN) {
			yield return EnterTask ();
		} else if (compo_name == GameConstants.GUILD_SKILL_DETAIL_USE) {
			yield return UseSkillTask ();
		}
	}


	//フォーカス制御対象のオブジェクトを取得する。
	public List<GameObject> GetFocusObjList (){
		List<GameObject> return_List = new List<GameObject> ();
		// The close button is found by name among this object's direct children; the list order is
		// close, use, then learn.
		return_List.Add (transform.Find (GameConstants.GUILD_SKILL_DETAIL_CLOSE).gameObject);
		return_List.Add (UseButtonObj);
		return_List.Add (LearnButtonObj);
		return return_List;
	}
}
