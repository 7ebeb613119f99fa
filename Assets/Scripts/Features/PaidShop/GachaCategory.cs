namespace PaidShop
{
	/// <summary>
	/// Category of a gacha, read from its data as a number. The numbers follow
	/// GachaWindowManager.GachaCategory; the shop adds Beginner and Other after them.
	/// </summary>
	public enum GachaCategory
	{
		Non,
		Avatar,
		Equip,
		Item,
		Free,
		Pet,
		BeginnerAvatar,
		BeginnerEquip,
		BeginnerItem,
		BeginnerPet,
		WebView,
		Voice,
		Emotion,
		Furniture,
		Beginner,
		Other,
	}
}
