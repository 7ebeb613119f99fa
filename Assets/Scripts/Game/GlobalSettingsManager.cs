/// <summary>
/// PlayerPrefs keys of the graphics settings the option window saves (the window's own panel keys
/// live in OptionGraphicSettingWindow).
/// </summary>
public static class GlobalSettingsManager
{
	public const string QUALITY_PREFS_KEY = "GraphicsQuality";
	public const string PERSON_PREFS_KEY = "PersonNum";
	public const string DISTANCE_PREFS_KEY = "DistanceNum";
	public const string NAME_PREFS_KEY = "NameNum";
	public const string SHADOW_NUM_KEY = "ShadowNum";
	public const string EFECT_PREFS_KEY = "EffectDraw";
	public const string DMG_EFFECT_PREFS_KEY = "DamageEffectFlag";
	public const string DAMAGE_PREFS_KEY = "DamageDraw";
	public const string MENU_TYPE = "MenuType";
	public const string MENU_TYPE_LOCK = "MenuTypeLock";
	// The life-bar keys are those CommonApi.LoadMyLifeBarEnable / LoadLifeBarIconEnable read: the hidden strings
	// 958660446 and 2509740474, each named by its id's text.
	public const string MY_LIFEBAR_NAME_PREFS_KEY = "958660446";
	public const string LIFE_BAAR_ICON_PREFS_KEY = "2509740474";
}
