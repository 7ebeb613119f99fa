/*
 * Offers a novice character in one of three lobby fields a once-per-character yes/no prompt, sends
 * a jump command with a position for that lobby if the answer is yes, and later attaches a marker
 * effect to scratch-check NPCs. CheckJumpNPC runs first, sets the shared IsJump flag and may send
 * command "35". JumpAfter then walks the NPC controllers and clears the flag once it has finished.
 * EffectLoad only preloads the same effect. A PlayerPrefs key built from the character number
 * records that the prompt should not appear again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class JobNPCJampManager{
	static bool m_isJump;
	public static bool IsJump{
		get{ return m_isJump; }
	}

	const int NORVICE_ID = 1;
	/// <summary>
	/// Defaults only; CheckJumpNPC overwrites both from const data when the entries exist, and
	/// being static the values persist between calls.
	/// </summary>
	static int MIN_LV = 5;
	static int MAX_LV = 10;

	const string JOB_NPC_JAMP_ENTRANCE_ONE		= "JobNPCJampEntrance1";
	const string JOB_NPC_JAMP_ENTRANCE_TWO		= "JobNPCJampEntrance2";
	const string JOB_NPC_JAMP_ENTRANCE_THREE	= "JobNPCJampEntrance3";
	const string EFFECT_ID						= "MARKER_W";


	public static IEnumerator JumpAfter() {
		NPCController[] controllers;

		controllers = (NPCController[])Object.FindObjectsOfType(typeof(NPCController));
		foreach (NPCController controller in controllers) {

			// Only SCRATCH_CHECK NPCs receive the marker; every other controller is skipped.
			if ((NPCType)controller.NpcElement.npcType != NPCType.SCRATCH_CHECK) {
				continue;
			} else {
				EffectElement effectDat = GlobalResources.GLOBAL_RESOURCES.effectData.find(EFFECT_ID);

				if (effectDat == null) {
						continue;
				}

				GameObject effectObj = EffectManager.inst.GetEffectObject(SceneManager.inst.GetSystemEffectQualityPath(effectDat));

				// The effect is not resident yet, so the NPC is hidden while the prefab loads and
				// the object is requested again afterwards.
				if (effectObj == null) {
					controller.gameObject.SetActive(false);

					yield return EffectManager.inst.LoadResidentEffectPrehabStart(effectDat);

					controller.gameObject.SetActive(true);
					effectObj = EffectManager.inst.GetEffectObject(SceneManager.inst.GetSystemEffectQualityPath(effectDat));
				}

				// Parenting with a zero local position puts the marker at the NPC's origin, while
				// the rotation is set in world space.
				effectObj.transform.parent = controller.transform;

				effectObj.transform.localPosition = Vector3.zero;
				effectObj.transform.rotation = Quaternion.identity;

				CommonUtilBase.SetActiveRecursively(effectObj, true);

				controller.SetEffectObj(effectObj);
			}
		}

		// Cleared only after every controller has been processed.
		m_isJump = false;
	}

	public static IEnumerator EffectLoad() {
		EffectElement effectDat = GlobalResources.GLOBAL_RESOURCES.effectData.find(EFFECT_ID);
		if (effectDat == null) {
			yield break;
		}

		yield return EffectManager.inst.LoadResidentEffectPrehabStart(effectDat);
	}

	public static IEnumerator CheckJumpNPC( int fieldNo , PlayerStatus ps) {
		// -1 means no key is stored; any stored value means this character's prompt is already
		// settled, so the method returns with IsJump false.
		int ret = PlayerPrefs.GetInt("noviceCounter_" + ps.charaNo, -1);
		m_isJump = false;
		if (ret != -1) {
			yield break;
		}

		if (fieldNo != FieldSpecialInfo.SystemFieldLoby.fieldId
			&& fieldNo != FieldSpecialInfo.SystemFieldLobyB.fieldId
			&& fieldNo != FieldSpecialInfo.SystemFieldLobyC.fieldId) {
			yield break;
		}

		ConstElement minLV = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.NOVICE_CHANGE_JOB_MIN_LV);
		ConstElement maxLV = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.NOVICE_CHANGE_JOB_MAX_LV);
		YesNoWindowWithCheckBox window = null;

		if (minLV != null) {
			MIN_LV = int.Parse(minLV.value[0]);
		}
		if (maxLV != null) {
			MAX_LV = int.Parse(maxLV.value[0]);
		}

		// Characters above MAX_LV or not of feature 1 are marked permanently, but those below
		// MIN_LV are not, so they are checked again later; with limits 5 and 10, a level-3 novice
		// gets neither a mark nor a prompt, and a level-12 novice is marked.
		if (MAX_LV < ps.level || ps.featureNo != NORVICE_ID) {
			PlayerPrefs.SetInt("noviceCounter_" + ps.charaNo, 1);
		}

		if (MIN_LV <= ps.level && MAX_LV >= ps.level && ps.featureNo == NORVICE_ID) {
			bool res = false;

			UIManager.MainUIVisible = false;
			SceneManager.invalidGamePlay = true;

			// Ticking the checkbox stores the key whether the answer is yes or no.
			window = YesNoWindowWithCheckBox.Create((yes, isChecked) => {
				res = yes;
				if (isChecked) {
					PlayerPrefs.SetInt("noviceCounter_" + ps.charaNo, 1);
				}
			});

			window.SetMsgLabel(StringTable.GetStringTable((StringTable.TableData)2163), StringTable.GetStringTable((StringTable.TableData)2161), StringTable.GetStringTable((StringTable.TableData)2162));
			window.SetButtonLabel(StringTable.GetStringTable((StringTable.TableData)11), StringTable.GetStringTable((StringTable.TableData)12));
			window.SetModal();

			// A destroyed Unity object tests false, so this waits one frame at a time until the
			// window is gone.
			while (window) {
				yield return null;
			}

			UIManager.MainUIVisible = true;
			SceneManager.invalidGamePlay = false;

			if (res) {
				m_isJump = true;

				Vector4 jump = GetJumpInfo(fieldNo);
				GameCommandApi.RequestCommand("35", new object[] { fieldNo, jump.x, jump.y, jump.z, jump.w });
			} else {
				m_isJump = false;
			}
		}
	}

	/// <summary>
	/// Reads the second value of the lobby's const entry, splits it on commas and parses four
	/// culture-invariant floats, so "1.5,0,2,90" gives (1.5, 0, 2, 90); any other field returns a
	/// zero vector.
	/// </summary>
	static Vector4 GetJumpInfo(int fieldNo) {
		Vector4 ret = new Vector4();

		if ( fieldNo == FieldSpecialInfo.SystemFieldLoby.fieldId) {
			string[] jumpDat = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.NOVICE_CHANGE_JOB_POSITION_A).value[1].Split(',');
			ret.x = float.Parse(jumpDat[0], CultureInfo.InvariantCulture);
			ret.y = float.Parse(jumpDat[1], CultureInfo.InvariantCulture);
			ret.z = float.Parse(jumpDat[2], CultureInfo.InvariantCulture);
			ret.w = float.Parse(jumpDat[3], CultureInfo.InvariantCulture);
		} else if( fieldNo == FieldSpecialInfo.SystemFieldLobyB.fieldId ) {
			string[] jumpDat = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.NOVICE_CHANGE_JOB_POSITION_B).value[1].Split(',');
			ret.x = float.Parse(jumpDat[0], CultureInfo.InvariantCulture);
			ret.y = float.Parse(jumpDat[1], CultureInfo.InvariantCulture);
			ret.z = float.Parse(jumpDat[2], CultureInfo.InvariantCulture);
			ret.w = float.Parse(jumpDat[3], CultureInfo.InvariantCulture);
		} else if( fieldNo == FieldSpecialInfo.SystemFieldLobyC.fieldId ) {
			string[] jumpDat = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.NOVICE_CHANGE_JOB_POSITION_C).value[1].Split(',');
			ret.x = float.Parse(jumpDat[0], CultureInfo.InvariantCulture);
			ret.y = float.Parse(jumpDat[1], CultureInfo.InvariantCulture);
			ret.z = float.Parse(jumpDat[2], CultureInfo.InvariantCulture);
			ret.w = float.Parse(jumpDat[3], CultureInfo.InvariantCulture);
		}

		return ret;
	}

}
