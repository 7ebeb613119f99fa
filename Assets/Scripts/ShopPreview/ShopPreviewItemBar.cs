/*
 * Represents one entry in the preview list, made of an icon, a name label, a stored avatar set
 * number and a long-press button. Awake hooks the button's click and long-press events to lambdas
 * that pass this bar to clickFunc or longPressFunc. This lets one handler serve every bar and tell
 * them apart. ChangeColor tints the icon and the name together for the selected or unselected
 * state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ShopPreview
{
    /// <summary>
    /// プレビューのリストバーコンポーネント
    /// </summary>
    public class ShopPreviewItemBar : MonoBehaviour
    {
        [SerializeField]
        private LongPressButton button;
        [SerializeField]
        private Image           iconImage;
        [SerializeField]
        private Text            itemNameText;

        public Image IconImage
        {
            get { return iconImage; }
            set { iconImage = value; }
        }

        public Text ItemNameText
        {
            get { return itemNameText; }
            set { itemNameText = value; }
        }

        private int avatarSetNumber;

        public int AvatarSetNumber
        {
            get => avatarSetNumber;
            set => avatarSetNumber = value;
        }

        /// <summary>
        /// These can only be set from outside, and both must be assigned before the first click or
        /// long press, since Awake's listeners invoke them without a null check.
        /// </summary>
        public Action<ShopPreviewItemBar> clickFunc { private get; set; }

        public Action<ShopPreviewItemBar> longPressFunc { private get; set; }

        private void Awake()
        {
            button.onClick.AddListener(() => { clickFunc.Invoke(this); });
            button.onLongPressEnable.AddListener(() => { longPressFunc.Invoke(this); });
        }

        /// <summary>
        /// 自身のアイコンとテキスト色を変更する
        /// </summary>
        /// <param name="isSelect">選択状態</param>
        public void ChangeColor(bool isSelect)
        {
            // Icon and text always get the same colour, taken from the UGUI.UIUtil defaults.
            if(isSelect)
            {
                iconImage.color    = UGUI.UIUtil.DefaultSelectColor;
                itemNameText.color = UGUI.UIUtil.DefaultSelectColor;
            }
            else
            {
                iconImage.color    = UGUI.UIUtil.DefaultNonSelectColor;
                itemNameText.color = UGUI.UIUtil.DefaultNonSelectColor;
            }
        }
    }
}
