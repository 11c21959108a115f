// Stand-in for the engine's bundled Boo runtime library (Boo.Lang): the hash table type and the
// runtime helpers that the scripts call.
using System;
using System.Collections;

namespace Boo.Lang
{
    public class Hash : Hashtable { }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType.IsInstanceOfType(value)) return value;
            return Convert.ChangeType(value, toType);
        }
    }
}
