/*
 * Bar variant that swaps the base's fill gauge for an hourglass sprite and adds a category-name
 * label. The MetaData setter stores the situation through the base's protected meta_data. It shows
 * the hourglass only while production is unfinished, and moves or hides labels for expansion parts
 * and finished items. It then looks up the recipe and its category to fill the category label.
 * Start hides the inherited gauge sprites, and the overridden Update counts down while the
 * hourglass is visible.
 */
using System;
using UnityEngine;

namespace GuildRoom
{
    public class FurnitureCreateHourglassBar : FurnitureCreateBar
    {
        [SerializeField]
        private UISprite m_hourglass_sprite = null; // 砂時計のスプライト

        [SerializeField]
        private UILabel categoryNameLabel = null; // カテゴリ名表示ラベル


        //ファイルパス
        public static readonly string kResourcePath = "GuildRoom/FurnitureCreateHourglassBar";

        public override object MetaData
        {
            get
            {
                return meta_data;
            }

            set
            {
                // BarMetaData here is the nested FurnitureCreateBar.BarMetaData, reached through
                // inheritance.
                this.meta_data = value as BarMetaData;

                if (this.meta_data.situation.is_open)
                {
                    // 時間の更新で表示情報を切り替える
                    var is_create = this.meta_data.situation.finish_time <= DateTime.Now;

                    this.m_hourglass_sprite.gameObject.SetActive(!is_create);

                    // 拡張部品の時は、砂時計から拡張部品へに変更する
                    // 作成済の時は、作成完了へ表示を変更する
                    if (this.meta_data.situation.recipe_id == 0)
                    {
                        // 拡張部品
                        this.name_label_text = StringTable.GetStringTable(StringTable.TableData.GUILD_ROOM_HOUSE_FURNITURE_CREATE_BAR_TEXT_4);
                        // Expansion parts hide the category text and move the name label to the
                        // local origin.
                        this.categoryNameLabel.enabled = false;
                        // 場所もずらす
                        this.nameLabelObj.transform.SetLocalPosY( 0 );
                        this.nameLabelObj.transform.SetLocalPosX( 0 );
                    }
                    else if(is_create)
                    {
                        // 作成済み
                        this.name_label_text = StringTable.GetStringTable(StringTable.TableData.GUILD_ROOM_HOUSE_FURNITURE_CREATE_BAR_TEXT_6);
                        // 場所もずらす
                        this.nameLabelObj.transform.SetLocalPosX( 0 );
                        this.categoryNameLabel.transform.SetLocalPosX(0);
                    }
                }

                create_bar_active = this.meta_data.situation.is_open;
                // Unlike the base, the extension bar is derived directly from is_open rather than
                // from create_bar's active state.
                extension_bar_active = !this.meta_data.situation.is_open;

                // カテゴリ名を設定する
                GuildRoomHouseRecipeElement recipe_element =
                    GlobalResources.GLOBAL_RESOURCES.guildRoomHouseRecipeData.Find(
                        this.meta_data.situation.recipe_id);

                // The category lookup runs whatever the open state; with no matching recipe the
                // category label keeps its previous text.
                if (recipe_element == null)
                {
                    return;
                }

                var category_element =
                    GlobalResources.GLOBAL_RESOURCES.guildRoomHouseCategoryData.Find(
                        recipe_element.category);

                if (category_element != null)
                {
                    this.categoryNameLabel.text = category_element.name;
                }
            }
        }

        protected override void Start()
        {
            base.Start();
            // The base gauge sprites are never used by this variant, so they are hidden once at
            // start.
            this.time_back_sprite_active = false;
            this.time_sprite_active = false;
        }
        protected override void Update()
        {
            if (this.meta_data == null) {return;}
            // Hiding the hourglass when time runs out turns every later frame into an early
            // return.
            if (!this.m_hourglass_sprite.gameObject.activeSelf) {return;}

            TimeSpan remain_time = (TimeSpan) (this.meta_data.situation.finish_time - DateTime.Now);
            // Any positive fraction of a minute still counts as running.
            if (remain_time.TotalMinutes > 0) //時間を更新する
            {
                this.name_label_text = string.Format(StringTable.GetStringTable(StringTable.TableData.GUILD_ROOM_HOUSE_CREATE_WINDOW_TEXT_3), (int) remain_time.TotalHours, remain_time.Minutes, remain_time.Seconds);
            }
            else
            {
                this.m_hourglass_sprite.gameObject.SetActive(false);
                // Finished layout matches the setter's finished branch: both labels are moved to
                // local x 0.
                this.nameLabelObj.transform.SetLocalPosX( 0 );
                this.categoryNameLabel.transform.SetLocalPosX( 0 );
                this.name_label_text =
                    StringTable.GetStringTable(StringTable.TableData
                        .GUILD_ROOM_HOUSE_FURNITURE_CREATE_BAR_TEXT_6);
            }
        }
    }
}
