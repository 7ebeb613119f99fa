/*
 * Wraps a description Text inside a scroll view. Changing the text or the Text component through
 * the properties moves the scrollbar to value 1, while SetTextNonScroll keeps the current scroll
 * position.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UGUI
{
    public class ItemDescPanel : MonoBehaviour
    {
        private static readonly string TAG_PATH = "color=#7B7B7B";

        [SerializeField]
        private Text descText;

        [SerializeField]
        private Scrollbar scrollBar;

        [SerializeField]
        private ScrollRect scrollView;


        public Text Desc
        {
            get
            {
                return descText;
            }
            set
            {
                descText = value;
                ScrollReset();
            }
        }

        public string DescText
        {
            get
            {
                return descText.text;
            }
            set
            {
                descText.text = value;
                ScrollReset();
            }
        }

        public void SetTextNonScroll(string text)
        {
            descText.text = text;
        }

        /// <summary>
        /// If no scrollbar is assigned, nothing happens.
        /// </summary>
        public void ScrollReset()
        {
            if (scrollBar != null)
            {
                scrollBar.value = 1f;
            }
        }
    }
}
