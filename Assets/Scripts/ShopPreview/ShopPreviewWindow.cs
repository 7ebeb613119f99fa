/*
 * Shows a 3D preview of the avatar equipment sets that can be assembled from a gacha's prizes,
 * with one bar per set that switches the previewed outfit. Create builds the window and its
 * separate canvas and wires the canvas buttons. SetInfo stores the gacha and preview pack, and the
 * next OpenTask rebuilds the set list, bars and base avatar from them. Clicking a bar starts a
 * coroutine that maps the set's items to nine viewer slots and loads the model; a busy flag makes
 * loads run one at a time, and requests that have been superseded stop early. Long-pressing a bar
 * opens a lineup window for that set, and CloseTask hands the possibly changed preview pack back
 * through the creation callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UGUI;

namespace ShopPreview
{
    // アイテムのアイテム別から抜粋
    public class ShopPreviewWindow : UGUI.UIPanel
    {
        /// <summary>
        /// Its drag delegate is pointed at the viewer's drag handler in GeneratedProcess, and it is
        /// deactivated while the lineup window covers this one.
        /// </summary>
        [SerializeField] private RenderBaseBehaviour renderBase = default;    // ドラッグを拾う
        [SerializeField] private AvatarViewer avatarViewer = default;         // アバタービューアー
        /// <summary>
        /// Invoked at the end of each finished CloseTask with the current preview pack, including
        /// any playerIndex or sexNo changed by the model change button.
        /// </summary>
        private Action<PaidShop.AvatarPreviewPack> callBack = null;           // IAP試着で実装した手法でのコールバック

        #region フィールド
        private static readonly string WINDOW_PATH = ConstResources.SHOP_PREVIEW_PATH;     // ウインドウのパス
        private static readonly string CANVAS_PATH = ConstResources.SHOP_PREVIEW_CANVAS_PATH;// キャンバスのパス
        private ShopPreviewCanvas privateCanvas;                       // 参照するキャンバス
        private ShopLineup.ShopLineupWindow lineupWindow;              // ガシャの詳細情報表示ウィンドウ
        /// <summary>
        /// The setter is public but only this class reads it; OnShutDownButton does nothing while
        /// it is unassigned.
        /// </summary>
        public UnityEngine.Events.UnityAction ShutDownButtonFunc { private get; set; }
        private UGUI.BlurView blur;                                    // ブラー(背景の白くぼかすよ)
        private List<AvatarItemSet> avatarItemSetList;                 // アバター装備データのリスト
        private List<AvatarItemSetCheckData> avatarItemSetCheckDataList;// 対象確認データのリスト
        private PaidShop.GachaDetailInfo gachaDetailInfo;              // ガシャのアイテム情報
        private List<ShopPreviewItemBar> itemBarList;                  // 装備アイテムのバー
        private ShopPreviewItemBar selectItemBar;                      // 選んでいるバー
        private PaidShop.AvatarPreviewPack avatarPreviewPack = null;   // アバタープレビューパック
        /// <summary>
        /// Set when no player info was available and a default avatar is shown; it makes the model
        /// change button toggle sex instead of cycling characters.
        /// </summary>
        private bool isDefaultAva;                                     // デフォルトの見た目かどうか

        /// <summary>
        /// Acts as a lock: true while AvatarSetChangeTask runs, so a queued AvatarSetChange waits
        /// and JointObjActivateTask does not enable the preview mid-load.
        /// </summary>
        private bool isAvatarChange;                                   // アバター切り替え中
        /// <summary>
        /// Set by SetInfo and cleared by OpenTask after it rebuilds, so reopening without new info
        /// keeps the existing bars.
        /// </summary>
        private bool isUpdate ; // 更新フラグ
        /// <summary>
        /// True from a long press until the lineup window's close callback; it blocks a second
        /// lineup and keeps a finishing load from enabling the preview.
        /// </summary>
        private bool isLineup;  // ライナップを表示中
        /// <summary>
        /// Guards CloseTask against running twice and keeps a finishing load from enabling the
        /// preview while closing.
        /// </summary>
        private bool isCloseTask = false;   //? 閉じるタスクの判定
        #endregion

        #region メソッド

        public static ShopPreviewWindow Create(Action<PaidShop.AvatarPreviewPack> res)
        {
            // UIManager取得　ウインドウ作成
            UGUI.UIManager uim = UGUI.UIManager.instance;
            // The window is returned even when the canvas could not be created; in that case
            // GeneratedProcess is skipped and the item lists stay null.
            ShopPreviewWindow win = UGUI.UIUtil.CreateUI<ShopPreviewWindow>(WINDOW_PATH,UGUI.UIManager.Layer.Front);
            if(win)
            {
                win.callBack = res;    // コールバックを格納
                // キャンバスのプレハブ格納
                ShopPreviewCanvas canvas = UGUI.UIUtil.CreateUI(CANVAS_PATH).GetComponent<ShopPreviewCanvas>();
                if(canvas)
                {
                    win.privateCanvas = canvas;
                    // Runs only after privateCanvas is set, since GeneratedProcess wires the
                    // canvas buttons and hides its prototype bar.
                    win.GeneratedProcess();
                }
            }
            return win;
        }

        // 生成後の初期化
        private void GeneratedProcess()
        {
            itemBarList = new List<ShopPreviewItemBar>();
            // ProtoItemBarの非表示
            privateCanvas.ProtoItemBar.gameObject.SetActive(false);
            privateCanvas.ShutDownButtonFunc = OnShutDownButton;
            privateCanvas.CloseButtonFunc = OnCloseButton;
            // タイトル文字格納
            privateCanvas.TitleText.text = StringTable.GetStringTable(StringTable.TableData.RESULT_ITEM_PREVIEW);
            // アイテムリストの初期化
            avatarItemSetList = new List<AvatarItemSet>();
            avatarItemSetCheckDataList = new List<AvatarItemSetCheckData>();
            // 単独オブジェクトとする(混合オブジェクトの明確化)
            avatarViewer.Independent();
            // Reset goes straight to the viewer, while model change is handled here because it
            // depends on isDefaultAva and the preview pack.
            privateCanvas.ResetButtonFunc = avatarViewer.ResetButtonFunc;
            privateCanvas.ModelChangeButtonFunc = OnModelChangeButton;
            renderBase.DragFunc = avatarViewer.DragFunc;
        }

        public void SetInfo(PaidShop.GachaDetailInfo info ,PaidShop.AvatarPreviewPack previewPack)
        {
            // Nothing is rebuilt here; OpenTask calls UpdateTask on the next open when this flag
            // is set.
            isUpdate = true;
            gachaDetailInfo = info;             // 引数を格納
            avatarPreviewPack = previewPack;    
        }

        // アバター更新タスク
        private void UpdateTask()
        {
            // Clearing also drops selectItemBar, so the first bar selected after the rebuild is
            // not skipped as the same bar.
            ClearAvatarItemList();
            if(privateCanvas)
            {
                privateCanvas.gameObject.SetActive(true);
                StartCoroutine(UIUtil.Wakeup(privateCanvas.UIBaseObj,0.4f)); // 0.4秒かけてWakeup

                // Builds the set list and bars before PreviewSetting chooses the base avatar and
                // the name shown.
                UpdateAvatarSetInfo(gachaDetailInfo);
                PreviewSetting();
            }
        }

        // プレビューの設定
        private void PreviewSetting()
        {
            isAvatarChange = false;
            isDefaultAva = false;
            avatarViewer.LightsActive = true;

            // When logged in, the logged-in player's name is shown and the model change button is
            // hidden.
            if(NetManager.inst.isLogin)
            {
                privateCanvas.CharaChangeButtonObj.SetActive(false);
                privateCanvas.PlayerNameText.text = NetManager.inst.mainPlayer.playerName; // プレイヤー名を取得し、テキストを設定
            }
            else
            {
                privateCanvas.CharaChangeButtonObj.SetActive(true);

                // With a non-empty playerInfo, playerIndex selects the character; otherwise a
                // default avatar of sexNo is built and isDefaultAva makes the model change button
                // toggle sex.
                if(avatarPreviewPack.playerInfo != null && avatarPreviewPack.playerInfo.Length > 0)
                {
                    avatarViewer.BaseAvatar = new AvatarDisplay(avatarPreviewPack.playerInfo[avatarPreviewPack.playerIndex]); // playerInfoからAvatarDisplayの作成
                    privateCanvas.PlayerNameText.text = avatarPreviewPack.playerInfo[avatarPreviewPack.playerIndex].CharaName;
                }
                else
                {
                    isDefaultAva = true;
                    avatarViewer.BaseAvatar = AvatarUtil.CreateDefaultAvatar(avatarPreviewPack.sexNo); // デフォルトアバターを生成
                    privateCanvas.PlayerNameText.text = GetGenderText(avatarPreviewPack.sexNo);
                }
            }
        }


        // アバターセット情報の更新
        private void UpdateAvatarSetInfo(PaidShop.GachaDetailInfo gachaInfo)
        {
            // ガシャアイテムの分だけ取得
            PaidShop.GachaPrize[] list = gachaInfo.gacha_prize;
            // Each prize is resolved to its item; AvatarItemListAdd records it and adds any set
            // whose items have all appeared among the prizes so far.
            for(int i=0;i<list.Length;i++)
            {
                PaidShop.GachaPrize prize = list[i];

                // アイテム IDと同じ番号を検索
                ItemElement ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(prize.game_id);
                if(ele != null) AvatarItemListAdd(ele); // アバター装備相当であれば追加
            }

            // Orders sets by their table index ascending, with a missing setData counted as 0;
            // e.g. indices 7, 2, 5 become 2, 5, 7.
            avatarItemSetList.Sort((AvatarItemSet item1, AvatarItemSet item2) => {
                return (item1.setData?.index ?? 0) - (item2.setData?.index ?? 0);
            });

            // Resets the scroll position for the rebuilt list.
            privateCanvas.ItemScrollBar.value = 1f;

            // アイテムリストの作成
            CreateItemBar(avatarItemSetList);

            // Auto-selects the first set so the preview shows an outfit at once; an empty list
            // leaves nothing selected.
            if(itemBarList.Count > 0 && itemBarList[0].gameObject.activeSelf)
            {
                OnBarClick(itemBarList[0]);
            }
        }

        // アイテムリストの作成
        private void CreateItemBar(List<AvatarItemSet> setList)
        {
            // Bars are pooled across rebuilds: itemBarList keeps every bar ever created, and only
            // the first list_cnt are filled and shown.
            int list_cnt = setList.Count;
            int old_cnt = itemBarList.Count;

            // 以前のリスト用アイテムバーを非表示にする
            if(old_cnt > list_cnt)
            {
                // SleepItemBar has no yield before its end, so StartCoroutine runs it to
                // completion right here. E.g. 5 old bars and 3 sets hide bars 3 and 4.
                StartCoroutine(SleepItemBar(list_cnt));
            }

            // プロトタイプのコピー先
            ShopPreviewItemBar proto = privateCanvas.ProtoItemBar;
            Transform parent = privateCanvas.ItemBarParent.transform;

            // 足りない分だけバーを生成
            if(old_cnt < list_cnt)
            {
                // E.g. 2 existing bars and 4 sets clone 2 more, giving indices 0 to 3 that line up
                // with setList.
                for(int generate=0;generate < list_cnt-old_cnt;generate++)
                {
                    ShopPreviewItemBar item = UnityEngine.Object.Instantiate(proto);
                    // Passing false keeps the clone's local layout values instead of preserving
                    // its world position under the new parent.
                    item.transform.SetParent(parent,false);
                    itemBarList.Add(item);
                }
            }

            // セットの数だけ内容を設定
            for(int i=0;i<setList.Count;i++)
            {
                // 番号順に置き換え
                SetItemBarContents(i,itemBarList[i],setList[i]);
                // Activation is needed because clones of the inactive prototype start inactive and
                // reused bars may have been hidden.
                itemBarList[i].gameObject.SetActive(true);
            }
        }

        // 余ったアイテムバーを非表示にする
        private IEnumerator SleepItemBar(int generateCnt)
        {
            // Walks from the end down to generateCnt, so bars below that index keep their state.
            for(int i = itemBarList.Count-1 ; i >= generateCnt ; i--)
            {
                itemBarList[i].gameObject.SetActive(false);
            }
            yield break;
        }

        // アイテムバーの内容設定
        private void SetItemBarContents(int setNo , ShopPreviewItemBar bar , AvatarItemSet avatarItemSet)
        {
            // The number is the index into avatarItemSetList; OnBarClick, AvatarSetChangeTask and
            // GetPackageGachaDetailInfo all read it that way.
            bar.AvatarSetNumber = setNo;    // 番号を設定
            bar.ItemNameText.text = avatarItemSet.setName;  // 名称を設定
            // 関数を設定
            bar.clickFunc = OnBarClick;
            bar.longPressFunc = OnBarLongPress;
            // Clears any selection highlight a reused bar may still carry.
            bar.ChangeColor(false);
        }

        // アバターセットの切り替え
        private IEnumerator AvatarSetChange(int setNo , int playerIndex , int sexNo)
        {
            // 切り替え中は待機し、情報が古くなったら中断
            while(true)
            {
                // Checked every frame while waiting: if another bar, player or sex was picked
                // meanwhile, this request is dropped so only the newest one loads.
                if(IsLastestModelInfo(setNo,playerIndex,sexNo)==false) yield break;
                if(isAvatarChange == false) break;
                yield return null;
            }

            // Held for the whole load so a later request waits in the loop above instead of
            // starting a second PreviewStart.
            isAvatarChange = true;
            yield return AvatarSetChangeTask(setNo,playerIndex,sexNo);
            isAvatarChange = false;
        }

        // アバターセットの切り替えタスク　全装備取得する
        private IEnumerator AvatarSetChangeTask(int setNo , int playerIndex , int sexNo)
        {
            // Out-of-range numbers or a set without table data end the task without touching the
            // viewer.
            if(setNo < 0 || avatarItemSetList.Count <= setNo) yield break;

            // アバター装備データの取得
            AvatarItemSet data = avatarItemSetList[setNo];
            if(data.setData == null) yield break;

            // プレビューに渡す装備番号
            int[] itemNo = new int[9];

            // The nine slots follow the argument order of PreviewStart, with 0 meaning empty. Zero
            // entries and unknown items are skipped; the else-if order picks the slot when an item
            // matches several rules, and a later item overwrites an earlier one in single slots.
            for(int i=0;i<data.setData.itemNo.Length;i++)
            {
                int clo_id = data.setData.itemNo[i];
                if(clo_id == 0)continue;

                ItemElement cloth = GlobalResources.GLOBAL_RESOURCES.itemData.find(clo_id);
                if(cloth == null) continue;

                // アイテムの種類を見て、プレビューの枠に振り分ける
                if(cloth.itemKind == 2 || cloth.itemKind == 6)
                {
                    // The first kind 2 or 6 item takes slot 0 and each further one overwrites slot
                    // 1; e.g. such items 101, 102, 103 give slot 0 = 101 and slot 1 = 103.
                    if(itemNo[0] == 0) itemNo[0] = cloth.itemNo;
                    else itemNo[1] = cloth.itemNo;
                }
                else if(cloth.itemsubKind == 1)
                {
                    itemNo[2] = cloth.itemNo;
                }
                else if(cloth.itemsubKind == 2)
                {
                    itemNo[3] = cloth.itemNo;
                }
                else if(cloth.itemsubKind == 3)
                {
                    itemNo[4] = cloth.itemNo;
                }
                else if(cloth.itemKind == 7 && cloth.itemsubKind == 4)
                {
                    // 空いている枠に順番に設定
                    for(int slot=5;slot<itemNo.Length;slot++)
                    {
                        // Slots 5 to 8 are filled in order of appearance; a fifth such item finds
                        // no empty slot and is dropped.
                        if(itemNo[slot] == 0)
                        {
                            itemNo[slot] = cloth.itemNo;
                            break;
                        }
                    }
                }
                else if(cloth.itemsubKind == 52)
                {
                    // Shares slot 1 with the second kind 2 or 6 item, so whichever comes later in
                    // setData.itemNo wins.
                    itemNo[1] = cloth.itemNo;
                }
                // こんぽじっとあーまー
                else if(cloth.isCompositeArmor)
                {
                    // Reached only when no earlier rule matched; shares slot 3 with subKind 2.
                    itemNo[3] = cloth.itemNo;
                }

            }// end for


            ////////////////////
            // プレビュー開始
            CommonUtilBase.CreateConnectDialog();
            // The connect dialog and disabled preview cover the load. If a newer request
            // superseded this one by the time loading ends, the task stops before the steps below,
            // leaving the dialog and the enabling to that newer request.
            avatarViewer.IsEnabledPreview = false;
            avatarViewer.PreviewStart(itemNo[0],itemNo[1],itemNo[2],itemNo[3],itemNo[4],
                itemNo[5],itemNo[6],itemNo[7],itemNo[8]);
            yield return new WaitUntil(()=>avatarViewer.ModelLoadEnd);

            // プレビュー前の情報チェック
            if(!IsLastestModelInfo(setNo,playerIndex,sexNo)) yield break;
            ////////////////////

            CommonUtilBase.DeleteConnectDialog();

            // プレビュー承認
            if(isLineup == false && isCloseTask == false)
            {
                // Not enabled while the lineup window is open or a close is under way;
                // JointObjActivateTask enables it when the UI returns.
                avatarViewer.IsEnabledPreview = true;
            }
        }

        // プレビュー情報との整合性チェック
        private bool IsLastestModelInfo(int setNo , int playerIndex , int sexNo)
        {
            // Compares a request's parameters with the currently selected bar and preview pack;
            // any difference means a newer selection superseded it.
            if(selectItemBar.AvatarSetNumber != setNo ||
                avatarPreviewPack.playerIndex != playerIndex ||
                avatarPreviewPack.sexNo != sexNo) return false;

            return true;
        }


        // アバター装備リストに追加
        public void AvatarItemListAdd(ItemElement ele)
        {
            // Sets are found per item and completed across calls, so the order of prizes does not
            // matter.
            if(ele == null)return;
            // プレビュー対象でなければ追加しない
            if(ele.isPrev == false) return;

            // All set table entries that contain this item number; one item can belong to several
            // sets.
            ItemAvatarSetsElement[] setEles = GlobalResources.GLOBAL_RESOURCES.itemAvatarSetsData.FindFromItemNoArray(ele.itemNo);
            if(setEles == null) return;

            foreach(ItemAvatarSetsElement setEle in setEles)
            {
                // 確認データにすでに存在してるかどうか
                bool isCheck = false;
                foreach(AvatarItemSetCheckData clopCheck in avatarItemSetCheckDataList)
                {
                    // Compared by reference, so there is one check record per table entry.
                    if(setEle == clopCheck.setData) // テーブルが同じだったら
                    {
                        isCheck = true;
                        break;
                    }
                }

                if(isCheck==false)
                {
                    AvatarItemSetCheckData data = new AvatarItemSetCheckData();
                    data.setData = setEle;
                    avatarItemSetCheckDataList.Add(data);
                }

                // 該当するセットに取得済みのアイテム番号を記録する
                foreach(AvatarItemSetCheckData clopCheck in avatarItemSetCheckDataList)
                {
                    // 設定番号が違ったら飛ばす
                    if(setEle != clopCheck.setData) continue;

                    // Records the item at every position where the set lists it, so duplicate
                    // positions are filled together.
                    for(int i=0;i<setEle.itemNo.Length;i++)
                    {
                        if(setEle.itemNo[i] != ele.itemNo) continue;

                        clopCheck.itemNo[i] = ele.itemNo;   // 番号を設定
                    }
                }
            }

            // 全アイテムが揃ったセットをアバター装備リストに追加
            foreach(AvatarItemSetCheckData clopCheck in avatarItemSetCheckDataList)
            {
                // リストにすでに該当セットがある場合は飛ばす
                bool isExist = false;
                // Sets already completed are skipped, so repeated prizes never add a set twice.
                foreach(AvatarItemSet listEle in avatarItemSetList)
                {
                    if(listEle.setData == clopCheck.setData)
                    {
                        isExist = true;
                        break;
                    }
                }
                if(isExist) continue;

                bool isComplete = true;
                // A set is complete when every position matches, and zero positions match from the
                // start because check arrays begin as zeros. E.g. set {10, 20, 0}: after item 10
                // the record is {10, 0, 0}; after item 20 it is {10, 20, 0} and the set is added.
                for(int i = 0 ; i < clopCheck.setData.itemNo.Length; i++)
                {
                    if(clopCheck.setData.itemNo[i] != clopCheck.itemNo[i])
                    {
                        isComplete = false;
                        break;
                    }
                }

                // 新規に追加対象だったら
                if(isComplete)
                {
                    AvatarItemSet item = new AvatarItemSet();
                    item.setData = clopCheck.setData;
                    item.setName = clopCheck.setData.setName;
                    avatarItemSetList.Add(item);
                }
            }
        }

        // アバター装備リストのクリア
        public void ClearAvatarItemList()
        {
            // Bars are not removed here; CreateItemBar reuses or hides them on the next rebuild.
            avatarItemSetList.Clear();  // リストを空にする
            selectItemBar = null;       // アイテムバーを空にする
            avatarItemSetCheckDataList.Clear();     // アバター装備リストクリア
        }

        //! 戻る処理
        public override bool OnBackKey()
        {
            // Starts the close on CommonUtilBase rather than on this window and returns true.
            CommonUtilBase.StartCoroutine(CloseTask());
            return true;
        }

        //閉じる処理
        public void OnCloseButton()
        {
            CommonUtilBase.StartCoroutine(CloseTask());
        }

        // 終了ボタンが押された時
        private void OnShutDownButton()
        {
            if(ShutDownButtonFunc != null)
            {
                // Turns off the viewer camera before the assigned handler runs.
                avatarViewer.IsCameraActive = false;
                ShutDownButtonFunc();
            }
        }

        // バーが選択された時
        private void OnBarClick(ShopPreviewItemBar bar)
        {
            // Ignores bars whose number is outside the current list, such as after a rebuild
            // shortened it.
            if(avatarItemSetList.Count > 0)
            {
                // バーの番号が有効か
                if(bar.AvatarSetNumber >= 0 && bar.AvatarSetNumber < avatarItemSetList.Count)
                {
                    // Reselecting the same set does nothing, so no redundant load starts.
                    if(selectItemBar)
                    {
                        // 同じバーなら何もしない
                        if(bar.AvatarSetNumber == selectItemBar.AvatarSetNumber) return;
                        // 前の選択していた奴を色変える
                        selectItemBar.ChangeColor(false);
                    }
                    selectItemBar = bar;
                    selectItemBar.ChangeColor(true);
                    // Captures the current playerIndex and sexNo, which AvatarSetChange uses to
                    // detect being superseded.
                    StartCoroutine(AvatarSetChange(selectItemBar.AvatarSetNumber,avatarPreviewPack.playerIndex,avatarPreviewPack.sexNo));
                }
            }
        }

        // バーが選択された時長押し
        private void OnBarLongPress(ShopPreviewItemBar bar)
        {
            // Only one lineup at a time; isLineup is cleared by the lineup window's close
            // callback.
            if(isLineup) return;

            isLineup = true;
            if(!lineupWindow)
            {
                // Created once and reused on later long presses; on its close it redisplays this
                // UI and clears isLineup. It receives a copy of the gacha info narrowed to the
                // pressed set's prizes.
                lineupWindow = ShopLineup.ShopLineupWindow.Create(() => {
                    CommonUtilBase.StartCoroutine(DisplayUI());    // 表示する
                    isLineup = false;
                }, true);
            }
            // アイテム別のように　g11ビー20ページを表示する
            lineupWindow.SetGachaInfo(GetPackageGachaDetailInfo(bar.AvatarSetNumber));
            lineupWindow.SetAvatarPreviewPack(avatarPreviewPack);
            StartCoroutine(lineupWindow.OpenTask());
            // Hides this window's canvas and drag area while the lineup window is up.
            StartCoroutine(HideUI());
        }

        // ガシャアイテム情報の取得
        private PaidShop.GachaDetailInfo GetPackageGachaDetailInfo(int setNum)
        {
            // A field-by-field copy of gachaDetailInfo, so replacing gacha_prize below leaves the
            // stored info as it was.
            PaidShop.GachaDetailInfo info = new PaidShop.GachaDetailInfo();
            info.purchase_end_date = gachaDetailInfo.purchase_end_date;
            info.sale_limit_date = gachaDetailInfo.sale_limit_date;
            info.free_remaining = gachaDetailInfo.free_remaining;
            info.box_flg = gachaDetailInfo.box_flg;
            info.pickup_flg = gachaDetailInfo.pickup_flg;
            info.gacha_id = gachaDetailInfo.gacha_id;
            info.gacha_set = gachaDetailInfo.gacha_set;
            info.gacha_prize = gachaDetailInfo.gacha_prize;
            info.gacha_prize_count = gachaDetailInfo.gacha_prize_count;
            info.name = gachaDetailInfo.name;
            info.explain1 = gachaDetailInfo.explain1;
            info.banner_img_url = gachaDetailInfo.banner_img_url;
            info.ribbon_img_url = gachaDetailInfo.ribbon_img_url;
            info.icon_img_url = gachaDetailInfo.icon_img_url;
            info.probability_url = gachaDetailInfo.probability_url;
            info.category = gachaDetailInfo.category;
            info.sub_category = gachaDetailInfo.sub_category;
            info.sub_category_view_num = gachaDetailInfo.sub_category_view_num;
            info.sub_category_img_url = gachaDetailInfo.sub_category_img_url;
            info.sub_category_explain = gachaDetailInfo.sub_category_explain;

            // ガシャアイテム情報を初期化
            List<PaidShop.GachaPrize> prizeList = new List<PaidShop.GachaPrize>();

            // アイテムIDの取得
            int[] itemNos = avatarItemSetList[setNum].setData.itemNo;
            // Keeps each prize whose item appears in the set, once per matching position; e.g. set
            // {10, 20} with prizes for 10, 30, 20 yields the prizes for 10 and 20 in prize order.
            for(int i=0;i<info.gacha_prize.Length;i++)
            {
                // ガシャ情報の取得
                PaidShop.GachaPrize prize = info.gacha_prize[i];

                // アイテム情報の取得
                ItemElement itemEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(prize.game_id);
                if(itemEle == null) continue;

                // アイテムID取得
                for(int item=0;item<itemNos.Length;item++)
                {
                    // 該当したアイテムIDがガシャアイテム情報と一致したら
                    if(itemNos[item] == itemEle.itemNo)
                    {
                        prizeList.Add(prize); // 格納
                    }
                }
            }

            // ガシャアイテム情報に取得したアイテムを設定
            info.gacha_prize = prizeList.ToArray();
            // The count is updated to match the filtered array.
            info.gacha_prize_count = prizeList.Count;

            return info;
        }

        // UIを再表示する
        private IEnumerator DisplayUI()
        {
            // Restores drag input first, then brings back the canvas and preview.
            renderBase.gameObject.SetActive(true);
            yield return JointObjActivateTask(true);
        }

        // UIを隠す
        private IEnumerator HideUI()
        {
            // Removes any connect dialog before hiding.
            CommonUtilBase.DeleteConnectDialog();
            renderBase.gameObject.SetActive(false);

            yield return JointObjActivateTask(false);
        }

        // 体変更ボタンなど
        private void OnModelChangeButton()
        {
            StartCoroutine(ModelChange());
        }

        // キャラチェンジボタンを押した場合
        private IEnumerator ModelChange()
        {
            // Default avatars toggle sex; real characters cycle through playerInfo, e.g. with 3
            // entries index 2 wraps to 0.
            if(isDefaultAva)
            {
                yield return SexChangeTask();
            }
            else
            {
                avatarPreviewPack.playerIndex++;
                avatarPreviewPack.playerIndex %= avatarPreviewPack.playerInfo.Length;

                yield return CharacterChangeTask(avatarPreviewPack.playerIndex);
            }
        }

        // キャラクターの切り替えタスク
        private IEnumerator CharacterChangeTask(int selectNo)
        {
            // プレイヤー情報が存在しなかった場合
            if(avatarPreviewPack.playerInfo == null) yield break;
            // 選択したキャラ番号が逸脱していた場合
            if(avatarPreviewPack.playerInfo.Length <= selectNo) yield break;
            // Guards against an index outside playerInfo and against default-avatar mode, where
            // there is no character to switch to.
            if(selectNo < 0) yield break;
            // デフォルトの見た目の場合
            if(isDefaultAva) yield break;

            // プレイヤー情報を作成
            avatarViewer.BaseAvatar = new AvatarDisplay(avatarPreviewPack.playerInfo[selectNo]);
            privateCanvas.PlayerNameText.text = avatarPreviewPack.playerInfo[selectNo].CharaName;

            // Reapplies the selected set on the new character; with no bar selected only the base
            // avatar and name change.
            if(selectItemBar)
            {
                yield return AvatarSetChange(selectItemBar.AvatarSetNumber,selectNo,avatarPreviewPack.sexNo);
            }
        }

        // 性別の切り替えタスク
        private IEnumerator SexChangeTask()
        {
            // Only default avatars have a sex to toggle.
            if(isDefaultAva == false) yield break;

            // Toggles between 0 and 1; any other sexNo stays unchanged.
            if(avatarPreviewPack.sexNo == 0)
            {
                avatarPreviewPack.sexNo = 1;
            }
            else if(avatarPreviewPack.sexNo == 1)
            {
                avatarPreviewPack.sexNo = 0;
            }

            // The name and avatar are refreshed only when a bar is selected; otherwise only sexNo
            // changes.
            if(selectItemBar)
            {
                privateCanvas.PlayerNameText.text = GetGenderText(avatarPreviewPack.sexNo);
                avatarViewer.BaseAvatar = AvatarUtil.CreateDefaultAvatar(avatarPreviewPack.sexNo);
                yield return AvatarSetChange(selectItemBar.AvatarSetNumber,avatarPreviewPack.playerIndex,avatarPreviewPack.sexNo);
            }
        }

        // 性別テキストの取得
        private string GetGenderText(int sexNo)
        {
            if(sexNo == 0)
            {
                return StringTable.GetStringTable(StringTable.TableData.RESULT_ITEM_FEMALE);
            }
            else if(sexNo == 1)
            {
                return StringTable.GetStringTable(StringTable.TableData.RESULT_ITEM_MALE);
            }
            // Values other than 0 and 1 give an empty name.
            return string.Empty;
        }

        // 開く時の処理
        public IEnumerator OpenTask()
        {
            // The blur is created once, placed as first child so it renders behind the rest of the
            // window, and captured.
            if(!blur)
            {
                blur = BlurView.Create(transform);
                blur.transform.SetSiblingIndex(0);
                blur.Capture();
            }
            CommonUtilBase.StartCoroutine(UIUtil.Wakeup(gameObject,0.4f));

            // Rebuilds only if SetInfo was called since the last open.
            if(isUpdate)
            {
                UpdateTask();
                isUpdate = false;
            }

            // Completes when the canvas wake-up animation has finished and the preview is enabled.
            yield return JointObjActivateTask(true);
        }

        // 閉じる時の処理
        public IEnumerator CloseTask()
        {
            // Repeated back key or close button presses while closing are ignored.
            if(isCloseTask) yield break;

            isCloseTask = true;
            CommonUtilBase.DeleteConnectDialog();

            bool isSleep = false;
            // The window's own sleep animation runs in parallel with the canvas one; isSleep
            // records when it finishes.
            StartCoroutine(UIUtil.Sleep(() => { isSleep = true; }, gameObject, 0.4f));
            yield return JointObjActivateTask(false);
            yield return new WaitUntil(()=>isSleep);

            // Called after both animations so the receiver gets the pack with any player or sex
            // changes made here.
            callBack(avatarPreviewPack);
            // Reset so the window can be closed again after reopening.
            isCloseTask = false;
        }

        // キャンバスとプレビューを活性・非活性にする
        private IEnumerator JointObjActivateTask(bool active)
        {
            if(active)
            {
                if(privateCanvas)
                {
                    privateCanvas.gameObject.SetActive(true);
                    yield return UGUI.UIUtil.Wakeup(privateCanvas.UIBaseObj,0.4f);
                }

                // While a set change is loading, enabling is left to AvatarSetChangeTask.
                if(isAvatarChange == false)
                {
                    avatarViewer.IsEnabledPreview = true;
                }
            }
            else
            {
                // The preview is disabled before the canvas animation starts.
                avatarViewer.IsEnabledPreview = false;

                if(privateCanvas)
                {
                    yield return UGUI.UIUtil.Sleep(() => {
                        // Null-checked again because the canvas can be destroyed during the
                        // 0.4-second animation.
                        if(privateCanvas) privateCanvas.gameObject.SetActive(false);
                    }, privateCanvas.UIBaseObj, 0.4f);
                }
            }
        }

        // 生成したオブジェクトの破棄
        private void OnDestroy()
        {
            if(privateCanvas)
            {
                // The canvas, lineup window and viewer are separate objects, so they are destroyed
                // along with this window.
                UnityEngine.Object.Destroy(privateCanvas.gameObject);
            }

            if(lineupWindow)
            {
                UnityEngine.Object.Destroy(lineupWindow.gameObject);
            }

            if(avatarViewer)
            {
                UnityEngine.Object.Destroy(avatarViewer.gameObject);
            }
        }

        #endregion

        // アバター装備チェック情報
        private class AvatarItemSetCheckData
        {
            public ItemAvatarSetsElement setData;
            /// <summary>
            /// Indexed like setData.itemNo; each entry holds the item number once that item has
            /// been seen, otherwise 0.
            /// </summary>
            public int[] itemNo = new int[ItemAvatarSetsElement.ITEM_NO_MAX];
        }

        // アバター装備情報
        private struct AvatarItemSet
        {
            /// <summary>
            /// setName is copied from setData when the set is completed and is shown on its bar.
            /// </summary>
            public ItemAvatarSetsElement setData;
            public string setName;
        }
    }
}
