using System;
using UnityEngine;
using UnityEngine.UI;

namespace com.garnorex.pay
{
	/// <summary>
	/// The payment screen: shows the product and its price and lets the player pick a payment
	/// service or cancel. Paying itself is done by the XYPay actions handed in; cancel reports
	/// "&lt;XY_PAY_RESULT_CANCEL&gt;" through CloseUI.
	/// </summary>
	public class XYPayUI : MonoBehaviour
	{
		private const string RESULT_CANCEL = "<XY_PAY_RESULT_CANCEL>";

		[SerializeField] private Text m_ProductNameText;
		[SerializeField] private Text m_MoneyAmountText;
		[SerializeField] private Button m_AliPayButton;
		[SerializeField] private Button m_WechatPayButton;
		[SerializeField] private Button m_CancelButton;

		private XYPay.XYPayPurchaseDetail m_Payment;

		public Action<string> CloseUI { get; set; }
		public Action<XYPay.XYPayPurchaseDetail> AliPayPurchase { get; set; }
		public Action<XYPay.XYPayPurchaseDetail> WechatPayPurchase { get; set; }

		public static XYPayUI Create(XYPay.XYPayPurchaseDetail _payment)
		{
			XYPayUI ret = CommonApiBase.CreateUi("UI/xy_pay", "xy_pay_ui").GetComponent<XYPayUI>();
			ret.m_Payment = _payment;
			ret.m_ProductNameText.text = _payment.ProductName;
			ret.m_MoneyAmountText.text = _payment.MoneyAmount;
			return ret;
		}

		void Awake()
		{
			m_AliPayButton.onClick.AddListener(() => AliPayPurchase(m_Payment));
			m_WechatPayButton.onClick.AddListener(() => WechatPayPurchase(m_Payment));
			m_CancelButton.onClick.AddListener(() => CloseUI(RESULT_CANCEL));
		}
	}
}
