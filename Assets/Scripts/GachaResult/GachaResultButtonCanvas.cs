/*
 * Relays clicks on the close and reset buttons to callbacks that other code assigns, and exposes
 * the root UI object and a setter that shows or hides the reset button.
 */
using System;
using UGUI;
using UnityEngine;
using UnityEngine.UI;

namespace GachaResult {
    public class GachaResultButtonCanvas : MonoBehaviour {

        [SerializeField]
        private GameObject uiBaseObj;
        [SerializeField]
        private Button closeButton;
        [SerializeField]
        private Button resetButton;

        public GameObject UIBaseObj => uiBaseObj;
        public RectTransform UIBaseObjTrans => uiBaseObj.RectTransform();

        public bool resetButtonActive { set { this.resetButton.gameObject.SetActive(value); } }

        /// <summary>
        /// Listeners are added once here, so the callbacks can be set or replaced later without
        /// rewiring the buttons.
        /// </summary>
        private void Awake() {
            closeButton.onClick.AddListener(OnCloseButton);
            resetButton.onClick.AddListener(OnResetButton);
        }

        public Action CloseButtonFunc { get; set; }
        public Action ResetButtonFunc { get; set; }

        /// <summary>
        /// With no callback assigned, a click is ignored.
        /// </summary>
        private void OnCloseButton() {
            if (this.CloseButtonFunc != null) {
                this.CloseButtonFunc();
            }
        }

        private void OnResetButton() {
            if (this.ResetButtonFunc != null) {
                this.ResetButtonFunc();
            }
        }
    }
}
