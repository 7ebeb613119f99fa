/*
 * Shows the prize lineup of a paid gacha as a scrollable list of item bars, with a right pane that
 * gives the selected prize's description, a 3D preview or a voice sample. The caller builds the
 * window with Create, hands over the avatar pack and gacha info, then runs OpenTask, which
 * rebuilds the list only when new info has arrived since the last open. Tapping a bar fills the
 * detail pane, and the icon button on the companion canvas then toggles detail and preview or
 * plays a voice. The window and its separately created ShopLineupCanvas are resized, woken and
 * slept together. CloseTask restores the BGM volume, hides both and fires the callback given to
 * Create.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using UGUI;

namespace ShopLineup
{
	public class ShopLineupWindow : UGUI.UIPanel
	{
		private static readonly string WINDOW_PATH = "UI/Mypage/ShopLineupWindow";
		private static readonly string CANVAS_PATH = "UI/Common/ShopLineupCanvas";
		/// <summary>
		/// Used only when Create is called with isShopPreview; the avatar viewer is then moved to
		/// this local X.
		/// </summary>
		private const float PREVIEW_PACK_VIEWER_POSX = -3500f;
		private static readonly string CONST_EMO_START_TIME = "EmoViewStartTime";
		private static readonly string CONST_MYROOM_SIZE = "MyRoomAddRoomSize";
		/// <summary>
		/// Drag threshold in pixels: dragging the bar 300 to the left hides the right pane, and
		/// dragging it back to within 300 of the hidden position reopens it.
		/// </summary>
		private const float RESIZING_VALUE = -300f;
		/// <summary>
		/// Fraction of the tween added each frame, not a time in seconds.
		/// </summary>
		private const float RESIZING_TWEEN_SPEED = 0.3f;
		/// <summary>
		/// With the right pane hidden, both sides of the window and the canvas are inset by 380, so
		/// the list sits centred.
		/// </summary>
		private static readonly Vector2 NO_R_PANE_OFFSET_MIN = new Vector2(380f, 0f);
		private static readonly Vector2 NO_R_PANE_OFFSET_MAX = new Vector2(-380f, 0f);

		[SerializeField]
		private GameObject uiBaseObj;
		[SerializeField]
		private Button closingBackGround;
		[SerializeField]
		private Text titleText;
		[SerializeField]
		private Scrollbar itemScrollBar;
		[SerializeField]
		private GameObject itemBarParent;
		[SerializeField]
		private ShopLineupItemBar protoItemBar;
		[SerializeField]
		private RectTransform rightPaneMaskTrans;
		[SerializeField]
		private GachaDetailMode detail;
		[SerializeField]
		private UGUI.GachaPreviewMode preview;

		public enum DISP_MODE
		{
			DETAIL,
			PREVIEW,
			SOUND,
		}
		/// <summary>
		/// Chooses what the right pane shows and what the icon button does, see OnIconButton.
		/// </summary>
		private DISP_MODE dispMode;
		/// <summary>
		/// Keyed by product_id, each entry holds one merged prize and how many raw lottery entries
		/// shared that id; filled only for box gachas.
		/// </summary>
		private Dictionary<int, BoxGachaChunk> boxGachaCntDic;
		/// <summary>
		/// The default applies only when the constant is missing; a value that fails to parse
		/// leaves 0, since TryParse writes 0 on failure.
		/// </summary>
		private float emotionStartTime = 2f;
		/// <summary>
		/// Same rule as emotionStartTime: a present but unparsable constant yields 0, not 2.
		/// </summary>
		private int myRoomSize = 2;

		private System.Action callBack;
		private ShopLineupCanvas privateCanvas;
		private RectTransform uiBaseObjTrans;

		private PaidShop.GachaDetailInfo gachaDetailInfo;
		private PaidShop.GachaPrize[] gachaPrizeArray;

		private List<ShopLineupItemBar> itemBarList;
		private ShopLineupItemBar selectBar;
		private PaidShop.GachaPrize selectGachaPrize;
		private PaidShop.AvatarPreviewPack avatarPreviewPack;

		/// <summary>
		/// Item number of the last voice that was downloaded, so replaying the same item skips the
		/// download.
		/// </summary>
		private int prevVoiceNo;
		/// <summary>
		/// BGM volume captured before the first voice play; null until then, so CloseTask only
		/// restores it if a voice was played.
		/// </summary>
		private float? bgmVolume;
		private AudioSource latestAudioSource;

		private bool isIconVisible;
		private bool isRightPane;
		/// <summary>
		/// Set by SetGachaInfo and cleared by OpenTask, so the list is rebuilt once for each new
		/// gacha info.
		/// </summary>
		private bool isUpdate;
		/// <summary>
		/// True while a preview model is loading; PreviewStartTask waits on it so two loads never
		/// overlap, and WindowResizing won't reboot a viewer mid-load.
		/// </summary>
		private bool isModelChange;
		/// <summary>
		/// Guards CloseTask against reentry and makes IsPermitEnabledPreview refuse to enable
		/// viewers while closing.
		/// </summary>
		private bool isCloseTask;

		public ShopLineupWindow()
		{
		}

		/// <summary>
		/// Returns null if the window prefab can't be created. If the canvas can't be found, the
		/// window is still returned, but privateCanvas stays null and GeneratedProcess, which wires
		/// every button, doesn't run.
		/// </summary>
		public static ShopLineupWindow Create(System.Action res, bool isShopPreview = false)
		{
			ShopLineupWindow shopLineupWindow = UIUtil.CreateUI<ShopLineupWindow>(WINDOW_PATH, UGUI.UIManager.Layer.SYSTEM);
			if (shopLineupWindow == null)
			{
				return null;
			}

			shopLineupWindow.callBack = res;

			ShopLineupCanvas shopLineupCanvas = UIUtil.CreateUI(CANVAS_PATH).GetComponent<ShopLineupCanvas>();
			if (shopLineupCanvas == null)
			{
				return shopLineupWindow;
			}

			if (isShopPreview)
			{
				shopLineupWindow.preview.AvatarViewer.transform.SetLocalPosX(PREVIEW_PACK_VIEWER_POSX);
			}

			shopLineupWindow.privateCanvas = shopLineupCanvas;
			shopLineupWindow.GeneratedProcess();

			return shopLineupWindow;
		}

		/// <summary>
		/// One-time wiring after creation: reads the constants, hooks the close, icon and
		/// resizing-bar callbacks on the canvas, detaches the three preview viewers and hides the
		/// prototype bar so that only clones show.
		/// </summary>
		void GeneratedProcess()
		{
			uiBaseObjTrans = uiBaseObj.RectTransform();

			titleText.text = StringTable.GetStringTable(StringTable.TableData.PARAMETARISA);

			ConstElement content = GlobalResources.GLOBAL_RESOURCES.constData.Find(CONST_MYROOM_SIZE);
			if (content != null)
			{
				int.TryParse(content.value[0], out myRoomSize);
			}

			privateCanvas.IconButtonObj.SetActive(isIconVisible);

			closingBackGround.onClick.AddListener(OnCloseButton);

			privateCanvas.CloseButtonFunc = OnCloseButton;
			privateCanvas.IconButtonFunc = OnIconButton;
			privateCanvas.ResizingBar.DragFunc = OnResizingBarDrag;
			privateCanvas.ResizingBar.PointerUpFunc = OnResizingBarPointerUp;
			privateCanvas.ResizingBar.TapFunc = OnResizingBarTap;

			preview.FurnitureViewer.Independent();
			preview.AvatarViewer.Independent();
			preview.AvatarViewer.LightsActive = true;
			preview.PetViewer.Independent();

			// The prototype stays inactive and is only cloned by CreateItemBar.
			protoItemBar.gameObject.SetActive(false);
			itemBarList = new List<ShopLineupItemBar>();

			content = GlobalResources.GLOBAL_RESOURCES.constData.Find(CONST_EMO_START_TIME);
			if (content != null)
			{
				float.TryParse(content.value[0], NumberStyles.Float, CultureInfo.InvariantCulture, out emotionStartTime);
			}
		}

		public void SetAvatarPreviewPack(PaidShop.AvatarPreviewPack pack)
		{
			this.avatarPreviewPack = pack;
		}

		/// <summary>
		/// Only stores the info; the list is built on the next OpenTask.
		/// </summary>
		public void SetGachaInfo(PaidShop.GachaDetailInfo info)
		{
			isUpdate = true;
			gachaDetailInfo = info;
		}

		/// <summary>
		/// Resets to the detail view with the right pane snapped open (quick tween), then rebuilds
		/// the lineup from the stored info.
		/// </summary>
		private void UpdateTask()
		{
			if (privateCanvas != null)
			{
				privateCanvas.gameObject.SetActive(true);
				StartCoroutine(UIUtil.Wakeup(privateCanvas.UIBaseObj, 0.4f));
			}

			selectBar = null;
			dispMode = DISP_MODE.DETAIL;
			isRightPane = true;
			WindowResizing(isRightPane, true);

			// PreviewInit inside reads avatarPreviewPack, so SetAvatarPreviewPack must be called
			// before OpenTask.
			GachaInitTask(gachaDetailInfo);
		}

		private void GachaInitTask(PaidShop.GachaDetailInfo info)
		{
			this.selectGachaPrize = null;

			// The {box} placeholder is stripped from the title after it has been built.
			string resultTitle = info.name + StringTable.GetStringTable(StringTable.TableData.PARAMETARISA);
			detail.DispItemBarBase.SetItemIconEnable(false);
			// Box gachas are merged first so that UpdateGachaElements builds one bar per product.
			if (info.box_flg)
			{
				BoxGachaInfoUpdate();
			}

			UpdateGachaElements(info);
			titleText.text = resultTitle.Replace("{box}", string.Empty);
			PreviewInit();
			DispUpdate();
		}

		/// <summary>
		/// Replaces gacha_prize with one merged prize per product_id. For example, entries with ids
		/// 5, 5, 7 become two prizes, where id 5 has cnt 2 and stack equal to the sum of both
		/// stacks.
		/// </summary>
		public void BoxGachaInfoUpdate()
		{
			this.boxGachaCntDic = GenerateBoxGachaCountDictionary(this.gachaDetailInfo);
			List<PaidShop.GachaPrize> prizeList = GenerateBoxGachaPrizeList(this.boxGachaCntDic);
			this.gachaDetailInfo.gacha_prize = prizeList.ToArray();
			this.gachaDetailInfo.gacha_prize_count = prizeList.Count;
		}

		/// <summary>
		/// A null prize array is treated as empty, which hides all existing bars. The first bar is
		/// auto-selected only if it is still active, since SetItemBarContents deactivates bars
		/// whose item can't be found.
		/// </summary>
		private void UpdateGachaElements(PaidShop.GachaDetailInfo info)
		{
			gachaPrizeArray = info.gacha_prize;
			if (gachaPrizeArray == null)
			{
				gachaPrizeArray = new PaidShop.GachaPrize[0];
			}

			// Scrolls the list back to the top.
			itemScrollBar.value = 1.0f;
			this.CreateItemBar(gachaPrizeArray);
			if (itemBarList.Count > 0)
			{
				if (itemBarList[0].gameObject.activeSelf)
				{
					OnItemBar(itemBarList[0]);
				}
			}
		}

		/// <summary>
		/// Pools bars: clones the prototype only for the shortfall, hides any surplus, then refills
		/// the first prizes.Length bars in order. For example, with 6 bars and 4 prizes, bars 4 and
		/// 5 are hidden and bars 0 to 3 are refilled.
		/// </summary>
		private void CreateItemBar(PaidShop.GachaPrize[] prizes)
		{
			int itemBarCnt = this.itemBarList.Count;
			int prizeCnt = prizes.Length;

			int count = 0;
			if (itemBarCnt < prizeCnt)
			{
				while (count < prizeCnt - itemBarCnt)
				{
					ShopLineupItemBar newItemBar = GameObject.Instantiate(this.protoItemBar);
					newItemBar.transform.SetParent(this.itemBarParent.transform, false);
					this.itemBarList.Add(newItemBar);
					count++;
				}
			}
			else if (itemBarCnt > prizeCnt)
			{
				// SleepItemBar has no yield before its loop, so StartCoroutine runs the hiding at
				// once, before the refill below.
				StartCoroutine(SleepItemBar(prizeCnt));
			}

			for (int i = 0; i < prizes.Length; i++)
			{
				this.itemBarList[i].gameObject.SetActive(true);
				SetItemBarContents(this.itemBarList[i], prizes[i]);
			}
		}

		/// <summary>
		/// Deactivates pooled bars from the end down to index generateCnt; the bars stay in
		/// itemBarList for reuse.
		/// </summary>
		IEnumerator SleepItemBar(int generateCnt)
		{
			for (int i = this.itemBarList.Count - 1; i >= generateCnt; i--)
			{
				this.itemBarList[i].gameObject.SetActive(false);
			}

			yield break;
		}

		/// <summary>
		/// A bar is hidden and left unwired if its game_id has no item data, or, for a box gacha,
		/// if its product has no count entry.
		/// </summary>
		private void SetItemBarContents(ShopLineupItemBar bar, PaidShop.GachaPrize prize)
		{
			ItemElement find = GlobalResources.GLOBAL_RESOURCES.itemData.find(prize.game_id);
			if (find == null)
			{
				bar.gameObject.SetActive(false);
				return;
			}

			bar.ItemElement = find;
			bar.ProductID = prize.product_id;
			bar.PrizeData = prize;
			bar.ProductType = ShopLineupItemBar.PRODUCT_TYPE.GACHA;

			if (this.gachaDetailInfo.box_flg)
			{
				bar.NumberText.gameObject.SetActive(true);
				if (boxGachaCntDic == null || !boxGachaCntDic.ContainsKey(prize.product_id))
				{
					bar.gameObject.SetActive(false);
					return;
				}

				BoxGachaChunk chunk = boxGachaCntDic[prize.product_id];

				// Shows the merged stack and the number of merged entries; two id-5 entries with
				// stacks 1 and 2 display as ×3(2).
				bar.NumberText.text = string.Format("×{0}({1})", prize.stack, chunk.cnt);
			}
			else
			{
				bar.NumberText.gameObject.SetActive(false);
				bar.NumberText.text = string.Empty;
			}

			bar.ItemNameText.text = prize.product_name;
			bar.TapFunc = this.OnItemBar;
			if (prize.is_purchased)
			{
				// Purchased prizes get the closed look; OnItemBar applies it again when selection
				// moves away.
				bar.SetCloseItem();
			}

			bar.ResetSelectColor();
		}

		/// <summary>
		/// Tapping the already selected product does nothing. Otherwise the old bar loses its
		/// highlight and gets its purchased look back, and the new bar is highlighted and its
		/// detail loaded.
		/// </summary>
		private void OnItemBar(ShopLineupItemBar bar)
		{
			if (bar == null)
			{
				return;
			}

			if (this.selectBar != null)
			{
				if (this.selectBar.ProductID == bar.ProductID)
				{
					return;
				}

				if (this.selectBar.PrizeData != null && this.selectBar.PrizeData.is_purchased)
				{
					this.selectBar.SetCloseItem();
				}

				this.selectBar.ChangeColor(false);
			}

			this.selectBar = bar;

			this.selectBar.ChangeColor(true);
			StartCoroutine(GachaSetInfo(this.selectBar));
		}

		/// <summary>
		/// Fills the detail pane for a bar and picks the mode for it: voice items get SOUND with
		/// the icon shown, and other items get DETAIL with the icon shown only when the item is
		/// previewable.
		/// </summary>
		IEnumerator GachaSetInfo(ShopLineupItemBar bar)
		{
			string descText = string.Empty;
			ItemElement ele = bar.ItemElement;
			this.selectGachaPrize = bar.PrizeData;
			if (bar.ItemElement == null)
			{
				this.detail.DispItemBarBase.NameText.text = this.selectGachaPrize.product_name;
				this.detail.DispItemBarBase.SetItemIconEnable(false);
				descText = this.selectGachaPrize.explain1;
				// A prize of this product type gets three extra warning texts appended.
				if (this.selectGachaPrize.product_type == "箱")
				{
					descText += StringTable.GetStringTable(StringTable.TableData.MYSYSTEM_IVENT_PRESENTBOX_DETAIL_WARNING_TEXT);
					descText += StringTable.GetStringTable(StringTable.TableData.SHOPLINEUP_HESENT_ERROR);
					descText += StringTable.GetStringTable(StringTable.TableData.MYSYSTEM_IVENT_PRESENTBOX_DETAIL_WARNING_ACTION);
				}

				this.detail.ItemDescPanel.DescText = UIUtil.GetModifiedMessage(descText);
				isIconVisible = false;
				this.dispMode = DISP_MODE.DETAIL;
			}
			else
			{
				this.detail.DispItemBarBase.SetItemInfo(ele, null, true);
				this.detail.DispItemBarBase.NameText.text = this.selectGachaPrize.product_name;
				this.detail.DispItemBarBase.SetItemIconEnable(true);

				// An explicit explain1 wins; otherwise pets get a stat text, which may need a
				// server round trip, and other items get a generated description.
				if (selectGachaPrize.explain1 != null)
				{
					descText = selectGachaPrize.explain1;
				}
				else if (ele.isPet)
				{
					// If the pet text is empty the callback is never called, so descText stays
					// empty.
					yield return StartCoroutine(this.GetPetAddStatusText(ele, (res) => { descText = UIUtil.GetModifiedMessage(res); }));
				}
				else
				{
					descText = ItemDescription.CreateDescription(ele);
					this.detail.DispItemBarBase.ElementIconPath = ele.GetFixElementIconPath();
				}

				if (ele.isPet)
				{
					// For pets the icon comes from pet data, found through generalValue1, instead
					// of the item icon.
					PetsElement petEle = GlobalResources.GLOBAL_RESOURCES.petsData.find((int)ele.generalValue1);
					if (petEle != null)
					{
						AtlasResources.inst.SetItemSpriteAtlas(detail.DispItemBarBase.IconSprite, petEle.icon_path);
						detail.DispItemBarBase.IconWaku.atlas = detail.DispItemBarBase.IconSprite.atlas;
					}
				}

				this.detail.ItemDescPanel.DescText = UIUtil.GetModifiedMessage(descText);

				if (ele.isVoice)
				{
					this.isIconVisible = true;
					this.dispMode = DISP_MODE.SOUND;
				}
				else
				{
					this.isIconVisible = ele.isPrev;
					this.dispMode = DISP_MODE.DETAIL;
				}
			}

			this.DispUpdate();
		}

		/// <summary>
		/// Uses a default avatar for the pack's sex when no player info is given; otherwise the
		/// playerIndex entry is the base avatar for previews.
		/// </summary>
		private void PreviewInit()
		{
			isModelChange = false;

			if (avatarPreviewPack.playerInfo == null || avatarPreviewPack.playerInfo.Length <= 0)
			{
				this.preview.AvatarViewer.BaseAvatar = AvatarUtil.CreateDefaultAvatar(avatarPreviewPack.sexNo);
			}
			else
			{
				this.preview.AvatarViewer.BaseAvatar = new AvatarDisplay(avatarPreviewPack.playerInfo[avatarPreviewPack.playerIndex]);
			}
		}

		/// <summary>
		/// Applies dispMode to the UI. Icon and reset buttons appear only while the right pane is
		/// open, and any running viewer is stopped before detail, preview or sound is shown.
		/// </summary>
		private void DispUpdate()
		{
			this.privateCanvas.IconButtonObj.SetActive(isRightPane && isIconVisible);
			this.privateCanvas.ResetButtonObj.SetActive(isRightPane && dispMode == DISP_MODE.PREVIEW);

			this.preview.RenderBase.RemoveCallBack();
			this.preview.StopAllViewer();
			if (this.dispMode == DISP_MODE.DETAIL)
			{
				this.detail.gameObject.SetActive(true);
				this.privateCanvas.ChangeIconLook(DISP_MODE.DETAIL);
			}
			else if (this.dispMode == DISP_MODE.PREVIEW)
			{
				this.detail.gameObject.SetActive(false);
				this.preview.StopAllViewer();
				this.preview.RenderBase.RemoveCallBack();
				this.privateCanvas.ChangeIconLook(DISP_MODE.PREVIEW);
				// The load runs as a coroutine tied to the bar selected now, so a later selection
				// makes it stop.
				StartCoroutine(this.PreviewStartTask(this.selectBar));
			}
			else if (this.dispMode == DISP_MODE.SOUND)
			{
				this.detail.gameObject.SetActive(true);
				this.privateCanvas.ChangeIconLook(DISP_MODE.SOUND);
			}
		}

		/// <summary>
		/// Waits for any load in progress to finish, exiting if the user picks another product
		/// meanwhile. It then marks a load busy, starts the viewer that fits the item type and
		/// clears the flag. Items that are neither pet, furniture nor emotion go to the avatar
		/// viewer.
		/// </summary>
		IEnumerator PreviewStartTask(ShopLineupItemBar bar)
		{
			while (true)
			{
				if (this.selectBar.ProductID != bar.ProductID)
				{
					yield break;
				}
				if (!this.isModelChange)
				{
					break;
				}

				yield return null;
			}

			if (!this.isRightPane)
			{
				yield break;
			}

			this.isModelChange = true;
			if (bar.ItemElement.isPet)
			{
				yield return StartCoroutine(this.PetPreviewStart(bar));
			}
			else if (bar.ItemElement.isFurniture)
			{
				this.FurniturePreviewStart(bar);
			}
			else if (bar.ItemElement.isEmotion)
			{
				yield return StartCoroutine(this.EmotionPreviewStart(bar));
			}
			else
			{
				yield return StartCoroutine(this.AvatarPreviewStart(bar));
			}

			this.isModelChange = false;
		}

		/// <summary>
		/// Items with no emotion entry, or emotion number 0, start no preview.
		/// </summary>
		IEnumerator EmotionPreviewStart(ShopLineupItemBar bar)
		{
			EmotionElement el = GlobalResources.GLOBAL_RESOURCES.emotionData.findItem(bar.ItemElement.itemNo);
			int emotionNo = 0;
			if (el != null)
			{
				emotionNo = el.emotion_no;
			}

			if (emotionNo != 0)
			{
				CommonUtilBase.CreateConnectDialog();
				this.preview.StopAllViewer();
				this.ViewerCommonSetting(this.preview.AvatarViewer);
				this.preview.AvatarViewer.PreviewStart();
				this.preview.AvatarViewer.StartEmotion(emotionNo, emotionStartTime);

				// The viewer is enabled only if this item is still selected in preview mode after
				// the model has loaded.
				yield return new WaitUntil(() => { return this.preview.AvatarViewer.ModelLoadEnd; });

				if (this.IsPermitEnabledPreview(bar))
				{
					CommonUtilBase.DeleteConnectDialog();
					this.preview.AvatarViewerEnabled = true;
				}
			}
		}

		/// <summary>
		/// The connect dialog covers the model load and is removed whether or not the viewer is
		/// enabled.
		/// </summary>
		IEnumerator AvatarPreviewStart(ShopLineupItemBar bar)
		{
			CommonUtilBase.CreateConnectDialog();

			this.preview.StopAllViewer();
			this.ViewerCommonSetting(this.preview.AvatarViewer);
			this.preview.AvatarViewer.PreviewStart(bar.ItemElement);

			yield return new WaitUntil(() => { return this.preview.AvatarViewer.ModelLoadEnd; });

			if (this.IsPermitEnabledPreview(bar))
			{
				this.preview.AvatarViewerEnabled = true;
			}

			CommonUtilBase.DeleteConnectDialog();
		}

		IEnumerator PetPreviewStart(ShopLineupItemBar bar)
		{
			PetsElement petEle = GlobalResources.GLOBAL_RESOURCES.petsData.find((int)bar.ItemElement.generalValue1);
			if (petEle != null)
			{
				CommonUtilBase.CreateConnectDialog();
				this.preview.StopAllViewer();
				this.ViewerCommonSetting(this.preview.PetViewer);

				yield return this.preview.PetViewer.PreviewStartTask(petEle);

				if (this.IsPermitEnabledPreview(bar))
				{
					CommonUtilBase.DeleteConnectDialog();
					this.preview.PetViewerEnabled = true;
				}
			}
		}

		private void FurniturePreviewStart(ShopLineupItemBar bar)
		{
			CommonUtilBase.CreateConnectDialog();
			if (IsPermitEnabledPreview(bar))
			{
				preview.StopAllViewer();
				ViewerCommonSetting(preview.FurnitureViewer);
				// Furniture loads without waiting, so the permit check comes before the load, not
				// after it.
				preview.FurnitureViewer.PreviewStart(new UGUI.MyRoomFurnitureStatusPreveiwInfo(bar.ItemElement.itemNo, myRoomSize).preview_starter);
				preview.FurnitureViewer.IsEnabledPreview = true;
			}

			CommonUtilBase.DeleteConnectDialog();
		}

		/// <summary>
		/// Checks that a finished load still matches the current state: not closing, right pane
		/// open, same product selected and still in preview mode. The null check must stay before
		/// the ProductID comparison.
		/// </summary>
		private bool IsPermitEnabledPreview(ShopLineupItemBar bar)
		{
			if (this.isCloseTask)
			{
				return false;
			}
			if (!isRightPane)
			{
				return false;
			}
			if (this.selectBar == null)
			{
				return false;
			}
			if (this.selectBar.ProductID != bar.ProductID)
			{
				return false;
			}
			if (this.dispMode != DISP_MODE.PREVIEW)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Routes drags on the shared render area and the reset button to whichever viewer is about
		/// to be shown.
		/// </summary>
		private void ViewerCommonSetting(BaseViewer viewer)
		{
			this.preview.RenderBase.DragFunc = viewer.DragFunc;
			this.privateCanvas.ResetButtonFunc = viewer.ResetButtonFunc;
		}

		/// <summary>
		/// The window's wakeup runs on the shared runner while this coroutine waits for the canvas
		/// wakeup and viewer restore.
		/// </summary>
		public IEnumerator OpenTask()
		{
			CommonUtilBase.StartCoroutine(UIUtil.Wakeup(this.gameObject, 0.4f));

			if (isUpdate)
			{
				UpdateTask();
				isUpdate = false;
			}

			yield return JointObjActivateTask(true);
		}

		/// <summary>
		/// Restores the saved BGM volume and stops any voice. It then sleeps the window and the
		/// canvas at the same time and waits for both before invoking the callback.
		/// </summary>
		public IEnumerator CloseTask()
		{
			if (isCloseTask)
			{
				yield break;
			}

			isCloseTask = true;

			CommonUtilBase.DeleteConnectDialog();

			if (this.bgmVolume != null)
			{
				GameSystem.inst.soundConfig.bgmVolume = this.bgmVolume.Value;
			}

			if (this.latestAudioSource != null)
			{
				this.latestAudioSource.Stop();
			}

			bool isSleep = false;
			StartCoroutine(UIUtil.Sleep(() => { isSleep = true; }, this.gameObject, 0.4f));

			yield return StartCoroutine(JointObjActivateTask(false));

			yield return new WaitUntil(() => { return isSleep; });

			this.callBack();
			isCloseTask = false;
		}

		/// <summary>
		/// Opening wakes the canvas and, if the current selection still permits a preview, reboots
		/// the matching viewer. Closing sleeps the canvas and deactivates it afterwards.
		/// </summary>
		IEnumerator JointObjActivateTask(bool active)
		{
			if (active)
			{
				if (privateCanvas != null)
				{
					privateCanvas.gameObject.SetActive(true);
					yield return UIUtil.Wakeup(privateCanvas.UIBaseObj, 0.4f);
				}

				if (IsPermitEnabledPreview(selectBar))
				{
					preview.StopAllViewer();
					if (selectBar.ItemElement.isPet)
					{
						preview.BootPetViewer();
					}
					else if (selectBar.ItemElement.isFurniture)
					{
						preview.BootFurnitureViewer();
					}
					else
					{
						preview.BootAvatarViewer();
					}
				}
			}
			else
			{
				if (privateCanvas != null)
				{
					yield return UIUtil.Sleep(() =>
					{
						// Checked again because the canvas can be destroyed during the sleep.
						if (privateCanvas != null)
						{
							privateCanvas.gameObject.SetActive(false);
						}
					}, privateCanvas.UIBaseObj, 0.4f);
				}
			}
		}

		/// <summary>
		/// The canvas is a separate UI object, not a child of this window, so it has to be
		/// destroyed here.
		/// </summary>
		private void OnDestroy()
		{
			if (privateCanvas != null)
			{
				Destroy(privateCanvas.gameObject);
			}

			preview.DestoryAllViewer();
		}

		/// <summary>
		/// Drags live-adjust the right edge of the window and canvas, clamped to [-380, 0]. Open
		/// pane: a drag of -120 gives -120, and -300 or less flips to hidden. Hidden pane: a drag
		/// of +200 gives -180, and +300 gives -80, which flips to open.
		/// </summary>
		private void OnResizingBarDrag(Vector2 dir)
		{
			float offsetMaxX = 0f;
			if (isRightPane)
			{
				offsetMaxX = Vector2.zero.x + dir.x;
				if (offsetMaxX <= RESIZING_VALUE)
				{
					isRightPane = false;
					// Ends the drag at once so the window doesn't keep following the pointer after
					// the pane has flipped.
					privateCanvas.ResizingBar.ForcedPointerUp();
					return;
				}
			}
			else
			{
				offsetMaxX = NO_R_PANE_OFFSET_MAX.x + dir.x;
				if (offsetMaxX >= NO_R_PANE_OFFSET_MAX.x - RESIZING_VALUE)
				{
					isRightPane = true;
					this.privateCanvas.ResizingBar.ForcedPointerUp();
					return;
				}
			}

			offsetMaxX = Mathf.Clamp(offsetMaxX, NO_R_PANE_OFFSET_MAX.x, 0f);
			this.uiBaseObjTrans.offsetMax = new Vector2(offsetMaxX, uiBaseObjTrans.offsetMax.y);
			privateCanvas.UIBaseObjTrans.offsetMax = new Vector2(offsetMaxX, privateCanvas.UIBaseObjTrans.offsetMax.y);
		}

		private void OnResizingBarPointerUp()
		{
			this.WindowResizing(isRightPane);
		}

		/// <summary>
		/// A tap toggles the pane without dragging.
		/// </summary>
		private void OnResizingBarTap()
		{
			isRightPane = !isRightPane;
			this.WindowResizing(isRightPane);
		}

		/// <summary>
		/// Tweens both the window's and the canvas's offsets to full size or to the ±380 inset. A
		/// quick step of 1 completes in two frames; the normal 0.3 step takes five (0, 0.3, 0.6,
		/// 0.9, then clamped to 1).
		/// </summary>
		private void WindowResizing(bool rightPane, bool quick = false)
		{
			float speed = 0f;

			if (quick)
			{
				speed = 1f;
			}
			else
			{
				speed = RESIZING_TWEEN_SPEED;
			}

			if (rightPane)
			{
				StartCoroutine(TweenOffsetSize(
					(Vector2 res) =>
					{
						uiBaseObjTrans.offsetMin = res;
					},
					uiBaseObjTrans.offsetMin,
					Vector2.zero, speed));

				StartCoroutine(TweenOffsetSize(
					(Vector2 res) =>
					{
						uiBaseObjTrans.offsetMax = res;
					},
					uiBaseObjTrans.offsetMax,
					Vector2.zero, speed));

				StartCoroutine(TweenOffsetSize(
					(Vector2 res) =>
					{
						privateCanvas.UIBaseObjTrans.offsetMin = res;
					},
					privateCanvas.UIBaseObjTrans.offsetMin,
					Vector2.zero, speed));

				StartCoroutine(TweenOffsetSize(
					(Vector2 res) =>
					{
						privateCanvas.UIBaseObjTrans.offsetMax = res;
					},
					privateCanvas.UIBaseObjTrans.offsetMax,
					Vector2.zero, speed));

				// Reopening in preview mode reboots the viewer that was stopped when the pane was
				// hidden, unless a load in progress will handle it.
				if (this.dispMode == DISP_MODE.PREVIEW)
				{
					if (!this.isModelChange)
					{
						if (selectBar.ItemElement.isPet)
						{
							this.preview.BootPetViewer();
						}
						else if (selectBar.ItemElement.isFurniture)
						{
							this.preview.BootFurnitureViewer();
						}
						else
						{
							this.preview.BootAvatarViewer();
						}
					}
				}

				this.privateCanvas.ResetButtonObj.SetActive(this.dispMode == DISP_MODE.PREVIEW);
				privateCanvas.IconButtonObj.SetActive(isIconVisible);
			}
			else
			{
				StartCoroutine(TweenOffsetSize(
					(Vector2 res) =>
					{
						uiBaseObjTrans.offsetMin = res;
					},
					uiBaseObjTrans.offsetMin,
					NO_R_PANE_OFFSET_MIN, speed));

				StartCoroutine(TweenOffsetSize(
					(Vector2 res) =>
					{
						uiBaseObjTrans.offsetMax = res;
					},
					uiBaseObjTrans.offsetMax,
					NO_R_PANE_OFFSET_MAX, speed));

				StartCoroutine(TweenOffsetSize(
					(Vector2 res) =>
					{
						privateCanvas.UIBaseObjTrans.offsetMin = res;
					},
					privateCanvas.UIBaseObjTrans.offsetMin,
					NO_R_PANE_OFFSET_MIN, speed));

				StartCoroutine(TweenOffsetSize(
					(Vector2 res) =>
					{
						privateCanvas.UIBaseObjTrans.offsetMax = res;
					},
					privateCanvas.UIBaseObjTrans.offsetMax,
					NO_R_PANE_OFFSET_MAX, speed));

				// Hiding the pane drops the icon and reset buttons and stops all viewers.
				this.privateCanvas.IconButtonObj.SetActive(false);
				this.privateCanvas.ResetButtonObj.SetActive(false);
				this.preview.StopAllViewer();
			}
		}

		/// <summary>
		/// Vector2.Lerp clamps t to 1, so the loop always ends by writing exactly `to`; `duration`
		/// is the t step per frame.
		/// </summary>
		IEnumerator TweenOffsetSize(System.Action<Vector2> reSize, Vector2 from, Vector2 to, float duration)
		{
			float lerp = 0f;
			Vector2 valueVector = from;
			while (true)
			{
				valueVector = Vector2.Lerp(from, to, lerp);
				reSize(valueVector);

				if (valueVector == to)
				{
					break;
				}

				lerp = lerp + duration;

				yield return null;
			}
		}

		/// <summary>
		/// In SOUND mode the button plays the voice instead of switching views.
		/// </summary>
		private void OnIconButton()
		{
			switch (dispMode)
			{
				case DISP_MODE.DETAIL:
					dispMode = DISP_MODE.PREVIEW;
					DispUpdate();
					break;
				case DISP_MODE.PREVIEW:
					dispMode = DISP_MODE.DETAIL;
					DispUpdate();
					break;
				case DISP_MODE.SOUND:
					SoundPlayTask();
					break;
			}
		}

		/// <summary>
		/// Does nothing when the gacha category is 0. A selected bar with no item shows the
		/// confirmation dialogs instead of playing.
		/// </summary>
		public void SoundPlayTask()
		{
			if (gachaDetailInfo != null)
			{
				if (gachaDetailInfo.category_id != 0)
				{
					if (selectBar.ItemElement != null)
					{
						PlayVoice(selectBar.ItemElement);
					}
					else
					{
						StartCoroutine(ResetConfirmation());
					}
				}
			}
		}

		public override bool OnBackKey()
		{
			CommonUtilBase.StartCoroutine(CloseTask());
			return true;
		}

		public void OnCloseButton()
		{
			CommonUtilBase.StartCoroutine(CloseTask());
		}

		/// <summary>
		/// Fetches every voice pack for the item, one after another, behind the connect dialog; if
		/// either list comes back empty the dialog just opens and closes.
		/// </summary>
		IEnumerator DownloadVoiceResource(int itemNumber)
		{
			List<string> voiceNames = new List<string>();
			List<string> packIds = new List<string>();

			GlobalResources.GLOBAL_RESOURCES.voiceData.GetPackIdFilePaths(itemNumber, ref voiceNames, ref packIds);

			CommonUtilBase.CreateConnectDialog();
			if (voiceNames.Count != 0 && packIds.Count != 0)
			{
				for (int i = 0; i < packIds.Count; i++)
				{
					yield return VoiceSoundManager.DownloadResourceCoroutine(packIds[i], voiceNames[i], VoiceSoundManager.DELETE_TYPE.SHORT);
				}
			}

			CommonUtilBase.DeleteConnectDialog();
		}

		/// <summary>プレビュー音声の再生処理</summary>
		private void PlayVoice(ItemElement element)
		{
			StartCoroutine(PlayVoiceTask(element));
		}

		/// <summary>
		/// Saves the BGM volume once, downloads on a new item, drops BGM to 10% of the saved value,
		/// plays one random voice for the item at the main player's position and waits for it to
		/// finish, then restores BGM.
		/// </summary>
		IEnumerator PlayVoiceTask(ItemElement element)
		{
			if (element != null)
			{
				VoiceSettingsData vsd = GlobalResources.GLOBAL_RESOURCES.voiceSettingsData;
				if (vsd != null)
				{
					if (this.bgmVolume == null)
					{
						this.bgmVolume = GameSystem.inst.soundConfig.bgmVolume;
					}

					if (this.prevVoiceNo != element.itemNo)
					{
						this.prevVoiceNo = element.itemNo;
						yield return DownloadVoiceResource(this.prevVoiceNo);
					}

					// For example, a saved volume of 1.0 gives a target of 0.1.
					yield return FadeBGMTask(false, this.bgmVolume.Value * 0.1f, 0.05f);

					string path = vsd.GetRandomVoicePath(this.prevVoiceNo);
					AudioSource source = null;

					bool isPlay = VoiceSoundManager.Play_CallBack((res) => { source = res; }, path, -1, NetManager.inst.mainPlayer.transform.position, 0f, false, true);
					if (isPlay && source != null)
					{
						this.latestAudioSource = source;
						yield return new WaitWhile(() => { return source.isPlaying; });
					}

					yield return FadeBGMTask(true, this.bgmVolume.Value, 0.05f);
				}
			}
		}

		/// <summary>
		/// Steps the volume by `scale` per frame only while the last voice source is still playing;
		/// otherwise the loop is skipped and the volume is set straight to `end`.
		/// </summary>
		IEnumerator FadeBGMTask(bool fadeIn, float end, float scale)
		{
			while (this.latestAudioSource != null && this.latestAudioSource.isPlaying)
			{
				if (fadeIn)
				{
					if (GameSystem.inst.soundConfig.bgmVolume >= end)
					{
						break;
					}

					GameSystem.inst.soundConfig.bgmVolume += scale;
				}
				else
				{
					if (GameSystem.inst.soundConfig.bgmVolume <= end)
					{
						break;
					}

					GameSystem.inst.soundConfig.bgmVolume -= scale;
				}

				yield return null;
			}

			GameSystem.inst.soundConfig.bgmVolume = end;
		}

		/// <summary>
		/// Shows a first yes/no dialog and, only on yes, a second one; the second answer isn't
		/// used.
		/// </summary>
		IEnumerator ResetConfirmation()
		{
			YesNoExec yesNoExec;
			bool sync = true;
			bool onePhase = false;
			yesNoExec = YesNoExec.Create((bool result) => { sync = false; onePhase = result; }, StringTable.GetStringTable(StringTable.TableData.SHOPLINEUP_1STCONFIRMATION), StringTable.GetStringTable(StringTable.TableData.SHOPLINEUP_1STCORRECTION));
			yesNoExec.SetButtonText(StringTable.GetStringTable(StringTable.TableData.SHOPLINEUP_RETRY), StringTable.GetStringTable(StringTable.TableData.EQUIP_CANCEL));
			yield return new WaitUntil(() => { return !sync; });
			if (onePhase)
			{
				sync = true;
				YesNoExec secondExec = YesNoExec.Create((bool result) => { sync = false; }, StringTable.GetStringTable(StringTable.TableData.SHOPLINEUP_2NDCONFIRMATION), StringTable.GetStringTable(StringTable.TableData.SHOPLINEUP_2NDCORRECTION));
				secondExec.SetButtonText(StringTable.GetStringTable(StringTable.TableData.SHOPLINEUP_RETRY), StringTable.GetStringTable(StringTable.TableData.EQUIP_CANCEL));
				yield return new WaitUntil(() => { return !sync; });
			}
		}

		/// <summary>
		/// Logged in, it asks PetStatusWindow for the level 1 status text. Offline, it builds the
		/// text locally and calls back only when the result isn't empty.
		/// </summary>
		IEnumerator GetPetAddStatusText(ItemElement ele, System.Action<string> callBack)
		{
			if (NetManager.inst.isLogin)
			{
				PetData petData = default(PetData);
				petData.pet_no = ele.generalValue1;
				petData.st_lv = 1;
				yield return PetStatusWindow.GetStatusText((res) => { callBack(res); }, petData);
			}
			else
			{
				string statusText = GetPetStatusEffect(GlobalResources.GLOBAL_RESOURCES.petsData.find((int)ele.generalValue1));
				if (statusText != null && statusText != string.Empty)
				{
					callBack(statusText);
				}
			}
		}

		/// <summary>
		/// Builds the pet text from its script of "key value" entries split on ';'. {lv} becomes 1
		/// and {rank} becomes the pet's rank, and values are summed per stat. For example, with
		/// rank 3, "add_hp 10;add_str {rank}*2" gives HP 10 and STR 6. Unknown keys, and entries
		/// without a space, are skipped.
		/// </summary>
		public static string GetPetStatusEffect(PetsElement ele)
		{
			string description = string.Empty;
			if (ele == null)
			{
				return description;
			}

			PetGetStatusEffectResponse.Info @params = new PetGetStatusEffectResponse.Info();

			string[] strAdds = ele.script.Split(new char[] { ';' });
			description += string.Format("\n┗最大転生回数:{0}→{1}", 1, 0);
			description += "\n転生時の能力ボーナス";

			if (strAdds.Length <= 0)
			{
				description += ele.pet_desc;
				return description;
			}

			for (int i = 0; i < strAdds.Length; i++)
			{
				string[] strAdd = strAdds[i].Split(new char[] { ' ' });
				if (strAdd.Length <= 1)
				{
					continue;
				}

				if (strAdd[1].Contains("{lv}"))
				{
					strAdd[1] = strAdd[1].Replace("{lv}", 1.ToString());
				}

				if (strAdd[1].Contains("{rank}"))
				{
					strAdd[1] = strAdd[1].Replace("{rank}", ele.rank.ToString());
				}

				// 基礎値を設定する
				int add = 0;
				if (!int.TryParse(strAdd[1], out add))
				{
					add = GetCalcString(strAdd[1]);
				}

				// A repeated key adds up; only nonzero stats are printed below.
				switch (strAdd[0])
				{
					case "add_hp":
						@params.add_hp += add;
						break;
					case "add_sp":
						@params.add_sp += add;
						break;
					case "add_str":
						@params.add_str += add;
						break;
					case "add_vit":
						@params.add_vit += add;
						break;
					case "add_int":
						@params.add_int += add;
						break;
					case "add_men":
						@params.add_men += add;
						break;
					case "add_dex":
						@params.add_dex += add;
						break;
				}
			}

			if (@params.add_hp != 0)
			{
				description += string.Format(StringTable.GetStringTable(StringTable.TableData.EQUIP_HP) + ":{0}\n", @params.add_hp);
			}
			if (@params.add_sp != 0)
			{
				description += string.Format(StringTable.GetStringTable(StringTable.TableData.EQUIP_MP) + ":{0}\n", @params.add_sp);
			}
			if (@params.add_str != 0)
			{
				description += string.Format(StringTable.GetStringTable(StringTable.TableData.EQUIP_STR) + ":{0}\n", @params.add_str);
			}
			if (@params.add_vit != 0)
			{
				description += string.Format(StringTable.GetStringTable(StringTable.TableData.EQUIP_VIT) + ":{0}\n", @params.add_vit);
			}
			if (@params.add_int != 0)
			{
				description += string.Format(StringTable.GetStringTable(StringTable.TableData.EQUIP_INT) + ":{0}\n", @params.add_int);
			}
			if (@params.add_men != 0)
			{
				description += string.Format(StringTable.GetStringTable(StringTable.TableData.EQUIP_ST) + ":{0}\n", @params.add_men);
			}
			if (@params.add_dex != 0)
			{
				description += string.Format(StringTable.GetStringTable(StringTable.TableData.EQUIP_DEX) + ":{0}\n", @params.add_dex);
			}

			description += "\n";
			description += ele.pet_desc;

			return description;
		}

		/// <summary>
		/// Evaluates at most one operator, tried in the order +, -, *, /, using only the first two
		/// parts and flooring the result: "10/4" gives 2, "1+2+3" gives 3 and "-5" gives -5. A part
		/// that fails to parse counts as 0, and text with no operator gives 0.
		/// </summary>
		private static int GetCalcString(string text)
		{
			int result = 0;

			if (text == null)
			{
				return 0;
			}
			if (text == string.Empty)
			{
				return 0;
			}

			if (!int.TryParse(text, out result))
			{
				string[] plus;
				float left = 0.0f;
				float right = 0.0f;

				string[] minus;
				float biggerValue = 0.0f;
				float lowerValue = 0.0f;

				string[] multi;
				float leftVal = 0.0f;
				float rightVal = 0.0f;

				string[] combine;
				float dividee = 0.0f;
				float divider = 0.0f;

				try
				{
					if (text.Contains("+"))
					{
						plus = text.Split(new char[] { '+' });
						if (plus.Length > 0)
						{
							float.TryParse(plus[0], NumberStyles.Float, CultureInfo.InvariantCulture, out left);
						}

						if (plus.Length > 1)
						{
							float.TryParse(plus[1], NumberStyles.Float, CultureInfo.InvariantCulture, out right);
						}

						return Mathf.FloorToInt(left + right);
					}

					if (text.Contains("-"))
					{
						minus = text.Split(new char[] { '-' });
						if (minus.Length > 0)
						{
							float.TryParse(minus[0], NumberStyles.Float, CultureInfo.InvariantCulture, out biggerValue);
						}

						if (minus.Length > 1)
						{
							float.TryParse(minus[1], NumberStyles.Float, CultureInfo.InvariantCulture, out lowerValue);
						}

						return Mathf.FloorToInt(biggerValue - lowerValue);
					}

					if (text.Contains("*"))
					{
						multi = text.Split(new char[] { '*' });
						if (multi.Length > 0)
						{
							float.TryParse(multi[0], NumberStyles.Float, CultureInfo.InvariantCulture, out leftVal);
						}

						if (multi.Length > 1)
						{
							float.TryParse(multi[1], NumberStyles.Float, CultureInfo.InvariantCulture, out rightVal);
						}

						return Mathf.FloorToInt(leftVal * rightVal);
					}

					if (text.Contains("/"))
					{
						combine = text.Split(new char[] { '/' });
						if (combine.Length > 0)
						{
							float.TryParse(combine[0], NumberStyles.Float, CultureInfo.InvariantCulture, out dividee);
						}

						if (combine.Length > 1)
						{
							float.TryParse(combine[1], NumberStyles.Float, CultureInfo.InvariantCulture, out divider);
						}

						return Mathf.FloorToInt(dividee / divider);
					}
				}
				catch
				{
				}
			}

			return result;
		}

		/// <summary>
		/// Merges lottery entries by product_id. The first prize seen per id is kept, later stacks
		/// are added to it and cnt counts the entries. BoxGachaChunk is a struct, so the edited
		/// copy has to be written back to the dictionary.
		/// </summary>
		private Dictionary<int, BoxGachaChunk> GenerateBoxGachaCountDictionary(PaidShop.GachaDetailInfo info)
		{
			BoxGachaChunk chunk;
			int count = 0;
			Dictionary<int, BoxGachaChunk> dictionary = new Dictionary<int, BoxGachaChunk>();
			PaidShop.GachaPrize[] prizeArray = info.gacha_prize;
			while (count < prizeArray.Length)
			{
				PaidShop.GachaPrize prize = prizeArray[count];
				if (dictionary.ContainsKey(prize.product_id))
				{
					BoxGachaChunk boxChunk = dictionary[prize.product_id];
					boxChunk.cnt++;
					boxChunk.prize.stack += prize.stack;
					dictionary[prize.product_id] = boxChunk;
				}
				else
				{
					chunk = new BoxGachaChunk();
					chunk.cnt = 1;
					chunk.prize = prize;
					dictionary.Add(prize.product_id, chunk);
				}

				count++;
			}

			return dictionary;
		}

		private List<PaidShop.GachaPrize> GenerateBoxGachaPrizeList(Dictionary<int, BoxGachaChunk> dictionary)
		{
			List<PaidShop.GachaPrize> prizeList = new List<PaidShop.GachaPrize>();

			foreach (KeyValuePair<int,BoxGachaChunk> pair in dictionary)
			{
				prizeList.Add(pair.Value.prize);
			}

			return prizeList;
		}

		/// <summary>
		/// Value type: reading it from the dictionary gives a copy, which is why changes are stored
		/// back.
		/// </summary>
		private struct BoxGachaChunk
		{
			public PaidShop.GachaPrize prize;
			public int cnt;
		}
	}
}
