using UnityEngine;

/// <summary>
/// Settings kept on the device between runs. Holds the store purchase the player cancelled during a
/// quick payment, so the shop can offer to resume it once.
/// </summary>
public class Preferences
{
	private const string KEY_QUICK_PAYMENT_CANCELED = "Preferences.enableQuickPaymentCanceled";
	private const string KEY_QUICK_PAYMENT_PRODUCT = "Preferences.sellOffQuickPaymentCanceled";
	private const string KEY_QUICK_PAYMENT_GEM = "Preferences.sellOffQuickPaymentCanceledSellingGem";

	private static Preferences instance;

	public static Preferences Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new Preferences();
			}
			return instance;
		}
	}

	/// <summary>A cancelled quick payment waits to be offered again.</summary>
	public bool enableQuickPaymentCanceled
	{
		get { return PlayerPrefs.GetInt(KEY_QUICK_PAYMENT_CANCELED, 0) != 0; }
		set
		{
			PlayerPrefs.SetInt(KEY_QUICK_PAYMENT_CANCELED, value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	/// <summary>Product id of the cancelled quick payment.</summary>
	public int sellOffQuickPaymentCanceled
	{
		get { return PlayerPrefs.GetInt(KEY_QUICK_PAYMENT_PRODUCT, 0); }
		set
		{
			PlayerPrefs.SetInt(KEY_QUICK_PAYMENT_PRODUCT, value);
			PlayerPrefs.Save();
		}
	}

	/// <summary>Gems the cancelled quick payment would have given.</summary>
	public int sellOffQuickPaymentCanceledSellingGem
	{
		get { return PlayerPrefs.GetInt(KEY_QUICK_PAYMENT_GEM, 0); }
		set
		{
			PlayerPrefs.SetInt(KEY_QUICK_PAYMENT_GEM, value);
			PlayerPrefs.Save();
		}
	}
}
