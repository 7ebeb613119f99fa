/*
 * Shows one gacha result item in a window. SetItemInfo records the item, its pet entry and a
 * preview type. The next OpenTask then either redraws everything through UpdateScreens or, when
 * nothing changed, reboots the existing viewer. UpdateScreens resizes the panel, fills the
 * description in one coroutine and starts a furniture, pet or avatar viewer in another, and that
 * viewer then takes over drag and reset input. Closing by button, background or back key runs
 * CloseTask, which stops the viewers, fades out the window and button canvas, and then invokes the
 * callback given to Create.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace GachaResult
{
    /// <summary>
    /// Instances are built through Create. The detail, preview and background references come from
    /// the serialized prefab, while the button canvas and the blur view are created at runtime and
    /// owned by this window.
    /// </summary>
    public class GachaResultWindow : UGUI.UIPanel
    {
		/// <summary>
		/// 「ガチャ結果」ウィンドウUIのリソースパス
		/// </summary>
		private static readonly string RESOURCES_PATH = Module.gwm<string>(24503154u);

		/// <summary>
		/// ボタンキャンバスごとのリソースパス
		/// </summary>
		private static readonly string BUTTON_CANVAS_PATH = Module.gwo<string>(298308069u);

		/// <summary>
		/// マイルームサイズを取得するためのconstファイル内定数名
		/// </summary>
		private static readonly string CONST_MYROOMSIZE = Module.gwn<string>(384795139u);

		/// <summary>
		/// UIに対してのPreviewウィンドウのOffsetMin指定値
		/// </summary>
		private static readonly Vector2 UI_NO_PREVIEW_OFFSET_MIN = new Vector2(320f, 0f);

		/// <summary>
		/// UIに対してのPreviewウィンドウのOffsetMax指定値
		/// </summary>
		private static readonly Vector2 UI_NO_PREVIEW_OFFSET_MAX = new Vector2(-320f, 0f);

		/// <summary>
		///ガチャ結果の形態。
		/// <ul>
		/// <li>NO_PREVIEW  プレビューを行わないアイテム</li>
		/// <li>FURNITURE   部屋に配置する系列のアイテムのこと</li>
		/// <li>PET         ペットの系列のアイテム</li>
		/// <li>AVATAR      アバターに適用してプレビューするアイテム</li>
		/// </ul>
		/// </summary>
		public enum PREVIEW_TYPE
        {
            /// <summary>
            /// GetPreviewType chooses the value. UpdatePreviewScreen and JointObjActivateTask
            /// switch on it, and only NO_PREVIEW keeps the inset, non-preview layout.
            /// </summary>
            NO_PREVIEW,
            FURNITURE,
            PET,
            AVATAR
        }

        [SerializeField]
        private GameObject uiBaseObj;

        [SerializeField]
        private Button closingBackGround;

        [SerializeField]
        private GachaDetailMode detail;

        [SerializeField]
        private UGUI.GachaPreviewMode preview;

        /// <summary>
        /// Starts as NO_PREVIEW and Clean resets it to that, so reopening without a new item boots
        /// no viewer.
        /// </summary>
        private PREVIEW_TYPE previewType = PREVIEW_TYPE.NO_PREVIEW;

        /// <summary>
        /// Invoked at the end of CloseTask, only after both the window and the button canvas have
        /// finished fading out.
        /// </summary>
        private System.Action callBack;

        /// <summary>
        /// ガチャウィンドウ下部のボタンの親 開閉処理で参照
        /// </summary>
        private GachaResultButtonCanvas buttonCanvas;

        /// <summary>
        /// 選択したアイテム
        /// </summary>
        private ItemElement selectItemElement;

        /// <summary>
        /// 選択したアイテムがペットならそのペット情報、そうでなければnull
        /// </summary>
        private PetsElement selectPetElement;

        /// <summary>
        /// 追加効果の結果
        /// </summary>
        private InventoryListResponsePacket.AdditionalStatus_New[] additionalStatus;

        /// <summary>
        /// 追加効果を受け取り済みか
        /// </summary>
        private bool isReceivedAddStatus;

        /// <summary>
        /// 現在のマイルームのサイズ
        /// </summary>
        private int myRoomSize;

        /// <summary>
        /// アイテム情報が設定され、画面の更新が必要か
        /// </summary>
        private bool isInfoUpdate;

        /// <summary> 
        /// ガチャ画面のブラー背景参照用<see cref="UGUI.BlurView"/>
        /// </summary>
        private UGUI.BlurView blur;

		/// <summary>
		/// プレビューで使用するアバター情報
		/// </summary>
		private PaidShop.AvatarPreviewPack avatarPreviewPack;

		public GachaResultWindow()
        {
        }

        public static GachaResultWindow Create(System.Action res)
        {
            // The window is placed on the System UI layer. A failed load is returned as is, so
            // callers must test the result before using it.
            GachaResultWindow gachaResultWindow = UGUI.UIUtil.CreateUI<GachaResultWindow>(RESOURCES_PATH, UGUI.UIManager.Layer.System);
            if (!gachaResultWindow)
            {
                return gachaResultWindow;
            }
            gachaResultWindow.callBack = res;
            // The button canvas is a separate UI object rather than part of the window prefab,
            // which is why OnDestroy has to destroy it explicitly.
            GachaResultButtonCanvas gachaResultButtonCanvas = UGUI.UIUtil.CreateUI(BUTTON_CANVAS_PATH).GetComponent<GachaResultButtonCanvas>();
            if ((bool)gachaResultButtonCanvas)
            {
                gachaResultWindow.buttonCanvas = gachaResultButtonCanvas;
                // GeneratedProcess runs only when the button canvas exists, because
                // ChangeWindowStyle (reached through Clean) dereferences buttonCanvas without
                // checking it.
                gachaResultWindow.GeneratedProcess();
            }
            return gachaResultWindow;
        }

        /// <summary>
        /// 生成直後の初期設定
        /// </summary>
        private void GeneratedProcess()
        {
            // The close button on the canvas and a click on the background both lead to the same
            // CloseTask path.
            buttonCanvas.CloseButtonFunc = OnCloseButton;
            closingBackGround.onClick.AddListener(OnCloseButton);
            // Viewer setup and the room size must be ready before Clean, which calls
            // preview.StopAllViewer.
            PreviewModeInitialSetting();
            Clean();
        }

        private void PreviewModeInitialSetting()
        {
            preview.AvatarViewer.Independent();
            preview.PetViewer.Independent();
            preview.FurnitureViewer.Independent();
            // Fallback room size used when the constant is missing. If the constant exists but
            // does not parse, int.TryParse writes 0 into value, so the result is 0 rather than 2.
            int value = 2;
            ConstElement constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find(CONST_MYROOMSIZE);
            if (constElement != null)
            {
                int.TryParse(constElement.value[0], out value);
            }
            myRoomSize = value;
        }

        /// <summary>
        /// 性別に基づき仮のアバターを作る
        /// </summary>
        /// <param name="sex_no"></param>
        private void CreateDefaultAvatar(int sex_no)
        {
            preview.AvatarViewer.BaseAvatar = AvatarUtil.CreateDefaultAvatar(sex_no);
        }

        /// <summary>
        /// 初期化処理
        /// 各プレビューの状態や表示テキストを初期状態に戻す
        /// </summary>
        public void Clean()
        {
            // Puts the window back into the inset layout with an empty item bar and description,
            // and stops every viewer.
            previewType = PREVIEW_TYPE.NO_PREVIEW;
            ChangeWindowStyle(isPreview: false);
            detail.DispItemBarBase.ItemNone();
            detail.ItemDescPanel.DescText = string.Empty;
            preview.StopAllViewer();
        }

        /// <summary>
        /// ウィンドウを開く。アイテム情報が更新されていれば画面を描画し直す
        /// </summary>
        /// <returns></returns>
        public IEnumerator OpenTask()
        {
            // The blur is created once and moved to sibling index 0 so it draws behind the rest of
            // the window. Capture is repeated on every open to grab the current background.
            if (!blur)
            {
                blur = UGUI.BlurView.Create(base.transform);
                blur.transform.SetSiblingIndex(0);
            }
            blur.Capture();
            // The fade-in is started without waiting for it, so the content below is set up while
            // the window wakes.
            CommonUtilBase.StartCoroutine(UGUI.UIUtil.Wakeup(base.gameObject, 0.4f));

            // A new item set by SetItemInfo forces a full redraw, and a null selection falls back
            // to the empty state. Otherwise the previous item's viewer, stopped by CloseTask, is
            // booted again.
            if (isInfoUpdate)
            {
                if (selectItemElement == null)
                {
                    Clean();
                }
                else
                {
                    UpdateScreens();
                }
                // Cleared so a later reopen with the same item only reboots the viewer.
                isInfoUpdate = false;
            }
            else
            {
                yield return JointObjActivateTask(true);
            }
        }

        /// <summary>
        /// ウィンドウを閉じる。プレビューなどを停止してからコールバックを呼ぶ
        /// </summary>
        /// <returns></returns>
        public IEnumerator CloseTask()
        {
            bool isSleep = false;
			// Removes any connect dialog that a still-running preview coroutine may have left
			// open.
			CommonUtilBase.DeleteConnectDialog();
            // The window fade-out runs in parallel with the viewer and button-canvas shutdown
            // below. The flag lets the coroutine wait for whichever finishes last.
            StartCoroutine(UGUI.UIUtil.Sleep(delegate
            {
                isSleep = true;
            }, base.gameObject, 0.4f));
			yield return JointObjActivateTask(false);
            yield return new WaitUntil(() => isSleep);
            callBack();
        }

		/// <summary>
		/// 設定されたアイテム情報に基づきガチャ結果画面を描画する
		/// </summary>
		public void UpdateScreens()
		{
			// Shows and fades in the button canvas. Unlike JointObjActivateTask, this does not
			// wait for the fade to finish.
			if ((bool)buttonCanvas)
			{
				buttonCanvas.gameObject.SetActive(true);
				StartCoroutine(UGUI.UIUtil.Wakeup(buttonCanvas.UIBaseObj.gameObject, 0.4f));
			}
			// Only a previewable item gets the full-width layout and the reset button.
			ChangeWindowStyle(previewType != PREVIEW_TYPE.NO_PREVIEW);
			AvatarPreviewSetting();
			// The description and the preview are started as separate coroutines, so a slow pet
			// status lookup does not hold back the 3D preview.
			StartCoroutine(UpdateDetailScreen(selectItemElement, selectPetElement, additionalStatus, isReceivedAddStatus));
			UpdatePreviewScreen(previewType, selectItemElement, selectPetElement);
        }

        /// <summary>
        /// アバタープレビューのセットアップ
        /// </summary>
        private void AvatarPreviewSetting()
        {
            // The base avatar is replaced only when not logged in. A preview pack with a player
            // list supplies the avatar at playerIndex; otherwise a default avatar is built from
            // sexNo. When logged in, the viewer's existing base avatar is kept.
            if (!NetManager.inst.isLogin)
            {
                if (avatarPreviewPack.playerInfo != null)
                {
                    preview.AvatarViewer.BaseAvatar = new AvatarDisplay(avatarPreviewPack.playerInfo[avatarPreviewPack.playerIndex]);
                }
                else
                {
                    preview.AvatarViewer.BaseAvatar = AvatarUtil.CreateDefaultAvatar(avatarPreviewPack.sexNo);
                }
            }
        }

        /// <summary>
        /// プレビュービューワー切り替えタスク
        /// </summary>
        /// <param name="active"></param>
        /// <returns></returns>
        private IEnumerator JointObjActivateTask(bool active)
        {
            // Used to resume or suspend the viewer for the current previewType without rebuilding
            // it. NO_PREVIEW matches no case, so nothing boots.
            if (active)
            {
                if ((bool)buttonCanvas)
                {
                    buttonCanvas.gameObject.SetActive(true);
                    // Waits for the button canvas to fade in before the viewer boots.
                    yield return UGUI.UIUtil.Wakeup(buttonCanvas.UIBaseObj, 0.4f);
                }
                switch (previewType)
                {
                    case PREVIEW_TYPE.FURNITURE:
                        preview.BootFurnitureViewer();
                        break;
                    case PREVIEW_TYPE.PET:
                        preview.BootPetViewer();
                        break;
                    case PREVIEW_TYPE.AVATAR:
                        preview.BootAvatarViewer();
                        break;
                }
            }
            else
            {
                // Viewers stop immediately, before the button canvas fades out.
                preview.StopAllViewer();
                if ((bool)buttonCanvas)
                {
                    yield return UGUI.UIUtil.Sleep(delegate
                    {
                        // buttonCanvas is checked again because it may have been destroyed during
                        // the 0.4-second fade.
                        if ((bool)buttonCanvas)
                        {
                            buttonCanvas.gameObject.SetActive(value: false);
                        }
                    }, buttonCanvas.UIBaseObj, 0.4f);
                }
            }
        }

        private void OnDestroy()
        {
            if ((bool)buttonCanvas)
            {
                // The button canvas was created separately in Create, so it is destroyed here
                // together with all the viewers.
                Object.Destroy(buttonCanvas.gameObject);
            }
            preview.DestoryAllViewer();
        }

		public override bool OnBackKey()
        {
           // Closing is started on CommonUtilBase rather than on this component. The method
           // returns true right after starting it.
           CommonUtilBase.StartCoroutine(CloseTask());
            return true;
        }

        /// <summary>
        /// 閉じるボタン押下時の処理
        /// </summary>
        public void OnCloseButton()
        {
           CommonUtilBase.StartCoroutine(CloseTask());
        }

        /// <summary>
        /// ウィンドウ状態変更
        /// </summary>
        /// <param name="isPreview">プレビューモード可否</param>
        private void ChangeWindowStyle(bool isPreview)
        {
            // In preview mode the panel and the button canvas stretch to zero offsets and the
            // reset button shows. Otherwise both are inset 320 units on the left and right,
            // through offsetMin.x 320 and offsetMax.x -320, and the reset button is hidden.
            RectTransform rectTransform = uiBaseObj.transform as RectTransform;
            if (isPreview)
            {
                rectTransform.offsetMin = new Vector2(0f, 0f);
                rectTransform.offsetMax = new Vector2(0f, 0f);
                buttonCanvas.UIBaseObjTrans.offsetMin = new Vector2(0f, 0f);
                buttonCanvas.UIBaseObjTrans.offsetMax = new Vector2(0f, 0f);
                buttonCanvas.resetButtonActive = true;
            }
            else
            {
                rectTransform.offsetMin = UI_NO_PREVIEW_OFFSET_MIN;
                rectTransform.offsetMax = UI_NO_PREVIEW_OFFSET_MAX;
                buttonCanvas.UIBaseObjTrans.offsetMin = UI_NO_PREVIEW_OFFSET_MIN;
                buttonCanvas.UIBaseObjTrans.offsetMax = UI_NO_PREVIEW_OFFSET_MAX;
                buttonCanvas.resetButtonActive = false;
            }
        }
        /// <summary>
        /// Only stores state and returns false for a null element, leaving the previous selection
        /// untouched. The drawing is deferred to the next OpenTask through isInfoUpdate.
        /// </summary>
        public bool SetItemInfo(ItemElement element, PaidShop.AvatarPreviewPack previewPack)
        {
            if (element == null)
            {
                return false;
            }

            isInfoUpdate = true;
            selectItemElement = element;
            // A pet item's generalValue1 is looked up in petsData. The lookup may still yield
            // null, in which case GetPreviewType treats the item as a non-pet for its first test.
            selectPetElement = (selectItemElement.isPet ? GlobalResources.GLOBAL_RESOURCES.petsData.find(selectItemElement.generalValue1) : null);
            avatarPreviewPack = previewPack;

            previewType = GetPreviewType(selectItemElement, selectPetElement);
			return true;
        }

        private PREVIEW_TYPE GetPreviewType(ItemElement itemElement, PetsElement petElement)
        {
            // The order of the tests matters. For example, a kind-1 item that is neither a pet
            // entry nor an emotion gets NO_PREVIEW, while a kind-1 emotion falls through to
            // AVATAR.
            if (petElement == null && itemElement.itemKind == 1 && !itemElement.isEmotion)
            {
                return PREVIEW_TYPE.NO_PREVIEW;
            }
            else if (
            	(itemElement.itemKind == 4 && !itemElement.isFurniture) ||
                (itemElement.itemKind == 5) ||
                (itemElement.itemKind == 0) ||
                (itemElement.itemKind == 3 && (itemElement.itemsubKind == 4 || itemElement.itemsubKind == 42))
               )
            {
                return PREVIEW_TYPE.NO_PREVIEW;
            }
            else if (itemElement.isFurniture)
            {
                return PREVIEW_TYPE.FURNITURE;
            }
            else if (itemElement.isPet)
            {
                return PREVIEW_TYPE.PET;
            }
            else 
            {
                return PREVIEW_TYPE.AVATAR;
            }
        }

        /// <summary>
        /// 詳細画面の表示内容更新
        /// </summary>
        /// <param name="_itemElement"></param>
        /// <param name="_petElement"></param>
        private IEnumerator UpdateDetailScreen(ItemElement _itemElement, PetsElement _petElement, InventoryListResponsePacket.AdditionalStatus_New[] _addStatus, bool _isReceivedAddStatus)
        {
            UGUI.DispItemBarBase dispItemBarBase = detail.DispItemBarBase;
            string descText = string.Empty;
            // When called from UpdateScreens, selectItemElement and _itemElement are the same
            // item.
            dispItemBarBase.SetItemInfo(selectItemElement, null, true);
            dispItemBarBase.ElementIconPath = _itemElement.GetFixElementIconPath();
            if (_itemElement.isPet)
            {
                if (_petElement != null)
                {
                    // For a pet with a table entry, the icon comes from the pet's own icon path,
                    // and the frame shares the icon's atlas.
                    AtlasResources.inst.SetItemSpriteAtlas(dispItemBarBase.IconSprite, _petElement.icon_path);
                    dispItemBarBase.IconWaku.atlas = dispItemBarBase.IconSprite.atlas;
                }
                // Waits for the pet status text, which may require its own coroutine lookup.
                yield return GetPetAddStatusText(delegate (string res)
                {
                    descText = res;
                }, _itemElement);
            }
            else
            {
                // Voice, emotion and furniture items use their stored description text. Other
                // items get one generated from their data.
                if (_itemElement.isVoice || _itemElement.isEmotion || _itemElement.isFurniture)
                {
                    descText = _itemElement.jpDescription;
                }
                else
                {
                    descText = ItemDescription.CreateDescription(_itemElement);
                }
                // Extra-status text is appended only for random-status items when the platform
                // setting does not ignore it. Once received, a non-empty result adds its
                // description and an empty one adds nothing. Before it is received, a fixed
                // "unreceived" message is appended.
                if (AvabelSetting.Instance.GetDataOnPlatform().IgnoreGachaAddStatus == false &&
                    _itemElement.isRandomStatusItem)
                {
                    if (_isReceivedAddStatus)
                    {
                        if (_addStatus != null && _addStatus.Length > 0)
                        {
                            descText += ItemDescription.SetRandomStatusDesc(_addStatus);
                        }
                    }
                    else
                    {
                        descText += StringTable.GetStringTable(StringTable.TableData.GACHA_RESULT_ADD_STATUS_UNRECEIVED);
                    }
                }
            }
            detail.ItemDescPanel.DescText = UGUI.UIUtil.GetModifiedMessage(descText);
        }

        /// <summary>
        /// 同梱するステータスの説明文を得る
        /// </summary>
        /// <param name="itemElement"></param>
        /// <returns></returns>
        private IEnumerator GetPetAddStatusText(System.Action<string> result, ItemElement itemElement)
        {
            string resText = string.Empty;
            PetData petData = default(PetData);
            // When not logged in, the default-valued PetData is passed to the status lookup
            // unchanged.
            if (NetManager.inst.isLogin)
            {
                petData.pet_no = itemElement.generalValue1;
                petData.st_lv = 1;
            }
            string petStatusEffect = AcShopLineupWindow.GetPetStatusEffect(GlobalResources.GLOBAL_RESOURCES.petsData.find(itemElement.generalValue1));
            // A non-empty effect text from the shop lineup is used directly. Only an empty one
            // falls back to PetStatusWindow's coroutine lookup.
            if (string.IsNullOrEmpty(petStatusEffect))
            {
                yield return PetStatusWindow.GetStatusText(delegate (string text)
                {
                    resText = text;
                }, petData);
            }
            else
            {
                resText = petStatusEffect;
            }
            // The result is delivered through the callback rather than as a return value, because
            // coroutines cannot return values.
            result(resText);
        }

        /// <summary>
        /// 表示される装飾品関係のプレビュー切り替え
        /// </summary>
        /// <param name="_previewType"></param>
        private void UpdatePreviewScreen(PREVIEW_TYPE _previewType, ItemElement itemElement, PetsElement petElement)
        {
            switch (_previewType)
            {
                case PREVIEW_TYPE.FURNITURE:
                    StartCoroutine(FurniturePreviewStart(itemElement));
                    break;
                case PREVIEW_TYPE.PET:
                    StartCoroutine(PetPreviewStart(petElement));
                    break;
                case PREVIEW_TYPE.AVATAR:
                    StartCoroutine(AvatarPreviewStart(itemElement));
                    break;
                case PREVIEW_TYPE.NO_PREVIEW:
                    // For items without a preview, any viewer still running from a previous item
                    // is stopped.
                    preview.StopAllViewer();
                    break;
            }
        }

        /// <summary>
        /// マイルームの装飾品をプレビューする処理
        /// </summary>
        /// <returns>IEnumeratorのコールチン実行</returns>
        private IEnumerator FurniturePreviewStart(ItemElement element)
        {
            // PreviewStart is called synchronously, so the dialog is created and removed within
            // the same frame. The coroutine ends right after booting the viewer.
            CommonUtilBase.CreateConnectDialog();
            preview.FurnitureViewer.PreviewStart(new UGUI.MyRoomFurnitureStatusPreveiwInfo(element.itemNo, this.myRoomSize).preview_starter);
			CommonUtilBase.DeleteConnectDialog();
            ViewerCommonSetting(preview.FurnitureViewer);
            preview.BootFurnitureViewer();
            yield break;
        }

        /// <summary>
        /// プレビューにおいてペットだった場合
        /// </summary>
        /// <returns></returns>
        private IEnumerator PetPreviewStart(PetsElement element)
        {
            CommonUtilBase.CreateConnectDialog();
            // The connect dialog stays up until the pet model finishes loading.
            yield return preview.PetViewer.PreviewStartTask(element);
			CommonUtilBase.DeleteConnectDialog();
            ViewerCommonSetting(preview.PetViewer);
            preview.BootPetViewer();
        }

        /// <summary>
        /// アバターでのプレビュー
        /// エモーションのアイテムは該当するエモーションを再生する
        /// </summary>
        /// <returns></returns>
        private IEnumerator AvatarPreviewStart(ItemElement element)
        {
            // A non-emotion item is previewed directly on the avatar. An emotion item is looked up
            // in emotionData, and if its emotion_no is found and non-zero, the avatar starts and
            // plays that emotion at speed 1. When emotionNo is 0, neither PreviewStart nor
            // StartEmotion is called.
            if (element.isEmotion == false)
            {
                preview.AvatarViewer.PreviewStart(element);
            }
            else
            {
                EmotionElement emotionElement = GlobalResources.GLOBAL_RESOURCES.emotionData.findItem(element.itemNo);
                int emotionNo = 0;
                if (emotionElement != null)
                {
                    emotionNo = emotionElement.emotion_no;
                }
                if (emotionNo != 0)
                {
                    preview.AvatarViewer.PreviewStart();
                    preview.AvatarViewer.StartEmotion(emotionNo, 1f);
                }
            }
            CommonUtilBase.CreateConnectDialog();
            // Waits for the avatar model to finish loading before taking over input and booting
            // the viewer.
            yield return new WaitUntil(() => preview.AvatarViewer.ModelLoadEnd);
			CommonUtilBase.DeleteConnectDialog();
            ViewerCommonSetting(preview.AvatarViewer);
            preview.BootAvatarViewer();
        }

        /// <summary>
        /// ビューワーの操作をドラッグ処理とリセットボタンに割り当てる
        /// </summary>
        /// <param name="viewer"></param>
        private void ViewerCommonSetting(UGUI.BaseViewer viewer)
        {
            // Called after each preview starts, so the most recently started viewer owns drag
            // input on the render area and the reset button.
            preview.RenderBase.DragFunc = viewer.DragFunc;
            buttonCanvas.ResetButtonFunc = viewer.ResetButtonFunc;
        }
    }
}
