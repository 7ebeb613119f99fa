/*
 * Appends a value only when the list has no equal one, and returns whether it was added.
 */
using System.Collections.Generic;
using System.Linq;

namespace GachaDirection {
	public static class ListExtension {

		public static bool AddUnique<T>(this List<T> dic, T value) {
			if (dic.Contains(value)) {
				return false;
			}
			dic.Add(value);
			return true;
		}
	}
}
