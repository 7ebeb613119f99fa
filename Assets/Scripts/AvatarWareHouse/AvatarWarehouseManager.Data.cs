using System.Linq;

namespace AvatarWareHouse {
    public partial class AvatarWarehouseManager {
        /// <summary>
        /// 装備保管タイプ一覧
        /// </summary>
        public enum AvatarListType {
            /// <summary>
            /// These numeric values select which dictionary GetAvatarList reads.
            /// </summary>
            Bag = 0, // バッグ
            Warehouse = 1, // 倉庫
            AvatarWarehouse = 2, // 服ボックス
        }

        /// <summary>
        /// 装備カテゴリ一覧
        /// 変更時AvatarKindExtentionも修正必須
        /// AvatarKindExtention.IsComposite...等々
        /// </summary>
        public enum AvatarKind {
            /// <summary>
            /// Values run from 0 to MAX without gaps. Init creates one list per value below MAX,
            /// and the dictionaries are looped over by casting ints back to this enum.
            /// </summary>
            All = 0, // 全て [0]
            Weapon, // 武器 [1]
            Cloth, // 服 [2]
            Short_Sword, // (武器：ショートソード / 基本片手)　[3]
            Sword, // (武器：直剣 / 基本片手)　[4]
            Two_Hand_Sword, // (武器：両手剣 / 基本両手)　[5]
            Blunt, // (武器：打撃 / 基本片手)　[6]
            Ax, // (武器：斧 / 基本片手)　[7]
            Gun, // (武器：銃 / 基本片手)　[8]
            Two_Hand_Bow, // (武器：弓 / 基本両手)　[9]
            Cane, // (武器：杖 / 基本両手)　[10]
            Two_Hand_Gun, // (武器：銃 / 基本両手)　[11]
            Spear, // (武器：槍 / 基本片手)　[12]
            Two_Hand_Spear, // (武器：両手槍 / 基本両手)　[13]
            Knuckle, // (武器：ナックルコット / 基本片手)　[14]
            One_Hand_Cane, // (武器：杖 / 基本片手)　[15]
            MagicTool, // (武器：術道具)　[16]
            Shield, // (武器：盾 / 基本片手)　[17]
            Head, // (防具：頭)　[18]
            Top_Body, // (防具：胴)　[19]
            Under_Body, // 下半身　[20]
            Accessory, // (防具：装飾品)　[21]
            CompositeHTU, // 労働服[22]
            CompositeHT, // 頭上げ[23]
            CompositeTU, // 上下[24]
            CompositeAll, // バランススーツ[25]

            /// <summary>
            /// MAX is a count, not a category, and never gets a list. Add new kinds before it.
            /// </summary>
            MAX, // [26]
        }

        /// <summary>
        /// 絞込み設定用データ
        /// </summary>
        public class FilterData {

            public enum SortType {
                None = 0,
                AtoZ,
                ZtoA,
            }

            public enum SearchType {
                Match = 0,
                KeyWord,
            }

            /// <summary>
            /// フィルター分類区分
            /// </summary>
            public AvatarKind kind;

            /// <summary>
            /// フィルター検索タイプ
            /// </summary>
            public SearchType search;

            /// <summary>
            /// フィルター検索ワード
            /// </summary>
            public string searchWord;

            /// <summary>
            /// フィルターソート
            /// </summary>
            public SortType sort;

            public FilterData() {
                kind = AvatarKind.All;

                // New filters search by keyword with an empty word, which GetAvatarList treats as
                // no search.
                search = SearchType.KeyWord;
                searchWord = string.Empty;

                sort = SortType.None;
            }

            /// <summary>
            /// ディープコピー
            /// 参照渡しではなく値渡し
            /// </summary>
            /// <param name="setData"></param>
            public FilterData(FilterData setData) {
                // All fields are enums or strings, so copying them field by field leaves the copy
                // independent of setData.
                kind = setData.kind;

                search = setData.search;
                searchWord = setData.searchWord;

                sort = setData.sort;
            }

            /// <summary>
            /// 絞込みされているか判定
            /// </summary>
            public bool IsFiler {
                get {
                    // Returns false only for kind All with an empty search word and sort None. Any
                    // other combination counts as filtered, including kind All with a sort set.
                    if (kind == AvatarKind.All) {
                        if (searchWord != string.Empty)
                            return true;
                        else if (this.sort == SortType.None)
                            return false;
                    }
                    return true;
                }
            }
        }
    }
}
