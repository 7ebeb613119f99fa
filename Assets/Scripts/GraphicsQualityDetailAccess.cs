/*
 * Supplies the five detail levels (player, opc, map, monster, image) for the selected graphics
 * quality. The four fixed presets are built fresh on each read. The custom set is cached in
 * m_CustomElements and stored in PlayerPrefs under five int keys plus a flag key. CurrentElements
 * switches on SelectQuality, and for CUSTOM it goes through the CustomElements getter, which on
 * first use seeds PlayerPrefs with DefaultElements. Values loaded or assigned for custom pass
 * through GetNormalizationElements before they are kept.
 */
using UnityEngine;

public class GraphicsQualityDetailAccess {
	/// <summary>
	/// The presence of this key, not its value, tells the CustomElements getter that the five
	/// detail keys have already been written.
	/// </summary>
	private static readonly string CUSTOM_EXIST = "CUSTOM_EXIST";

	private static readonly string PLAYER_KEY = "PLAYER_DETAIL";
	private static readonly string OPC_KEY = "OPC_DETAIL";
	private static readonly string MAP_KEY = "MAP_DETAIL";
	private static readonly string MONSTER_KEY = "MONSTER_DETAIL";
	private static readonly string IMAGE_KEY = "IMAGE_DETAIL";

	//詳細内容の段階数
	public enum DETAIL_CATEGORY{
		/// <summary>
		/// Levels are saved as the enum's int value (HIGHEST 0, HIGH 1, MIDDLE 2, LOW 3), so
		/// reordering these members changes what existing saved settings mean.
		/// </summary>
		HIGHEST,
		HIGH,
		MIDDLE,
		LOW
	}

	/// <summary>
	/// 各種詳細項目の組み合わせ
	/// </summary>
	public struct DetailElements{
		public DETAIL_CATEGORY player;
		public DETAIL_CATEGORY opc;
		public DETAIL_CATEGORY map;
		public DETAIL_CATEGORY monster;
		public DETAIL_CATEGORY image;
	}

	/// <summary>
	/// Held only in memory here; it decides which preset CurrentElements returns.
	/// </summary>
	public OptionGraphicSettingWindow.GraphicsQuality SelectQuality{get;set;}

	/// <summary>
	/// Null until the getter seeds or loads the custom set, so PlayerPrefs is read at most once per
	/// instance after the flag exists.
	/// </summary>
	private DetailElements? m_CustomElements;
	
	//最高設定（全て最高）
	private DetailElements HighestElements{
		get{
			DetailElements elements = new DetailElements();

			elements.player = DETAIL_CATEGORY.HIGHEST;
			elements.opc = DETAIL_CATEGORY.HIGHEST;
			elements.map = DETAIL_CATEGORY.HIGHEST;
			elements.monster = DETAIL_CATEGORY.HIGHEST;
			elements.image = DETAIL_CATEGORY.HIGHEST;

			return elements;
		}
	}

	//高設定
	private DetailElements HighElements{
		// DefaultElements returns this preset, so editing it also changes the custom seed and the
		// fallback values used in normalization.
		get{
			DetailElements elements = new DetailElements();

			elements.player = DETAIL_CATEGORY.HIGHEST;
			elements.opc = DETAIL_CATEGORY.HIGH;
			elements.map = DETAIL_CATEGORY.LOW;
			elements.monster = DETAIL_CATEGORY.LOW;
			elements.image = DETAIL_CATEGORY.HIGHEST;

			return elements;
		}
	}

	//中設定
	private DetailElements MiddleElements{
		get{
			DetailElements elements = new DetailElements();
			
			elements.player = DETAIL_CATEGORY.HIGHEST;
			elements.opc = DETAIL_CATEGORY.MIDDLE;
			elements.map = DETAIL_CATEGORY.LOW;
			elements.monster = DETAIL_CATEGORY.LOW;
			elements.image = DETAIL_CATEGORY.LOW;

			return elements;
		}
	}

	//低設定
	private DetailElements LowElements{
		get{
			DetailElements elements = new DetailElements();
			
			elements.player = DETAIL_CATEGORY.LOW;
			elements.opc = DETAIL_CATEGORY.LOW;
			elements.map = DETAIL_CATEGORY.LOW;
			elements.monster = DETAIL_CATEGORY.LOW;
			elements.image = DETAIL_CATEGORY.LOW;

			return elements;
		}
	}

	//カスタム設定
	public DetailElements CustomElements{
		get{
			// On the first access, the default set is written under all five keys along with the
			// flag, so every later access takes the loading branch instead.
			if (!PlayerPrefs.HasKey(CUSTOM_EXIST)){
				m_CustomElements = DefaultElements;

				PlayerPrefs.SetInt(PLAYER_KEY, (int)m_CustomElements.Value.player);
				PlayerPrefs.SetInt(OPC_KEY, (int)m_CustomElements.Value.opc);
				PlayerPrefs.SetInt(MAP_KEY, (int)m_CustomElements.Value.map);
				PlayerPrefs.SetInt(MONSTER_KEY, (int)m_CustomElements.Value.monster);
				PlayerPrefs.SetInt(IMAGE_KEY, (int)m_CustomElements.Value.image);
				PlayerPrefs.SetInt(CUSTOM_EXIST, 1);
			}
			else if (!m_CustomElements.HasValue){
				DetailElements elements = new DetailElements();

				// PlayerPrefs.GetInt returns 0 for a missing key, which casts to HIGHEST.
				elements.player = (DETAIL_CATEGORY)PlayerPrefs.GetInt(PLAYER_KEY);
				elements.opc = (DETAIL_CATEGORY)PlayerPrefs.GetInt(OPC_KEY);
				elements.map = (DETAIL_CATEGORY)PlayerPrefs.GetInt(MAP_KEY);
				elements.monster = (DETAIL_CATEGORY)PlayerPrefs.GetInt(MONSTER_KEY);
				elements.image = (DETAIL_CATEGORY)PlayerPrefs.GetInt(IMAGE_KEY);

				// For example, a saved player 1 (HIGH) and map 2 (MIDDLE) become HIGHEST and LOW,
				// taken from HighElements.
				m_CustomElements = GetNormalizationElements(elements);

				if (m_CustomElements.Equals(elements)){
					PlayerPrefs.SetInt(PLAYER_KEY, (int)m_CustomElements.Value.player);
					PlayerPrefs.SetInt(OPC_KEY, (int)m_CustomElements.Value.opc);
					PlayerPrefs.SetInt(MAP_KEY, (int)m_CustomElements.Value.map);
					PlayerPrefs.SetInt(MONSTER_KEY, (int)m_CustomElements.Value.monster);
					PlayerPrefs.SetInt(IMAGE_KEY, (int)m_CustomElements.Value.image);
				}
			}

			return m_CustomElements.Value;
		}
		set{
			//カスタムに入る前に呼ばれるのでリセット時の内容を初期値とする
			DetailElements currentCustom = CustomElements;
			DetailElements normalize = GetNormalizationElements(value);

			// If the set is unchanged after normalization, nothing is written.
			if (currentCustom.Equals(normalize)){
				return;
			}

			m_CustomElements = normalize;
			PlayerPrefs.SetInt(PLAYER_KEY, (int)m_CustomElements.Value.player);
			PlayerPrefs.SetInt(OPC_KEY, (int)m_CustomElements.Value.opc);
			PlayerPrefs.SetInt(MAP_KEY, (int)m_CustomElements.Value.map);
			PlayerPrefs.SetInt(MONSTER_KEY, (int)m_CustomElements.Value.monster);
			PlayerPrefs.SetInt(IMAGE_KEY, (int)m_CustomElements.Value.image);

			//初めてカスタムに入った時はフラグを立てる
			if (!PlayerPrefs.HasKey(CUSTOM_EXIST)){
				PlayerPrefs.SetInt(CUSTOM_EXIST, 1);
			}
		}
	}

	/// <summary>
	/// 最高・低以外の値は初期値に戻す
	/// </summary>
	private DetailElements GetNormalizationElements(DetailElements elements){
		// Player, map, monster and image keep only HIGHEST or LOW, and any other value takes the
		// default. Opc is not checked and passes through with whatever value it had.
		DetailElements defs = DefaultElements;

		if (elements.player != DETAIL_CATEGORY.HIGHEST && elements.player != DETAIL_CATEGORY.LOW){
			elements.player = defs.player;
		}

		if (elements.map != DETAIL_CATEGORY.HIGHEST && elements.map != DETAIL_CATEGORY.LOW){
			elements.map = defs.map;
		}

		if (elements.monster != DETAIL_CATEGORY.HIGHEST && elements.monster != DETAIL_CATEGORY.LOW){
			elements.monster = defs.monster;
		}

		if (elements.image != DETAIL_CATEGORY.HIGHEST && elements.image != DETAIL_CATEGORY.LOW){
			elements.image = defs.image;
		}

		return elements;
	}

	public DetailElements CurrentElements{
		get{
			OptionGraphicSettingWindow.GraphicsQuality select = SelectQuality;

			// Any quality not listed falls through to DefaultElements.
			switch(select){
			case OptionGraphicSettingWindow.GraphicsQuality.HIGHEST:
				return HighestElements;

			case OptionGraphicSettingWindow.GraphicsQuality.HIGH:
				return HighElements;

			case OptionGraphicSettingWindow.GraphicsQuality.MIDDLE:
				return MiddleElements;

			case OptionGraphicSettingWindow.GraphicsQuality.LOW:
				return LowElements;

			case OptionGraphicSettingWindow.GraphicsQuality.CUSTOM:
				return CustomElements;

			default:
				break;
			}

			return DefaultElements;
		}
	}

	//初期状態（現在は高設定から始まる）
	public DetailElements DefaultElements{
		get{
			return HighElements;
		}
	}
}
