/*
 * Tells whether a type, or an object's runtime type, is one of the eleven built-in numeric types.
 */
using System;

namespace Valnotec.HoReCa.Core.Extensions
{
    public static class TypeExtensions
    {
        public static bool IsNumericType(this Type t)
        {
            // Enums report their underlying integer's type code, so they count as numeric.
            // Nullable types report Object and do not.
            var tc = Type.GetTypeCode(t);
            switch (tc)
            {
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsNumericType(this object o)
        {
            // A null argument throws, because GetType is called on it.
            return IsNumericType(o.GetType());
        }
    }
}
