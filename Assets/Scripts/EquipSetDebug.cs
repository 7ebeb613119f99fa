/*
 * Provides a debug panel, drawn with Unity's immediate-mode GUILayout, for exercising the server
 * calls that save, load and apply numbered equipment sets. OnGUI_Draw lays out a page selector
 * and, on page 0, three action buttons plus a text field whose parsed value becomes setNo; each
 * button starts a coroutine with that number. The coroutines chain requests with yield return,
 * fill locals from each callback, read them in later steps, and report through Chat.AddMessage or
 * Debug.Log. GetItemName turns item unique numbers into names using a fetched inventory list and
 * the global item table, and is shared by the load and equip paths.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Besides the page and set-number fields, it holds no state; OnGUI_Draw issues GUILayout calls, so
/// it is only valid when called during a GUI event.
/// </summary>
public class EquipSetDebug : MonoBehaviour
{
    /// <summary>
    /// Zero-based index of the panel page; shown as state + 1 and wrapped into 0..stateMax-1 by the
    /// arrow buttons.
    /// </summary>
    private int state = 0;
    /// <summary>
    /// Number of panel pages; with 1, both arrows leave state at 0 (left: 0 → -1 → 0, right: 0 → 1
    /// → 0), so only case 0 is ever drawn.
    /// </summary>
    private int stateMax = 1;

    /// <summary>
    /// Set number handed to the coroutines; re-derived from inputSetNo on every draw of page 0 and
    /// kept within 1..5.
    /// </summary>
    private int setNo = 1;
    /// <summary>
    /// Raw text of the set-number field, kept as a string so partial or invalid input survives
    /// between draws while setNo falls back to 1.
    /// </summary>
    private string inputSetNo = "1";

    /// <summary>
    /// 設定可能な集合ボタンの最大値を取得
    /// </summary>
    /// <returns>集合ボタンの最大値</returns>
    private int GetEquipSetDefaultSetNoMax()
    {
        //表示データの取得
        ConstElement _data = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.EQUIP_SET_DEFAULT_SET_NO_MAX);

        //戻り値
        int _ret = _data != null ? int.Parse(_data.value[0]) : 3;

        //戻し
        return _ret;
    }
    // GUI 表示

    public void OnGUI_Draw(float cx, float bw, float bm, float bh, float wy)
    {
        //描画エリアの作成
        Rect área = new Rect(
            cx - (bw * 4 + bm * 3) / 2, wy,
            bw * 6, bh * 12//各ボタン×12行
        );
        // The area is bw*6 wide and bh*12 tall, with its left edge at cx minus half of four
        // buttons plus three margins; for cx=500, bw=100, bm=10 that is 500 - 430/2 = 285.
        GUILayout.BeginArea(área);

        //ステート選択部分の表示
        GUILayout.BeginHorizontal();
        // Left arrow steps back one page, wrapping from 0 to the last page.
        if (GUILayout.Button("←", GUILayout.Width(bw), GUILayout.Height(bh)))
        {
            state--;
            if (state < 0)
            {
                state = stateMax - 1;
            }
        }
        // Its click result is ignored, so this button only serves as a label showing the 1-based
        // page, such as 1/1.
        GUILayout.Button($"状態（{state + 1}/{stateMax}）", GUILayout.Width(bw), GUILayout.Height(bh));
        // Right arrow steps forward, wrapping past the last page back to 0.
        if (GUILayout.Button("→", GUILayout.Width(bw), GUILayout.Height(bh)))
        {
            state++;
            if (state >= stateMax)
            {
                state = 0;
            }
        }
        GUILayout.EndHorizontal();

        // Only page 0 has content; any other state would draw nothing below the selector.
        switch (state)
        {
            ///集合ボタンの保存・読み込み・装備
            case 0:
                {
                    GUILayout.BeginHorizontal();
                    // These handlers run before the text field below is parsed, so a click uses
                    // the setNo computed on the previous draw.
                    if (GUILayout.Button($"集合ボタン 保存", GUILayout.Width(bw), GUILayout.Height(bh)))
                    {
                        //指定の集合ボタンに現在の装備情報を保存
                        CommonUtilBase.StartCoroutine(Test_EquipSetSaveStart(setNo));
                    }
                    if (GUILayout.Button($"集合ボタン 読み込み", GUILayout.Width(bw), GUILayout.Height(bh)))
                    {
                        //指定の集合ボタンからの装備情報を読み込み
                        CommonUtilBase.StartCoroutine(Test_EquipSetLoadStart(setNo));
                    }
                    if (GUILayout.Button($"集合ボタン 装備", GUILayout.Width(bw), GUILayout.Height(bh)))
                    {
                        //指定の集合ボタンの装備情報を反映
                        CommonUtilBase.StartCoroutine(Test_EquipSetEquipStart(setNo));
                    }
                    // The result is ignored, so this acts as a caption for the text field beside
                    // it.
                    GUILayout.Button($"集合ボタン -", GUILayout.Width(bw), GUILayout.Height(bh));
                    inputSetNo = GUILayout.TextField(inputSetNo, GUILayout.Width(bw), GUILayout.Height(bh));
                    // Examples: "3" stays 3, "-2" is raised to 1, "abc" or an empty field gives 1,
                    // and "9" is cut to 5 by the clamp below.
                    if (int.TryParse(inputSetNo, out setNo))
                    {
                        setNo = Mathf.Max(1, setNo);
                    }
                    else
                    {
                        setNo = 1;
                    }
                    // The clamp runs after both branches, so every path ends in 1..5.
                    setNo = Mathf.Clamp(setNo, 1, 5);
                    GUILayout.EndHorizontal();
                }
                break;
        }

        // Pairs with BeginArea above; GUILayout expects every Begin call to be matched by its End
        // call.
        GUILayout.EndArea();
    }

    /// <summary>
    /// 指定の集合ボタンに現在の装備情報を保存するコルーチン
    /// </summary>
    private IEnumerator Test_EquipSetSaveStart(int setNo)
    {
        // Filled by the first request's callback and passed into the second request, so the
        // callback has to have run by the time the first yield resumes.
        EquipListResponsePacket eqRes = null;

        yield return CommonApi.GetEquipInfoListStart((res) =>
        {
            eqRes = res;
        });

        string message = string.Empty;

        // Saves the fetched equipped and avatar item lists under setNo; these arguments are read
        // when this call is made, after the first yield.
        yield return CommonApi.EquipSetSaveStart((response) =>
        {
            // message starts empty, so the chat line holds only the result value.
            message += $"result : {response.result}";
            Chat.AddMessage("Debug", message);
        }, setNo, eqRes.inEquipItemList, eqRes.avatarItemList);

    }

    /// <summary>
    /// Fetches the inventory before loading the set so the unique numbers in the response can be
    /// turned into names.
    /// </summary>
    private IEnumerator Test_EquipSetLoadStart(int setNo)
    {
        List<InventoryListResponsePacket.Bag> bagList = new List<InventoryListResponsePacket.Bag>();

        //最新のUniqueID含め所持品を取得
        yield return CommonApi.GetInventoryItemListStart((inventory) =>
        {
            InventoryListResponsePacket.Bag[] bag = inventory.inBag;

            // Copies every bag entry into bagList, which the later callback captures.
            for (var i = 0; i < bag.Length; i++)
            {
                var item = bag[i];
                bagList.Add(item);
            }
        }
        );

        //指定の集合ボタンから装備しているアイテムの情報のUniqueIDを取得
        yield return CommonApi.EquipSetLoadStart((response) =>
        {
            // Lists the nine equipped slots (tops, bottoms, caps, two weapons, four accessories),
            // the nine avatar slots in the same order, then the names of both groups; a slot whose
            // number is not positive or not in the bag shows an empty name.
            string message = string.Empty;
            message +=
                $"装備UID : " +
                $"{response.TopsUID}," +
                $"{response.BottomsUID}," +
                $"{response.CapsUID}," +
                $"{response.Weapon1UID}," +
                $"{response.Weapon2UID}," +
                $"{response.Accessory1UID}," +
                $"{response.Accessory2UID}," +
                $"{response.Accessory3UID}," +
                $"{response.Accessory4UID}," +
                //------------------------------
                $"アイテム名 : " +
                $"装備UIDトップ{response.avatarTopsUID}," +
                $"装備UIDボトム{response.avatarBottomsUID}," +
                $"装備UIDキャップ{response.avatarCapsUID}," +
                $"装備UID武器１{response.avatarWeapon1UID}," +
                $"装備UID武器２{response.avatarWeapon2UID}," +
                $"装備UIDアクセサリー１{response.avatarAccessory1UID}," +
                $"装備UIDアクセサリー２{response.avatarAccessory2UID}," +
                $"装備UIDアクセサリー３{response.avatarAccessory3UID}," +
                $"装備UIDアクセサリー４{response.avatarAccessory4UID}," +
                //------------------------------
                $"装備アイテム名 : " +
                $"{GetItemName(bagList, response.TopsUID)}," +
                $"{GetItemName(bagList, response.BottomsUID)}," +
                $"{GetItemName(bagList, response.CapsUID)}," +
                $"{GetItemName(bagList, response.Weapon1UID)}," +
                $"{GetItemName(bagList, response.Weapon2UID)}," +
                $"{GetItemName(bagList, response.Accessory1UID)}," +
                $"{GetItemName(bagList, response.Accessory2UID)}," +
                $"{GetItemName(bagList, response.Accessory3UID)}," +
                $"{GetItemName(bagList, response.Accessory4UID)}," +
                //------------------------------
                $"アバターアイテム名 : " +
                $"{GetItemName(bagList, response.avatarTopsUID)}," +
                $"{GetItemName(bagList, response.avatarBottomsUID)}," +
                $"{GetItemName(bagList, response.avatarCapsUID)}," +
                $"{GetItemName(bagList, response.avatarWeapon1UID)}," +
                $"{GetItemName(bagList, response.avatarWeapon2UID)}," +
                $"{GetItemName(bagList, response.avatarAccessory1UID)}," +
                $"{GetItemName(bagList, response.avatarAccessory2UID)}," +
                $"{GetItemName(bagList, response.avatarAccessory3UID)}," +
                $"{GetItemName(bagList, response.avatarAccessory4UID)}";


            // The whole summary goes out as one chat line under the Debug sender.
            Chat.AddMessage("Debug", message);
        }, setNo);
    }

    //アイテム名をuidからとってくる関数
    string GetItemName(List<InventoryListResponsePacket.Bag> bagList, long itemUID)
    {
        // Non-positive numbers are treated as empty slots and give an empty name without
        // searching.
        if (itemUID <= 0)
            return "";

        // Linear search on itemUniqueNo; if several entries match, the first one is used.
        int index = bagList.FindIndex(obj => obj.itemUniqueNo == itemUID);

        if (index < 0)
            return "";

        var bag = bagList[index];

        // Maps the bag entry's itemNo to the item table; when no entry is found the method falls
        // through to an empty string.
        ItemElement _data = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);

        if (_data != null)
            return _data.jpName;

        return "";
    }

    /// <summary>
    /// Applies the set first, then refetches inventory and equipment so the logged state and the
    /// avatar update reflect the outcome of the equip request.
    /// </summary>
    private IEnumerator Test_EquipSetEquipStart(int setNo)
    {
        //指定の集合ボタンから装備しているアイテムの情報のUniqueIDを取得して装備
        yield return CommonApi.EquipSetEquipStart((response) =>
        {
            string message = string.Empty;

            message += $"result : {response.result}";
            // Each failure is appended after エラー and followed by 、, so a failList of 5 and 7 adds
            // エラー5、7、 to the result text.
            if (response.failList.Length > 0)
            {
                message += "エラー";
                for (int i = 0; i < response.failList.Length; i++)
                {
                    message += response.failList[i].ToString() + "、";
                }
            }

            Chat.AddMessage("Debug", message);
        }, setNo);

        // Fetched after equipping so unique numbers produced by the equip are present for name
        // lookup and avatar rebuilding.
        List<InventoryListResponsePacket.Bag> bagList = new List<InventoryListResponsePacket.Bag>();

        //最新のUniqueID含め所持品を取得
        yield return CommonApi.GetInventoryItemListStart((inventory) =>
        {
            bagList.AddRange(inventory.inBag);
        }
        );

        //現在の装備アイテムの情報のUniqueIDを取得
        EquipListRequestPacket packet = new EquipListRequestPacket();
        EquipListResponsePacket eqPacket = null;
        // Requests the current equipment list through NetManager with a new request packet;
        // eqPacket is read only after this yield resumes.
        yield return NetManager.inst.ExchangePacket<EquipListResponsePacket>((equipList) =>
        {
            eqPacket = equipList;
        }, packet);

        // Equipped slots are read through AvatarUtil.EquipIndex, while avatar slots use fixed
        // indices 0 to 8 in the same tops-to-accessory order as the load output.
        string afterInfo =
            $"装備UID : " +
            $"{eqPacket.inEquipItemList[(int)AvatarUtil.EquipIndex.Tops]}," +
            $"{eqPacket.inEquipItemList[(int)AvatarUtil.EquipIndex.Bottoms]}," +
            $"{eqPacket.inEquipItemList[(int)AvatarUtil.EquipIndex.Caps]}," +
            $"{eqPacket.inEquipItemList[(int)AvatarUtil.EquipIndex.Weapon1]}," +
            $"{eqPacket.inEquipItemList[(int)AvatarUtil.EquipIndex.Weapon2]}," +
            $"{eqPacket.inEquipItemList[(int)AvatarUtil.EquipIndex.Accessory1]}," +
            $"{eqPacket.inEquipItemList[(int)AvatarUtil.EquipIndex.Accessory2]}," +
            $"{eqPacket.inEquipItemList[(int)AvatarUtil.EquipIndex.Accessory3]}," +
            $"{eqPacket.inEquipItemList[(int)AvatarUtil.EquipIndex.Accessory4]}," +
            //------------------------------
            $"アイテム名 : " +
            $"装備UIDトップ{eqPacket.avatarItemList[0]}," +
            $"装備UIDボトム{eqPacket.avatarItemList[1]}," +
            $"装備UIDキャップ{eqPacket.avatarItemList[2]}," +
            $"装備UID武器１{eqPacket.avatarItemList[3]}," +
            $"装備UID武器２{eqPacket.avatarItemList[4]}," +
            $"装備UIDアクセサリー１{eqPacket.avatarItemList[5]}," +
            $"装備UIDアクセサリー２{eqPacket.avatarItemList[6]}," +
            $"装備UIDアクセサリー３{eqPacket.avatarItemList[7]}," +
            $"装備UIDアクセサリー４{eqPacket.avatarItemList[8]}," +
            //------------------------------
            $"装備アイテム名 : " +
            $"{GetItemName(bagList, eqPacket.inEquipItemList[(int)AvatarUtil.EquipIndex.Tops])}," +
            $"{GetItemName(bagList, eqPacket.inEquipItemList[(int)AvatarUtil.EquipIndex.Bottoms])}," +
            $"{GetItemName(bagList, eqPacket.inEquipItemList[(int)AvatarUtil.EquipIndex.Caps])}," +
            $"{GetItemName(bagList, eqPacket.inEquipItemList[(int)AvatarUtil.EquipIndex.Weapon1])}," +
            $"{GetItemName(bagList, eqPacket.inEquipItemList[(int)AvatarUtil.EquipIndex.Weapon2])}," +
            $"{GetItemName(bagList, eqPacket.inEquipItemList[(int)AvatarUtil.EquipIndex.Accessory1])}," +
            $"{GetItemName(bagList, eqPacket.inEquipItemList[(int)AvatarUtil.EquipIndex.Accessory2])}," +
            $"{GetItemName(bagList, eqPacket.inEquipItemList[(int)AvatarUtil.EquipIndex.Accessory3])}," +
            $"{GetItemName(bagList, eqPacket.inEquipItemList[(int)AvatarUtil.EquipIndex.Accessory4])}," +
            //------------------------------
            $"アバターアイテム名 : " +
            $"{GetItemName(bagList, eqPacket.avatarItemList[0])}," +
            $"{GetItemName(bagList, eqPacket.avatarItemList[1])}," +
            $"{GetItemName(bagList, eqPacket.avatarItemList[2])}," +
            $"{GetItemName(bagList, eqPacket.avatarItemList[3])}," +
            $"{GetItemName(bagList, eqPacket.avatarItemList[4])}," +
            $"{GetItemName(bagList, eqPacket.avatarItemList[5])}," +
            $"{GetItemName(bagList, eqPacket.avatarItemList[6])}," +
            $"{GetItemName(bagList, eqPacket.avatarItemList[7])}," +
            $"{GetItemName(bagList, eqPacket.avatarItemList[8])}";

        // Logged to the Unity console rather than chat; the avatar is then rebuilt from eqPacket
        // and the inventory array on GameSystem's coroutine runner, with the player controller
        // cast to FieldPlayerController.
        Debug.Log($"変更後の装備アイテム名：{afterInfo}");

        //アバターの見た目を反映
        yield return GameSystem.inst.StartCoroutine(AvatarUtil.SetAvatarTask((FieldPlayerController)PlayerController.inst, eqPacket, bagList.ToArray()));
    }
}
