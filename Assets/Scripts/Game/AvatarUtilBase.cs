/// <summary>
/// Base of AvatarUtil: the detail levels an avatar can be built at, and the parts a character
/// wears when nothing else is known (character creation, fallbacks).
/// </summary>
public class AvatarUtilBase
{
	/// <summary>Model detail of an avatar; the spellings of one level share a value.</summary>
	public enum GraphicsQualityType
	{
		NONE = -1,
		/// <summary>Decided from the graphics option settings.</summary>
		Auto = 0,
		Active = Auto,
		Low = 1,
		LOW = Low,
		_LOW = Low,
		SIMPLE = Low,
		Medium = 2,
		Mid = Medium,
		MIDDLE = Medium,
		_MIDDLE = Medium,
		NORMAL = Medium,
		High = 3,
		HIGH = High,
		_HIGH = High,
		Highest = 4,
	}

	// Default parts, the same ids AvatarUtil falls back to for an avatar it cannot show.
	private const int DEFAULT_FACE_HAIR_ID_MALE = 1;
	private const int DEFAULT_FACE_HAIR_ID_FEMALE = 64;
	private const int DEFAULT_TOPS_ID = 3020011;
	private const int DEFAULT_BOTTOMS_ID = 3030011;

	/// <summary>Sex 0 is male; any other value female.</summary>
	public static int GetDefaultFaceId(int sexNo)
	{
		return (sexNo == 0) ? DEFAULT_FACE_HAIR_ID_MALE : DEFAULT_FACE_HAIR_ID_FEMALE;
	}

	public static int GetDefaultHairId(int sexNo)
	{
		return (sexNo == 0) ? DEFAULT_FACE_HAIR_ID_MALE : DEFAULT_FACE_HAIR_ID_FEMALE;
	}

	/// <summary>Tops and bottoms are shared by both sexes.</summary>
	public static int GetDefaultTopsId_org(int sexNo)
	{
		return DEFAULT_TOPS_ID;
	}

	public static int GetDefaultBottomsId_org(int sexNo)
	{
		return DEFAULT_BOTTOMS_ID;
	}

	public static int GetDefaultRightWeaponId_org()
	{
		return GameConstants.DEFAULT_RIGHT_WEAPON_NO;
	}
}
