/*
 * An OK dialog that also shows an item. Create loads the prefab into the window layer, fills in
 * the title, message and button text, and stores the result callback. The caller then uses SetItem
 * to set the item's name, optional icon and count.
 */
using UnityEngine;
using System;

using UnityEngine.UI;

namespace UGUI
{
    public class OkDialogWithItem : OkDialog
    {

        [SerializeField]
        private Text _itemNameText;
        [SerializeField]
        private Text _numText;
        [SerializeField]
        private AtlasImage _iconImage;
        private Text itemNameText { get { return _itemNameText; } }
        private Text numText { get { return _numText; } }
        private AtlasImage iconImage { get { return _iconImage; } }

        //if set sptiteName null, it doesn't display
        public void SetItem(string sptiteName, string name, int num)
        {
            UIUtil.SetTextWithMultiLineBestFit(itemNameText, UIUtil.GetModifiedMessage(name));

            // A null or empty sprite name hides the icon instead of loading one, while the name
            // and count still show.
            if (string.IsNullOrEmpty(sptiteName))
            {
                iconImage.gameObject.SetActive(false);
            }
            else
            {
                AtlasResources.inst.SetItemSpriteAtlas(iconImage, sptiteName);
                iconImage.gameObject.SetActive(true);
            }
            
            // num fills the first format argument of the table text.
            numText.text = String.Format(StringTable.GetStringTable(StringTable.TableData.MARKET_00), num);
            
        }
		public static OkDialogWithItem Create(System.Action<bool> resultAction, string title, string message, BackgroundType bgType = BackgroundType.MODAL)
		{
			// This overload uses the OTHER_00 table text as the button label, the same text the
			// defense screen uses for its close button.
			return OkDialogWithItem.Create(resultAction, title, message, StringTable.GetStringTable(StringTable.TableData.OTHER_00), bgType);
		}

		public static OkDialogWithItem Create(System.Action<bool> resultAction, string title, string message, string buttonText, BackgroundType bgType = BackgroundType.MODAL)
		{
			var dialog = UIUtil.CreateUI<OkDialogWithItem>(ResourcePath.uiPrefabPath + "Common/DialogElementOkWithItem", UIManager.Layer.WINDOW);
			dialog.titleText.text = UIUtil.GetModifiedMessage(title);
			dialog.messageText.text = UIUtil.GetModifiedMessage(message);
			dialog.resultAction = resultAction;
			dialog.buttonText.text = buttonText;
			dialog.SetBackgroundType(bgType);
			return dialog;
		}
	}
}
