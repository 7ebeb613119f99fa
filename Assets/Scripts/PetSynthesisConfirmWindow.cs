/*
 * Shows the final confirmation panel for combining pets: one base pet, the material pets, the
 * projected level and the cost. Create builds the panel and calls Init, which relies on Awake
 * having already created the material uid list, set the localized labels and built the focus
 * navigation. The synthesis button sends the combine request, reloads the pet list to find the
 * updated base pet, and opens a result window. The caller's callback is invoked only when that
 * result window closes, or on cancel or back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WindowResult = GameConstants.WindowResult;

public class PetSynthesisConfirmWindow : UiPanelControl
{
	//ペット合成最終確認画面

	[SerializeField] private UILabel m_TitleLabel;
	[SerializeField] private UILabel m_SynthesisButtonLabel;
	[SerializeField] private UILabel m_CancelButtonLabel;
	[SerializeField] private UILabel m_BaseTextLabel;
	[SerializeField] private UILabel m_MaterialPetTextLabel;
	[SerializeField] private UILabel m_CostTextLabel;
	[SerializeField] private UILabel m_CostLabel;
	[SerializeField] private UILabel m_TextLabel;
	[SerializeField] private SynthesisPetBar m_BasePetBar;
	[SerializeField] private ItemDescPanel m_MaterialPetDescPanel;
	private PetData m_BasePetData;
	private List<long> m_MatPetUidList;
	private UIFocusableComponent m_FocusCom;
	private System.Action<WindowResult> m_Result;
	/// <summary>
	/// exp goes to the base pet bar to compute the level after combining; cost is shown exactly as
	/// given.
	/// </summary>
	public static PetSynthesisConfirmWindow Create(System.Action<WindowResult> result, PetData data, List<PetData> materialPets, int exp, string cost)
	{
		PetSynthesisConfirmWindow petSynthesisConfirmWindow = CommonApiBase.CreateUi("PetSynthesisConfirmWindow", "PetSynthesisConfirmWindow").GetComponent<PetSynthesisConfirmWindow>();
		petSynthesisConfirmWindow.Init(result, data, materialPets, exp, cost);
		return petSynthesisConfirmWindow;
	}
	private void Init(System.Action<WindowResult> result, PetData data, List<PetData> materialPets, int exp, string cost)
	{
		m_Result = result;
		m_CostLabel.text = cost;
		m_BasePetData = data;
		m_BasePetBar.PetData = data;
		m_BasePetBar.CalculateSynthesisLv(exp);
		// Each material adds one "name + Lv + level" line to the description. A pet missing from
		// the pets table is left out of the text, but its uid is still sent to the server.
		foreach (PetData materialPet in materialPets)
		{
			PetsElement find = GlobalResources.GLOBAL_RESOURCES.petsData.find(materialPet.pet_no);
			if (find != null)
			{
				ItemDescPanel descPanel = m_MaterialPetDescPanel;
				descPanel.DescText = descPanel.DescText + find.pet_name + "Lv" + materialPet.st_lv + "\n";
			}
			m_MatPetUidList.Add(materialPet.pet_uid);
		}
	}
	protected override void Awake()
	{
		base.Awake();
		// This must exist before Init runs, because Init adds to it.
		m_MatPetUidList = new List<long>();
		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.PetSynthesisConfirmTitle);
		m_SynthesisButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.PetSynthesisButton);
		m_CancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Cancel);
		m_BaseTextLabel.text = StringTable.GetStringTable(StringTable.TableData.PetSynthesisBaseText);
		m_MaterialPetTextLabel.text = StringTable.GetStringTable(StringTable.TableData.PetSynthesisMaterialText);
		m_CostTextLabel.text = StringTable.GetStringTable(StringTable.TableData.PetSynthesisCostText);
		m_TextLabel.text = StringTable.GetStringTable(StringTable.TableData.PetSynthesisConfirmText);
		SetFocus();
	}
	public override void OnChildClick(GameObject component)
	{
		// Runs as a coroutine so the server calls can be awaited across frames.
		base.StartCoroutine(this.OnClickTask(component));
	}
	private IEnumerator OnClickTask(GameObject component)
	{
		string name = component.name;
		if (name == null)
		{
			yield break;
		}
		if (name == "SynthesisButton")
		{
			CommonUtilBase.CreateConnectDialog();
			// Locals captured by the callbacks carry the server result out of the yielded call.
			ServerApiResult apiRes = ServerApiResult.NONE;
			bool criticalSuccess = false;
			yield return CommonApi.PetMixStart(delegate(ServerApiResult res, bool critical_suc)
			{
				apiRes = res;
				criticalSuccess = critical_suc;
			}, m_BasePetData.pet_uid, m_MatPetUidList.ToArray());
			if (apiRes == ServerApiResult.SUCCESS)
			{
				// Keeps the pre-combine data if the reloaded list has no pet with the base pet's
				// uid.
				PetData after_pet = m_BasePetData;
				yield return CommonApi.PetListingStart(delegate(PetData[] pets)
				{
					for (int i = 0; i < pets.Length; i++)
					{
						PetData petData = pets[i];
						if (m_BasePetData.pet_uid == petData.pet_uid)
						{
							after_pet = petData;
							break;
						}
					}
				});
				CommonUtilBase.DeleteConnectDialog();
				// Whatever the result window returns, the caller gets OK, and only then is this
				// window destroyed.
				PetSynthesisResultWindow.Create(delegate(WindowResult res)
				{
					m_Result.Invoke(WindowResult.OK);
					UnityEngine.Object.Destroy(base.gameObject);
				}, m_BasePetData, after_pet, criticalSuccess);
				if (criticalSuccess)
				{
					EffectManager.inst.StartExcellentSuccessEffect();
				}
				else
				{
					EffectManager.inst.StartSuccessEffect();
				}
				UISoundManager.PlaySound(UISoundManager.SoundType.BuildUp);
				// Hidden rather than destroyed, because the result window's callback still uses
				// m_Result and destroys this object later.
				base.gameObject.SetActive(false);
				yield break;
			}
			// FAILED and any other non-success result, including NONE if the callback never set a
			// value, show different messages. The window stays open so the player can retry.
			if (apiRes == ServerApiResult.FAILED)
			{
				OkWindowExec.Create(delegate(bool res) { }, StringTable.GetStringTable(StringTable.TableData.PetSynthesisErrorTitle), StringTable.GetStringTable(StringTable.TableData.PetSynthesisFailedText));
			}
			else
			{
				OkWindowExec.Create(delegate(bool res) { }, StringTable.GetStringTable(StringTable.TableData.PetSynthesisErrorTitle), StringTable.GetStringTable(StringTable.TableData.PetSynthesisErrorText));
			}
			CommonUtilBase.DeleteConnectDialog();
			yield break;
		}
		// The cancel button is recognized by the name of its label's parent object.
		if (name == m_CancelButtonLabel.transform.parent.name)
		{
			m_Result.Invoke(WindowResult.PET_SYNTHESIS);
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
	public override void OnBackKey()
	{
		// The back key does nothing while an overlay panel is open.
		if (OverlayUiPanelControl.isExist)
		{
			return;
		}
		m_Result.Invoke(WindowResult.PET_SYNTHESIS);
		UnityEngine.Object.Destroy(base.gameObject);
	}
	private void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.SCROLL, base.gameObject);
		// The cancel key moves focus to the cancel button instead of closing the window.
		m_FocusCom.onCancelKeyAction = delegate
		{
			m_FocusCom.SelectObject(m_CancelButtonLabel.transform.parent.gameObject, false);
		};
	}
	/// <summary>
	/// Focus order is the material description entries, then the synthesis button, then the cancel
	/// button.
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> focusObjs = new List<GameObject>();
		focusObjs.AddRange(m_MaterialPetDescPanel.GetFocusObjList());
		focusObjs.Add(m_SynthesisButtonLabel.transform.parent.gameObject);
		focusObjs.Add(m_CancelButtonLabel.transform.parent.gameObject);
		return focusObjs;
	}
}
