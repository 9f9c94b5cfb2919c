using System;

namespace Galbenia.Common
{
    public static class ReflectionUtils
    {
        /// <summary>True for a type written as one plain value: a primitive, enum, string, decimal, date, Guid or a nullable of them.</summary>
        public static bool IsPrimitiveType(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid);
        }
    }
}
