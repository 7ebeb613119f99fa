/*
 * Shows the furniture-category picker used for crafting, and adds a list of recipe names that is
 * rebuilt each time a category bar is clicked. A caller gets an instance from Create, then passes
 * the bar data to the four-argument SetFurnitureCategories along with housing level, held
 * materials and delivery recipe IDs. Those three values are stored and reused as FindAll filters
 * on every click, so until that call the filters are level 0 and empty arrays. Awake fills the
 * fixed labels and leaves the recipe list blank, and the recipe scroll view is added to the focus
 * targets.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MyRoom
{
    /// <summary>
    /// パーツカテゴリー選択用ページ
    /// </summary>
    public class CreateCategorySelectWindow : FurnitureCategorySelectWindow
    {
        /// <summary>
        /// 右タイトルラベル
        /// </summary>
        [SerializeField]
        private UILabel m_right_title_label = null;

        /// <summary>
        /// メニューラベル
        /// </summary>
        [SerializeField]
        private UILabel m_menu_label = null;

        /// <summary>
        /// レシピ一覧ラベル.
        /// </summary>
        [SerializeField]
        private UILabel m_recipe_list_label = null;

        /// <summary>
        /// レシピスクロールビュー.
        /// </summary>
        [SerializeField]
        private Collider m_recipe_list_scroll = null;

        /// <summary>
        /// 拠点レベル.
        /// </summary>
        private int m_housing_level = 0;

        /// <summary>
        /// 選択した家具のカテゴリー.
        /// </summary>
        private MyRoomRecipeCategoryElement.CATEGORY m_category;

        /// <summary>
        /// アイテム.
        /// </summary>
        MyRoomRecipeElement.MaterialInfo[] m_items = new MyRoomRecipeElement.MaterialInfo[0];

        /// <summary>
        /// 納品レシピ.
        /// </summary>
        int[] m_delivery_recipes = new int[0];


        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public CreateCategorySelectWindow() : base()
        {
        }

        /// <summary>
        /// ロード.
        /// </summary>
        public static CreateCategorySelectWindow Create()
        {
            // Instantiates the prefab at this resource path under the UI root and returns its
            // CreateCategorySelectWindow component, which is null if the prefab lacks one.
            return CommonApiBase.CreateUi(
                GameConstants.UI_ROOT_PATH,
                "MyRoom/CreateCategorySelectWindow")
                .GetComponent<CreateCategorySelectWindow>();
        }

        /// <summary>
        /// 家具のカテゴリー.
        /// </summary>
        public MyRoomRecipeCategoryElement.CATEGORY category
        {
            // Only stores the value for callers to read back; setting it does not refresh the
            // recipe list.
            get { return m_category; }
            set { m_category = value; }
        }

        /// <summary>
        /// 初期化処理.
        /// </summary>
        protected override void Awake()
        {
            // 親クラスの初期化処理.
            base.Awake();

            // OKボタン.
            ok_button.SetPanelControl(this);

            // キャンセルボタン.
            cancle_button.SetPanelControl(this);
            // The cancel button is relabelled as a close button, and the title, right title and
            // menu texts come from the string table.
            cancle_button.label_text = StringTable.GetStringTable(StringTable.TableData.COMMON_CLOSE);
            title_label_text = StringTable.GetStringTable(StringTable.TableData.MYROOMCREATECATEGORYSELECTWINDOW__TITLE_LABEL);
            m_right_title_label.text = StringTable.GetStringTable(StringTable.TableData.MYROOMCREATECATEGORYSELECTWINDOW__RIGHT_TITLE_LABEL);
            m_menu_label.text = StringTable.GetStringTable(StringTable.TableData.MYROOMCREATECATEGORYSELECTWINDOW__MENU_LABEL);
            // Stays empty until a category bar is clicked, because its content depends on the
            // chosen category.
            m_recipe_list_label.text = string.Empty;
        }

        /// <summary>
        /// 家具カテゴリーのセット.
        /// </summary>
        public void SetFurnitureCategories(FurnitureCategoryBar.BarMetaData[] meta_datas, int housing_level, 
            MyRoomRecipeElement.MaterialInfo[] items, int[] delivery_recipes)
        {
            // Kept for ClickFurnitureCategoryBar, which passes these three values to FindAll on
            // every click; the arrays are stored by reference, not copied.
            m_housing_level = housing_level;
            m_items = items;
            m_delivery_recipes = delivery_recipes;

            // 親の処理を実行
            SetFurnitureCategories(meta_datas);
        }

        /// <summary>
        /// フォーカスさせるオブジェクトを取得.
        /// </summary>
        protected override GameObject[] GetFocusObjects()
        {
            // Copies the base focus targets into a list so that one more object can be appended.
            List<GameObject> focusObjs = new List<GameObject>(base.GetFocusObjects());
            // The recipe scroll collider's object is added so the recipe list can also take focus;
            // m_recipe_list_scroll must be assigned in the inspector.
            focusObjs.Add(m_recipe_list_scroll.gameObject);

            return focusObjs.ToArray();
        }

        /// <summary>
        /// 家具カテゴリーバーを押した時の処理.
        /// </summary>
        /// <param name="bar"></param>
        protected override void ClickFurnitureCategoryBar(BarBase bar)
        {
            // 親の処理を実行
            base.ClickFurnitureCategoryBar(bar);

            // レシピを更新
            FurnitureCategoryBar.BarMetaData meta_data = (FurnitureCategoryBar.BarMetaData)bar.MetaData;

            // レシピリストを更新.
            MyRoomRecipeElement[] recipes = GlobalResources.GLOBAL_RESOURCES.myRoomRecipeData.FindAll(
                meta_data.category_id, m_housing_level, m_items, m_delivery_recipes);

            // Built up as one string; for example, three recipes where one has an empty result
            // name give two formatted entries.
            string recipe_list = string.Empty;
            // A null result from FindAll is treated like no recipes, so the label ends up blank.
            if (recipes != null)
            {
                for (var i = 0; i < recipes.Length; i++)
                {
                    var recipe = recipes[i];

                    string create_item_name = recipe.create_item_name;
                    if (string.IsNullOrEmpty(create_item_name) == false)
                    {
                        // The string-table format receives the name as argument {0}, and any
                        // separator between entries has to come from that format because nothing
                        // else is inserted.
                        recipe_list += string.Format(StringTable.GetStringTable(StringTable.TableData.MYROOMCREATECATEGORYSELECTWINDOW__RECIPE_LIST_LABEL_FORMAT), create_item_name);
                    }
                }
            }
            // Replaces the previous category's text, so switching categories never leaves entries
            // from another category.
            m_recipe_list_label.text = recipe_list;
        }

    } // class CreateCategorySelectWindow
} // namespace MyRoom
