/*
 * Uses an item through the owner's shortcut bar. consumeItem walks the shortcut buttons in index
 * order, taps the first item shortcut whose item number is in TargetItemIdList, and returns
 * whether one was found.
 */
using Torrelix.AutoGuide;
using UnityEngine;

namespace Avabel.AutoGuide.ActionNode
{
    public class ConsumeItemActionNode : IActionNode
    {
        public int[] TargetItemIdList;

        public bool skipWhenNoItems = true;

        public ConsumeItemActionNode()
        {
        }

        public bool IsFinish
        {
            get;
            private set;
        }

        [SerializeField]
        public IActionNode NextNode
        {
            get;
            set;
        }

        private bool consumeItem()
        {
            int shortcutCnt = AutoGuideStatus.Current.Owner.ShortcutButtonCount;

            int i = 0;
            for(i=0; i<shortcutCnt; i++)
            {
                var target = AutoGuideStatus.Current.Owner.GetShortcutButton(i);
                if(target.ShortCutKind != ShortcutKind.Item) { continue; }

                if(System.Array.IndexOf(TargetItemIdList, target.ItemInfo.m_itemNo) < 0) { continue; }

                // A press followed by a release simulates one full tap.
                target.PressExec(true, TouchButtonController.TapState.Tap);
                target.PressExec(false, TouchButtonController.TapState.Tap);

                return true;
            }

            return false;
        }

        /////////////////////////////////////////////////////
        //interfaceのデフォルト定義
        /////////////////////////////////////////////////////
        public void OnStart()
        {
            IsFinish = false;
        }

        public void OnUpdate()
        {
            // The non-short-circuit | always runs consumeItem. With skipWhenNoItems true, the node
            // finishes after one update even if no item was used. With it false, the node keeps
            // retrying each frame until an item is tapped.
            IsFinish = skipWhenNoItems | consumeItem();
        }

        public void OnFinish()
        {
        }

        public void OnFinally()
        {
        }

    }
}
