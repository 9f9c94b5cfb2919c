using System;

namespace Galbenia.Web.Script
{
    /// <summary>Thrown when a tag of a page lacks an attribute it needs.</summary>
    public class MissingAttributeException : Exception
    {
        public MissingAttributeException(string attributeName)
            : base("缺少属性 " + attributeName)
        {
            AttributeName = attributeName;
        }

        public string AttributeName { get; private set; }
    }
}
