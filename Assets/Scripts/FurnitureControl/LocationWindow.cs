/*
 * Shows the placement slots of one furniture object and lets the user pick a slot, rotate what
 * sits there, or move on to placing. Awake builds a preview camera under a pivot, attaches the
 * button behaviours, and hands a LocationBarCommand to the bar list together with the button
 * references. The owner then supplies the window factory, the select and rotate managers, and the
 * furniture through the Set methods. SetSelectAccessoryManager has to run before Start, which
 * reads the selection state through the bar command. SetFurniture fills the bar list, aims the
 * camera, places the cursor effect and rebuilds focus. OnDestroy removes the pivot and the effect.
 */
using System.Collections.Generic;
using UnityEngine;
using GuildRoom;
using GuildRoomEdit;

namespace FurnitureControl
{
	///<summary>設置場所管理画面</summary>
	public class LocationWindow : UiPanelControl
	{
		///<summary>資源パス</summary>
		public static readonly string kResourcePath = "prefabs/UI/Guild/FurnitureControl/LocationWindow";

		///<summary>左タイトル文字</summary>
		[SerializeField]
		private UILabel m_left_title_label;

		///<summary>残り設置数文字</summary>
		[SerializeField]
		private UILabel m_rest_amount_label;

		///<summary>閉じるボタン文字</summary>
		[SerializeField]
		private UILabel m_close_button_label;

		///<summary>右タイトル文字</summary>
		[SerializeField]
		private UILabel m_right_title_label;

		///<summary>インテリアバーリスト管理マネージャー</summary>
		[SerializeField]
		private BarListManager m_bar_list;

		///<summary>ビューポートカメラプレハブ</summary>
		[SerializeField]
		private GameObject m_camera_prefab;

		/// <summary>ビューポート左上座標</summary>
		[SerializeField]
		private Transform m_top_left;

		/// <summary>ビューポート右下座標</summary>
		[SerializeField]
		private Transform m_bottom_right;

		/// <summary>配置ボタンラベル</summary>
		[SerializeField]
		private UILabel m_placement_button_label;

		/// <summary>回転ボタンラベル</summary>
		[SerializeField]
		private UILabel m_rotation_button_label;

		/// <summary>修飾対象子カメラ</summary>
		private Camera m_camera;

		/// <summary>カメラ回転用オブジェクト</summary>
		private GameObject m_camera_pivot;

		/// <summary>インテリアバーコントローラー</summary>
		private LocationBarCommand m_bar_command;

		/// <summary>エフェクトコントローラー参照</summary>
		private EffectController m_target_effect;

		///<summary>フォーカスコンポーネント</summary>
		private UIFocusableComponent m_focus;

		///<summary>選択家具管理マネージャー</summary>
		private ISelectAccessoryManager m_select_accessory_manager;

		///<summary>初期化</summary>
		protected override void Awake()
		{
			base.Awake();
			
			//☆ビューポート初期化
			m_camera = (Instantiate(m_camera_prefab) as GameObject).GetComponent<Camera>();
			UIViewport viewport = m_camera.GetComponent<UIViewport>();
			if (viewport != null)
			{
				// The viewport maps its render area from the UI camera. If that camera is not
				// found, sourceCamera stays unset.
				GameObject ui_camera = GameObject.Find(GameConstants.UI_ROOT_PATH + "UI Root/Camera");
				if (ui_camera)
					viewport.sourceCamera = ui_camera.GetComponent<Camera>();
				viewport.topLeft = m_top_left;
				viewport.bottomRight = m_bottom_right;
			}
			// The camera becomes a child of the pivot, so its local position is an offset from the
			// pivot. Moving or turning the pivot to the furniture in SetFurniture then orbits the
			// camera with it.
			m_camera_pivot = new GameObject("LocationCameraPivot");
			m_camera.transform.parent = m_camera_pivot.transform;

			//☆ボタン初期化
			m_close_button_label.gameObject.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(gameObject, (int)FurnitureControl.Mode.FRONT);
			m_placement_button_label.gameObject.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(gameObject, (int)FurnitureControl.Mode.REBUILD_PLACE);
			// The rotation button's action is bound in SetRotateAccessoryManager.
			m_rotation_button_label.gameObject.transform.parent.gameObject.AddComponent<ActionCommandComponent>();

			//☆インテリアバー初期化
			m_bar_command = new LocationBarCommand();
			// The bar list calls this command when a bar is chosen.
			m_bar_list.bar_command = m_bar_command;

			//☆テキスト設定
			m_close_button_label.text = StringTable.GetStringTable(StringTable.TableData.STR_CLOSE);
			m_left_title_label.text = StringTable.GetStringTable(StringTable.TableData.LOCATION_BAR_RIGHT_TITLE);
			m_rest_amount_label.text = string.Empty;
			m_placement_button_label.text = StringTable.GetStringTable(StringTable.TableData.ROOM_EDIT_LOCATE_BUTTON);
			m_rotation_button_label.text = StringTable.GetStringTable(StringTable.TableData.ROOM_EDIT_ROTATION_BUTTON);
			// The bar command gets the button and label references so that Execute can enable or
			// grey them per slot.
			m_bar_command.rotation_buttom_label = m_rotation_button_label;
			m_bar_command.placement_buttom = m_placement_button_label.gameObject.transform.parent.GetComponent<UIButton>();
			m_bar_command.placement_buttom_label = m_placement_button_label;
			m_bar_command.rotation_buttom = m_rotation_button_label.gameObject.transform.parent.GetComponent<UIButton>();
		}

		///<summary>ウインドウ切替コンポーネント初期化</summary>
		///
		///<param name="factory">ウインドウ切替ファクトリー管理クラス</param>
		public void SetWindowFactory(IWindowFactory factory)
		{
			//ウインドウこのウインドウを閉じる
			m_close_button_label.gameObject.transform.parent.gameObject.GetComponent<ChangeWindowComponent>().window_factory = factory;

			//☆家具配置
			m_placement_button_label.gameObject.transform.parent.gameObject.GetComponent<ChangeWindowComponent>().window_factory = factory;
		}

		///<summary>読み込み時</summary>
		private void Start()
		{
			//☆UiComponent初期化
			m_close_button_label.gameObject.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
			// The UiComponentControl added to each button points back at this panel, which routes
			// its clicks to OnChildClick.
			m_placement_button_label.gameObject.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
			m_rotation_button_label.gameObject.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

			// Before any slot is chosen, the placement and rotation buttons are greyed out and
			// disabled.
			if (!m_bar_command.is_selected)
			{
				//☆回転ボタン状態初期化
				m_rotation_button_label.color = Color.gray;
				m_rotation_button_label.gameObject.transform.parent.gameObject.GetComponent<UIButton>().isEnabled = false;

				//☆配置ボタン状態初期化
				m_placement_button_label.color = Color.gray;
				m_placement_button_label.gameObject.transform.parent.gameObject.GetComponent<UIButton>().isEnabled = false;
			}

			//☆フォーカスオブジェクトの更新
			UpdateFocus();
		}

		///<summary>子コンポーネントクリック時</summary>
		///
		///<param name="component">コンポーネントゲームオブジェクト</param>
		public override void OnChildClick(GameObject component)
		{
			// Only children carrying a ButtonCommandComponent react to a click.
			ButtonCommandComponent command_component = component.GetComponent<ButtonCommandComponent>();
			if (command_component != null)
				command_component.Execute();
		}

		///<summary>Backキー入力時</summary>
		public override void OnBackKey()
		{
			// The back key behaves like a click on the close button.
			OnChildClick(m_close_button_label.gameObject.transform.parent.gameObject);
		}

		///<summary>フォーカスオブジェクトの更新</summary>
		private void UpdateFocus()
		{
			// The focus order is the bar list's objects followed by the close button.
			List<GameObject> list = new List<GameObject>();
			list.AddRange(m_bar_list.GetFocusObjects());
			list.Add(m_close_button_label.gameObject.transform.parent.gameObject);

			// Any previous focus object is destroyed first, so repeated calls leave only one.
			if (m_focus != null)
				Destroy(m_focus.gameObject);
			m_focus = UIFocusableComponent.CreateAndSetFocus(list.ToArray(), UIFocusableComponent.OperationMode.HORIZONTAL, gameObject);
		}

		///<summary>選択家具管理マネージャーの初期化</summary>
		///
		///<param name="select_accessory_manager">選択家具管理マネージャー</param>
		public void SetSelectAccessoryManager(ISelectAccessoryManager select_accessory_manager)
		{
			m_select_accessory_manager = select_accessory_manager;

			m_bar_command.select_accessory_manager = select_accessory_manager;
			// Clearing the manager makes is_selected false until a bar is executed.
			select_accessory_manager.transform = null;
			select_accessory_manager.accessory = null;
		}

		///<summary>家具回転管理マネージャーの初期化</summary>
		///
		///<param name="rotate_accessory_manager">家具回転管理マネージャー</param>
		public void SetRotateAccessoryManager(IRotateAccessoryManager rotate_accessory_manager)
		{
			m_bar_command.rotate_accessory_manager = rotate_accessory_manager;

			// The rotation button calls the manager's RotateAccessory, which works on the
			// accessory set by Execute.
			m_rotation_button_label.gameObject.transform.parent.gameObject.GetComponent<ActionCommandComponent>().action = rotate_accessory_manager.RotateAccessory;
			rotate_accessory_manager.accessory = null;

		}

		///<summary>家具設定</summary>
		///	
		///<param name="furniture_object">家具オブジェクトのを管理するクラス</param>
		///<param name="rest_amount">残りの設置可能数</param>
		public void SetFurniture(FurnitureObject furniture_object, int rest_amount)
		{
			// 家具名
			FurnitureElement f = furniture_object.furniture_element;
			if (f != null)
				m_right_title_label.text = f.name;

			//☆選択家具情報構築
			Transform[] locations = furniture_object.locations;
			LocationBar.BarMetaData[] datas = new LocationBar.BarMetaData[locations.Length];
			// Every slot starts empty, with furniture id 0 and a 1-based placement_no. For
			// example, three locations give placement numbers 1, 2 and 3.
			for (int i = datas.Length - 1; i >= 0; i--)
			{
				datas[i] = new LocationBar.BarMetaData()
				{
					accessory = new Accessory
					{
						furniture = new Furniture
						{
							id = 0,
							uid = 0
						},
						placement_no = i + 1,
						angle = 0
					},
					transform = locations[i]
				};
			}

			//家具が設置されていたら家具情報に置き換える
			if (furniture_object.furniture.accessorys != null)
			{
				foreach (Accessory accessory in furniture_object.furniture.accessorys)
				{
					// placement_no is 1-based, so placement_no 2 replaces datas[1]. A number past
					// the last location is ignored.
					int index = accessory.placement_no - 1;
					if (index < datas.Length)
						datas[index].accessory = accessory;
				}
			}


			//残り配置数表示更新
			m_rest_amount_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.ROOM_EDIT_REST_AMOUNT), rest_amount);
			// The bar command uses this count to decide whether an empty slot can be placed.
			m_bar_command.rest_amount = rest_amount;

			///☆選択家具情報初期化
			m_bar_list.meta_datas = datas;

			//カメラ設定
			//☆カメラ初期化
			PreviewSettingElement p = f.preview_element;
			if (p != null)
				p.PreviewSetting(m_camera);

			//☆カメラ座標、方向初期化
			Transform tr_c = m_camera.transform;
			// This scales the camera's offset from the pivot by 1.5 after the preview settings
			// apply. For example, (0, 2, -4) becomes (0, 3, -6).
			tr_c.localPosition = tr_c.localPosition * 1.5f;
			m_camera_pivot.transform.position = furniture_object.gameObject.transform.position;
			m_camera_pivot.transform.eulerAngles = furniture_object.gameObject.transform.eulerAngles;


			//☆家具3Dモデル配置
			if (m_target_effect)
			{
				// An existing cursor effect is reused and only moved.
				m_target_effect.transform.position = furniture_object.target_effect_position;
			}
			else
			{
				// The effect arrives through the callback and is stored with autoDestroy off, so
				// it persists for later calls and for OnDestroy.
				EffectManager.StartEffect((effect) =>
				{
					m_target_effect = effect;
					m_target_effect.autoDestroy = false;
					effect.transform.position = furniture_object.target_effect_position;
				},
				"e_guild_cursor_01",
				-1.0f);
			}

			// Focus is rebuilt because the bar list now holds new bars.
			UpdateFocus();
		}

		///<summary>削除時</summary>
		private void OnDestroy()
		{
			// Destroying the pivot also destroys the child camera created in Awake.
			Destroy(m_camera_pivot);
			if (m_target_effect != null)
				EffectManager.inst.RemoveEffect(m_target_effect);
		}
	}
}
