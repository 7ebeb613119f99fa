/*
 * A gacha presentation card that holds a back effect, an item icon with a name label, and a front
 * effect, each placed under its own root object and given a sorting order from GachaDirection.
 * Create instantiates the prefab, and Awake builds the item icon that the itemElement and
 * openState setters rely on. Set prizeElement before openState becomes Opened, because that branch
 * reads its rarity to time the name fade. openState hides the icon and label when Closed, shows
 * them when Opened, and leaves them unchanged while Opening.
 */
using UnityEngine;

using UGUI;
using uTools;


namespace GachaDirection
{
	public class GachaDirectionCard : ButtonControlBase<GachaDirectionCard> {
		public enum State
		{
			Closed,
			Opening,
			Opened,
		}

		[SerializeField] GameObject _backEffectRoot;	//裏描画エフェクトルート
		[SerializeField] GameObject _itemIconRoot;		//アイテムアイコンルート
		[SerializeField] GameObject _frontEffectRoot;	//表描画エフェクトルート
		[SerializeField] UnityEngine.UI.Text _itemNameLabel; //アイテム名ラベル

		GameObject backEffectRoot { get { return _backEffectRoot; } }
		GameObject itemIconRoot { get { return _itemIconRoot; } }
		GameObject frontEffectRoot { get { return _frontEffectRoot; } }
		UnityEngine.UI.Text itemNameLabel { get { return _itemNameLabel; } }

		GameObject _backEffect;
		public GameObject backEffect {
			get { return _backEffect; }
			// Replacing the back effect destroys the previous object, so the card owns it.
			// Assigning null only removes the current one.
			set {
				if(_backEffect != null) {
					Destroy(_backEffect);
				}
				_backEffect = value;
				if(_backEffect != null) {
					_backEffect.transform.SetParent(backEffectRoot.transform, false);
					GachaDirection.SetSortingOrder(_backEffect, GachaDirection.OrderLayer.BackEffect);
				}
			}
		}

		public UGUI.ItemIcon itemIcon { get; private set; }

		GameObject _frontEffect;
		public GameObject frontEffect {
			get { return _frontEffect; }
			set {
				_frontEffect = value;
				if(_frontEffect != null) {
					_frontEffect.transform.SetParent(frontEffectRoot.transform, false);
					GachaDirection.SetSortingOrder(_frontEffect, GachaDirection.OrderLayer.FrontEffect);
				}
			}
		}

		PaidShop.GachaProductObtain _prizeElement;
		public PaidShop.GachaProductObtain prizeElement {
			get { return _prizeElement; }
			set {
				_prizeElement = value;
				// The value must be non-null because product_name is read from it here.
				UGUI.UIUtil.SetTextWithMultiLineBestFit(itemNameLabel, _prizeElement.product_name);
			}
		}

		ItemElement _itemElement;
		public ItemElement itemElement {
			get { return _itemElement; }
			set {
				_itemElement = value;
				itemIcon.SetItemInfo(value);
			}
		}

		State _openState;
		public State openState {
			get { return _openState; }
			set {
				_openState = value;
				if (_openState == State.Closed) {
					itemIcon.gameObject.SetActive(false);
					itemNameLabel.gameObject.SetActive(false);
				} else if(_openState == State.Opened) {
					itemIcon.gameObject.SetActive(true);
					itemNameLabel.gameObject.SetActive(true);
					uTools.TweenAlpha.Begin(itemNameLabel.gameObject, 0.0f, 1.0f, 0.4f, GachaDirection.GetNameDispWait(prizeElement.rare,prizeElement.dispRare));
				}
			}
		}

		public static GachaDirectionCard Create(Transform root) {
			var prefab = Resources.Load<GameObject>("Gacha2015/Direction/GachaDirectionCard");
			// The card is instantiated under root. GetComponent returns null if the prefab lacks
			// this component.
			GameObject card = Instantiate(prefab, root);
			return card.GetComponent<GachaDirectionCard>();
		}

		protected override void Awake() {
			base.Awake();
			itemIcon = UGUI.ItemIcon.Create(itemIconRoot.transform);
		}
	}
}
