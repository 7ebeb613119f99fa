/*
 * Adds a dictionary entry only when the key is absent, and returns whether it was added.
 */
namespace GachaDirection {
	public static partial class DictionaryExtension {
		public static bool AddUnique<TKey, TValue>(this CompactDictionary<TKey, TValue> dic, TKey key, TValue value) {
			if (dic.ContainsKey(key)) {
				return false;
			}
			dic[key] = value;
			return true;
		}
	}
}
