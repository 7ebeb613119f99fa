/*
 * Holds the shop lineup window's base object, its close, reset and icon buttons, three mode icons
 * and a resizing bar, and passes button taps on to callbacks set from outside. Awake hooks each
 * button's onClick to its On... method, and that method calls the matching Action property only if
 * it has been set, so a tap with no callback does nothing. ChangeIconLook hides all three mode
 * icons and then shows the one for the given ShopLineupWindow.DISP_MODE, so at most one is visible
 * at a time. Nothing here sets the callbacks or the mode; both come in through the public members.
 */
using System;
using UGUI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace ShopLineup
{
    public class ShopLineupCanvas : MonoBehaviour
    {
        #region メンバ変数

        [SerializeField]
        private GameObject uiBaseObj;

        [SerializeField]
        private Button closeButton;

        [SerializeField]
        private Button resetButton;

        [SerializeField]
        private Button iconButton;

        [SerializeField]
        private GameObject detailIconObj;

        [SerializeField]
        private GameObject previewIconObj;

        [SerializeField]
        private GameObject soundIconObj;

        [SerializeField]
        private ResizingBar resizingBar;

        #endregion

        #region プロパティ

        public GameObject UIBaseObj
        {
            get { return this.uiBaseObj; }
        }

        /// <summary>
        /// Fetches the RectTransform through the RectTransform() extension each time it is read, so
        /// nothing is cached.
        /// </summary>
        public RectTransform UIBaseObjTrans
        {
            get { return this.uiBaseObj.RectTransform(); }
        }

        /// <summary>
        /// 閉じるボタン
        /// </summary>
        public Button CloseButton
        {
            get { return this.closeButton; }
            set { this.closeButton = value; }
        }

        /// <summary>
        /// リセットボタンオブジェクト
        /// </summary>
        public GameObject ResetButtonObj
        {
            // Only the GameObject is exposed, so outside code can show or hide the reset button
            // but cannot reach its Button component through this property.
            get { return this.resetButton.gameObject; }
        }

        /// <summary>
        /// アイコンボタンオブジェクト
        /// </summary>
        public GameObject IconButtonObj
        {
            get { return this.iconButton.gameObject; }
        }

        /// <summary>
        /// サイズ変更バー
        /// </summary>
        public ResizingBar ResizingBar
        {
            get { return this.resizingBar; }
            set { this.resizingBar = value; }
        }

        #endregion

        #region モノビヘイビア関数

        /// <summary>
        /// Listeners are registered once. The On... methods read the Action properties at tap time,
        /// so callbacks can be assigned or replaced after Awake without registering again.
        /// </summary>
        private void Awake()
        {
            this.closeButton.onClick.AddListener(this.OnCloseButton);
            this.resetButton.onClick.AddListener(this.OnResetButton);
            this.iconButton.onClick.AddListener(this.OnIconButton);
        }

        #endregion

        #region 関数

        #region 閉じるボタン関係

        /// <summary>
        /// 閉じるボタンタップ時ファンクション
        /// </summary>
        public Action CloseButtonFunc { get; set; }

        /// <summary>
        /// 閉じるボタンタップ
        /// </summary>
        public void OnCloseButton()
        {

            // Without this check, a tap on the close button before CloseButtonFunc is assigned
            // would throw a NullReferenceException.
            if (CloseButtonFunc != null)
            {
                this.CloseButtonFunc();
            }
        }

        #endregion

        #region リセットボタン関係

        /// <summary>
        /// リセットボタンタップ時ファンクション
        /// </summary>
        public Action ResetButtonFunc { get; set; }

        /// <summary>
        /// リセットボタンタップ
        /// </summary>
        public void OnResetButton()
        {

            if (this.ResetButtonFunc != null)
            {
                this.ResetButtonFunc();
            }
        }

        #endregion

        #region アイコンボタン関係

        /// <summary>
        /// アイコンボタンタップ時ファンクション
        /// </summary>
        public Action IconButtonFunc { get; set; }

        /// <summary>
        /// アイコンボタンタップ
        /// </summary>
        public void OnIconButton()
        {
            // Same null guard as the other buttons, so an unassigned IconButtonFunc makes the tap
            // a no-op.
            if (this.IconButtonFunc != null)
            {
                this.IconButtonFunc();
            }
        }

        /// <summary>
        /// アイコンに表示している値を変更
        /// </summary>
        public void ChangeIconLook(ShopLineupWindow.DISP_MODE changeMode)
        {
            // Clearing all three first keeps the previous mode's icon from staying visible. For
            // example, switching from DETAIL to SOUND turns detailIconObj off here and then turns
            // soundIconObj on below.
            this.detailIconObj.SetActive(false);
            this.previewIconObj.SetActive(false);
            this.soundIconObj.SetActive(false);

            switch (changeMode)
            {
                case ShopLineupWindow.DISP_MODE.DETAIL:
                    this.detailIconObj.SetActive(true);
                    break;

                case ShopLineupWindow.DISP_MODE.PREVIEW:
                    this.previewIconObj.SetActive(true);
                    break;

                case ShopLineupWindow.DISP_MODE.SOUND:
                    this.soundIconObj.SetActive(true);
                    break;

                // Any mode other than these three leaves every icon hidden.
                default:
                    break;
            }
        }

        #endregion

        #endregion
    }
}
