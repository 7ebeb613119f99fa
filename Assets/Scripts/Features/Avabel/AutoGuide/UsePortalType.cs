namespace Avabel.AutoGuide
{
	/// <summary>
	/// Values of the UsePortal global parameter, which the presets store as the number 1 (use) or 0
	/// (do not use); a stored value compares equal to the entry of the same number.
	/// </summary>
	public sealed class UsePortalType
	{
		public static readonly UsePortalType NotUse = new UsePortalType(0);
		public static readonly UsePortalType Use = new UsePortalType(1);

		private readonly int value;

		private UsePortalType(int value)
		{
			this.value = value;
		}

		public static bool operator ==(object stored, UsePortalType type)
		{
			return stored is int number && (object)type != null && number == type.value;
		}

		public static bool operator !=(object stored, UsePortalType type)
		{
			return !(stored == type);
		}

		public override bool Equals(object obj)
		{
			return obj is UsePortalType other && other.value == value;
		}

		public override int GetHashCode()
		{
			return value;
		}
	}
}
