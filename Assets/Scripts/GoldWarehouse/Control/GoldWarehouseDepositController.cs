/*
 * Runs the deposit flow for the gold warehouse, from showing the fee notice through amount entry
 * and confirmation to the server deposit and its result. Awake loads limits and the fee rate from
 * constant data, then Start shows a one-time fee notice and builds the input window from the
 * carried gold and stored balance fetched from the server. Typed amounts are validated into
 * inputDepositMoney, which the confirm window and the deposit request both read. Either outcome
 * window leads back to the input window or to CloseTask, which raises OnClose and destroys every
 * window along with this object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using GoldWarehouse.UI;

namespace GoldWarehouse.Control
{
	public class GoldWarehouseDepositController : MonoBehaviour
	{
		private GoldWarehouseInputWindow moneyInputWindow;

		private GoldWarehouseConfirmWindow confirmWindow;

		/// <summary>
		/// Last amount that parsed as a number, already clamped; non-numeric input restores this
		/// value into the field.
		/// </summary>
		private int inputDepositMoney;

		private long depositMoney;

		private int haveMoney;

		/// <summary>
		/// Fee as a whole percentage, overridden from constant data and set to zero when the
		/// account's course qualifies.
		/// </summary>
		private int depositCommission = 5;

		/// <summary>
		/// Upper storage limit, used only in the input window's message text.
		/// </summary>
		private long maxStoreMax = 50000000000L;

		/// <summary>
		/// Lower bound of the clamp in OnMoneyInput, so smaller typed amounts are raised to it.
		/// </summary>
		private int minDepositMoney = 100;

		/// <summary>
		/// Starts with an empty handler, so OnClose can be invoked without a null check; the
		/// argument is true for cancel and false after a successful deposit.
		/// </summary>
		public event Action<bool> OnClose = delegate(bool isCancel)
		{
		};

		/// <summary>
		/// AddComponent runs Awake at once, so the constant values are loaded before the caller
		/// gets the controller; Start follows on a later frame.
		/// </summary>
		public static GoldWarehouseDepositController Create()
		{
			GameObject controllerObject = new GameObject("goldwarehouse_deposit");
			return controllerObject.AddComponent<GoldWarehouseDepositController>();
		}

		private void Awake()
		{
			LoadConstValue();
		}

		/// <summary>
		/// The notice must finish before the input window is built, so the two steps run strictly
		/// in sequence.
		/// </summary>
		private IEnumerator Start()
		{
			yield return CheckCommissionAtFirstTime();
			yield return SetupDepositInputWindow();
		}

		/// <summary>
		/// The flag is saved before the window opens, so the notice appears at most once per device
		/// even if it is never closed. It uses the rate from constant data, because the course
		/// override to zero happens later.
		/// </summary>
		private IEnumerator CheckCommissionAtFirstTime()
		{
			string noticeKey = "goldwarehouse_deposit_commission_notice";
			if (depositCommission <= 0 || PlayerPrefs.GetInt(noticeKey, 0) != 0)
			{
				yield break;
			}
			PlayerPrefs.SetInt(noticeKey, 1);
			OkWindowExec noticeWindow = OkWindowExec.Create(delegate
			{
			}, StringTable.GetStringTable(StringTable.TableData.GoldWareDeposit_5), string.Format(StringTable.GetStringTable(StringTable.TableData.GoldWareDeposit_6), depositCommission));
			noticeWindow.SetButtonLabelText(StringTable.GetStringTable(StringTable.TableData.Ok));
			// Unity's null comparison turns true once the notice object is destroyed, so this
			// waits for the player to dismiss it.
			while (noticeWindow != null)
			{
				yield return null;
			}
		}

		/// <summary>
		/// Each setting keeps its default when its constant entry is absent; only the first value
		/// of an entry is parsed.
		/// </summary>
		private void LoadConstValue()
		{
			ConstElement constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.BANK_STORED_MAX);
			if (constElement != null)
			{
				maxStoreMax = long.Parse(constElement.value[0]);
			}
			constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.BANK_DEPOSIT_MIN_MONEY);
			if (constElement != null)
			{
				minDepositMoney = int.Parse(constElement.value[0]);
			}
			constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.BANK_DEPOSIT_COMMISSION);
			if (constElement != null)
			{
				depositCommission = int.Parse(constElement.value[0]);
			}
		}

		/// <summary>
		/// A connect dialog covers three requests made in turn: carried gold, stored balance, and
		/// the course type that can waive the fee.
		/// </summary>
		private IEnumerator SetupDepositInputWindow()
		{
			CommonUtilBase.CreateConnectDialog();
			yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>(delegate(ChrStatResponsePacket response)
			{
				haveMoney = response.inHaveMoney;
			}, new ChrStatRequestPacket());
			yield return CommonApi.BankGetStatusStart(delegate(BankStatusResponse response)
			{
				depositMoney = response.money;
			});
			int courseType = 0;
			yield return MyPageCourseInfo.GetEnableCourseType_1Day(delegate(int ret)
			{
				courseType = ret;
			}, AccountInfo.inst.user_course_types);
			if (MyPageCourseInfo.IsCouseType_All_(courseType))
			{
				depositCommission = 0;
			}
			if (moneyInputWindow == null)
			{
				moneyInputWindow = GoldWarehouseInputWindow.Create();
			}
			moneyInputWindow.TitleLabel = StringTable.GetStringTable(StringTable.TableData.GoldWareDeposit_7);
			moneyInputWindow.TitleInputMoneyLabel = StringTable.GetStringTable(StringTable.TableData.GoldWareDeposit_8);
			moneyInputWindow.InputDefaultLabel = StringTable.GetStringTable(StringTable.TableData.GoldWareDeposit_9);
			moneyInputWindow.TitleDepositLabel = StringTable.GetStringTable(StringTable.TableData.GoldWareDeposit_2);
			moneyInputWindow.DepositLabel = string.Format(StringTable.GetStringTable(StringTable.TableData.UseRuby_5), depositMoney);
			moneyInputWindow.TitleHaveMoney = StringTable.GetStringTable(StringTable.TableData.GoldWareDeposit_3);
			moneyInputWindow.HaveMoneyLabel = string.Format(StringTable.GetStringTable(StringTable.TableData.UseRuby_5), haveMoney);
			moneyInputWindow.EnterButtonLabel = StringTable.GetStringTable(StringTable.TableData.GoldWareDeposit_4);
			moneyInputWindow.CancelButtonLabel = StringTable.GetStringTable(StringTable.TableData.Cancel);
			StringBuilder message = new StringBuilder();
			// The fee sentence is left out when the fee is zero, leaving only the storage-limit
			// text.
			if (depositCommission > 0)
			{
				message.Append(string.Format(StringTable.GetStringTable(StringTable.TableData.GoldWareDeposit_10), depositCommission));
			}
			message.Append(string.Format(StringTable.GetStringTable(StringTable.TableData.GoldWareDeposit_1), string.Format(StringTable.GetStringTable(StringTable.TableData.UseRuby_5), maxStoreMax)));
			moneyInputWindow.MessageLabel = message.ToString();
			moneyInputWindow.OnInput += OnMoneyInput;
			moneyInputWindow.OnEnterButtonClick += SetupConfirmWindow;
			moneyInputWindow.OnCancelButtonClick += delegate
			{
				CloseTask(true);
			};
			// Stays disabled until OnMoneyInput accepts an amount the player can cover.
			moneyInputWindow.EnterButtonEnabled = false;
			CommonUtilBase.DeleteConnectDialog();
		}

		private void CloseTask(bool isCancel)
		{
			OnClose(isCancel);
			if (confirmWindow != null)
			{
				UnityEngine.Object.Destroy(confirmWindow.gameObject);
			}
			if (moneyInputWindow != null)
			{
				UnityEngine.Object.Destroy(moneyInputWindow.gameObject);
			}
			UnityEngine.Object.Destroy(base.gameObject);
		}

		/// <summary>
		/// With a minimum of 100, typing "50" becomes 100; if only 80 gold is carried, the amount
		/// exceeds it, so the text turns red and Enter stays disabled.
		/// </summary>
		private void OnMoneyInput(UIInput input, string inputString)
		{
			int result;
			if (int.TryParse(inputString, out result))
			{
				inputDepositMoney = Mathf.Clamp(result, minDepositMoney, GameConstants.MONEY_MAX);
				if (inputDepositMoney > haveMoney)
				{
					moneyInputWindow.EnterButtonEnabled = false;
					input.activeColor = Color.red;
				}
				else
				{
					moneyInputWindow.EnterButtonEnabled = true;
					input.activeColor = Color.white;
				}
			}
			else if (string.IsNullOrEmpty(inputString))
			{
				input.text = string.Empty;
				moneyInputWindow.EnterButtonEnabled = false;
			}
			else
			{
				input.text = string.Format(StringTable.GetStringTable(StringTable.TableData.UseRuby_5), inputDepositMoney);
				moneyInputWindow.EnterButtonEnabled = false;
			}
		}

		/// <summary>
		/// The confirm window and its listener are created once and reused, so repeated
		/// confirmations don't stack handlers; the amount and fee text are refreshed on every call.
		/// </summary>
		private void SetupConfirmWindow()
		{
			if (confirmWindow == null)
			{
				confirmWindow = GoldWarehouseConfirmWindow.Create();
				confirmWindow.TitleLabel = StringTable.GetStringTable(StringTable.TableData.GoldWare_1);
				confirmWindow.TitleMoneyNotationLabel = StringTable.GetStringTable(StringTable.TableData.GoldWare_2);
				confirmWindow.YesButtonLabel = StringTable.GetStringTable(StringTable.TableData.Ok);
				confirmWindow.NoButtonLabel = StringTable.GetStringTable(StringTable.TableData.Cancel);
				confirmWindow.OnYesOrNoButtonClick += delegate(bool result)
				{
					OnConfirmButtonClick(result);
				};
			}
			confirmWindow.MoneyNotationLabel = string.Format(StringTable.GetStringTable(StringTable.TableData.UseRuby_5), inputDepositMoney);
			if (depositCommission > 0)
			{
				// The fee is truncated toward zero: 12345 gold at 5 percent gives 617.25, shown as
				// 617.
				int fee = (int)((double)inputDepositMoney * (double)depositCommission / 100.0);
				confirmWindow.MessageLabel = string.Format(StringTable.GetStringTable(StringTable.TableData.GoldWare_3), string.Format(StringTable.GetStringTable(StringTable.TableData.UseRuby_5), fee));
			}
			else
			{
				confirmWindow.MessageLabel = StringTable.GetStringTable(StringTable.TableData.GoldWare_9);
			}
			confirmWindow.gameObject.SetActive(true);
			// The input window is hidden while confirming and shown again on No or after a failed
			// deposit.
			moneyInputWindow.gameObject.SetActive(false);
		}

		private void OnConfirmButtonClick(bool result)
		{
			if (result)
			{
				StartDepositProcess();
			}
			else
			{
				moneyInputWindow.gameObject.SetActive(true);
			}
			confirmWindow.gameObject.SetActive(false);
		}

		private void StartDepositProcess()
		{
			StartCoroutine(StartDepostProcessInternal());
		}

		/// <summary>
		/// resultCode starts as ERROR, so a callback that never runs is treated as a failure.
		/// </summary>
		private IEnumerator StartDepostProcessInternal()
		{
			ServerApiResult resultCode = ServerApiResult.ERROR;
			CommonUtilBase.CreateConnectDialog();
			yield return CommonApi.BankDepositStart(delegate(BankDepositResponse response)
			{
				resultCode = response.result;
			}, inputDepositMoney);
			if (resultCode == ServerApiResult.SUCCESS)
			{
				// On success the connect dialog stays up and is removed by CreateSuccesssDialog
				// after it refetches both balances.
				StartCoroutine(CreateSuccesssDialog());
			}
			else
			{
				CommonUtilBase.DeleteConnectDialog();
				CreateDepositFailedDialog(resultCode);
			}
		}

		/// <summary>
		/// Balances are fetched again so the result window shows the values after the deposit, not
		/// the ones cached before it.
		/// </summary>
		private IEnumerator CreateSuccesssDialog()
		{
			yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>(delegate(ChrStatResponsePacket response)
			{
				haveMoney = response.inHaveMoney;
			}, new ChrStatRequestPacket());
			yield return CommonApi.BankGetStatusStart(delegate(BankStatusResponse response)
			{
				depositMoney = response.money;
			});
			GoldWarehouseResultWindow dialog = GoldWarehouseResultWindow.Create();
			dialog.TitleLabel = StringTable.GetStringTable(StringTable.TableData.GoldWare_4);
			dialog.TitleDepositLabel = StringTable.GetStringTable(StringTable.TableData.GoldWareDeposit_2);
			dialog.TitleHaveMoney = StringTable.GetStringTable(StringTable.TableData.GoldWareDeposit_3);
			dialog.DepositLabel = string.Format(StringTable.GetStringTable(StringTable.TableData.UseRuby_5), depositMoney);
			dialog.HaveMoneyLabel = string.Format(StringTable.GetStringTable(StringTable.TableData.UseRuby_5), haveMoney);
			dialog.MessageLabel = StringTable.GetStringTable(StringTable.TableData.GoldWare_5);
			dialog.OkButtonLabel = StringTable.GetStringTable(StringTable.TableData.Close);
			dialog.OnOkButtonClick += delegate
			{
				UnityEngine.Object.Destroy(dialog.gameObject);
				dialog = null;
				// Closing with false tells OnClose subscribers the deposit went through.
				CloseTask(false);
			};
			CommonUtilBase.DeleteConnectDialog();
		}

		private void CreateDepositFailedDialog(ServerApiResult resultCode)
		{
			OkWindowExec okWindowExec = OkWindowExec.Create(delegate
			{
				// Brings back the hidden input window so the player can correct the amount and
				// retry.
				moneyInputWindow.gameObject.SetActive(true);
			}, StringTable.GetStringTable(StringTable.TableData.GoldWare_6), GetErrorMessageAtDepositFailed(resultCode));
			okWindowExec.SetButtonLabelText(StringTable.GetStringTable(StringTable.TableData.Ok));
		}

		/// <summary>
		/// Only OVER_BALANCE_COIN maps to its own message; every other code, including unlisted
		/// ones, returns the GoldWare_8 text.
		/// </summary>
		private string GetErrorMessageAtDepositFailed(ServerApiResult resultCode)
		{
			if (resultCode == ServerApiResult.UNDER_LIMIT_COIN)
			{
				return StringTable.GetStringTable(StringTable.TableData.GoldWare_8);
			}
			if (resultCode == ServerApiResult.OVER_BALANCE_COIN)
			{
				return StringTable.GetStringTable(StringTable.TableData.GoldWare_7);
			}
			if (resultCode == ServerApiResult.OVER_LIMIT_COIN)
			{
				return StringTable.GetStringTable(StringTable.TableData.GoldWare_8);
			}
			if (resultCode == ServerApiResult.LARGE_COMMISSION_RATE)
			{
				return StringTable.GetStringTable(StringTable.TableData.GoldWare_8);
			}
			return StringTable.GetStringTable(StringTable.TableData.GoldWare_8);
		}
	}
}
