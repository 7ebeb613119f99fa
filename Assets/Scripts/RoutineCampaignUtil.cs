/*
 * Builds display strings for limited-time campaign bonuses. It looks up a content element's
 * campaign by id and checks it against the server clock. It then formats experience, job
 * experience, money and damage point values, with the campaign bonus appended inside a color tag.
 * The element-based overloads turn a multiplier into a bonus amount and pass it to the integer
 * overloads, so each value type formats its text in one place. GetCampaignNPCText reuses the same
 * lookup to decide whether an NPC shows the campaign notice line. Every activity check reads the
 * server time, not the device clock.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 期間イベント/キャンペーン関連
/// </summary>
public static partial class RoutineCampaignUtil {
	/// <summary>
	/// Opening color tag placed before every campaign bonus and notice; each bonus string closes it
	/// with "[-]".
	/// </summary>
	public const string ROUTINE_CAMPAIGN_COLOR = "[FF8C00]";
	
	#region プロパティ

	/// <summary>
	/// 期間イベント開催期間外であるため列末に入れてもよい文言
	/// | 期間イベント開催期間中。
	/// </summary>
	public static string routineCampaignText {
		get {
			// Color tag, then a common message-table entry, then a shop-table entry;
			// routineCampaignTextLine differs only in that last entry.
			return ROUTINE_CAMPAIGN_COLOR + StringTable.GetStringTable(StringTable.TableData.MESSAGE_INFORMATION) +
			       StringTable.GetStringTable(StringTable.TableData.SHOP_260100);
		}
	}

	/// <summary>
	/// 期間イベント開催期間外であるため行末に入れてもよい文言
	/// | 期間イベント開催期間中。
	/// 改行が必要になる。
	/// </summary>
	public static string routineCampaignTextLine {
		get {
			return ROUTINE_CAMPAIGN_COLOR + StringTable.GetStringTable(StringTable.TableData.MESSAGE_INFORMATION) +
			       StringTable.GetStringTable(StringTable.TableData.SHOP_260101);
		}
	}
	#endregion

	#region メソッド
	/// <summary>
	/// QuestElementからアクティブな期間イベントを取得
	/// </summary>
	/// <param name="element"></param>
	/// <returns></returns>
	public static RoutineCampaignElement FindActiveCampaign(QuestElement element) {
		RoutineCampaignElement routineCampaignElement = null;
		// An element with no campaign id (zero or negative) yields null without a lookup. A
		// campaign that is found but outside its period also yields null, so callers can treat any
		// non-null result as currently running.
		if (element != null && element.campaignId > 0) {
			routineCampaignElement = GlobalResources.GLOBAL_RESOURCES.routineCampaignData.Find(element.campaignId);
			if(!IsActiveCampaign(routineCampaignElement))return null;
		}
		return routineCampaignElement;
	}

	/// <summary>
	/// TechnicalBatteElementからアクティブな期間イベントを取得
	/// </summary>
	/// <param name="element"></param>
	/// <returns></returns>
	public static RoutineCampaignElement FindActiveCampaign(TechnicalBattleElement element) {
		RoutineCampaignElement routineCampaignElement = null;
		// Same rule as the quest overload: no id or an inactive campaign gives null.
		if (element != null && element.campaignId > 0) {
			routineCampaignElement = GlobalResources.GLOBAL_RESOURCES.routineCampaignData.Find(element.campaignId);
			if(!IsActiveCampaign(routineCampaignElement))return null;
		}
		return routineCampaignElement;
	}

	/// <summary>
	/// ChallengeDungeonElementからアクティブな期間イベントを取得
	/// </summary>
	/// <param name="element"></param>
	/// <returns></returns>
	public static RoutineCampaignElement FindActiveCampaign(ChallengeDungeonElement element) {
		RoutineCampaignElement routineCampaignElement = null;
		// Same rule as the quest overload: no id or an inactive campaign gives null.
		if (element != null && element.campaignId > 0) {
			routineCampaignElement = GlobalResources.GLOBAL_RESOURCES.routineCampaignData.Find(element.campaignId);
			if(!IsActiveCampaign(routineCampaignElement))return null;
		}
		return routineCampaignElement;
	}
	
	/// <summary>
	/// 今が期間内のキャンペーンであるか
	/// </summary>
	/// <param name="element"></param>
	/// <returns></returns>
	public static bool IsActiveCampaign(RoutineCampaignElement element) {
		if (element == null) return false;

		// Both bounds are inclusive, so a server time exactly equal to startDate or endDate counts
		// as active.
		DateTime serverTime = SceneManager.serverTimeManager.SeverTime;
		if (serverTime < element.startDate) {
			return false;
		}
		if (serverTime > element.endDate) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// 所持金倍率つきで所持金テキストを表示
	/// </summary>
	/// <param name="baseVal"></param>
	/// <param name="campaignVal"></param>
	/// <param name="moneyAmountColor">所持金テキスト色付き？</param>
	/// <returns></returns>
	public static string GetMoneyValue(int baseVal, int campaignVal, bool moneyAmountColor = false) {
		// A zero bonus shows only the base amount. Otherwise the signed bonus follows in the
		// campaign color: base 500 and bonus 250 give the money text for 500 then "+250". A bonus
		// of -100 shows as "-100", because only positive values get a plus sign.
		if (campaignVal == 0) {
			return CommonUtil.GetTextOfMoneyAmount(baseVal, moneyAmountColor);
		} else {
			return CommonUtil.GetTextOfMoneyAmount(baseVal, moneyAmountColor) + ROUTINE_CAMPAIGN_COLOR + (campaignVal > 0 ? "+" : string.Empty) + campaignVal.ToString("#,##0") + "[-]";
		}
	}

	/// <summary>
	/// 獲得EXP取得
	/// </summary>
	/// <param name="baseVal"></param>
	/// <param name="campaignVal"></param>
	/// <returns></returns>
	public static string GetEXPValue(int baseVal, int campaignVal) {
		// Same layout as the integer GetMoneyValue, but with plain thousands formatting instead of
		// the money text.
		if (campaignVal == 0) {
			return baseVal.ToString("#,##0");
		} else {
			return baseVal.ToString("N0") + ROUTINE_CAMPAIGN_COLOR + (campaignVal > 0 ? "+" : string.Empty) + campaignVal.ToString("#,##0") + "[-]";
		}
	}

	/// <summary>
	/// 次の太字にあるExpの文字列を期間イベント倍率付きで取得
	/// </summary>
	/// <param name="baseVal"></param>
	/// <param name="element"></param>
	/// <returns></returns>
	public static string GetEXPValue(int baseVal, RoutineCampaignElement element) {
		// The multiplier becomes a bonus fraction. expMagnification 1.5 gives 0.5, so base 100
		// yields CeilToInt(50) = 50 and the text "100" plus "+50". A multiplier of 1 or a null
		// element gives 0 and no bonus. Below 1 the fraction is negative and rounding up moves
		// toward zero, so 0.75 on 100 gives -25.
		float magnification = element != null ? element.expMagnification - 1f : 0f;
		int campaignVal = Mathf.CeilToInt(baseVal * magnification);
		return GetEXPValue(baseVal, campaignVal);
	}

	/// <summary>
	/// 獲得JEXPテキスト取得
	/// </summary>
	/// <param name="baseVal"></param>
	/// <param name="campaignVal"></param>
	/// <returns></returns>
	public static string GetJEXPValue(int baseVal, int campaignVal) {
		// Job experience counterpart of the integer GetEXPValue, with the same output layout.
		if (campaignVal == 0) {
			return baseVal.ToString("N0");
		} else {
			return baseVal.ToString("N0") + ROUTINE_CAMPAIGN_COLOR + (campaignVal > 0 ? "+" : string.Empty) + campaignVal.ToString("#,##0") + "[-]";
		}
	}

	/// <summary>
	/// 次の太字にあるJExpの文字列を期間イベント倍率付きで取得
	/// </summary>
	/// <param name="baseVal"></param>
	/// <param name="element"></param>
	/// <returns></returns>
	public static string GetJEXPValue(int baseVal, RoutineCampaignElement element) {
		// Same derivation as the EXP overload, using jexpMagnification.
		float magnification = element != null ? element.jexpMagnification - 1f : 0f;
		int campaignVal = Mathf.CeilToInt(baseVal * magnification);
		return GetJEXPValue(baseVal, campaignVal);
	}

	/// <summary>
	/// 獲得金倍率計算つきテキストを取得
	/// </summary>
	/// <param name="baseVal"></param>
	/// <param name="element"></param>
	/// <param name="moneyAmountColor"></param>
	/// <returns></returns>
	public static string GetMoneyValue(int baseVal, RoutineCampaignElement element, bool moneyAmountColor = false) {
		// Same derivation using moneyMagnification; the color flag is passed through to the money
		// text.
		float magnification = element != null ? element.moneyMagnification - 1f : 0f;
		int campaignVal = Mathf.CeilToInt(baseVal * magnification);
		return GetMoneyValue(baseVal, campaignVal, moneyAmountColor);
	}

	/// <summary>
	/// 獲得ダメージポイント取得
	/// </summary>
	/// <param name="baseVal"></param>
	/// <param name="element"></param>
	/// <returns></returns>
	public static string GetDPValue(int baseVal, RoutineCampaignElement element) {
		// Unlike the other values, damage points show the final multiplied total rounded down, not
		// a bonus: 100 at 1.5 gives 150, wrapped in its own color tag rather than the campaign
		// color. A multiplier of exactly 1 or a null element shows the base value.
		if (element != null) {
			if (element.dpMagnification != 1f) {
				int campaignVal = Mathf.FloorToInt(baseVal * element.dpMagnification);
				return "[FF0000]" + campaignVal + "[-]";
			}
		}
		return baseVal.ToString("N0");
	}

	/// <summary>
	/// Shows base and final damage points side by side, so 100 at 1.5 gives "100-&gt;150"; rounding
	/// and the unchanged case match GetDPValue.
	/// </summary>
	public static string GetDPValueWithArrow(int baseVal, RoutineCampaignElement element){
		if (element != null) {
			if (element.dpMagnification != 1f) {
				int campaignVal = Mathf.FloorToInt(baseVal * element.dpMagnification);
				return baseVal.ToString ("#,##0") + "->" + campaignVal;
			}
		}
		return baseVal.ToString ("#,##0");
	}

	/// <summary>
	/// 境界を含んだ値から 論理積 && 期間が適用されるのか を考慮して適用したGetEXPValueを返す版
	/// </summary>
	/// <param name="minVal">境界以上で使う値</param>
	/// <param name="maxVal">境界以下で使う値</param>
	/// <param name="element">期間イベントElement(nullの場合の処理あり)</param>
	/// <returns></returns>
	public static string GetEXPValue(int minVal, int maxVal, RoutineCampaignElement element) {
		// Ranges keep the base min-max text. When the multiplier differs from 1, the bonus range
		// from GetMinMaxValue is appended in the campaign color.
		if (element != null) {
			if (element.expMagnification != 1f) {
				return minVal.ToString ("N0") + "-" + maxVal.ToString ("#,##0") + ROUTINE_CAMPAIGN_COLOR + GetMinMaxValue (minVal, maxVal, element.expMagnification);
			}
		}
		return minVal.ToString ("#,##0") + "-" + maxVal.ToString ("N0");
	}

	/// <summary>
	/// 境界を含んだ値から 論理積 && 期間が適用されるのか を考慮して適用したGetJEXPValueを返す版
	/// </summary>
	/// <param name="minVal">境界以上で使う値</param>
	/// <param name="maxVal">境界以下で使う値</param>
	/// <param name="element">期間イベントElement(nullの場合の処理あり)</param>
	/// <returns></returns>
	public static string GetJEXPValue(int minVal, int maxVal, RoutineCampaignElement element) {
		// Same range layout as the EXP version, driven by jexpMagnification.
		if (element != null) {
			if (element.jexpMagnification != 1f) {
				return minVal.ToString ("#,##0") + "-" + maxVal.ToString ("N0") + ROUTINE_CAMPAIGN_COLOR + GetMinMaxValue (minVal, maxVal, element.jexpMagnification);
			}
		}
		return minVal.ToString ("N0") + "-" + maxVal.ToString ("#,##0");
	}

	/// <summary>
	/// 境界を含んだ値から 論理積 && 期間が適用されるのか を考慮して適用したGetMoneyValueを返す版
	/// </summary>
	/// <param name="minVal">境界以上で使う値</param>
	/// <param name="maxVal">境界以下で使う値</param>
	/// <param name="element">期間イベントElement(nullの場合の処理あり)</param>
	/// <returns></returns>
	public static string GetMoneyValue(int minVal, int maxVal, RoutineCampaignElement element) {
		// Same range layout as the EXP version, driven by moneyMagnification; no money text or
		// color flag is used here.
		if (element != null) {
			if (element.moneyMagnification != 1f) {
				return minVal.ToString ("#,##0") + "-" + maxVal.ToString ("N0") + ROUTINE_CAMPAIGN_COLOR + GetMinMaxValue (minVal, maxVal, element.moneyMagnification);
			}
		}
		return minVal.ToString ("#,##0") + "-" + maxVal.ToString ("N0");
	}

	/// <summary>
	/// GetEXPValueによく使われる文字列を生成するために使われる
	/// </summary>
	/// <returns>計算過程が盛り込まれた文字列</returns>
	public static string GetMinMaxValue(int minVal, int maxVal, float magnification) {
		// Converts the multiplier to a bonus fraction before scaling both ends. For example, 10
		// and 20 at 1.5 become 5 and 10, giving "(5-10" followed by the closing tag. The caller
		// supplies the opening color tag.
		magnification--;
		int cminVal = Mathf.CeilToInt (minVal * magnification);
		int cmaxVal = Mathf.CeilToInt (maxVal * magnification);
		return "(" + cminVal.ToString("#,##0") + "-" + cmaxVal.ToString("N0") + "[-]";
	}

	/// <summary>
	/// NPCがもつ現在有効な期間イベントのうち最初に捕まえたものを返す 登録先が全国区なもののみだが、クエストはNPC依存を排除できればOK
	/// </summary>
	/// <param name="npcElement">NPC(とりあえず勧誘員)</param>
	/// <returns>現在有効な期間イベント告知文言</returns>
	public static string GetCampaignNPCText(NPCElement npcElement) {
		// A null NPC gets no notice.
		if (npcElement == null) return string.Empty;
		//勧誘員なら
		NPCType npcType = (NPCType) npcElement.npcType;
		DateTime time = SceneManager.serverTimeManager.SeverTime;
		// NPCs of type NEST only check challenge dungeons and technical battles by shop number.
		// Every other NPC scans the whole quest table and returns the notice for the first quest
		// that qualifies.
		if (npcType != NPCType.NEST) {
			foreach (KeyValuePair<int, QuestElement> questElement in GlobalResources.GLOBAL_RESOURCES.questData.GetEnumerable()) {
				QuestElement element = questElement.Value;
				//期間イベントが有効なら
				if (FindActiveCampaign(element) != null) {
					// A quest must be inside its display window and flagged for display, with
					// boundary times passing. The weekday filter that follows compares
					// special_trigger minus one with DayOfWeek, where Sunday is 0, so a trigger of
					// 1 allows only Sundays.
					if (time < element.dispStartDate)							continue;
					if (!element.disp_flg)										continue;
					if (time > element.dispEndDate)								continue;
					//特定の曜日を含まないならスルー
					if (element.special_trigger > 0 && (int) time.DayOfWeek != element.special_trigger - 1)	continue;
					//shop_numがこのnpcだったら大丈夫。
					if (QuestUtilBase.isEqualShopNo(element, new int[] { npcElement.shopNo })) {
						// Every category check below returns the same notice. After the display
						// filters, the only quest passed over is a time-limited one outside its
						// start and end times that matched none of the earlier categories.
						return routineCampaignTextLine;
					}
					//世界
					if (element.isWorldQuest) {
						return routineCampaignTextLine;
					}
					//クラボス
					if (element.isWorldBossQuest) {
						return routineCampaignTextLine;
					}
					//ゲリラレイド
					if (element.isGuerrillaRaidQuest) {
						return routineCampaignTextLine;
					}
					//越境
					if (element.isPermitLocale) {
						return routineCampaignTextLine;
					}
					//発見クエストは
					if (element.special_trigger > 0) {
						return routineCampaignTextLine;
					}
					//日替わり
					if (element.isDailyQuest) {
						return routineCampaignTextLine;
					}
					//期間限定ならやばないかを調べる。
					if (element.isTimeLimitSet) {
						// Time-limited quests are skipped outside their own period, inclusive at
						// both ends.
						if (time < element.startDateTime)						continue;
						if (time > element.endDateTime)							continue;
					}
					return routineCampaignTextLine;
				}
			}
			//挑戦型ダンジョン（高難易度除外）
		} else {
			// A dungeon's campaign counts only when both shop numbers are nonzero and the NPC's
			// shop set contains the dungeon's shop number.
			ChallengeDungeonElement[] elements = GlobalResources.GLOBAL_RESOURCES.challeDungeonData.elements;
			foreach (ChallengeDungeonElement element in elements) {
				if (FindActiveCampaign(element) != null) {
					if (npcElement.shopNo != 0 && element.shop_no != 0 && npcElement.ContainShopNo(element.shop_no)) {
						return routineCampaignTextLine;
					}
				}
			}
			//高難易度ダンジョン
			List<TechnicalBattleElement> technicalBattleElements = 
				GlobalResources.GLOBAL_RESOURCES.technicalBattleData.FindAll(SceneManager.serverTimeManager.SeverTime);
			// Technical battles are first narrowed by FindAll with the server time, then filtered
			// by active campaign and shop number in the same way as the dungeons.
			foreach (TechnicalBattleElement element in technicalBattleElements) {
				if (FindActiveCampaign(element) != null) {
					if (npcElement.shopNo != 0 && element.shop_no != 0 && npcElement.ContainShopNo(element.shop_no)) {
						return routineCampaignTextLine;
					}
				}
			}
		}
		// No match in either branch yields an empty string, so no notice text is shown.
		return string.Empty;
	}

	#endregion
}
