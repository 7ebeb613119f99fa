/*
 * Loads a skip panel onto the panel layer and stores a callback; the skip button and the back key
 * both run that same callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace GachaDirection
{
    public class DirectionSkipPanel : UGUI.UIPanel
    {
        [SerializeField] Button _skipButton;
        private Button skipButton => _skipButton;

        private Action resultAction { get; set; }

        public static DirectionSkipPanel Create(Action resultAct)
        {
            var ui = UGUI.UIUtil.CreateUI<DirectionSkipPanel>("Prefabs/Direction/DirectionSkip", UGUI.UIManager.Layer.Panel);
            ui.resultAction = resultAct;
            return ui;
        }


        void Awake()
        {
            // Hooked up in Awake, so the button works as soon as the prefab is instantiated.
            skipButton.onClick.AddListener(OnClickSkip);
        }

        private void OnClickSkip()
        {
            // Expects Create to have set the callback.
            resultAction();
        }

        public override bool OnBackKey()
        {
            OnClickSkip();
            return true;
        }
    }
}
