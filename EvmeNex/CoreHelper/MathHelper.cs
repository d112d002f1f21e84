/*
 * Classifies a runtime type as numeric by its TypeCode: only the eleven built-in integer,
 * floating-point and decimal codes count. Enums report their underlying integer code, so they also
 * count.
 */
using System;

namespace EvmeNex.CoreHelper
{
    class MathHelper
    {
        public static Boolean IsNumericType(Type type)
        {
            switch (Type.GetTypeCode(type))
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
                // Boolean, Char, DateTime, String, Object and Empty land here. A null type maps to
                // Empty, so it returns false rather than throwing.
                default:
                    return false;
            }
        }
    }
}
