/*
 * Runs two web API coroutines on the GameSystem.inst MonoBehaviour. One reports a purchase by
 * product id and hands the matching item data, or null, to a callback. The other asks for a
 * 16-character alphanumeric code, sends it hyphenated to the player id search endpoint and shows
 * the outcome in a message box. Both build parameters from WWWUtil's base string and run
 * WWWUtil.WebAPIRequestTask as a nested coroutine whose callback copies the response text and
 * error into locals. Both treat a null text or a non-null error as failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using UnityEngine.Networking;
using System.Security.Cryptography;

public partial class CommonUtil : CommonApiBase
{
	/// <summary>
	/// 購入（消耗型アイテム）
	/// </summary>
	public static IEnumerator WebAPI_Purchased(int product_id, Action<ItemElement> obj)
	{
		string _wwwText = null;
		string _wwwError = null;
		ItemElement item = null;
		bool check = false;

		// The request coroutine runs on this MonoBehaviour, so the wait below lasts only while
		// that object is active.
		MonoBehaviour self = GameSystem.inst;
		string param = WWWUtil.GetWebAPIRequestParamBase() + "&product_id=" + product_id;
		IEnumerator url = WWWUtil.WebAPIRequestTask(
			delegate (string text, string error, string status)
			{
				_wwwText = text;
				_wwwError = error;
			},
			GameConstants.WebAPIHttpHost,
			/* WEB api */ "/api/purchased/",
			param,
			self);
		// The callback has filled _wwwText and _wwwError by the time this wait ends.
		yield return self.StartCoroutine(url);

		// On failure item stays null, so the callback below gets null instead of an item.
		check = ((_wwwText == null) || (_wwwError != null));
		if (!check)
		{
			// アイテムの取得
			JSONObject json = new JSONObject(_wwwText);
			// アイテムID
			JSONObject jsonItemId = json.GetField("ProductId");
			string strItemId = jsonItemId.str;
			int iItemId = -1;
			// ProductId may come as a JSON string or a number: {"ProductId":"12"} parses the
			// string, {"ProductId":12} falls back to the numeric value, and both give 12.
			if (strItemId == null)
			{
				iItemId = (int)jsonItemId.n;
			}
			else
			{
				iItemId = int.Parse(strItemId);
			}
			item = GlobalResources.GLOBAL_RESOURCES.itemData.find(iItemId);
		}
		// Called on both success and failure paths.
		obj(item);
	}

	public static IEnumerator WebAPI_InputPlayerId()
	{
		string wwwText = null;
		string wwwError = null;
		// The mask is removed on cancel and at the end of the method.
		CommonUtil.CreateUITouchMask(-400f);

		// Holds the text to prefill the next dialog, so a rejected entry is shown again after
		// filtering.
		string strLastInput = string.Empty;
		string strInputText = null;
		while (true)
		{
			bool isOk = false;
			string inputText = null;
			yield return InputDialogStart(
				delegate (bool in_isOk, string in_input)
				{
					isOk = in_isOk;
					inputText = in_input;
				},
				StringTable.GetStringTable((StringTable.TableData)3174),
				/* メッセージ */ StringTable.GetStringTable((StringTable.TableData)3175),
				/* YES */ StringTable.GetStringTable((StringTable.TableData)10),
				/* NO */ StringTable.GetStringTable((StringTable.TableData)2),
				/* 文字数制限 */ 16,
				/* テキスト */ strLastInput,
				UIInput.KeyboardType.Default,
				110f,
				null);

			// Cancelling ends the whole flow without any request.
			if (!isOk)
			{
				CommonUtil.RemoveUITouchMask();
				yield break;
			}

			strLastInput = inputText;
			inputText = CommonUtilBase.RemoveExceptAlphanumericChar(inputText);
			// Accepts only when filtering removed nothing and exactly 16 characters remain.
			// Entering "ABCD-EFGH-IJKL-MNOP" is rejected once, then offered back as
			// "ABCDEFGHIJKLMNOP", which passes on the next confirm.
			if (!string.IsNullOrEmpty(inputText) && strLastInput == inputText && inputText.Length == 16)
			{
				strInputText = inputText;
				break;
			}

			strLastInput = inputText;
			yield return MessageBoxStart(StringTable.GetStringTable((StringTable.TableData)3177), true);
		}

		string strCode = string.Empty;
		// Splits the 16 characters into four groups of four: "ABCDEFGHIJKLMNOP" becomes
		// "ABCD-EFGH-IJKL-MNOP".
		for (int i = 0; i < 4; ++i)
		{
			if (i > 0)
			{
				strCode = strCode + "-";
			}
			strCode = strCode + strInputText.Substring(i * 4, 4);
		}

		string strParam = WWWUtil.GetWebAPIRequestParamBase();
		strParam = strParam + "&strString1=" + strCode;

		wwwText = null;
		wwwError = null;
		CommonUtilBase.CreateConnectDialog();
		{
			MonoBehaviour monoBehaviour = GameSystem.inst;
			IEnumerator url = WWWUtil.WebAPIRequestTask(
					delegate (string text, string error, string status)
					{
						wwwText = text;
						wwwError = error;
					},
					GameConstants.WebAPIHttpHost,
					/* WEB api */ "/api/PlayerIdSearch",
					strParam,
					monoBehaviour);
			yield return monoBehaviour.StartCoroutine(url);
		}
		CommonUtilBase.DeleteConnectDialog();

		bool bFlag = ((wwwText == null) || (wwwError != null));
		string strResultOk = "RESULT_OK";
		string strResultError1 = "RESULT_ERROR_1";
		string strResultError2 = "RESULT_ERROR_2";
		string strResultError3 = "RESULT_ERROR_3";
		string strResultError4 = "RESULT_ERROR_4";
		string strResultError5 = "RESULT_ERROR_5";
		string strTypeNone = "TYPE_NONE";
		string strTypeReceived1 = "TYPE_RECEIVED_1";
		string strTypeReceived2 = "TYPE_RECEIVED_2";
		// Kept as the message when the request itself fails or the ranking data is missing; the
		// result codes below replace it.
		string strErrorMessage = StringTable.SystemUI1;

		string strResult = null;
		string[,] switches = null;
		if (!bFlag)
		{
			JSONObject json = new JSONObject(wwwText);
			JSONObject jsonResult = json.GetField("Result");
			if (jsonResult != null)
			{
				strResult = jsonResult.str;
			}

			if (strResult == strResultOk)
			{
				JSONObject jsonRankingResult = json.GetField("RankingResult");
				if (jsonRankingResult != null)
				{
					// Each row gets five columns in the order of the field names given here.
					JSONObject[,] jsonValue = CommonUtilBase.GetJSONObjects(jsonRankingResult, new string[]{ "PlayerId", "Point", "Time", "UserName", "Rank" });
					if (jsonValue != null)
					{
						int count = jsonRankingResult.list.Count;
						switches = new string[count, 5];
						for (int i = 0; i < count; ++i)
						{
							switches[i, 0] = jsonValue[i, 0].str;
							switches[i, 1] = ((int)jsonValue[i, 1].n).ToString();
							// Treats "+" as a space before percent-decoding, so "12%3A00+AM"
							// becomes "12:00 AM".
							switches[i, 2] = System.Uri.UnescapeDataString(jsonValue[i, 2].str.Replace("+", " "));
							switches[i, 3] = jsonValue[i, 3].str;
							switches[i, 4] = ((int)jsonValue[i, 4].n).ToString();
						}
					}
					else
					{
						bFlag = true;
					}
				}
				else
				{
					bFlag = true;
				}
			}
			else
			{
				// Any result other than RESULT_OK maps to one of six strings, the last for unknown
				// codes.
				bFlag = true;
				if (strResult == strResultError1)
				{
					strErrorMessage = StringTable.GetStringTable((StringTable.TableData)3184);
				}
				else if (strResult == strResultError2)
				{
					strErrorMessage = StringTable.GetStringTable((StringTable.TableData)3185);
				}
				else if (strResult == strResultError3)
				{
					strErrorMessage = StringTable.GetStringTable((StringTable.TableData)3186);
				}
				else if (strResult == strResultError4)
				{
					strErrorMessage = StringTable.GetStringTable((StringTable.TableData)3187);
				}
				else if (strResult == strResultError5)
				{
					strErrorMessage = StringTable.GetStringTable((StringTable.TableData)3188);
				}
				else
				{
					strErrorMessage = StringTable.GetStringTable((StringTable.TableData)3189);
				}
			}
		}

		if (bFlag == false)
		{
			string strMessage = StringTable.GetStringTable((StringTable.TableData)3179) + "\n";
			strMessage = strMessage + StringTable.GetStringTable((StringTable.TableData)3180) + " ";
			// Each row adds its decoded Time value. When the PlayerId column is not TYPE_NONE, one
			// of two extra lines follows, chosen by whether it matches either TYPE_RECEIVED value.
			for (int i = 0; i < switches.GetLength(0); ++i)
			{
				strMessage = strMessage + " " + switches[i, 2] + "\n";
				if (switches[i, 0] != strTypeNone)
				{
					if (switches[i, 0] == strTypeReceived1 || switches[i, 0] == strTypeReceived2)
					{
						strMessage = strMessage + StringTable.GetStringTable((StringTable.TableData)3181) + "\n";
					}
					else
					{
						strMessage = strMessage + StringTable.GetStringTable((StringTable.TableData)3182) + "\n";
					}
				}
			}

			yield return CommonUtilBase.StartCoroutine(MessageBoxTask(null, StringTable.GetStringTable((StringTable.TableData)3178), strMessage, true));
		}
		else
		{
			string strMessage = strErrorMessage;
			// The raw network error is appended only with debug logging on; it is null when the
			// failure came from the response content.
			if (GameSystemBase.EnableDebugLog)
			{
				strMessage = strMessage + "\n" + wwwError;
			}

			yield return CommonUtilBase.StartCoroutine(MessageBoxTask(null, StringTable.GetStringTable((StringTable.TableData)3183), strMessage, true));
		}

		CommonUtil.RemoveUITouchMask();
	}
}
