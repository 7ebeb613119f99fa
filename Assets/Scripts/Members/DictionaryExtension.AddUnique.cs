namespace GachaDirection {
	public static partial class DictionaryExtension {
		/// <summary>Registers a key with the default value (filled in later, e.g. once its resource is loaded); false when it is already present.</summary>
		public static bool AddUnique<TKey, TValue>(this CompactDictionary<TKey, TValue> dic, TKey key) {
			return AddUnique(dic, key, default(TValue));
		}
	}
}
