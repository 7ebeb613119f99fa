/*
 * Drives a paid-shop detail dialog that shows either a gacha or a single product. Create
 * instantiates it, SetGachaInfo or SetProductInfo fills it, OpenTask and CloseTask animate it in
 * and out, and ReleaseInfo empties it and cancels its image loads. Images requested through a
 * PaidShopImageManager arrive at OnLoadedImage, which places each texture by its aspect ratio.
 * Spin and buy clicks are not carried out here; they are raised through onClickGacha and
 * onClickProduct. Every click handler is gated by isBusy and the caller-supplied isManagerBusy,
 * and isBusy stays true while the open, close, list, preview and detail flows run.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UGUI;
using System.Collections;
using System.Collections.Generic;

namespace PaidShop
{
	public partial class PaidShopDetailWindow : MonoBehaviour
	{
		[SerializeField]
		private Text _titleText;
		[SerializeField]
		private Text _descriptionText;
		[SerializeField]
		private Text _detailText;
		[SerializeField]
		private Text _listText;
		[SerializeField]
		private Text _buyText;
		[SerializeField]
		private Text _buyValueText;
		[SerializeField]
		private GameObject _gachaRoot;
		[SerializeField]
		private GameObject _buyRoot;
		[SerializeField]
		private GameObject _tagRoot;
		[SerializeField]
		private GameObject _tagTemplate;
		[SerializeField]
		private Button _detailButton;
		[SerializeField]
		private Button _listButton;
		[SerializeField]
		private Button _previewButton;
		[SerializeField]
		private RepeatButton _minusButton;
		[SerializeField]
		private RepeatButton _plusButton;
		[SerializeField]
		private Button _buyButton;
		/// <summary>
		/// SetGachaButton indexes slots 0, 1 and 2 directly, so this array needs at least three
		/// entries.
		/// </summary>
		[SerializeField]
		private PaidShopGachaButton[] _gachaButtons;
		[SerializeField]
		private RawImage _fullscreenImage;
		[SerializeField]
		private RawImage _iconImage;
		[SerializeField]
		private ScrollRect _scrollView;
		[SerializeField]
		private PaidShopDetailWindowSwipe _swipeComponent;

		/// <summary>
		/// These events are created when the field is initialized, so listeners can be added before
		/// Awake has run.
		/// </summary>
		private SpinGachaEvent _onClickGacha = new SpinGachaEvent();
		private ProductClickEvent _onClickProduct = new ProductClickEvent();

		public class SpinGachaEvent : UnityEvent<GachaSpinData> { }
		public class ProductClickEvent : UnityEvent<ProductData,int> { }

		private Text titleText { get { return _titleText; } }
		private Text descriptionText { get { return _descriptionText; } }
		private Text detailText { get { return _detailText; } }
		private Text listText { get { return _listText; } }
		private Text buyText { get { return _buyText; } }
		private Text buyValueText { get { return _buyValueText; } }
		private GameObject gachaRoot { get { return _gachaRoot; } }
		private GameObject buyRoot { get { return _buyRoot; } }
		private GameObject tagRoot { get { return _tagRoot; } }
		private GameObject tagTemplate { get { return _tagTemplate; } }
		private Button detailButton { get { return _detailButton; } }
		private Button listButton { get { return _listButton; } }
		private Button previewButton { get { return _previewButton; } }
		private RepeatButton minusButton { get { return _minusButton; } }
		private RepeatButton plusButton { get { return _plusButton; } }
		private Button buyButton { get { return _buyButton; } }
		private PaidShopGachaButton[] gachaButtons { get { return _gachaButtons; } }
		private RawImage fullscreenImage { get { return _fullscreenImage; } }
		private RawImage iconImage { get { return _iconImage; } }
		private ScrollRect scrollView { get { return _scrollView; } }
		private PaidShopDetailWindowSwipe swipeComponent { get { return _swipeComponent; } }

		public virtual SpinGachaEvent onClickGacha { get { return _onClickGacha; } }
		public virtual ProductClickEvent onClickProduct { get { return _onClickProduct; } }

		/// <summary>
		/// The blur view is created on the first OpenTask that opens a hidden window and reused
		/// after that.
		/// </summary>
		private BlurView blurComponent { get; set; }
		private ShopLineup.ShopLineupWindow lineupWindow { get; set; }
		private ShopPreview.ShopPreviewWindow previewWindow { get; set; }
		public Button.ButtonClickedEvent onClickKill { get; private set; }

		/// <summary>
		/// Prev and next come straight from the swipe component, so they need the serialized swipe
		/// reference to be set.
		/// </summary>
		public Button.ButtonClickedEvent onClickPrev { get { return swipeComponent.onClickPrev; } }
		public Button.ButtonClickedEvent onClickNext { get { return swipeComponent.onClickNext; } }

		private List<GameObject> tagObjectList { get; set; }
		public bool isBusy { get; private set; }
		public GachaDetailInfo gachaDetailInfo { get; private set; }
		public ProductData productData { get; private set; }

		private AvatarPreviewPack previewPack { get; set; }
		private int purchaseNum { get; set; }
		private int maxStack { get; set; }

		/// <summary>
		/// Every click handler calls this delegate without a null check, so the caller must assign
		/// it before the buttons can be pressed.
		/// </summary>
		public System.Func<bool> isManagerBusy { get; set; }

		public static PaidShopDetailWindow Create( Transform parent, AvatarPreviewPack previewPack )
		{
			// The preview pack is stored only after the prefab is created, so it is unset during
			// anything that runs while the prefab is being built.
			PaidShopDetailWindow instance = UIUtil.CreateUI( "Common/ShopPaidCustomDialog_v2", parent ).GetComponent<PaidShopDetailWindow>();
			instance.previewPack = previewPack;
			return instance;
		}

		void Awake()
		{
			tagObjectList = new List<GameObject>();

			onClickKill = new Button.ButtonClickedEvent();

			// The spin handler receives the pressed PaidShopGachaButton itself and reads its spin
			// type and set from it, so one handler serves all slots.
			for( int i = 0; i < gachaButtons.Length; i++ )
			{
				gachaButtons[ i ].onClick.AddListener( OnClickSpinGacha );
			}

			detailButton.onClick.AddListener( OnClickDetail );
			previewButton.onClick.AddListener( OnClickPreview );
			listButton.onClick.AddListener( OnClickList );
			minusButton.onClick.AddListener( OnClickMinus );
			plusButton.onClick.AddListener( OnClickPlus );
			buyButton.onClick.AddListener( OnClickPurchaseItem );

			// The list and detail labels are static text, so they are set once here rather than on
			// each fill.
			SetText();
		}

		void OnDestroy()
		{
			// The lineup and preview windows are separate objects, so they are destroyed here
			// explicitly when this window goes.
			if( lineupWindow )
			{
				Destroy( lineupWindow.gameObject );
			}

			if( previewWindow )
			{
				Destroy( previewWindow.gameObject );
			}
		}

		private void SetText()
		{
			listText.text = StringTable.GetStringTable( StringTable.TableData.PaidShopWindowList );
			detailText.text = StringTable.GetStringTable( StringTable.TableData.PaidShopWindowDetail );
		}


		public void SetGachaInfo( PaidShopImageManager imageManager, GachaDetailInfo info )
		{
			gachaDetailInfo = info;

			// Line breaks in the name are turned into spaces so the title stays on one line.
			titleText.text = info.name.Replace( "\n", " " );
			descriptionText.text = info.explain1;

			UpdateTag();

			// The banner is requested only when it has a URL, but the icon is always requested,
			// even when its URL is empty.
			if( !string.IsNullOrEmpty( info.banner_img_url ) )
			{
				imageManager.RequestImage( OnLoadedImage, PaidShopImageInfo.ImageType.Banner, info.banner_img_url );
			}
			imageManager.RequestImage( OnLoadedImage, PaidShopImageInfo.ImageType.Icon, info.icon_img_url );

			detailButton.gameObject.SetActive( !string.IsNullOrEmpty( info.probability_url ) );
			// Preview is offered only for avatar-category gachas, and detail only when a
			// probability URL exists.
			previewButton.gameObject.SetActive( info.category_id == GachaCategory.Avatar );
			listButton.gameObject.SetActive( true );
			gachaRoot.SetActive( true );
			buyRoot.SetActive( false );

			SetGachaButton();
		}

		public void SetProductInfo( PaidShopImageManager imageManager, ProductData info )
		{
			productData = info;

			titleText.text = info.name.Replace( "\n", " " );
			descriptionText.text = string.Empty;

			// The lookup result may be null. A product with no item entry keeps an empty
			// description (unless its type takes the first branch) and gets a maximum stack of 1.
			var element = GlobalResources.GLOBAL_RESOURCES.itemData.find( info.game_id );
			if( productData.product_type == "12" )
			{
				descriptionText.text = UIUtil.GetModifiedMessage( info.explain1 );
			}
			else if( element != null )
			{
				// Voice, emotion and furniture items use their stored description text, and other
				// items get a generated one.
				if( element.isVoice || element.isEmotion || element.isFurniture )
				{
					descriptionText.text = UIUtil.GetModifiedMessage( element.jpDescription );
				}
				else
				{
					descriptionText.text = UIUtil.GetModifiedMessage( ItemDescription.CreateDescription( element ) );
				}
			}

			UpdateTag();

			listButton.gameObject.SetActive( false );
			detailButton.gameObject.SetActive( false );
			previewButton.gameObject.SetActive( false );
			gachaRoot.SetActive( false );
			buyRoot.SetActive( true );

			// With no gacha info set, this hides all three gacha buttons.
			SetGachaButton();

			if( element != null && element.IsElementFixEquip() )
			{
				// The fixed-equip notice is appended after the description is built, so it stays
				// at the end of whichever text was chosen.
				descriptionText.text += ConstParam.LINEFEED_DOUBLE + StringTable.GetStringTable( StringTable.TableData.PaidShopFixEquipNotice ) + "";
			}

			// A maximum stack of 1 hides both plus and minus, so the amount stays at 1.
			maxStack = element == null ? 1 : element.maxStack;

			bool showPlusButton = maxStack > 1;
			plusButton.gameObject.SetActive( showPlusButton );
			minusButton.gameObject.SetActive( showPlusButton );

			// The amount must be reset before SetPurchaseNum, which reads it together with
			// productData.price to fill the labels.
			purchaseNum = 1;

			imageManager.RequestImage( OnLoadedImage, PaidShopImageInfo.ImageType.Icon, info.icon_img_url );

			SetPurchaseNum();

			if( !string.IsNullOrEmpty( info.detail_img_url ) )
			{
				imageManager.RequestImage( OnLoadedImage, PaidShopImageInfo.ImageType.Banner, info.detail_img_url );
			}
		}

		void SetGachaButton()
		{
			// With no info or an empty set list, all three buttons are hidden. SetProductInfo
			// relies on this path.
			if( ( gachaDetailInfo == null ) || ( gachaDetailInfo.gacha_set.Length <= 0 ) )
			{
				gachaButtons[ 0 ].gameObject.SetActive( false );
				gachaButtons[ 1 ].gameObject.SetActive( false );
				gachaButtons[ 2 ].gameObject.SetActive( false );
				return;
			}

			if( gachaDetailInfo.category_id == GachaCategory.Free )
			{
				gachaButtons[ 0 ].gameObject.SetActive( true );
				// Free gachas use only the last entry of the set list. With three sets, that is
				// set 2, on button 0.
				gachaButtons[ 0 ].SetGachaSet( SpinType.Free, gachaDetailInfo.gacha_set[ gachaDetailInfo.gacha_set.Length - 1 ] );

				gachaButtons[ 1 ].gameObject.SetActive( false );
				gachaButtons[ 2 ].gameObject.SetActive( false );
				return;
			}

			if( gachaDetailInfo.gacha_set.Length == 1 )
			{
				bool isInGame = gachaDetailInfo.inGameGachaElement != null;
				bool isCoin = gachaDetailInfo.gacha_set[ 0 ].is_coin_available;
				bool isWithTicket = AvabelSetting.Instance.GetDataOnPlatform().EnableGachaTicket && gachaDetailInfo.gacha_set[ 0 ].is_ticket_available;

				// Button 0 is Super for an in-game gacha. Otherwise it is Normal when coins are
				// accepted and Ticket when they are not.
				gachaButtons[ 0 ].SetGachaSet( isInGame ? SpinType.Super :
                                        ( isCoin ? SpinType.Normal : SpinType.Ticket ),
                                        gachaDetailInfo.gacha_set[ 0 ] );
				gachaButtons[ 0 ].gameObject.SetActive( true );

				// Only when one set takes both coins and tickets does button 1 show a second,
				// ticket spin of the same set.
				if( isCoin && isWithTicket )
				{
					gachaButtons[ 1 ].SetGachaSet( isInGame ? SpinType.Super : SpinType.Ticket, gachaDetailInfo.gacha_set[ 0 ] );
					gachaButtons[ 1 ].gameObject.SetActive( true );
				}
				else
				{
					gachaButtons[ 1 ].gameObject.SetActive( false );
				}

				gachaButtons[ 2 ].gameObject.SetActive( false );
			}
			else
			{
				// With two or more sets, only sets 0 and 1 are shown. Button 0's spin type is
				// chosen from set 0's coin flag, and its price set is set 0.
				bool isInGame = gachaDetailInfo.inGameGachaElement != null;
				bool isSubcoin = gachaDetailInfo.gacha_set[ 1 ].is_coin_available;
				bool isWithSubTicket = AvabelSetting.Instance.GetDataOnPlatform().EnableGachaTicket && gachaDetailInfo.gacha_set[ 1 ].is_ticket_available;

				gachaButtons[ 0 ].SetGachaSet( isInGame ? SpinType.Super :
                                        ( gachaDetailInfo.gacha_set[ 0 ].is_coin_available ? SpinType.Normal : SpinType.Ticket ),
                                        gachaDetailInfo.gacha_set[ 0 ] );
				gachaButtons[ 0 ].gameObject.SetActive( true );

				// Button 2 spins set 1 as Ticket when tickets are enabled for it and as Normal
				// otherwise.
				gachaButtons[ 2 ].SetGachaSet( isInGame ? SpinType.Super :
                                        ( isWithSubTicket ? SpinType.Ticket : SpinType.Normal ),
                                        gachaDetailInfo.gacha_set[ 1 ] );
				gachaButtons[ 2 ].gameObject.SetActive( true );

				// Button 1 shows a Normal spin of set 1 only when set 1 takes both coins and
				// tickets, so button 2 then carries the ticket option.
				if( isSubcoin && isWithSubTicket )
				{
					gachaButtons[ 1 ].gameObject.SetActive( true );
					gachaButtons[ 1 ].SetGachaSet( isInGame ? SpinType.Super : SpinType.Normal, gachaDetailInfo.gacha_set[ 1 ] );
				}
				else
				{
					gachaButtons[ 1 ].gameObject.SetActive( false );
				}
			}
		}

		public void UpdateTag()
		{
			// Gacha info is checked first, so when both gacha and product data are set, the
			// gacha's tags are the ones shown.
			if( gachaDetailInfo != null )
			{
				SetTag( PaidShopUtil.GetTagString( gachaDetailInfo ) );
			}
			else if( productData != null )
			{
				SetTag( PaidShopUtil.GetTagString( productData ) );
			}
			else
			{
				SetTag( null );
			}
		}

		public void UpdatePrice()
		{
			if( gachaDetailInfo != null )
			{
				// Buttons are rebuilt only for gachas flagged to switch prices. Other gachas and
				// products keep their current buttons.
				if( gachaDetailInfo.switch_prices )
				{
					SetGachaButton();
				}
			}
		}

		public void UpdateLayout()
		{
			LayoutRebuilder.MarkLayoutForRebuild( scrollView.content );
			// A normalized position of 1 scrolls the content to its top.
			scrollView.verticalNormalizedPosition = 1.0f;
		}

		public void UpdateBounds()
		{
			swipeComponent.PageResetAnimation();
		}

		private void SetPurchaseNum()
		{
			buyText.text = string.Format( StringTable.GetStringTable( StringTable.TableData.PaidShopPurchaseNum ), purchaseNum );
			// The total is amount times unit price. For example, 3 × 120 shows 360.
			buyValueText.text = ( purchaseNum * productData.price ).ToString();
		}

		private void SetTag( List<string> tagStrings )
		{
			// Null hides every pooled tag but keeps the objects for reuse.
			if( tagStrings == null )
			{
				for( int i = 0; i < tagObjectList.Count; i++ )
				{
					tagObjectList[ i ].gameObject.SetActive( false );
				}
				return;
			}

			// The pool only grows. With 5 strings and 2 pooled objects, 3 are created; with 2
			// strings and 5 pooled, n is negative and nothing is created.
			for( int i = 0, n = tagStrings.Count - tagObjectList.Count; i < n; i++ )
			{
				tagObjectList.Add( Instantiate( tagTemplate, tagRoot.transform ) );
			}

			for( int i = 0; i < tagObjectList.Count; i++ )
			{
				// Pooled objects beyond the string count are hidden, not destroyed. For example, 3
				// strings with 5 objects leaves objects 3 and 4 hidden.
				if( i >= tagStrings.Count )
				{
					tagObjectList[ i ].gameObject.SetActive( false );
					continue;
				}
				tagObjectList[ i ].gameObject.SetActive( true );

				var textComponent = tagObjectList[ i ].GetComponentInChildren<Text>();
				textComponent.text = tagStrings[ i ];
			}
		}


		/// <summary>
		/// ロード中のギフト情報を解除
		/// </summary>
		public void ReleaseInfo( PaidShopImageManager imageManager )
		{
			// The banner request is cancelled when its URL is set, and the icon request is always
			// cancelled. Data fields are nulled before UpdateTag so that call hides all tags.
			if( gachaDetailInfo != null )
			{
				if( !string.IsNullOrEmpty( gachaDetailInfo.banner_img_url ) )
				{
					imageManager.CancelRequestImage( OnLoadedImage, PaidShopImageInfo.ImageType.Banner, gachaDetailInfo.banner_img_url );
				}
				imageManager.CancelRequestImage( OnLoadedImage, PaidShopImageInfo.ImageType.Icon, gachaDetailInfo.icon_img_url );

				gachaDetailInfo = null;
			}

			if( productData != null )
			{
				if( !string.IsNullOrEmpty( productData.detail_img_url ) )
				{
					imageManager.CancelRequestImage( OnLoadedImage, PaidShopImageInfo.ImageType.Banner, productData.detail_img_url );
				}
				imageManager.CancelRequestImage( OnLoadedImage, PaidShopImageInfo.ImageType.Icon, productData.icon_img_url );

				productData = null;
			}

			// The textures are cleared as well, so an image from the previous entry is not shown
			// while the next one loads.
			titleText.text = string.Empty;
			descriptionText.text = string.Empty;
			fullscreenImage.texture = null;
			iconImage.texture = null;

			gachaRoot.gameObject.SetActive( false );
			buyRoot.gameObject.SetActive( false );
			previewButton.gameObject.SetActive( false );
			detailButton.gameObject.SetActive( false );
			listButton.gameObject.SetActive( false );
			fullscreenImage.gameObject.SetActive( false );
			iconImage.gameObject.SetActive( false );

			UpdateTag();
		}

		void OnLoadedImage( Texture2D texture )
		{
			// Image callbacks can arrive after this component is destroyed, and this check on the
			// Unity object stops them from touching destroyed UI.
			if( !this )
				return;

			if( texture )
			{
				// Where a texture goes depends on its shape, not on which request produced it. A
				// 1920×1080 texture gives about 1.78, which is above 1.77, so it goes to the
				// fullscreen image; a square icon gives 1.0 and goes to the icon image.
				float texSizeRate = (float)texture.width / (float)texture.height;
				if( texSizeRate > 1.77f )
				{
					fullscreenImage.texture = texture;
					fullscreenImage.gameObject.SetActive( true );
				}
				else
				{
					iconImage.texture = texture;
					iconImage.gameObject.SetActive( true );
				}
			}
		}

 		void OnClickPlus()
		{
			// The amount is clamped to maxStack. With a max of 5, pressing plus at 5 goes to 6 and
			// back to 5.
			purchaseNum++;
			purchaseNum = Mathf.Min( maxStack, purchaseNum );

			SetPurchaseNum();
		}

		void OnClickMinus()
		{
			// The amount never drops below 1.
			purchaseNum--;
			purchaseNum = Mathf.Max( 1, purchaseNum );

			SetPurchaseNum();
		}
		
		void OnClickList()
		{
			// Like the other handlers, this ignores clicks while either this window or the manager
			// is busy.
			if( !isBusy && !isManagerBusy() && ( gachaDetailInfo != null ) )
			{
				StartCoroutine( ListTask() );
			}
		}

		void OnClickPreview()
		{
			if( !isBusy && !isManagerBusy() && ( gachaDetailInfo != null ) )
			{
				StartCoroutine( PreviewTask() );
			}
		}

		void OnClickDetail()
		{
			if( !isBusy && !isManagerBusy() && ( gachaDetailInfo != null ) )
			{
				// The URL is checked again because the detail button could still be clicked on an
				// entry without one.
				if( !string.IsNullOrEmpty( gachaDetailInfo.probability_url ) )
				{
					StartCoroutine( DetailTask() );
				}
			}
		}

		void OnClickSpinGacha( PaidShopGachaButton button )
		{
			if( !isBusy && !isManagerBusy() )
			{
				if( gachaDetailInfo != null )
				{
					// The spin data pairs the pressed button's type and set with the current
					// gacha; the listener decides what to do with it.
					var data = new GachaSpinData();
					data.type = button.spinType;
					data.set = button.gachaSet;
					data.info = gachaDetailInfo;

					onClickGacha.Invoke( data );
				}
			}
		}

		void OnClickPurchaseItem()
		{
			if( !isBusy && !isManagerBusy() )
			{
				if( productData != null )
				{
					// The listener receives the chosen amount, which is already clamped between 1
					// and maxStack.
					onClickProduct.Invoke( productData, purchaseNum );
				}
			}
		}

		/// <summary>
		/// リスト画面表示
		/// </summary>
		private IEnumerator ListTask()
		{
			// isBusy is not cleared in this coroutine. It is cleared by the close callback given
			// to the lineup window when that window is created.
			isBusy = true;

			object coroutine;

			// The prize list is fetched when it is missing or holds fewer entries than the stated
			// count. For example, a count of 40 with 10 loaded triggers a fetch.
			if( ( gachaDetailInfo.gacha_prize == null ) || ( gachaDetailInfo.gacha_prize_count > gachaDetailInfo.gacha_prize.Length ) )
			{
				CommonUtilBase.CreateConnectDialog();

				if( gachaDetailInfo.inGameGachaElement != null )
				{
					coroutine = PaidShopUtil.GetGameGachaPrizeList(
						( List<GachaPrize> list ) =>
						{
							if( list != null )
							{
								gachaDetailInfo.gacha_prize = list.ToArray();
								// The in-game path also updates the count to match, so a later
								// visit compares against the fetched length.
								gachaDetailInfo.gacha_prize_count = list.Count;
							}
						},
						gachaDetailInfo.gacha_id );
				}
				else
				{
					coroutine = PaidShopUtil.GetGachaPrizeList(
						( GachaPrize[] list, bool res ) => { gachaDetailInfo.gacha_prize = list; },
						gachaDetailInfo.gacha_id, 0, true, this );
				}

				yield return coroutine;

				CommonUtilBase.DeleteConnectDialog();
			}

			// The lineup window is created once and reused, but it is refilled with the current
			// gacha every time.
			if( !lineupWindow )
			{
				lineupWindow = ShopLineup.ShopLineupWindow.Create( () => { isBusy = false; }, false );
				lineupWindow.SetAvatarPreviewPack( previewPack );
			}
			lineupWindow.SetGachaInfo( gachaDetailInfo );

			StartCoroutine( lineupWindow.OpenTask() );
		}

		/// <summary>
		/// プレビュー画面表示
		/// </summary>
		private IEnumerator PreviewTask()
		{
			isBusy = true;

			object coroutine;

			// Both branches run the same fetch. One handles a missing prize list, and the other a
			// list shorter than the stated count.
			if( gachaDetailInfo.gacha_prize == null )
			{
				CommonUtilBase.CreateConnectDialog();

				coroutine = PaidShopUtil.GetGachaPrizeList(
					( GachaPrize[] list, bool res ) => { gachaDetailInfo.gacha_prize = list; },
					gachaDetailInfo.gacha_id, 0, true, this );

				yield return coroutine;

				CommonUtilBase.DeleteConnectDialog();
			}
			else if( gachaDetailInfo.gacha_prize_count > gachaDetailInfo.gacha_prize.Length )
			{
				CommonUtilBase.CreateConnectDialog();

				coroutine = PaidShopUtil.GetGachaPrizeList(
					( GachaPrize[] list, bool res ) => { gachaDetailInfo.gacha_prize = list; },
					gachaDetailInfo.gacha_id, 0, true, this );

				yield return coroutine;

				CommonUtilBase.DeleteConnectDialog();
			}

			// A new preview window is made on each visit, and its close callback clears isBusy.
			previewWindow = ShopPreview.ShopPreviewWindow.Create( (AvatarPreviewPack res) => { isBusy = false; } );
			// The preview's shutdown button is forwarded to onClickKill, so this window's
			// listeners handle it.
			previewWindow.ShutDownButtonFunc = onClickKill.Invoke;
			previewWindow.SetInfo( gachaDetailInfo, previewPack );

			StartCoroutine( previewWindow.OpenTask() );
		}

		private IEnumerator DetailTask()
		{
			isBusy = true;

			var webview = PaidShopWebViewWindow.LoginWebShop( gachaDetailInfo.probability_url );
			// This waits until the returned web view evaluates to false, which holds the window
			// busy while the page is open.
			yield return new WaitWhile( () => webview );

			isBusy = false;
		}

		public IEnumerator OpenTask()
		{
			isBusy = true;

			// An already visible window only plays the page-change animation. It does not redo the
			// blur or the wake-up.
			if( gameObject.activeSelf )
			{
				swipeComponent.PageChangeAnimation();
			}
			else
			{
				if( !blurComponent )
				{
					blurComponent = BlurView.Create( transform );
					// The blur is moved to the first sibling so it draws behind the rest of this
					// window's content.
					blurComponent.transform.SetSiblingIndex( 0 );
				}
				// The capture is taken on every open from hidden, so the blur reflects the screen
				// as it is at that moment.
				blurComponent.Capture();

				object coroutine = UIUtil.Wakeup( gameObject, 0.4f );
				yield return coroutine;
			}

			isBusy = false;
		}

		public IEnumerator CloseTask()
		{
			isBusy = true;

			object coroutine = UIUtil.Sleep( gameObject, 0.4f );
			yield return coroutine;

			// The swipe position is reset only after the 0.4-second sleep, so the reset does not
			// show while the window fades out.
			swipeComponent.ResetPosition();

			isBusy = false;
		}
	}
}
