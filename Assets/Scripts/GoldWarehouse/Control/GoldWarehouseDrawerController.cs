/*
 * Runs a withdrawal from the gold warehouse. Awake reads a stored-money cap from constant data,
 * and Start fetches the carried and deposited amounts from the server before showing an input
 * window. Each typed amount is parsed and clamped, and Enter is enabled only when the amount does
 * not exceed the deposit. Enter swaps to a confirmation window, and Yes sends the withdrawal
 * request. On success both balances are refetched and a result window is shown whose OK ends the
 * flow; on failure an error window leads back to the input window.
 */
using System;
using System.Collections;
using UnityEngine;
using GoldWarehouse.UI;

namespace GoldWarehouse.Control
{
	public class GoldWarehouseDrawerController : MonoBehaviour
	{
		private GoldWarehouseInputWindow moneyInputWindow;

		private GoldWarehouseConfirmWindow confirmWindow;

		/// <summary>
		/// Taken from the first value of the BANK_STORED_MAX constant and used only in the input
		/// window's message text; stays 0 when that constant is not found.
		/// </summary>
		private long maxStoreMax = 0L;

		/// <summary>
		/// Filled from the bank status response; it is the upper limit that OnMoneyInput checks
		/// typed amounts against.
		/// </summary>
		private long depositMoney = 0L;

		/// <summary>
		/// Filled from the character status response and used only for display.
		/// </summary>
		private int haveMoney = 0;

		/// <summary>
		/// Last clamped amount from OnMoneyInput; it is shown in the confirm window and sent with
		/// the withdrawal request.
		/// </summary>
		private int drawertMoney = 0;

		/// <summary>
		/// The argument is true when the user cancels from the input window and false after OK on
		/// the success window.
		/// </summary>
		public event Action<bool> OnClose;

		public static GoldWarehouseDrawerController Create()
		{
			GameObject controllerObject = new GameObject("GoldWarehouseDrawerController");
			return controllerObject.AddComponent<GoldWarehouseDrawerController>();
		}

		private void Awake()
		{
			ConstElement constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.BANK_STORED_MAX);
			if (constElement != null)
			{
				// long.Parse throws if the stored value is not a plain integer.
				this.maxStoreMax = long.Parse(constElement.value[0]);
			}
		}

		private IEnumerator Start()
		{
			yield return StartCoroutine(SetupMoneyInputWindow());
		}

		/// <summary>
		/// Listeners are notified before any window is destroyed, and Unity defers the actual
		/// destruction to the end of the frame.
		/// </summary>
		private void CloseTask(bool isCancel)
		{
			if (this.OnClose != null)
			{
				this.OnClose(isCancel);
			}
			if (this.moneyInputWindow != null)
			{
				UnityEngine.Object.Destroy(this.moneyInputWindow.gameObject);
				this.moneyInputWindow = null;
			}
			if (this.confirmWindow != null)
			{
				UnityEngine.Object.Destroy(this.confirmWindow.gameObject);
				this.confirmWindow = null;
			}
			UnityEngine.Object.Destroy(base.gameObject);
		}

		private IEnumerator SetupMoneyInputWindow()
		{
			// The connect dialog stays up across both requests and is removed once the labels are
			// filled.
			CommonUtilBase.CreateConnectDialog();
			ChrStatRequestPacket data = new ChrStatRequestPacket();
			// The two requests run one after the other; if a callback is not invoked, the field
			// keeps its previous value (0 on the first run).
			yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>(delegate(ChrStatResponsePacket chrStat)
			{
				haveMoney = chrStat.inHaveMoney;
			}, data);
			yield return CommonApi.BankGetStatusStart(delegate(BankStatusResponse bankStatus)
			{
				depositMoney = bankStatus.money;
			});
			// Labels and handlers are attached only when the window is first created, while the
			// balance labels below are set on every pass.
			if (this.moneyInputWindow == null)
			{
				this.moneyInputWindow = GoldWarehouseInputWindow.Create();
				this.moneyInputWindow.TitleLabel = StringTable.GetStringTable(StringTable.TableData.GOLD_WAREHOUSE_DRAWER_TITLE);
				this.moneyInputWindow.TitleInputMoneyLabel = StringTable.GetStringTable(StringTable.TableData.GOLD_WAREHOUSE_INPUT_MONEY);
				this.moneyInputWindow.TitleDepositLabel = StringTable.GetStringTable(StringTable.TableData.GOLD_WAREHOUSE_DEPOSIT);
				this.moneyInputWindow.TitleHaveMoney = StringTable.GetStringTable(StringTable.TableData.GOLD_WAREHOUSE_HAVE);
				this.moneyInputWindow.InputDefaultLabel = StringTable.GetStringTable(StringTable.TableData.GOLD_WAREHOUSE_INPUT_MONEY_DEFAULT);
				this.moneyInputWindow.EnterButtonLabel = StringTable.GetStringTable(StringTable.TableData.GOLD_WAREHOUSE_INPUT_ENTER_BUTTON_LABEL);
				this.moneyInputWindow.CancelButtonLabel = StringTable.GetStringTable(StringTable.TableData.COMMON_CANCEL);
				this.moneyInputWindow.MessageLabel = string.Format(StringTable.GetStringTable(StringTable.TableData.GOLD_WAREHOUSE_INPUT_MONEY_BANK_MAX), string.Format(StringTable.GetStringTable(StringTable.TableData.MONEYVALUE), this.maxStoreMax));
				this.moneyInputWindow.OnInput += OnMoneyInput;
				this.moneyInputWindow.OnEnterButtonClick += SetupConfirmWindow;
				this.moneyInputWindow.OnCancelButtonClick += delegate
				{
					CloseTask(true);
				};
			}
			this.moneyInputWindow.DepositLabel = string.Format(StringTable.GetStringTable(StringTable.TableData.MONEYVALUE), this.depositMoney);
			this.moneyInputWindow.HaveMoneyLabel = string.Format(StringTable.GetStringTable(StringTable.TableData.MONEYVALUE), this.haveMoney);
			// Enter stays disabled until OnMoneyInput accepts an amount.
			this.moneyInputWindow.EnterButtonEnabled = false;
			CommonUtilBase.DeleteConnectDialog();
		}

		/// <summary>
		/// Example with a deposit of 300: "500" is kept as 500, shown in red and Enter is disabled;
		/// "0" is clamped to 1 and accepted; "abc" fails to parse and the field is cleared. In both
		/// valid cases the field text is rewritten in the MONEYVALUE format.
		/// </summary>
		private void OnMoneyInput(UIInput input, string inputString)
		{
			if (string.IsNullOrEmpty(inputString))
			{
				this.moneyInputWindow.EnterButtonEnabled = false;
				return;
			}
			int val2;
			if (!int.TryParse(inputString, out val2))
			{
				input.text = string.Empty;
				this.moneyInputWindow.EnterButtonEnabled = false;
			}
			else
			{
				// The value is kept between 1 and GameConstants.MONEY_MAX, so zero and negative
				// input become 1.
				this.drawertMoney = Mathf.Clamp(val2, 1, GameConstants.MONEY_MAX);
				if (this.drawertMoney > this.depositMoney)
				{
					this.moneyInputWindow.EnterButtonEnabled = false;
					input.activeColor = Color.red;
					input.text = string.Format(StringTable.GetStringTable(StringTable.TableData.MONEYVALUE), this.drawertMoney);
				}
				else
				{
					input.activeColor = Color.white;
					input.text = string.Format(StringTable.GetStringTable(StringTable.TableData.MONEYVALUE), this.drawertMoney);
					this.moneyInputWindow.EnterButtonEnabled = true;
				}
			}
		}

		/// <summary>
		/// The confirm window is built once and then reused, with only the amount label refreshed;
		/// the input window is hidden while it shows.
		/// </summary>
		private void SetupConfirmWindow()
		{
			if (this.confirmWindow == null)
			{
				this.confirmWindow = GoldWarehouseConfirmWindow.Create();
				this.confirmWindow.TitleLabel = StringTable.GetStringTable(StringTable.TableData.GOLD_WAREHOUSE_DRAWER_CONFIRM_TITLE);
				this.confirmWindow.TitleMoneyNotationLabel = StringTable.GetStringTable(StringTable.TableData.GOLD_WAREHOUSE_DRAWER_CONFIRM_MONEY_NOTATION);
				this.confirmWindow.MessageLabel = StringTable.GetStringTable(StringTable.TableData.GOLD_WAREHOUSE_DRAWER_CONFIRM_MESSAGE);
				this.confirmWindow.YesButtonLabel = StringTable.GetStringTable(StringTable.TableData.COMMON_YES);
				this.confirmWindow.NoButtonLabel = StringTable.GetStringTable(StringTable.TableData.COMMON_CANCEL);
				this.confirmWindow.OnYesOrNoButtonClick += delegate(bool result)
				{
					OnConfirmButtonClick(result);
				};
			}
			this.confirmWindow.MoneyNotationLabel = string.Format(StringTable.GetStringTable(StringTable.TableData.MONEYVALUE), this.drawertMoney);
			this.confirmWindow.gameObject.SetActive(true);
			this.moneyInputWindow.gameObject.SetActive(false);
		}

		private void OnConfirmButtonClick(bool result)
		{
			// On Yes the input window stays hidden while the request runs. On No the user goes
			// back to the input window with the previous text still in place.
			if (result)
			{
				StartDrawerProcess();
				this.confirmWindow.gameObject.SetActive(false);
			}
			else
			{
				this.moneyInputWindow.gameObject.SetActive(true);
				this.confirmWindow.gameObject.SetActive(false);
			}
		}

		private void StartDrawerProcess()
		{
			StartCoroutine(StartDrawerProgressInternal());
		}

		private IEnumerator StartDrawerProgressInternal()
		{
			CommonUtilBase.CreateConnectDialog();
			// Starts as ERROR so that a missing response callback is treated as a failure.
			ServerApiResult resultCode = ServerApiResult.ERROR;
			yield return CommonApi.BankWithdrawStart(delegate(BankWithdrawResponse dst)
			{
				resultCode = dst.result;
			}, this.drawertMoney);
			if (resultCode == ServerApiResult.OK)
			{
				// The connect dialog is left open here and removed at the end of
				// CreateDialogOnDrawerSuccess.
				yield return StartCoroutine(CreateDialogOnDrawerSuccess());
			}
			else
			{
				CommonUtilBase.DeleteConnectDialog();
				CreateDialogOnDrawerFailed(resultCode);
			}
		}

		/// <summary>
		/// Refetches both balances after the withdrawal so the result window shows the amounts
		/// after the change.
		/// </summary>
		private IEnumerator CreateDialogOnDrawerSuccess()
		{
			ChrStatRequestPacket data = new ChrStatRequestPacket();
			yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>(delegate(ChrStatResponsePacket chrStat)
			{
				haveMoney = chrStat.inHaveMoney;
			}, data);
			yield return CommonApi.BankGetStatusStart(delegate(BankStatusResponse bankStatus)
			{
				depositMoney = bankStatus.money;
			});
			GoldWarehouseResultWindow resultWindow = GoldWarehouseResultWindow.Create();
			resultWindow.TitleLabel = StringTable.GetStringTable(StringTable.TableData.GOLD_WAREHOUSE_DRAWER_RESULT);
			resultWindow.OkButtonLabel = StringTable.GetStringTable(StringTable.TableData.COMMON_OK);
			resultWindow.MessageLabel = StringTable.GetStringTable(StringTable.TableData.GOLD_WAREHOUSE_DRAWER_RESULT_MESSAGE);
			resultWindow.TitleDepositLabel = StringTable.GetStringTable(StringTable.TableData.GOLD_WAREHOUSE_DEPOSIT);
			resultWindow.DepositLabel = string.Format(StringTable.GetStringTable(StringTable.TableData.MONEYVALUE), this.depositMoney);
			resultWindow.TitleHaveMoney = StringTable.GetStringTable(StringTable.TableData.GOLD_WAREHOUSE_HAVE);
			resultWindow.HaveMoneyLabel = string.Format(StringTable.GetStringTable(StringTable.TableData.MONEYVALUE), this.haveMoney);
			// OK removes the result window and then ends the whole flow with isCancel false.
			resultWindow.OnOkButtonClick += delegate
			{
				UnityEngine.Object.Destroy(resultWindow.gameObject);
				resultWindow = null;
				CloseTask(false);
			};
			CommonUtilBase.DeleteConnectDialog();
		}

		private void CreateDialogOnDrawerFailed(ServerApiResult resultCode)
		{
			// Closing the error window shows the input window again with the same amount and
			// balances.
			OkWindowExec okWindowExec = OkWindowExec.Create(delegate(bool res)
			{
				this.moneyInputWindow.gameObject.SetActive(true);
			}, StringTable.GetStringTable(StringTable.TableData.FAIL), GetErrorMessageAtDrawerFailed(resultCode));
			okWindowExec.SetButtonLabelText(StringTable.GetStringTable(StringTable.TableData.COMMON_YES));
		}

		private string GetErrorMessageAtDrawerFailed(ServerApiResult resultCode)
		{
			// ERR_PARAM maps to the "excess" message, and every other non-OK code, including the
			// default ERROR, maps to the "lack" message.
			if (resultCode == ServerApiResult.ERR_PARAM)
			{
				return StringTable.GetStringTable(StringTable.TableData.GOLD_WAREHOUSE_EXCESS_AMOUNT_OF_MONEY);
			}
			return StringTable.GetStringTable(StringTable.TableData.GOLD_WAREHOUSE_LACK_AMOUNT_OF_MONEY);
		}
	}
}
