/*
 * Lets the player pick a furniture category and a GP amount to spend, and enables the create
 * button only when the held GP, stone and wood cover the cost. The chosen category, key item id
 * and GP cost are written to the create manager. Category picking happens in a separate
 * CategorySelectWindow, whose callback reads the category back from that manager and rebuilds the
 * GP range from recipe data, capped by the house level's limit. Setters called from outside (house
 * level, GP, material info) pass their values to the embedded FurnitureCreateUI and rerun
 * CheckMaterials, which colours the cost labels and toggles the create button. The create manager
 * must be set before the category button is used, because that button's callback reads from it.
 */
using UnityEngine;

namespace GuildRoom
{
    /// <summary>
    /// 素材選択ウィンドウ.
    /// </summary>
    public class MaterialSelectWindow : UiPanelControl
    {
#pragma warning disable 649    // 値が代入されることはないという警告を握りつぶす
        /// <summary>
        /// Embedded create UI that holds the held GP, stone and wood amounts and the house level;
        /// CheckMaterials compares the costs against these values.
        /// </summary>
        [SerializeField]
        private FurnitureCreateUI m_furniture_create;
        [SerializeField]
        private UILabel m_title_label;            // タイトルラベル.
        [SerializeField]
        private UILabel m_category_label;         // カテゴリラベル.
        [SerializeField]
        private UILabel m_category_button_label;  // カテゴリボタンラベル.
        [SerializeField]
        private UISprite m_pull_down_button_sprite;   // プルダウンボタンスプライト.
        [SerializeField]
        private UILabel m_gp_label;               // GPラベル.
        [SerializeField]
        private UILabel m_gp_value_label;         // GP値ラベル.
        /// <summary>
        /// Counter whose value is the GP to spend; its min and max are set per category in
        /// SelectCategoryCallBack, and changes arrive in GPCounterCallBack.
        /// </summary>
        [SerializeField]
        private CountUpDown m_gp_counter;
        [SerializeField]
        private UILabel m_stone_label;            // 石ラベル.
        [SerializeField]
        private UILabel m_stone_value_label;      // 石値ラベル.
        [SerializeField]
        private UILabel m_wood_label;             // 木ラベル.
        [SerializeField]
        private UILabel m_wood_value_label;       // 木値ラベル.
        [SerializeField]
        private UILabel m_list_button_label;      // リストラベル.
        [SerializeField]
        private UILabel m_create_button_label;    // 作成ボタンラベル.
#pragma warning restore 649

        //--------------------------------------------------
        // 定数.
        //--------------------------------------------------
        /// <summary>リソースパス.</summary>
        public static readonly string kResourcePath = "GuildRoom/OutSide/Material_Select_Window";

        //--------------------------------------------------
        // 外部から参照するメンバ変数.
        //--------------------------------------------------
        private UIFocusableComponent m_focus;     // フォーカスするコンポーネント.
        private IFurnitureCreateManager m_create_manager;     // カテゴリ情報の管理クラス.
        /// <summary>
        /// Kept only to hand to CategorySelectWindow when the category button is pressed.
        /// </summary>
        private CategoryBar.BarMetaData[] m_categories;      // カテゴリ配列.
        /// <summary>
        /// Null until a category lookup succeeds; while null, CheckMaterials keeps the create
        /// button disabled.
        /// </summary>
        private GuildRoomHouseCategoryElement m_select_category;
        /// <summary>
        /// Looked up in SetHousingLevel; when no entry exists for the level, the GP maximum becomes
        /// zero.
        /// </summary>
        private GuildRoomHouseLevelUpElement m_housing_level_up_element;
        private MaterialInfo m_material_info;

        //--------------------------------------------------
        // MonoBehaviourメソッド.
        //--------------------------------------------------
        protected override void Awake()
        {
            base.Awake();
            // The ChangeWindowComponent added here is fetched again by SetWindowFactory, so that
            // call must come after Awake, or GetComponent returns null and the assignment throws.
            m_create_button_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(gameObject, (int)WindowType.CategorySelect);
            // The category button hides this window and opens CategorySelectWindow beside it (a child would hide with it); the
            // window comes back only when that window's callback fires.
            m_category_button_label.transform.parent.gameObject.AddComponent<ActionCommandComponent>().action = () =>
            {
                gameObject.SetActive(false);
                var window = CategorySelectWindow.Create();
                window.transform.parent = this.transform.parent;
                // Gets the same manager that SelectCategoryCallBack later reads furniture_category
                // from.
                window.SetSelectCategoryManager(m_create_manager);
                window.SetCategories(m_categories);
                window.callback = () =>
                {
                    gameObject.SetActive(true);
                    SelectCategoryCallBack();
                };
            };
            // The list button starts disabled and grey; only SelectCategoryCallBack enables it,
            // after it finds a category.
            m_list_button_label.transform.parent.gameObject.AddComponent<ActionCommandComponent>().action = SetMadePossibleFurnitureListAction;
            m_list_button_label.transform.parent.gameObject.GetComponent<UIButton>().isEnabled = false;
            m_list_button_label.color = Color.gray;
        }

        /// <summary>制作ウィンドウのファクトリを設定.</summary>
        public void SetWindowFactory(IWindowFactory factory)
        {
            m_furniture_create.SetWindowFactory(factory);
            // The create button uses the same factory as the create UI, through the component
            // added in Awake.
            m_create_button_label.transform.parent.gameObject.GetComponent<ChangeWindowComponent>().window_factory = factory;
        }
        /// <summary>制作マネージャーを設定.</summary>
        public IFurnitureCreateManager create_manager
        {
            set
            {
                // Setting a manager resets its category, GP cost and key id to zero, whatever it
                // held before.
                m_create_manager = value;
                m_create_manager.furniture_category = 0;
                m_create_manager.cost_gp = 0;
                m_create_manager.cost_key_id = 0;
            }
        }

        //--------------------------------------------------
        // monoBehaviourメソッド.
        //--------------------------------------------------
        private void Start()
        {
            // Tells the create UI which window to go back to and which window lists made
            // furniture.
            m_furniture_create.SetBackWindow((int)WindowType.MaterialSelect);
            m_furniture_create.SetFurnitureListWindow((int)WindowType.MadeFurnitureList);
            m_category_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
            m_title_label.text = StringTable.GetStringTable(StringTable.TableData.GuildRoom_OutSide_Material_Select_Title);
            m_category_label.text = StringTable.GetStringTable(StringTable.TableData.GuildRoom_OutSide_Material_Select_CategoryLabel);
            m_category_button_label.text = StringTable.GetStringTable(StringTable.TableData.GuildRoom_OutSide_Material_Select_CategoryButton);
            m_gp_label.text = StringTable.GetStringTable(StringTable.TableData.GuildRoom_OutSide_Material_Select_GP);
            m_stone_label.text = StringTable.GetStringTable(StringTable.TableData.GuildRoom_OutSide_Material_Select_Stone);
            m_wood_label.text = StringTable.GetStringTable(StringTable.TableData.GuildRoom_OutSide_Material_Select_Wood);
            m_list_button_label.text = StringTable.GetStringTable(StringTable.TableData.GuildRoom_OutSide_Material_Select_ListButton);
            m_create_button_label.text = StringTable.GetStringTable(StringTable.TableData.GuildRoom_OutSide_Material_Select_CreateButton);
            // Every counter change updates the manager's GP cost and rechecks affordability.
            m_gp_counter.call_back = GPCounterCallBack;
            m_list_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
            m_create_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
            // Runs before any category is chosen, so it disables the create button; focus is built
            // after the labels and components are set up.
            CheckMaterials();
            UpdateFocusObjects();
        }

        public void SetHousingLevel(int level)
        {
            m_furniture_create.SetHousingLevel(level);
            // This element is used only when a category is chosen later; the counter's current max
            // stays as it is until then.
            m_housing_level_up_element = GlobalResources.GLOBAL_RESOURCES.guildRoomHouseLevelUpData.FindInLevel(level);
            CheckMaterials();
        }

        public void SetHeldFurniture(int now, int max)
        {
            m_furniture_create.SetHeldFurniture(now, max);
        }

        public void SetGP(long gp)
        {
            m_furniture_create.SetGP(gp);
            // A GP change can make the current counter value affordable or unaffordable, so the
            // check runs again.
            CheckMaterials();
        }

        public void SetStoneMax(int stone_max)
        {
            // Only forwarded; no recheck happens here. The create UI's stone and wood amounts come
            // from SetMaterialInfo.
            m_furniture_create.SetStoneMax(stone_max);
        }

        public void SetWoodMax(int wood_max)
        {
            m_furniture_create.SetWoodMax(wood_max);
        }

        public void SetMaterialInfo(MaterialInfo material_info)
        {
            // material_info must not be null, because its amounts are read straight away.
            m_material_info = material_info;
            m_furniture_create.SetMaterialAmount(material_info.stone_amount, material_info.wood_amount);
            CheckMaterials();
        }

        public void SetCategories(CategoryBar.BarMetaData[] categories)
        {
            m_categories = categories;
        }

        public override void OnChildClick(GameObject component)
        {
            // Clicks on children that have no ButtonCommandComponent are ignored.
            var command = component.GetComponent<ButtonCommandComponent>();
            if (command != null)
            {
                command.Execute();
            }
        }

        //--------------------------------------------------
        // private method.
        //--------------------------------------------------
        private void SetMadePossibleFurnitureListAction()
        {
            // Reached from the list button, which is enabled only when SelectCategoryCallBack has
            // found a category, so m_select_category is set here; the recipe list is filtered by
            // that category and the current counter GP.
            gameObject.SetActive(false);
            // 家具リストを作る.
            var list = GlobalResources.GLOBAL_RESOURCES.guildRoomHouseRecipeData.GetMadePossibleList(m_select_category.category, m_gp_counter.now_value);
            if (list == null) return;
            var furnitures = new FurnitureBar.BarMetaData[list.Count];
            for (int	i = 0; i < furnitures.Length; ++i)
            {
                // Each recipe becomes a bar that carries only a furniture with the recipe's
                // create_furniture_id.
                furnitures[i] = new FurnitureBar.BarMetaData() { furniture = new Furniture() { id = list[i].create_furniture_id } };
            }
            // 家具リストWindowを設定し表示.
            var window = MadePossibleFurnitureListWindow.Create();
            window.transform.parent = this.transform.parent;
            window.SetFurnitures(furnitures);
            // Back shows this window again and destroys the list window.
            window.SetBackButtonAction(() =>
            {
                gameObject.SetActive(true);
                Destroy(window.gameObject);
            });
        }

        private void SelectCategoryCallBack()
        {
            // The category id comes from the shared manager, where the category selection left it;
            // a lookup miss goes to the else branch.
            m_select_category = GlobalResources.GLOBAL_RESOURCES.guildRoomHouseCategoryData.Find(m_create_manager.furniture_category);
            if (m_select_category != null)
            {
                m_create_manager.furniture_category = m_select_category.category;
                m_gp_counter.max = m_housing_level_up_element != null ? m_housing_level_up_element.use_gp_max : 0;
                m_create_manager.cost_key_id = m_select_category.key_item_id;
                m_category_button_label.text = m_select_category.name;
                m_stone_value_label.text = m_select_category.material_stone.ToString();
                m_wood_value_label.text = m_select_category.material_wood.ToString();

                int min = 0;
                int max = 0;
                // Fills min and max for this category at the create UI's house level; both start
                // at zero in case nothing is written.
                GlobalResources.GLOBAL_RESOURCES.guildRoomHouseRecipeData.GetGPRange(m_select_category.category, m_furniture_create.housing_level, ref min, ref max);
                m_gp_counter.min = min;
                // Each new category starts the counter at its lowest GP.
                m_gp_counter.now_value = min;
                // Caps the recipe maximum at the house level's GP limit, e.g. a recipe max of 500
                // at a level limit of 300 gives 300. With no level entry the maximum is zero, as above.
                max = m_housing_level_up_element == null ? 0 : (max > m_housing_level_up_element.use_gp_max ? m_housing_level_up_element.use_gp_max : max);
                m_gp_counter.max = max;

                // リストボタンを活性化..
                m_list_button_label.transform.parent.gameObject.GetComponent<UIButton>().isEnabled = true;
                m_list_button_label.color = Color.white;
            }
            else
            {
                // No category found: the button text goes back to its default, and the list and
                // create buttons are disabled; the method returns before CheckMaterials, which
                // would only disable create again.
                m_category_button_label.text = StringTable.GetStringTable(StringTable.TableData.GuildRoom_OutSide_Material_Select_CategoryButton);
                // リストボタンを非活性化..
                m_list_button_label.transform.parent.gameObject.GetComponent<UIButton>().isEnabled = false;
                m_list_button_label.color = Color.gray;

                // 作成ボタンを非活性化..
                m_create_button_label.transform.parent.gameObject.GetComponent<UIButton>().isEnabled = false;
                m_create_button_label.color = Color.gray;
                return;
            }
            CheckMaterials();
        }

        private void GPCounterCallBack(int value)
        {
            // The manager's cost follows the counter; the label shows the same value.
            m_create_manager.cost_gp = value;
            m_gp_value_label.text = value.ToString();

            CheckMaterials();
        }

        /// <summary>
        /// Each cost is compared with &lt;=, so an exact amount is enough. Example: counter 200
        /// with 150 GP held makes gp false, so the GP label turns red and create stays disabled
        /// even if stone and wood are covered.
        /// </summary>
        private void CheckMaterials()
        {
            if (m_select_category == null)
            {
                m_create_button_label.transform.parent.gameObject.GetComponent<UIButton>().isEnabled = false;
                m_create_button_label.color = Color.gray;
                return;
            }
            // Compares the counter's current value, not the manager's cost_gp.
            var gp = m_gp_counter.now_value <= m_furniture_create.gp;
            var stone = m_select_category.material_stone <= m_furniture_create.stone_amount;
            var wood = m_select_category.material_wood <= m_furniture_create.wood_amount;
            var all = false;
            if (gp && stone && wood)
            {
                all = true;
            }
            m_furniture_create.gp_value_label_color = gp ? Color.white : Color.red;
            m_furniture_create.stone_label_color = stone ? Color.white : Color.red;
            m_furniture_create.wood_label_color = wood ? Color.white : Color.red;
            m_create_button_label.transform.parent.gameObject.GetComponent<UIButton>().isEnabled = all;

            m_create_button_label.color = all ? Color.white : Color.gray;
        }

        /// <summary>フォーカスオブジェクトを更新.</summary>
        private void UpdateFocusObjects()
        {
            // Focus order: create UI objects, category button, counter objects, list button,
            // create button.
            var list = new System.Collections.Generic.List<GameObject>(m_furniture_create.GetFocusObjects());
            list.Add(m_category_button_label.transform.parent.gameObject);
            list.AddRange(m_gp_counter.GetFocusObjects());
            list.Add(m_list_button_label.transform.parent.gameObject);
            list.Add(m_create_button_label.transform.parent.gameObject);

            if (m_focus != null)
            {
                // The old focus object is destroyed at once before the new one is made, so
                // repeated calls leave a single focus component.
                DestroyImmediate(m_focus.gameObject);
            }
            m_focus = UIFocusableComponent.CreateAndSetFocus(list.ToArray(), UIFocusableComponent.OperationMode.Corsshair, gameObject);
        }
    }
}
