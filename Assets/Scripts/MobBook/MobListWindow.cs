/*
 * Runs the monster list popup: a paged list of monster bars on the left with a registered count,
 * and on the right a model viewer, the selected monster's name and its drop items. Awake routes
 * bar clicks to ClickMobBar and list changes to UpdateFocus, so each selection refreshes the
 * viewer and right-side texts, and each page change rebuilds keyboard/pad focus. Callers create
 * it, then call SetLeftTitleText, SetMobs and SetBackButtonCommand, as MobListWindowDirector does;
 * Delete destroys the whole popup.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MobBook
{
	public class MobListWindow : UiPanelControl
	{
		[SerializeField] private UILabel m_left_title_label;
		[SerializeField] private UILabel m_register_count_name_label;
		[SerializeField] private UILabel m_register_count_value_label;
		[SerializeField] private BarListManager m_mob_list;
		[SerializeField] private BarPageControl m_page_control;
		[SerializeField] private UITextButton m_back_button;

		[SerializeField] private UILabel m_right_title_label;
		[SerializeField] private UILabel m_drop_list_name_label;
		[SerializeField] private UILabel m_drop_list_items_label;
		[SerializeField] private GameObject m_drop_list_collider;

		[SerializeField] private Transform m_viewer_top_left;
		[SerializeField] private Transform m_viewer_bottom_right;
		[SerializeField] private GameObject m_viewer_collider;

		private UIFocusableComponent m_focus;
		private ModelViewer m_viewer;


		/// <summary>
		/// プレハブの取得
		/// </summary>
		public static MobListWindow Create()
		{
			return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "MobListPopUp_Prefab").GetComponent<MobListWindow>();
		}


		/// <summary>
		/// 初期化
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			m_mob_list.SetBarClickAction(ClickMobBar);
			// The back button gets its ActionCommandComponent here, and SetBackButtonCommand reads
			// it back, so a command can be assigned only after Awake has run.
			m_back_button.gameObject.AddComponent<ActionCommandComponent>();
			m_back_button.SetPanelControl(this);
			m_mob_list.list_chagne_event = UpdateFocus; // 一覧で表示するリストが変わったら

			m_register_count_name_label.text = StringTable.GetStringTable(StringTable.TableData.MOBBOOK_REGISTERED_COUNT);
			m_drop_list_name_label.text = StringTable.GetStringTable(StringTable.TableData.MOBBOOK_DROP_ITEMS);
			m_back_button.label_text = StringTable.GetStringTable(StringTable.TableData.COMMON_BACK);

			// The viewer is created once and reused for every selection; ClickMobBar either starts
			// a preview in it or clears it.
			m_viewer = ModelViewer.Create(gameObject, m_viewer_top_left, m_viewer_bottom_right, m_viewer_collider);
		}


		public void SetLeftTitleText(string text)
		{
			m_left_title_label.text = text;
		}


		/// <summary>
		/// モンスターのセット
		/// </summary>
		/// <param name="meta_datas"></param>
		public void SetMobs(MobBar.BarMetaData[] meta_datas)
		{
			m_mob_list.meta_datas = meta_datas;              // メタデータの登録
			m_mob_list.FirstBarClick();                      // １項目を選択

			// The registered count is the number of entries with is_opened set, e.g. 10 bars with
			// 4 opened shows "4".
			int register_num = 0;
			foreach (var data in meta_datas)
			{
				if (data.is_opened)
				{
					register_num++;
				}
			}

			m_register_count_value_label.text = register_num.ToString();
		}


		/// <summary>
		/// 戻るボタンの指定
		/// </summary>
		public void SetBackButtonCommand(System.Action command)
		{
			m_back_button.GetComponent<ActionCommandComponent>().action = command;
		}


		/// <summary>
		/// 初回フォーカスをします
		/// </summary>
		void Start()
		{
			// Builds the first focus set after Awake has wired the list, so the bars set through
			// SetMobs are included.
			UpdateFocus();
		}


		/// <summary>
		/// 子へのクリック通知
		/// </summary>
		public override void OnChildClick(GameObject component)
		{
			var button = component.GetComponent<ButtonCommandComponent>();

			if (button != null)
			{
				button.Execute();
			}
		}


		/// <summary>
		/// 戻る
		/// </summary>
		public override void OnBackKey() { OnChildClick(m_back_button.gameObject); }


		/// <summary>
		/// フォーカスの更新
		/// </summary>
		void UpdateFocus()
		{
			// Destroys the previous focus object before making a new one so repeated list changes
			// do not leave several focus controllers alive.
			if (m_focus != null)
			{
				Destroy(m_focus.gameObject);
			}

			m_focus = UIFocusableComponent.CreateAndSetFocus(GetFocusObjects(), UIFocusableComponent.OperationMode.both, gameObject);
		}


		/// <summary>
		/// フォーカスしたい Unity オブジェクトの取得
		/// </summary>
		protected virtual GameObject[] GetFocusObjects()
		{
			var buttons = new List<GameObject>(m_mob_list.GetFocusObjects());

			// ページコントロールのフォーカス項目追加
			buttons.AddRange(m_page_control.GetFocusObjList().ToArray());

			// その他のボタンも追加
			buttons.AddRange(new GameObject[] {
				m_back_button.gameObject,
				m_drop_list_collider,
			});

			return buttons.ToArray();
		}


		/// <summary>
		/// モンスターバーのクリック
		/// </summary>
		/// <param name="bar"></param>
		private void ClickMobBar(BarBase bar)
		{
			// Cast assumes every bar in m_mob_list carries MobBar.BarMetaData.
			var data = (MobBar.BarMetaData)bar.MetaData;

			if (data.is_opened)
			{
				// A new director is created per click to build the preview starter for this
				// monster's ID.
				var director = new PreviewStarterAssetBundleDirector();
				m_viewer.PreviewStart(director.Create(new MobBookPreviewStarterBuilder(data.monster_id)));
			}
			else
			{
				m_viewer.Clear();
			}

			// The title and drop texts are refreshed on every click, including for unopened
			// monsters, where they show unknown and an empty drop list.
			this.m_right_title_label.text = data.GetMonsterName();
			this.m_drop_list_items_label.text = data.GetDropItemNames();
		}


		/// <summary>
		/// 削除
		/// </summary>
		public void Delete()
		{
			Destroy(gameObject);
		}
	}
}
