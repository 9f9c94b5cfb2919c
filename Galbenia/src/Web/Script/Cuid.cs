using System;

namespace Galbenia.Web.Script
{
    /// <summary>A new unique id that can name a file: 32 hex digits.</summary>
    public struct Cuid
    {
        readonly Guid value;

        Cuid(Guid value)
        {
            this.value = value;
        }

        public static Cuid NewCuid()
        {
            return new Cuid(Guid.NewGuid());
        }

        public override string ToString()
        {
            return value.ToString("N");
        }
    }
}
