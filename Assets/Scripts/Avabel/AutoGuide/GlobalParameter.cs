/*
 * Keeps auto guide values in one static dictionary keyed by ParameterType, shared by all callers
 * until Clear.
 */
using System.Collections.Generic;

namespace Avabel.AutoGuide
{
    public static class GlobalParameter
    {
        static Dictionary<ParameterType, object> globalParameters = new Dictionary<ParameterType, object>();

        public static void Clear()
        {
            globalParameters.Clear();
        }

        public static void Set(ParameterType key, object value)
        {
            // Overwrites any existing value for the key.
            globalParameters[key] = value;
        }

        public static object Get(ParameterType key)
        {
            // Throws KeyNotFoundException for a key that was never set or was removed by Clear.
            return globalParameters[key];
        }
    }
}
