/*
 * Tracks the state for shortening a furniture build: the bag and warehouse inventory lists, the
 * shortening item's data, the selected slot and that slot's finish time. Item counts add up the
 * itemCount of every entry in both lists whose itemNo matches. The time math treats
 * shorteningItemInfo.generalValue1 as the minutes that one item cuts. shorteningItemInfo must be
 * assigned before any counting or shortening method runs, because each of them dereferences it.
 * selectFinishTime should be set before remainingTime, GetAvailableShorteningItemNum or
 * SetUseShorteningNum read it.
 */
using System;
using System.Collections.Generic;

namespace MyRoom
{
    /// <summary>
    /// 家具ビルド管理クラス
    /// </summary>
    public class FurnitureBuildManager
    {
        private List<InventoryListResponsePacket.Bag> _bagList;
        private List<InventoryListResponsePacket.Bag> _warehouseList;
        /// <summary>
        /// Backing value for selectFinishTime; it has no getter, so it is read only through
        /// remainingTime and the shortening calculations.
        /// </summary>
        private DateTime _selectFinishTime;
        private DateTime _usedRemainingTime;

        /// <summary>
        /// バッグリスト
        /// </summary>
        public List<InventoryListResponsePacket.Bag> bagList
        {
            // Created empty on first read, so the getter never returns null and callers fill this
            // same instance.
            get { return _bagList ?? (_bagList = new List<InventoryListResponsePacket.Bag>()); }
        }

        /// <summary>
        /// 倉庫リスト
        /// </summary>
        public List<InventoryListResponsePacket.Bag> warehouseList
        {
            get { return _warehouseList ?? (_warehouseList = new List<InventoryListResponsePacket.Bag>()); }
        }

        /// <summary>
        /// 短縮道具情報
        /// </summary>
        public ItemElement shorteningItemInfo { get; set; }

        /// <summary>
        /// 選択している枠のインデックス
        /// </summary>
        public int selectSlotIdx { get; set; }

        /// <summary>
        /// 選択している枠の終了時間
        /// </summary>
        public DateTime selectFinishTime
        {
            set { _selectFinishTime = value; }
        }

        /// <summary>
        /// 選択している枠の残り時間
        /// </summary>
        public TimeSpan remainingTime
        {
            get { return _selectFinishTime - DateTime.Now; }
        }

        /// <summary>
        /// 道具使ったとしての終了時間
        /// </summary>
        public DateTime usedRemainingTime
        {
            get { return _usedRemainingTime; }
        }

        /// <summary>
        /// (購入して)道具を使う数
        /// </summary>
        public int buyUseShorteningAmount { get; set; }

        /// <summary>
        /// 所持している短縮道具数.
        /// </summary>
        /// <returns></returns>
        public int GetPossessionShorteningItemNum()
        {
            int result = 0;

            result += GetShorteningItemNum(bagList);
            result += GetShorteningItemNum(warehouseList);

            return result;
        }

        /// <summary>
        /// 短縮道具数を取得する
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private int GetShorteningItemNum(List<InventoryListResponsePacket.Bag> list)
        {
            int wkResult = 0;
            for (int i = 0; i < list.Count; ++i)
            {
                var bag = list[i];
                // Only entries whose itemNo matches the shortening item count, and the itemCount
                // values of several matching entries add up.
                if (bag.itemNo != shorteningItemInfo.itemNo)
                {
                    continue;
                }

                wkResult += bag.itemCount;
            }
            return wkResult;
        }

        /// <summary>
        /// 使用可能の短縮道具数を取得する
        /// 残り時間から使用可能なものを減算したものを利用
        /// </summary>
        /// <returns></returns>
        public int GetAvailableShorteningItemNum()
        {
            // 最大数を計算
            var maxTime = new TimeSpan(0, shorteningItemInfo.generalValue1, 0);
            var result = 0;
            var calcDateTime = _selectFinishTime;
            while (true)
            {
                // Each step removes one item's worth of time; with the finish 25 minutes away and
                // generalValue1 of 10, the steps land 15 and 5 minutes ahead and then 5 minutes
                // past now, giving 2, so an item whose full duration would run past now is not
                // counted.
                calcDateTime -= maxTime;

                if (calcDateTime <= DateTime.Now)
                {
                    break;
                }
                result++;
            }
            return result;
        }

        /// <summary>
        /// 短縮アイテムを使用する設定.
        /// </summary>
        /// <param name="num">使用する数</param>
        public void SetUseShorteningNum(int num)
        {
            // The result is the finish time minus generalValue1 times num minutes, e.g. 10 minutes
            // per item with num 3 moves it 30 minutes earlier; it is not clamped to the current
            // time.
            _usedRemainingTime = _selectFinishTime - new TimeSpan(0, shorteningItemInfo.generalValue1 * num, 0);
        }
    }
}
