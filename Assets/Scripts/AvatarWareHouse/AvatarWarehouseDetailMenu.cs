/*
 * Shows one inventory item in a panel that switches between a detail view with its description and
 * a try-on view with an avatar preview, then reports the user's OK or cancel through a callback
 * and destroys itself. Create builds the panel from its prefab, and SetItemInfo must be called
 * next to supply the item and the callback that the OK, close, preview and back-key paths rely on.
 * Start opens the detail view, sets the label texts, places the preview camera and sets up focus
 * navigation. Clicks and the back key share the isTask flag, so a second input is ignored until
 * the current handler clears it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AvatarWareHouse
{
    /// <summary>
    /// アバターメニュー: 詳細・試着メニュー
    /// </summary>
    public class AvatarWarehouseDetailMenu : UiPanelControl
    {
        [SerializeField]
        private UILabel titleTextLabel = null;

        [SerializeField]
        private UILabel detailButtonLabel = null;

        [SerializeField]
        private UILabel previewButtonLabel = null;

        [SerializeField]
        private UILabel okButtonLabel = null;

        [SerializeField]
        private UILabel closeButtonLabel = null;

        [SerializeField]
        private GameObject detailButton = null;

        [SerializeField]
        private GameObject previewButton = null;

        [SerializeField]
        private GameObject okButton = null;

        [SerializeField]
        private GameObject closeButton = null;

        [SerializeField]
        private ItemDescPanel descPanel = null;

        [SerializeField]
        private DispItemBarBase dispBar = null;

        [SerializeField]
        private GameObject detailArea = null;

        [SerializeField]
        private GameObject previewArea = null;

        /// <summary>
        /// Set to true by OnChildClick and OnBackKey before a handler runs, and set back to false
        /// by each button handler.
        /// </summary>
        private bool isTask = false;

        /// <summary>
        /// Invoked with true by OK and with false by close or the back key, just before the panel
        /// destroys itself; it must be set through SetItemInfo first.
        /// </summary>
        private Action<bool> dst;

        private readonly Rect viewPort = new Rect(0.331f, 0.170f, 0.340f, 0.590f);

        /// <summary>
        /// False while the detail area is shown and true while the try-on area is shown; the detail
        /// and preview handlers use it to skip a switch to the view already on screen.
        /// </summary>
        private bool isDispPreview;

        private ItemElement item;

        private UIFocusableComponent focus;

        ///<summary>
        // 試着アバター表示用オブジェクト
        ///</summary>
        [SerializeField]
        private GameObject m_AvatarPreviewObject = null;

        [SerializeField]
        private AvatarPreview m_AvatarPreview = null;

        ///<summary>
        // 試着用カメラ
        ///</summary>
        [SerializeField]
        private Camera m_PrevCamera = null;

        [SerializeField]
        private GameObject previewBG = null;

        /// <summary>
        /// UI一覧のAvatarWarehouseDetailMenu取得用にstaticメソッドを追加
        /// </summary>
        public static AvatarWarehouseDetailMenu Create()
        {
            // CreateUi places the prefab under the UI root, and this component is then fetched
            // from the returned object.
            AvatarWarehouseDetailMenu menu = CommonApiBase.CreateUi(
                GameConstants.UI_ROOT_PATH,
                "UIPrefab/AvatarDetailMenu")
                .GetComponent<AvatarWarehouseDetailMenu>();

            return menu;
        }

        /// <summary>
        /// 表示するアイテム情報を設定します
        /// </summary>
        public void SetItemInfo(InventoryListResponsePacket.Bag selectItem, Action<bool> dst)
        {
            // Stored here and used only when OK, close or the back key ends the menu.
            this.dst = dst;

            this.dispBar.SetItemInfo(selectItem);
            this.descPanel.DescText = selectItem.itemElement.jpDescription;
            // Kept so that the try-on view can later pass this item to the avatar preview.
            item = selectItem.itemElement;
        }

        private void Start()
        {
            // The menu always opens on the detail view with the try-on area hidden, whatever state
            // the prefab was saved in.
            this.isDispPreview = false;
            this.detailArea.SetActive(true);
            this.previewArea.SetActive(false);

            SetText();

            // The camera is placed from the panel's local position plus the preview background's
            // local position, with the background's scale.
            CommonUtil.SetPreviewCameraSetting(
                this.m_PrevCamera,
                this.transform.localPosition + this.previewBG.transform.localPosition,
                this.previewBG.transform.localScale);

            SetFocus();
        }

        /// <summary>
        /// 表示テキストを設定
        /// </summary>
        private void SetText()
        {
            this.titleTextLabel.text = StringTable.GetStringTable(StringTable.TableData.AvatarMenuTitle);
            this.detailButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.AvatarMenuDetail);
            this.previewButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.AvatarMenuPreview);
            this.okButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.AvatarMenuButton);
            this.closeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.AvatarMenuCancel);
        }

        /// <summary>
        /// メニュー項目がクリックされたときの処理
        /// </summary>
        public override void OnChildClick(GameObject component)
        {
            // タスク実行中は動作させない
            if (this.isTask == true)
            {
                return;
            }

            // StartCoroutine runs ClickTask right away up to its first yield, and every handler
            // finishes synchronously, so the flag is normally cleared again before this method
            // returns.
            this.isTask = true;

            this.StartCoroutine(this.ClickTask(component));
        }

        /// <summary>
        /// クリックされたメニュー項目を処理するコルーチン
        /// </summary>
        private IEnumerator ClickTask(GameObject component)
        {
            // Buttons are matched by GameObject name, so these strings must match the child object
            // names in the prefab.
            switch (component.name)
            {
                // 詳細ボタン
                case "ButtonDetail":
                    this.ClickDetailButton();
                    yield break;
                // 試着ボタン
                case "ButtonPreview":
                    this.ClickPreviewButton();
                    yield break;
                case "ButtonOK":
                    this.ClickOKButton();
                    yield break;
                case "ButtonCancel":
                    this.ClickCloseButton();
                    yield break;
            }
        }

        /// <summary>
        /// 閉じるボタンが押下されたときの処理
        /// </summary>
        private void ClickCloseButton()
        {
            // The callback runs before Destroy, so the caller gets the result while this panel
            // still exists.
            this.dst.Invoke(false);
            this.isTask = false;
            Destroy(this.gameObject);
        }

        /// <summary>
        /// OKボタンが押下されたときの処理
        /// </summary>
        private void ClickOKButton()
        {
            this.dst.Invoke(true);
            this.isTask = false;
            Destroy(this.gameObject);
        }

        /// <summary>
        /// 詳細ボタンが押下されたときの処理
        /// </summary>
        private void ClickDetailButton()
        {
            // もう表示している場合そのまま終了
            if (!this.isDispPreview)
            {
                // The detail view is already showing, so only the busy flag is cleared.
                this.isTask = false;
                return;
            }

            this.isDispPreview = false;
            // The avatar object is only hidden here; the preview is ended later, when the next
            // switch to try-on calls PreviewEnd.
            this.m_AvatarPreviewObject.SetActive(false);
            this.previewArea.SetActive(false);
            this.detailArea.SetActive(true);
            this.isTask = false;
        }

        /// <summary>
        /// 試着ボタンが押下されたときの処理
        /// </summary>
        private void ClickPreviewButton()
        {
            // もう表示している場合そのまま終了
            if (this.isDispPreview)
            {
                this.isTask = false;
                return;
            }

            this.isDispPreview = true;
            this.previewArea.SetActive(true);
            this.detailArea.SetActive(false);
            this.m_AvatarPreviewObject.SetActive(true);
            // Any earlier preview is ended before a new one starts with the stored item.
            this.m_AvatarPreview.PreviewEnd();
            this.m_AvatarPreview.PreviewStart(this.item);

            this.isTask = false;
        }

        public override void OnBackKey()
        {
            // タスク実行中は動作させない
            if (this.isTask == true)
            {
                return;
            }

            this.isTask = true;
            // The back key behaves the same as the close button and reports false to the callback.
            this.ClickCloseButton();
            this.isTask = false;
        }

        /// <summary>
        /// フォーカスの設定
        /// </summary>
        private void SetFocus()
        {
            // Focus moves up and down through the buttons in the order built by GetFocusObjList.
            focus = UIFocusableComponent.CreateAndSetFocus(
                GetFocusObjList().ToArray(),
                UIFocusableComponent.OperationMode.UP_DOWN,
                this.gameObject);
        }

        private List<GameObject> GetFocusObjList()
        {
            List<GameObject> retList = new List<GameObject>();
            // The order here sets the navigation order: detail, try-on, OK, close.
            retList.Add(detailButton);
            retList.Add(previewButton);
            retList.Add(okButton);
            retList.Add(closeButton);

            return retList;
        }
    }
}
