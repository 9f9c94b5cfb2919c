/*
 * Marker attribute, usable only on properties, that holds no data.
 */
using System;

namespace Galbenia.Serialization.Xml
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NotEmptyAttribute : Attribute
    {
        public NotEmptyAttribute()
        {
        }
    }
}
