/*
 * Base for a paid-shop icon button that is filled either from a gacha entry or from a product
 * entry. Each SetInfo overload stores its source, writes the title, hides the badge, and shows the
 * time row only when PaidShopUtil returns a non-empty limit string. It also picks the icon type.
 * productId then reads whichever source was stored, and subclasses override the resource and price
 * hooks, which do nothing here.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PaidShop
{
    public abstract class PaidShopIconBase : UGUI.ButtonControlBase<PaidShopIconBase>
    {
        [SerializeField]
        private Text _titleText;  

        [SerializeField]
        private Text _timeText;          

        [SerializeField]
        private GameObject _timeRoot;          

        [SerializeField]
        private Image _badgeIcon;

        protected Text titleText => _titleText;
        protected Text timeText => _timeText;
        protected GameObject timeRoot => _timeRoot;
        protected Image badgeIcon => _badgeIcon;

        public IconType type { get; private set; }
        public GachaDetailInfo gachaDetailInfo { get; private set; }
        public ProductData productData { get; private set; }

        public int productId
        {
            get
            {
                // A stored gacha entry takes precedence over a product; with neither stored the
                // result is 0.
                return gachaDetailInfo != null
                    ? gachaDetailInfo.gacha_id       
                    : productData != null 
                      ? productData.product_id
                      : 0;
            }
        }
        /// <summary>
        /// The badge state has no field of its own: it is the badge image's active flag, so
        /// _badgeIcon must be assigned before this is read or set.
        /// </summary>
        public virtual bool badgeEnable
        {
            get { return badgeIcon.gameObject.activeSelf; }
            protected set { badgeIcon.gameObject.SetActive(value); }
        }

		public void SetBadgeEnable(bool isOn)
        {
            badgeEnable = isOn;
            // The title's parent rect is refitted only on this public path; SetInfo sets
            // badgeEnable directly and does no refit.
            UGUI.UIUtil.FitTextParentRect(titleText, false, true);
        }

        public virtual void SetInfo(GachaDetailInfo info)
        {
            GachaCategory category;
            this.gachaDetailInfo = info;

            titleText.text = info.name;
            badgeEnable = false;

            // A null or empty limit string means the entry has no time limit, so the time row is
            // hidden.
            string limitStr = PaidShopUtil.GetLimitString(info.purchase_end_date, info.sale_limit_date);
            if (string.IsNullOrEmpty (limitStr))
            {
                // 制限無し
                timeRoot.SetActive(false);
            }
            else
            {
                timeText.text = limitStr;
                timeRoot.SetActive(true);
                  
            }



            category = info.category_id;
            if (category == GachaCategory.WebView)
            {
                type = IconType.WebView;
            }
            else if (category == GachaCategory.Free)
            {
                type = IconType.FreeGacha;
            }
            else
            {
                // Non-WebView, non-free gachas are in-game gachas when they carry an in-game gacha
                // element; otherwise web gachas.
                type = info.inGameGachaElement == null ? IconType.Gacha : IconType.GameGacha;
            }
        }

        public virtual void SetInfo(ProductData info)
        {
            string dateStr;
            productData = info;
            // Only an exact match on "cource" gives a course icon; any other product_type,
            // including null, becomes Item.
            if ("cource" == info.product_type)
            {
                type = IconType.Cource;
            }
            else
            {
                type = IconType.Item;
            }

            titleText.text = info.name;
            dateStr = PaidShopUtil.GetLimitString(info.purchase_end_date, info.sale_limit_date);
            if (!string.IsNullOrEmpty(dateStr))
            {
                timeText.text = dateStr;
                timeRoot.SetActive(true);
            }
            else
            {
                timeRoot.SetActive(false);
            }

            badgeEnable = false;
        }

        /// <summary>
        /// Empty hooks; subclasses load or free images through the manager here.
        /// </summary>
        public virtual void RequestResource(PaidShopImageManager manager) { }

        public virtual void ReleaseResource(PaidShopImageManager manager) { }

        public virtual void UpdatePrice() { }
    }
}
