// Stand-in for UnityScript's Boo runtime (not its code): the one conversion that the converted scripts call.
using System;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        // The value itself where it already is of that type; else a plain conversion.
        public static object Coerce(object value, Type toType) =>
            value == null || toType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, toType);
    }
}
