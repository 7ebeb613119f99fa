/*
 * Runs one NPC interaction: an info window, picking a PvP preset, confirming it, then either
 * entering WvW or showing why it is unavailable. Exec puts this component on a temporary
 * GameObject, runs PrestPvPExec on it, then destroys it. Each step waits frame by frame for its
 * window to close before it reads the flag that the window's callback set. A cancel or a failed
 * server call ends the flow early.
 */
using System;
using System.Collections;
using UnityEngine;
using UGUI;

namespace PresetPvP
{
	public class PvPPresetManager : MonoBehaviour
	{
		/// <summary>
		/// Holds the running instance only from Create until the cleanup at the end of Exec.
		/// </summary>
		static PvPPresetManager inst = null;

		NPCElement npcElement;

		public static PvPPresetManager Create(NPCElement npcElement)
		{
			GameObject managerObj = new GameObject("PvPPresetManager");
			return managerObj.AddComponent<PvPPresetManager>();
		}

		public static IEnumerator Exec(NPCElement npcElement)
		{
			inst = Create(npcElement);

			inst.Init(npcElement);

			// Yielding the nested coroutine makes Exec wait for every exit path of the flow before
			// it destroys the object.
			yield return inst.StartCoroutine(inst.PrestPvPExec());

			Destroy(inst.gameObject);
			inst = null;
		}

		public void Init(NPCElement npcElement)
		{
			this.npcElement = npcElement;
		}

		public IEnumerator PrestPvPExec()
		{
			bool isSuccess = false;
			PresetPvPElement selectPreset = null;

			// 수련장 안내 창을 띄움
			OkWindowExec okWindow = OkWindowExec.Create((res) => isSuccess = res, StringTable.GetStringTable((StringTable.TableData)5919), StringTable.GetStringTable((StringTable.TableData)5920));
			while(okWindow != null)
			{
				yield return null;
			}

			// 대전 프리셋 선택창을 띄웁니다.
			PresetMode pm = PresetMode.Create();
			pm.Init((success, preset) => { isSuccess = success; selectPreset = preset; });
			// The implicit bool test turns false once the preset window object is gone.
			while(pm)
			{
				yield return null;
			}
			// The preset callback replaces the info window's result, so only the preset choice
			// decides here.
			if(isSuccess == false)
			{
				yield break;
			}

			// 선택한 대전 프리셋 확인 창을 띄움
			YesNoExec confirmWindow = YesNoExec.Create((res) => isSuccess = res, StringTable.GetStringTable((StringTable.TableData)5921), StringTable.GetStringTable((StringTable.TableData)5922));
			while(confirmWindow != null)
			{
				yield return null;
			}
			if(isSuccess == false)
			{
				yield break;
			}

			// WvW 기간 정보 가져옴.
			WvWTimeTableElement wvwTimeTable = null;
			bool inSession = false;
			CommonUtilBase.CreateConnectDialog();
			// If this callback never runs, inSession stays false and wvwTimeTable stays null,
			// which leads to the NPC dialogue branch.
			yield return CommonApi.GetServerTime((serverTime) =>
			{
				DateTime localTime = CommonUtilBase.GetTimeOnLocale(serverTime);

				// 진행중인 기간
				wvwTimeTable = GlobalResources.GLOBAL_RESOURCES.wvwTimeTableData.FindPeriod(localTime);
				inSession = wvwTimeTable != null;

				// 진행중이진 않다면 다음 기간
				if(!inSession)
				{
					wvwTimeTable = GlobalResources.GLOBAL_RESOURCES.wvwTimeTableData.FindPeriodNext(localTime);
				}
			});
			CommonUtilBase.DeleteConnectDialog();

			// Outside an active period, both branches end the flow without sending the preset to
			// the server.
			if(!inSession)
			{
				if(wvwTimeTable == null)
				{
					// NPC 대사를 가져옴
					byte textIndexForTraining = 1;
					string npcDialog = GlobalResources.GLOBAL_RESOURCES.npcTextData.GetText(this.npcElement.npcNo, textIndexForTraining);

					// With empty text, no window opens and the flow ends.
					if(npcDialog.Length > 0)
					{
						// NPC 대사 창을 띄움
						var npcDialogWindow = UGUI.PagedMessageWindow.Create(null, 0f);
						npcDialogWindow.SetMessageInfo(npcDialog, this.npcElement.name);

						while(npcDialogWindow)
						{
							yield return null;
						}
					}
				}
				else
				{
					// 수련장 메뉴 창 띄움
					var menuWindow = WvWPrepareMenuWindow.Create();
					while(menuWindow != null)
					{
						yield return null;
					}
				}
				yield break;
			}

			// 대전 프리셋 정보를 초월자 수련장 확정 정보로 설정
			CommonUtilBase.CreateConnectDialog();
			ServerApiResult result = ServerApiResult.Success;
			// result starts as Success, so it changes only when the callback assigns another
			// value; the next two calls reuse it.
			yield return NetManager.inst.ExchangePacket<PresetPvPWorldOverCopyResponsePacket>((response) => result = response.result, new PresetPvPWorldOverCopyRequestPacket(selectPreset.id));
			if(result != ServerApiResult.Success)
			{
				OkWindowExec.Create((res) => { }, StringTable.GetStringTable((StringTable.TableData)4019), StringTable.GetStringTable((StringTable.TableData)2084));
				CommonUtilBase.DeleteConnectDialog();
				yield break;
			}

			// ※ 복제 정보 설정
			yield return CommonApi.WorldOverCharacterInfoSetStart((res) => result = res, null, null);
			if(result != ServerApiResult.Success)
			{
				// Here the connect dialog stays up until the error window is answered.
				OkWindowExec.Create((res) => CommonUtilBase.DeleteConnectDialog(), StringTable.GetStringTable((StringTable.TableData)4019), StringTable.GetStringTable((StringTable.TableData)2084));
				yield break;
			}

			// ※ 복제 정보 가져오기
			yield return CommonApi.WorldOverCharacterInfoGetStart((res, info) => result = res);
			// Closed before the check, so the dialog disappears on both success and failure.
			CommonUtilBase.DeleteConnectDialog();
			if(result != ServerApiResult.Success)
			{
				OkWindowExec.Create((res) => { }, StringTable.GetStringTable((StringTable.TableData)4019), StringTable.GetStringTable((StringTable.TableData)2084));
				yield break;
			}

			// Reached only after all three server steps succeed.
			NetManager.inst.EndAuth();
			NetManager.inst.LoginWvsWStart(0);
		}
	}
}
