/*
 * Reuses the rank window as an information view. Awake swaps the select title, hides the
 * description window and shows the get window. SetRanks asks the acquisition object to update,
 * then copies its ranks into the window, clicks the first enabled bar and rebuilds focus.
 */
using UnityEngine;

namespace WvWMenu
{
    public class RankInfoWindow : WvWRank.RankGetWindow
    {
        #region Unity lifecycle

        public static RankInfoWindow Create()
        {
            return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH,
                "prefab/ui/clan/wvw_menu/wvw_rank_window").GetComponent<RankInfoWindow>();
        }

        protected override void Awake()
        {
            base.Awake();

            select_title_label_text = StringTable.GetStringTable(StringTable.TableData.Wvw_select_rule);

            description_window_active = false;
            get_window_active = true;
        }
        #endregion

        public override void SetRanks(WvWRank.IRankListAcquisition rank_list_acquisition)
        {
            this.rank_list_acquisition = rank_list_acquisition;
            var game_object = this.gameObject;

            this.rank_list_acquisition.UpdateStart(() =>
            {
                // Unity's overloaded null check makes the callback do nothing if the window was
                // destroyed before the update finished.
                if (game_object != null) {
                    this.rank_list_meta_datas = this.rank_list_acquisition.ranks;
                    FirstEnabledBarClick();
                    UpdateFocus();
                }
            });
        }
    }
}
