/*
 * Builds the list of furniture-crafting categories currently available. The task fetches the
 * category ids, then the server time, resolves each id against global category data, and converts
 * each end date from server time to local time by adding the offset between the two clocks. It
 * then removes categories that have not started by server time or have already ended by local
 * time, and the callback fires once the list is final. categories returns a copy, so callers
 * cannot change the stored list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GuildRoom
{
    public class FurnitureCreateCategoryManager : IFurnitureCreateCategoryManager
    {
        #region implement IFurnitureCreateCategoryManager
        public CategoryBar.BarMetaData[] categories { get { return m_categories.ToArray(); } }

        public Coroutine UpdateCategories(Action dst)
        {
            // Runs the task through CommonUtilBase rather than a behaviour passed in by the
            // caller.
            return CommonUtilBase.StartCoroutine(UpdateCategoriesTask(dst));
        }

        private IEnumerator UpdateCategoriesTask(Action dst)
        {
            // インスタージ中リクエスト訂正
            ConnectCounter.GetInstance().PlusCount();
            // 表示するカテゴリー情報をクリアする
            m_categories.Clear();
            // カテゴリー情報を取得する
            int[] category_ids = null;
            yield return CommonApi.GuildRoomHouseCreateCategoryGet(
                response =>
                {
                    category_ids = response.category_list;
                }
            );
            // Local time is the starting value, so if the callback leaves it unchanged the
            // server/local offset is roughly zero.
            DateTime server_time = DateTime.Now;
            yield return CommonApi.GetServerTime(response => server_time = response);
            DateTime now_time = DateTime.Now;
            // Iterating in reverse adds categories in the reverse of the server's order; ids with
            // no matching data are skipped.
            for (int i = category_ids.Length - 1; 0 <= i; --i)
            {
                GuildRoomHouseCategoryElement element = GlobalResources.GLOBAL_RESOURCES.guildRoomHouseCategoryData.Find(category_ids[i]);
                if (element != null)
                {
                    CategoryBar.BarMetaData meta_data = new CategoryBar.BarMetaData();
                    meta_data.element = element;
                    // Example: an end date of 12:00 server time, with the server at 10:00 and
                    // local time 10:05, gives a finish_time of 12:05 local.
                    meta_data.finish_time = element.end_date.HasValue ?
                        (DateTime?)(now_time + (element.end_date.Value - server_time)) :
                        null;
                    m_categories.Add(meta_data);
                }
            }
            // 開始日、終了日でフィルターをかける
            m_categories.RemoveAll(
                meta_data =>
                {
                    if (meta_data.element == null)
                    {
                        return true;
                    }
                    // 開始
                    if (meta_data.element.start_date.HasValue && server_time < meta_data.element.start_date.Value)
                    {
                        return true;
                    }
                    // 終了
                    if (meta_data.finish_time.HasValue && meta_data.finish_time.Value <= now_time)
                    {
                        return true;
                    }
                    return false;
                }
            );
            ConnectCounter.GetInstance().MinusCount();
            dst();
        }
        #endregion

        #region property
        /// <summary>
        /// カテゴリー情報
        /// </summary>
        private List<CategoryBar.BarMetaData> m_categories = new List<CategoryBar.BarMetaData>();
        #endregion
    }
}
