/*
 * Runs a gender change for one item. Create builds a controller object holding the item and a
 * close callback, and its Start coroutine asks the player to confirm. On confirmation it sends a
 * change request to the server and shows a success or failure dialog. On success it applies the
 * returned gender, hair and face to the player avatar, then reports true through OnClose and
 * destroys itself; a decline reports false.
 */
using System;
using System.Collections;
using UnityEngine;

namespace ChangeGender
{
	public class ChangeGenderController : MonoBehaviour
	{
		private long selectItemUID;

		private ItemElement selectItemElement;

		/// <summary>
		/// Starts as an empty delegate so invoking it needs no null check; Create replaces it with
		/// the given callback.
		/// </summary>
		public event Action<bool> OnClose = delegate
		{
		};

		public static ChangeGenderController Create(Action<bool> onClose, ItemElement itemEle, long itemUID)
		{
			GameObject controllerObject = new GameObject();
			ChangeGenderController result = controllerObject.AddComponent<ChangeGenderController>();
			result.OnClose = onClose;
			result.selectItemUID = itemUID;
			result.selectItemElement = itemEle;
			return result;
		}

		/// <summary>
		/// Unity runs Start as a coroutine because it returns IEnumerator, so the confirmation wait
		/// can span frames.
		/// </summary>
		private IEnumerator Start()
		{
			bool doChange = false;
			YesNoWindow yesNo = YesNoWindow.Create(delegate(bool result)
			{
				doChange = result;
			});
			yesNo.SetText(StringTable.GetStringTable(StringTable.TableData.TXT_1966), string.Format(StringTable.GetStringTable(StringTable.TableData.TXT_1967), selectItemElement.jpName));
			yesNo.SetButtonText(StringTable.GetStringTable(StringTable.TableData.TXT_1969), StringTable.GetStringTable(StringTable.TableData.TXT_1959));
			// Waits until the yes/no window deactivates, then acts on doChange as set by the
			// window's callback.
			yield return new WaitWhile(() => yesNo.gameObject.activeSelf);
			UnityEngine.Object.Destroy(yesNo);
			if (doChange)
			{
				yield return StartChangeGender();
			}
			else
			{
				OnClose(obj: false);
			}
		}

		private IEnumerator StartChangeGender()
		{
			ChrGenderChangeResponse resultPacket = null;
			CommonUtilBase.CreateConnectDialog();
			yield return NetManager.inst.ExchangePacket(delegate(ChrGenderChangeResponse dst)
			{
				resultPacket = dst;
			}, new ChrGenderChangeRequestPacket(selectItemUID));
			CommonUtilBase.DeleteConnectDialog();
			if (resultPacket != null)
			{
				if (resultPacket.result == ServerApiResult.SUCCESS)
				{
					yield return ChangeSuccess(resultPacket);
				}
				else
				{
					yield return ChangeFailed(resultPacket);
				}
			}
		}

		private IEnumerator ChangeSuccess(ChrGenderChangeResponse response)
		{
			OkWindowExec okw = OkWindowExec.Create(delegate
			{
			}, StringTable.GetStringTable(StringTable.TableData.TXT_4723), StringTable.GetStringTable(StringTable.TableData.TXT_4724));
			// Waiting on the object itself uses Unity's bool conversion, which becomes false once
			// the OK window is destroyed.
			yield return new WaitWhile(() => okw);
			AvatarDisplay avatar = PlayerController.inst.GetAvatar;
			avatar.sex_no = response.gender;
			avatar.hair_id_org = response.hair_type;
			avatar.face_id_org = response.face_type;
			avatar.SetFromIds();
			// The saved special-voice entry is keyed by player number; it is deleted only when it
			// is non-empty and differs from the player's gender_no.
			string specialVoicePrefKey = PlayerController.inst.fieldPlayer.playerNo + "_special_voice";
			string playerData = PlayerPrefs.GetString(specialVoicePrefKey, string.Empty);
			if (!string.IsNullOrEmpty(playerData) && playerData != PlayerController.inst.fieldPlayer.gender_no)
			{
				PlayerPrefs.DeleteKey(specialVoicePrefKey);
			}
			Close(doneChange: true);
		}

		private IEnumerator ChangeFailed(ChrGenderChangeResponse response)
		{
			OkWindowExec okw = OkWindowExec.Create(delegate
			{
			}, StringTable.GetStringTable(StringTable.TableData.TXT_5186), string.Format(StringTable.GetStringTable(StringTable.TableData.TXT_5187), selectItemElement.jpName));
			yield return new WaitWhile(() => okw);
			Close(doneChange: false);
		}

		/// <summary>
		/// Reports the outcome before destroying this controller's GameObject.
		/// </summary>
		private void Close(bool doneChange)
		{
			OnClose(doneChange);
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
