/*
 * Builds an item icon from three AtlasImages: the item sprite, a frame, and a background that is
 * shown only for astra items. Each Set method first re-enables the images, sets the icon, and then
 * points the frame at the same atlas so that frame sprite names are looked up there. The
 * background colour is stored in astraColor so that SetNormalColor and SetDarkColor can restore it
 * or blend it.
 */
using UnityEngine;
using UnityEngine.UI;


namespace UGUI
{
    public class ItemIcon : MonoBehaviour
    {
		// Fields
		[SerializeField]
		private AtlasImage _itemSprite;
		[SerializeField]
		private AtlasImage _frameSprite;
        [SerializeField]
        private AtlasImage astraBGSprite;

        /// <summary>
        /// Holds the last background colour applied, or white when there is no astra background.
        /// </summary>
        private Color astraColor = Color.white;

		// Properties
		public GameObject itemSpriteObj
		{
			get { return _itemSprite.gameObject; }
		}
		public AtlasImage itemSprite 
		{
			get { return _itemSprite; }
			set { _itemSprite = value; }
		}
		public AtlasImage frameSprite 
		{
			get { return _frameSprite; }
			set { _frameSprite = value; }
		}

		/// <summary>
		/// アイテムアイコンオブジェクト生成
		/// </summary>
		public static ItemIcon Create(Transform parent)
		{
			// Loads the prefab from Resources and instantiates it on every call.
			// worldPositionStays false keeps the prefab's local layout under the new parent.
			var itemIconObj = (GameObject)Resources.Load("UI/Common/CommonItemIcon");
			var itemIcon = GameObject.Instantiate(itemIconObj) as GameObject;
			
			itemIcon.transform.SetParent(parent, false);

			return itemIcon.GetComponent<ItemIcon>();
		}

		/// <summary>
		/// アイコンに情報反映
		/// </summary>
		public void SetItemInfo(ItemElement itemInfo)
		{
			// This must run first, because NonItemState leaves all three images disabled.
			NormalState();	// 通常状態に戻る

            SetIcon(itemInfo.iconPath);

            if (itemInfo.isAstra)
            {
                AtlasResources.inst.SetItemSpriteAtlas(astraBGSprite, BELSATEC.MasterDataManager.SPRITE_ASTRA_BG_NAME);
                astraBGSprite.enabled = true;
                SetAstraElementColor(itemInfo);
			}
			else
			{
                astraColor = Color.white;
                astraBGSprite.enabled = false;
            }

            // SetFrame runs after SetIcon because the frame's atlas has just been replaced, and
            // the frame name must be looked up in that atlas.
            SetFrame(itemInfo.isAvatar);
		}

        /// <summary>
        /// ペットのアイコンに情報反映
        /// </summary>
        public void SetPetIcon(PetsElement petInfo)
        {
            NormalState();  // 通常状態に戻る

            SetIcon(petInfo.icon_path);

            astraColor = Color.white;
            astraBGSprite.enabled = false;
            SetFrame(false);
        }

        /// <summary>
        /// After the sprite is set, the frame is given the atlas that AtlasResources chose for the
        /// item sprite.
        /// </summary>
        public void SetIcon(string iconPath)
        {
			// サプライトセット
			AtlasResources.inst.SetItemSpriteAtlas(_itemSprite, iconPath);

			// フレームのアトラスもあわせる
            _frameSprite.atlas = _itemSprite.atlas;
        }
        /// <summary>
        /// The atlas is set before the name. With an empty name, the atlas setter would otherwise
        /// pick the atlas's first sprite first.
        /// </summary>
        public void SetIcon(UIAtlas atlas, string iconPath)
        {
            _itemSprite.atlas = atlas;
            _itemSprite.spriteName = iconPath;

            _frameSprite.atlas = atlas;
        }
        

		public void SetNonAvatarIcon()
		{
			SetIcon(BELSATEC.MasterDataManager.SPRITE_NON_AVATAR_ICON);
			SetFrame(true);
		}

        /// <summary>
        /// Unlike SetItemInfo, this leaves the frame sprite and astraColor as they are.
        /// </summary>
        public void SetMagicStone()
        {
            SetIcon(BELSATEC.MasterDataManager.SPRITE_NON_MAGICSTONE_ICON);
            
            astraBGSprite.enabled = false;
        }

        public void SetGachaTicket()
        {
            SetIcon(BELSATEC.MasterDataManager.SPRITE_NON_GACHATICKET_ICON);
            astraBGSprite.enabled = false;
        }

        /// <summary>
        /// フレームの状態を切り替え
        /// </summary>
        /// <param name="isAvatar">true 人</param>
        private void SetFrame(bool isAvatar)
        {
            _frameSprite.spriteName = isAvatar
                ? BELSATEC.MasterDataManager.SPRITE_FRAME_NAME
                : BELSATEC.MasterDataManager.SPRITE_ITEM_FRAME_NAME;
        }

        /// <summary>
        /// 属性カラーを反映
        /// </summary>
        /// <param name="itemInfo"></param>
        private void SetAstraElementColor(ItemElement itemInfo)
        {
            astraBGSprite.color = CommonUtil.GetAstraElementColor(itemInfo);
            astraColor = astraBGSprite.color;
        }

        /// <summary>
        /// 可視状態
        /// </summary>
        public void SetIconEnable(bool isEnable)
        {
            // Toggles the whole GameObject, not the individual images, so the enabled flags on
            // each image stay unchanged.
            gameObject.SetActive(isEnable);
        }

		/// <summary>
		/// 非アイテム(アイテムでは無いよ状態)
		/// </summary>
		public void NonItemState()
		{
            // Placeholder sprites are set and then hidden, so nothing shows until NormalState or a
            // Set method enables the images again.
            SetNonItemIcon();

			_itemSprite.enabled = false;
			_frameSprite.enabled = false;

            astraBGSprite.enabled = false;
		}

        public void SetNonItemIcon()
        {
            SetIcon(BELSATEC.MasterDataManager.SPRITE_NON_ICON_ATLAS);
            _frameSprite.spriteName = BELSATEC.MasterDataManager.SPRITE_ITEMFRAME_NONE_ATLAS;
        }

		/// <summary>
		/// 非選択状態
		/// </summary>
		public void NormalState()
		{	
			_itemSprite.enabled = true;
			_frameSprite.enabled = true;

            astraBGSprite.enabled = true;
        }
		
		/// <summary>
		/// フレーム色セット
		/// </summary>
		public void SetColor(ref Color setColor)
		{
			// The frame is re-enabled here, so tinting after NonItemState shows the placeholder
			// frame.
			itemSprite.color = setColor;
			frameSprite.color = setColor;
            frameSprite.enabled = true;
		}

		public void SetColor(Color setColor)
		{
			SetColor(ref setColor);
		}

		/// <summary>
		/// 各カラー
		/// </summary>
		public void SetNormalColor()
		{
			SetColor(Color.white);
            astraBGSprite.color = astraColor;
        }
		
		public void SetDarkColor()
		{
			// The background gets an even mix of astraColor and gray. For example, a white
			// astraColor gives (0.75,0.75,0.75,1), which is lighter than the gray tint on the item
			// and frame.
			SetColor(Color.gray);

            // 暗めのカラー(アイコンの属性色は明るめに)
            astraBGSprite.color = astraColor * 0.5f + Color.gray * 0.5f;
		}
	}
}
