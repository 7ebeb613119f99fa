/*
 * Runs the coin-shop purchase panel: a product list plus a quantity input, labels showing the
 * count and total price, and a confirmed buy request whose server answer is reported. Selecting a
 * product fires InfoUpdateAction, which resets the quantity range and calls UpdateCountText; that
 * method also caches the total in m_Price, which the confirm dialog and the coin check read later.
 * A click starts BuyButtonTask, which waits on a yes/no dialog before ClickBuyButton chooses
 * between the monthly-course flow, a ban refusal, the buy request and the not-enough-coins dialog.
 * While a dialog or request is open, the list model and shop clicks are switched off, then
 * restored when it ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AcShopItemBuyWindow : UiPanelControl
{
	/// <summary>
	/// 数量のテキスト
	/// </summary>
	[SerializeField]
	private UILabel m_NumLabel;

	/// <summary>
	/// 購入ボタンのテキスト
	/// </summary>
	[SerializeField]
	private UILabel m_BuyButtonLabel;

	/// <summary>
	/// 数量変更パーツ
	/// </summary>
	[SerializeField]
	private CountInput m_CountInput;

	/// <summary>
	/// 商品のリストビュー
	/// </summary>
	[SerializeField]
	private AcShopLineupWindow m_AcShopLineupWindow;

	// 権限をフォーカスがあるように制御するためコンポーネント
	private UIFocusableComponent m_FocusCom;

	// AcShopManager内のBanLv
	private readonly int NON_BUY_BANLV = 2;

	// 月間アイテム
	private readonly string MONTHLY_COURSE_TYPE_CODE = "2";

	// 価格
	private int m_Price = 1;

	/// <summary>
	/// インスタンスの生成
	/// </summary>
	public static AcShopItemBuyWindow Create(ACShopProductData[] items, ACShopProductData select_data)
	{
		// Builds the panel from the shop prefab and hands the product list and preselected product
		// to the lineup view.
		var obj = CommonApiBase.CreateUi( "AcShop", "AcShopItemBuyWindow");
		var window = obj.GetComponent<AcShopItemBuyWindow>();
		window.Init(items,select_data);
		return window;
	}

	private void Init(ACShopProductData[] items, ACShopProductData select_data)
	{
		m_AcShopLineupWindow.Init(items,select_data);
	}

	/// <summary>
	/// ウィンドウの表示処理
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		// Every quantity change recomputes both labels and m_Price.
		m_CountInput.CountChangeFunc = (value) =>
		{
			UpdateCountText();
		};

		m_AcShopLineupWindow.InfoUpdateAction = (bar)=>
		{
			// An element means the count input is shown, limited to 1..maxStack and reset to 1, so
			// a new selection never keeps the old quantity; maxStack 10 allows 1 to 10.
			if(bar.Element != null)
			{
				m_CountInput.gameObject.SetActive(true);
				m_CountInput.MinCnt = 1;
				m_CountInput.NowCnt = 1;
				m_CountInput.MaxCnt = bar.Element.maxStack;
			}
			else
			{
				// With neither element nor product data nothing is refreshed, so the labels keep
				// their previous text.
				if (bar.ProductData == null)
				{
					return;
				}
				// Monthly-course products hide the count input; for other products its range is
				// left as it was.
				m_CountInput.gameObject.SetActive(bar.ProductData.product_type == MONTHLY_COURSE_TYPE_CODE ? false : true);
			}
			UpdateCountText();
		};
	}

	private void Start()
	{
		// SetFocus must run first because it creates m_FocusCom, which RequestFocus then receives.
		SetFocus();

		UIFocusManager.RequestFocus(m_FocusCom);
	}

	/// <summary>
	/// テキストの更新
	/// </summary>
	private void UpdateCountText()
	{
		// データがない場合は購入処理をさせない
		if (m_AcShopLineupWindow.SelectProductData == null)
		{
			// With no selection, both labels are cleared.
			m_NumLabel.text = string.Empty;
			m_BuyButtonLabel.text = string.Empty;
			return;
		}

		// 月間アイテムの購入判定
		if (m_AcShopLineupWindow.SelectProductData.product_type == MONTHLY_COURSE_TYPE_CODE)
		{
			// Monthly courses only relabel the buy button; m_Price and the count label keep their
			// old values.
			m_BuyButtonLabel.text =  StringTable.GetStringTable ((StringTable.TableData)2689);
			return;
		}

		// 値段・数量のセット
		m_Price = m_AcShopLineupWindow.SelectProductData.price * m_CountInput.NowCnt;
		m_NumLabel.text = string.Format (StringTable.GetStringTable ((StringTable.TableData)2709), m_CountInput.NowCnt);
		m_BuyButtonLabel.text = string.Format (StringTable.GetStringTable ((StringTable.TableData)2710), m_Price);
	}

	/// <summary>
	/// クリック処理
	/// </summary>
	public override void OnChildClick(GameObject component)
	{
		// 購入ボタン処理
		string compName = component.name;
		if (compName == null)
		{
			return;
		}
		if (compName == "BackButton")
		{
			StartCoroutine(BuyButtonTask(component));
		}
	}

	/// <summary>
	///  購入ボタンを押しのタスク
	/// </summary>
	private IEnumerator BuyButtonTask(GameObject component)
	{
		// The dialog callback stores the answer and clears dialogWait; the loop below polls once
		// per frame until then.
		bool result = false;
		bool dialogWait = true;
		var yesNo = YesNoExec.Create(_result => {
			result = _result;
			dialogWait = false;
		},
			string.Empty,
			string.Empty
			);
		// Title, then the product name and a formatted line with m_Price and the quantity, then
		// the two button labels.
		yesNo.SetLabel(StringTable.GetStringTable ((StringTable.TableData)2581), m_AcShopLineupWindow.SelectProductData.name + System.Environment.NewLine +
			string.Format(StringTable.GetStringTable ((StringTable.TableData)2611), new object[] {StringTable.GetStringTable ((StringTable.TableData)41), m_Price, StringTable.GetStringTable((StringTable.TableData)2623), m_CountInput.NowCnt, StringTable.GetStringTable((StringTable.TableData)2613)}), StringTable.GetStringTable((StringTable.TableData)10), StringTable.GetStringTable((StringTable.TableData)2));
		while (dialogWait) yield return null;
		// Only a positive answer continues; a negative one ends the task.
		if (result)
		{
			ClickBuyButton();
		}
	}

	/// <summary>
	/// 購入ボタンを押したときの処理
	/// </summary>
	private void ClickBuyButton()
	{
		// データがない場合は購入処理をさせない
		if (m_AcShopLineupWindow.SelectProductData == null)
		{
			return;
		}
		// 月間アイテムの購入判定
		if (m_AcShopLineupWindow.SelectProductData.product_type == MONTHLY_COURSE_TYPE_CODE)
		{
			// Monthly courses go to the top window's course flow, run on GameSystem, with no ban
			// or coin check.
			GameSystem.inst.StartCoroutine(
				AcShopManager.Inst._AcShopTopWindow.ClickCource()
			);
			return;
		}

		// BANレベルによる購入不可
		if (NON_BUY_BANLV <= NetManager.inst.banLv)
		{
			// Reached when banLv is 2 or more: banLv 1 passes, 2 is refused before any coin check.
			StartCoroutine(
				FailBuyItem()
			);
		}
		else if (m_Price <= AcShopManager.Inst.NumGem)
		{
			// Buying needs m_Price no greater than NumGem: 360 against 360 buys, while 361 opens
			// the not-enough-coins dialog.
			StartCoroutine(
				BuyItem()
			);
		}
		else
		{
			StartCoroutine(
				LessMoneyDialog()
			);
		}
	}

	/// <summary>
	/// Itemを購入するときの処理
	/// </summary>
	private IEnumerator BuyItem()
	{
		// Model and clicks stay off until a result dialog closes or the coin refresh finishes.
		m_AcShopLineupWindow.ModelDisp = false;
		AcShopManager.Inst.SetClickOnOff(false);
		CommonUtilBase.CreateConnectDialog();

		CompactDictionary<string, string> resultDictionary;
		string productInfo = WWWUtil.GetWebAPIRequestParamBase();
		productInfo += string.Format("product_id={0}&item_num={1}", m_AcShopLineupWindow.SelectProductData.product_id, m_CountInput.NowCnt);
		string m_wwwText = null;
		string m_wwwError = null;
		JSONObject m_wwwJson;

		// The callback keeps only the text and the error; the status argument is ignored.
		yield return WWWUtil.WebAPIRequestTask((text,error,status)=>
		{
			m_wwwText = text;
			m_wwwError = error;
		}, GameConstants.WebAPIHttpHost, WWWUtil.PathCoinProductBuy, productInfo, this, 0, 3600f);
		CommonUtilBase.DeleteConnectDialog();

		// A missing body or any error string counts as a connection failure, and its OK window
		// closes the whole shop rather than restoring the panel.
		var isConnectError = m_wwwText == null || m_wwwError != null;
		if (isConnectError)
		{
			ACShopOKWindow.Create(CloseAcShopItemBuyWindow, StringTable.GetStringTable((StringTable.TableData)2694), StringTable.GetStringTable((StringTable.TableData)2697));
			yield break;
		}

		m_wwwJson = new JSONObject (m_wwwText);
		resultDictionary = m_wwwJson.ToCompactDictionary();

		var resultStatus = resultDictionary[ "status" ];
		var buyMessage = string.Empty;
		if (resultStatus == null)
		{
			buyMessage = StringTable.GetStringTable((StringTable.TableData)2697);
		}
		else if (resultStatus == "success")
		{	// 買ったアイテムの表示
			// Shows the lineup's current icon and name with the bought quantity, then waits until
			// the window is destroyed, which makes it compare false.
			var buyCompWindow = ACShopBuyCompleteWindow.Create(m_AcShopLineupWindow.ItemBarBase.IconSprite.spriteName,
				m_AcShopLineupWindow.ItemBarBase.NameLabel.text, m_CountInput.NowCnt);
			while (buyCompWindow)
			{
				yield return null;
			}
		}
		else if (resultStatus == "status_2")
		{
			buyMessage = StringTable.GetStringTable((StringTable.TableData)2703);
		}
		else if (resultStatus == "status_3")
		{
			buyMessage = StringTable.GetStringTable((StringTable.TableData)2704);
		}
		else if (resultStatus == "status_4")
		{
			// After this dialog buyMessage is still empty, so the flow continues to the coin
			// refresh.
			yield return GameSystem.inst.StartCoroutine(LessMoneyDialog());
		}
		else
		{
			buyMessage = StringTable.GetStringTable((StringTable.TableData)2697);
		}

		// Message paths end here: the OK callback re-enables model and clicks, and the coin info
		// is not refreshed.
		if (buyMessage != string.Empty)
		{	// 買えたかどうかのダイアログ
			ACShopOKWindow.Create(() =>
			{
				m_AcShopLineupWindow.ModelDisp = true;
				AcShopManager.Inst.SetClickOnOff(true);
			}, StringTable.GetStringTable((StringTable.TableData)2694), buyMessage);
			yield break;
		}

		// スコアの更新
		CommonUtilBase.CreateConnectDialog();
		// Only success and the too-few-coins status reach this refresh.
		yield return AcShopManager.Inst._AcShopTopWindow.UpdateCoinInfo();
		CommonUtilBase.DeleteConnectDialog();
		m_AcShopLineupWindow.ModelDisp = true;
		AcShopManager.Inst.SetClickOnOff(true);
	}

	/// <summary>
	/// Itemを買えないときの処理
	/// </summary>
	private IEnumerator FailBuyItem()
	{
		m_AcShopLineupWindow.ModelDisp = false;
		AcShopManager.Inst.SetClickOnOff(false);
		var okWindow = ACShopOKWindow.Create(StringTable.GetStringTable((StringTable.TableData)2694), StringTable.GetStringTable((StringTable.TableData)2697));
		// Polls each frame until the OK window object is destroyed.
		while (okWindow)
		{
			yield return null;
		}
		m_AcShopLineupWindow.ModelDisp = true;
		AcShopManager.Inst.SetClickOnOff(true);
	}

	/// <summary>
	/// Coin足りない時のウィンドウ
	/// </summary>
	private IEnumerator LessMoneyDialog()
	{
		m_AcShopLineupWindow.ModelDisp = false;
		AcShopManager.Inst.SetClickOnOff(false);
		var okWindow = ACShopOKWindow.Create(StringTable.GetStringTable((StringTable.TableData)2694), StringTable.GetStringTable((StringTable.TableData)2695));
		while (okWindow)
		{
			yield return null;
		}
		// The coin-buy flow is started but not awaited, so model and clicks come back at once.
		GameSystem.inst.StartCoroutine(AcShopManager.Inst._AcShopTopWindow.ClickACBuyButton());
		m_AcShopLineupWindow.ModelDisp = true;
		AcShopManager.Inst.SetClickOnOff(true);
	}

	/// <summary>
	/// ショップを閉じる処理
	/// </summary>
	private static void CloseAcShopItemBuyWindow()
	{
		// Static so it can serve as an OK-window callback; it closes the whole shop through the
		// manager.
		AcShopManager.Inst.Close();
	}

	/// <summary>
	/// フォーカス処理のセット
	/// </summary>
	private void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus (GetFocusObjList ().ToArray (),UIFocusableComponent.OperationMode.COLLECT, gameObject);
		// Cancel moves the selection to the top window's back button.
		m_FocusCom.onCancelKeyAction = () =>
		{
			m_FocusCom.SelectObject(AcShopManager.Inst._AcShopTopWindow.BackButtonObj,false);
		};
	}

	/// <summary>
	///  フォーカスがあたるobjをリストにして返す
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> objList = new List<GameObject> ();
		// Focus order: back button, coin-buy button, list entries, count input parts, then the buy
		// button, reached as its label's parent.
		objList.Add (AcShopManager.Inst._AcShopTopWindow.BackButtonObj);
		objList.Add (AcShopManager.Inst._AcShopTopWindow.CoinBuyButtonObj);
		objList.AddRange (m_AcShopLineupWindow.GetFocusObjList());
		objList.AddRange (m_CountInput.GetFocusObjList());
		objList.Add (m_BuyButtonLabel.transform.parent.gameObject);
		return objList;
	}
}
