/*
 * Runs the edit panel for one placed furniture item. Awake gives the move, removal and accessory
 * buttons a ChangeWindowComponent with their operation modes and fills the labels from the string
 * table. It also builds a preview camera under a new pivot object. SetWindowFactory must come
 * after Awake, because it reads those added components. SetFurniture then names the item, aims the
 * camera and a target effect at it, and shows or hides buttons by what the item allows. Start adds
 * click listeners and focus, and OnDestroy removes the pivot and the effect.
 */
using UnityEngine;

namespace FurnitureControl
{
    public class FurnitureEditWindow : UiPanelControl
    {
        public static readonly string kResourcePath = "Component/Window/FurnitureEditWindow";

        [SerializeField]
        private UILabel m_left_title_label;

        [SerializeField]
        private UILabel m_move_button_label;

        [SerializeField]
        private UILabel m_removal_button_label;

        [SerializeField]
        private UILabel m_accessory_button_label;

        [SerializeField]
        private UILabel m_close_button_label;

        [SerializeField]
        private UILabel m_right_title_label;

        /// <summary>
        /// Prefab instantiated once in Awake; its Camera becomes m_camera, and a UIViewport on it,
        /// if present, gets the two corner transforms below.
        /// </summary>
        [SerializeField]
        private GameObject m_camera_prefab;

        [SerializeField]
        private Transform m_top_left;

        [SerializeField]
        private Transform m_bottom_right;

        private Camera m_camera;

        /// <summary>
        /// Parent of the preview camera, created at scene root rather than inside this window,
        /// which is why OnDestroy must remove it explicitly.
        /// </summary>
        private GameObject m_camera_pivot;

        /// <summary>
        /// Created on the first SetFurniture call that has a furniture element and reused
        /// afterwards.
        /// </summary>
        private EffectController m_target_effect;

        /// <summary>
        /// Focus object from UpdateFocus; the previous one is destroyed before a new one is made,
        /// so they do not accumulate.
        /// </summary>
        private UIFocusableComponent m_focus;

        protected override void Awake()
        {
            base.Awake();

            // 各ボタンにコンポーネントアタッチ
            m_move_button_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(gameObject, FurnitureObjectWindow.OperationMode.MOVE);
            // Each button is the parent object of its label, and every button lookup in this class
            // goes through that parent.
            m_removal_button_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(gameObject, FurnitureObjectWindow.OperationMode.REMOVAL);
            m_accessory_button_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(gameObject, FurnitureObjectWindow.OperationMode.ACCESSORY);

            // 文言設定
            m_left_title_label.text = StringTable.GetStringTable((StringTable.TableData)4838);
            m_move_button_label.text = StringTable.GetStringTable((StringTable.TableData)4720);
            m_removal_button_label.text = StringTable.GetStringTable((StringTable.TableData)4721);
            m_accessory_button_label.text = StringTable.GetStringTable((StringTable.TableData)4839);
            m_close_button_label.text = StringTable.GetStringTable((StringTable.TableData)0);

            // カメラ準備
            m_camera = Object.Instantiate<GameObject>(m_camera_prefab).GetComponent<Camera>();
            // Placing the camera under a pivot means moving and rotating the pivot carries the
            // camera's local offset with it, so the camera orbits whatever point the pivot sits
            // on.
            m_camera_pivot = new GameObject("CameraPivot");
            m_camera.transform.parent = m_camera_pivot.transform;

            var view_port_target = m_camera.GetComponent<UIViewport>();

            // Without a UIViewport the camera keeps its prefab settings, and no bounds or source
            // camera are assigned.
            if (view_port_target != null)
            {
                view_port_target.topLeft = m_top_left;
                view_port_target.bottomRight = m_bottom_right;

                // Looked up by name under the UI root; if it is not found, sourceCamera is left as
                // the prefab had it.
                var light = GameObject.Find(GameConstants.UI_ROOT_PATH + "Effect_Light_Window_01");

                if (light)
                {
                    view_port_target.sourceCamera = light.GetComponent<Camera>();
                }
            }
        }

        /// <summary>
        /// Call only after Awake: it fetches the ChangeWindowComponent that Awake added to each of
        /// the three operation buttons. The close button gets no factory.
        /// </summary>
        public void SetWindowFactory(IWindowFactory factory)
        {
            m_move_button_label.transform.parent.gameObject.GetComponent<ChangeWindowComponent>().window_factory = factory;
            m_removal_button_label.transform.parent.gameObject.GetComponent<ChangeWindowComponent>().window_factory = factory;
            m_accessory_button_label.transform.parent.gameObject.GetComponent<ChangeWindowComponent>().window_factory = factory;
        }

        /// <summary>
        /// A null argument returns at once and changes nothing. With no furniture element, the
        /// title, preview and effect are skipped, and the move button ends up hidden. The accessory
        /// button is shown only when the object has at least one location.
        /// </summary>
        public void SetFurniture(GuildRoomEdit.FurnitureObject furniture_object)
        {
            if (furniture_object == null)
            {
                return;
            }

            var furniture_element = furniture_object.furniture.furniture_element;

            if (furniture_element != null)
            {
                m_right_title_label.text = furniture_element.name;

                // プレビューセットアップ
                var preview_element = furniture_element.preview_element;
                // With no preview element the camera keeps its previous local position. Either
                // way, the following step multiplies that offset by 1.5, so (0, 2, -4) becomes (0,
                // 3, -6).
                preview_element?.PreviewSetting(m_camera);

                // ズーム吸収
                m_camera.transform.localPosition *= 1.5f;

                // 回転角度初期化
                m_camera_pivot.transform.position = furniture_object.transform.position;
                // Copying the furniture's rotation puts the camera offset in the furniture's own
                // frame, so the preview views the same side of it however it was placed.
                m_camera_pivot.transform.eulerAngles = furniture_object.transform.eulerAngles;

                // ターゲット演出表示
                if (m_target_effect != null)
                {
                    // An existing effect is only moved, so repeated calls keep a single effect.
                    m_target_effect.transform.position = furniture_object.target_effect_position;
                }
                else
                {
                    // The position is set inside the callback because the effect does not exist
                    // before it runs. autoDestroy is turned off, so the effect lasts until
                    // OnDestroy removes it.
                    EffectManager.StartEffect(
                                              (EffectController effect) =>
                    {
                        m_target_effect = effect;
                        m_target_effect.autoDestroy = false;

                        // 座標を仕切り直し
                        m_target_effect.transform.position = furniture_object.target_effect_position;
                    },
                                              "UI_Target_short",
                                              -1.0f,
                                              0.0f);
                }
            }

            // 配置カテゴリで移動できるかどうか
            m_move_button_label.transform.parent.gameObject.SetActive(furniture_element != null && (furniture_element.placement_category & 3) == 0);

            // 移動できるかどうか
            if (m_move_button_label.transform.parent.gameObject.activeSelf)
            {
                // Move stays visible only if neither of the two lowest placement-category bits is
                // set and the item is not on a pedestal. A category of 4 gives 4 & 3 = 0 and
                // passes the bit test; 2 gives 2 and fails.
                m_move_button_label.transform.parent.gameObject.SetActive(!furniture_object.on_pedestal);
            }

            // このボタンが押せるかどうか
            m_accessory_button_label.transform.parent.gameObject.SetActive(furniture_object.location_count > 0);
        }

        /// <summary>
        /// Start runs after Awake, on the component's first enabled frame, so a SetFurniture call
        /// made right after instantiation has already set button visibility when UpdateFocus runs.
        /// The close button is given the window's grandparent as the object to destroy.
        /// </summary>
        private void Start()
        {
            // 閉じるときの特殊処理設定
            m_close_button_label.transform.parent.gameObject.AddComponent<CloseWindowComponent>().destroy_object = transform.parent.parent.gameObject;

            // すべての移動ボタンにリスナー設定
            m_move_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
            m_removal_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
            m_accessory_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
            m_close_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

            UpdateFocus();
        }

        /// <summary>
        /// Only children carrying a ButtonCommandComponent do anything; clicks on other children
        /// are ignored.
        /// </summary>
        public override void OnChildClick(GameObject component)
        {
            ButtonCommandComponent buttonCommand = component.GetComponent<ButtonCommandComponent>();
            if (buttonCommand != null)
            {
                buttonCommand.Execute();
            }
        }

        public override void OnBackKey()
        {
            // ×ボタンが押下されているとして処理する
            OnChildClick(m_close_button_label.transform.parent.gameObject);
        }

        /// <summary>
        /// Focus covers the four buttons in the fixed order move, removal, accessory, close, in
        /// RECURSIVE mode rooted at this window.
        /// </summary>
        private void UpdateFocus()
        {
            var buttons = new GameObject[]
            {
                m_move_button_label.transform.parent.gameObject,
                m_removal_button_label.transform.parent.gameObject,
                m_accessory_button_label.transform.parent.gameObject,
                m_close_button_label.transform.parent.gameObject,
            };

            if (m_focus != null)
            {
                Destroy(m_focus.gameObject);
            }

            m_focus = UIFocusableComponent.CreateAndSetFocus(
                                                             buttons,
                                                             UIFocusableComponent.OperationMode.RECURSIVE,
                                                             gameObject
                                                            );
        }

        private void OnDestroy()
        {
            if (m_camera_pivot != null)
            {
                // Destroying the pivot immediately also removes the preview camera parented under
                // it.
                DestroyImmediate(m_camera_pivot);
            }

            if (m_target_effect != null)
            {
                // Because autoDestroy was turned off, the effect has to be handed back to
                // EffectManager here.
                EffectManager.inst.RemoveEffect(m_target_effect);
            }
        }
    }
}
