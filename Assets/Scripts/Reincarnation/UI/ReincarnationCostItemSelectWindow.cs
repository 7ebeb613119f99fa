using System;
using UnityEngine;

namespace Reincarnation.UI
{
	/// <summary>
	/// 転生時の消費アイテムを選択するウインドウ
	/// </summary>
	public class ReincarnationCostItemSelectWindow : UiPanelControl
	{
		/// <summary>
		/// タイトルラベル
		/// </summary>
		[SerializeField]
		UILabel titleLabel = null;

		/// <summary>
		/// 決定ボタンラベル
		/// </summary>
		[SerializeField]
		UILabel enterButtonLabel = null;

		/// <summary>
		/// キャンセルボタンラベル
		/// </summary>
		[SerializeField]
		UILabel cancelButtonLabel = null;

		/// <summary>
		/// ショップボタンラベル
		/// </summary>
		[SerializeField]
		UILabel shopButtonLabel = null;

		/// <summary>
		/// 必要金額ラベル
		/// </summary>
		[SerializeField]
		UILabel needMoneyLabel = null;

		/// <summary>
		/// 必要金額ラベルタイトル
		/// </summary>
		[SerializeField]
		UILabel titleNeedMoneyLabel = null;

		/// <summary>
		/// 必要アイテムラベル
		/// </summary>
		[SerializeField]
		UILabel needCostItemLabel = null;

		/// <summary>
		/// 必要アイテムラベルタイトル
		/// </summary>
		[SerializeField]
		UILabel titleNeedCostItemLabel = null;

		/// <summary>
		/// カウント入力タイトル
		/// </summary>
		[SerializeField]
		UILabel titleCountInputLabel = null;

		/// <summary>
		/// カウント入力コントロール
		/// </summary>
		[SerializeField]
		CountInput countInputCtrl = null;

		/// <summary>
		/// 消費アイテム詳細
		/// </summary>
		[SerializeField]
		DispItemBarBase costItemBar = null;

		/// <summary>
		/// フォーカスオブジェクト
		/// </summary>
		[SerializeField]
		GameObject[] focusObjects = null;

		/// <summary>
		/// フォーカスコンポーネント
		/// </summary>
		UIFocusableComponent focusComponent = null;

		/// <summary>
		/// 決定ボタン押下時
		/// </summary>
		public event Action OnEnterButtonClick = () => { };

		/// <summary>
		/// キャンセルボタン押下時
		/// </summary>
		public event Action OnCancelButtonClick = () => { };

		/// <summary>
		/// ショップボタン押下時
		/// </summary>
		public event Action OnShopButtonClick = () => { };

		/// <summary>
		/// タイトル設定
		/// </summary>
		public string TitleLabel
		{
			set
			{
				// This setter assumes the label was assigned in the prefab and throws if it was
				// left null.
				titleLabel.text = value;
			}
		}

		/// <summary>
		/// 決定ボタン説明文設定
		/// </summary>
		public string EnterButtonLabel
		{
			set
			{
				enterButtonLabel.text = value;
			}
		}

		/// <summary>
		/// キャンセルボタン説明文設定
		/// </summary>
		public string CancelButtonLabel
		{
			set
			{
				cancelButtonLabel.text = value;
			}
		}

		/// <summary>
		/// ショップボタン説明文設定
		/// </summary>
		public string ShopButtonLabel
		{
			set
			{
				shopButtonLabel.text = value;
			}
		}
		 
		/// <summary>
		/// 必要金額設定
		/// </summary>
		public string NeedMoneyLabel
		{
			set
			{
				needMoneyLabel.text = value;
			}
		}

		/// <summary>
		/// 必要金額表示ラベル
		/// </summary>
		public string TitleNeedMoneyLabel
		{
			set
			{
				titleNeedMoneyLabel.text = value;
			}
		}

		/// <summary>
		/// 必要アイテム表示ラベル
		/// </summary>
		public string NeedCostItemLabel
		{
			set
			{
				needCostItemLabel.text = value;
			}
		}

		/// <summary>
		/// 必要アイテム表示ラベル
		/// </summary>
		public string TitleNeedCostItemLabel
		{
			set
			{
				titleNeedCostItemLabel.text = value;
			}
		}

		/// <summary>
		/// カウント入力タイトル表示ラベル
		/// </summary>
		public string TitleCountInputLabel
		{
			set
			{
				titleCountInputLabel.text = value;
			}
		}

		/// <summary>
		/// カウント入力コントロール取得
		/// </summary>
		public CountInput CountInputCtrl
		{
			get
			{
				// Callers set the range and the change callback on this control directly.
				return countInputCtrl;
			}
		}

		/// <summary>
		/// アイテム表示コントロール取得
		/// </summary>
		public DispItemBarBase CostItemBar
		{
			get
			{
				return costItemBar;
			}
		}

		/// <summary>
		/// ウインドウを作成します
		/// </summary>
		/// <returns> 作成したウインドウ </returns>
		public static ReincarnationCostItemSelectWindow Create()
		{
			// 生成
			var windowObject = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Prefab.UI共通.転生素材選択ウィンドウ, true);

			// 取得
			var instance = windowObject.GetComponent<ReincarnationCostItemSelectWindow>();

			// 戻す
			return instance;
		}

		/// <summary>
		/// =============== Mono ===============
		/// </summary>

		protected override void Awake()
		{
			// Base initialization must still run, so the override keeps the call.
			base.Awake();
		}

		void Start()
		{
			// Focus is set up in Start, not Awake, so the serialized focusObjects are assigned by
			// the time it runs.
			focusComponent = UIFocusableComponent.CreateAndSetFocus(focusObjects, UIFocusableComponent.OperationMode.DLMAX, gameObject);
		}

		/// <summary>
		/// 押されたら
		/// </summary>
		/// <param name="component"> 押されたコンポーネント </param>
		public override void OnChildClick(GameObject component)
		{
			var compName = component.name;
			// Clicks are routed by the child object's name, so renaming these prefab buttons
			// silently disconnects them.
			if (compName == Prefab.UI共通.ボタン_Cancel)
			{
				OnCancelButtonClick();
			}
			else if (compName == Prefab.UI共通.ボタン_OK)
			{
				OnEnterButtonClick();
			}
			else if (compName == Prefab.UI共通.ボタン_ShopOpenDLC)
			{
				OnShopButtonClick();
			}
		}

		/// <summary>
		/// バック
		/// </summary>
		public override void OnBackKey()
		{
			// The back key counts as Cancel, so it closes with the same false result.
			OnCancelButtonClick();
		}
	}
}
