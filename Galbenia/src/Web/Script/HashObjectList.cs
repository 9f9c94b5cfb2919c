using System;
using System.Collections.Generic;

namespace Galbenia.Web.Script
{
    /// <summary>A list of HashObject rows, as a grid or a query result travels.</summary>
    public interface IHashObjectList : IList<IHashObject>
    {
    }

    [Serializable]
    public class HashObjectList : List<IHashObject>, IHashObjectList
    {
        public HashObjectList()
        {
        }

        public HashObjectList(IEnumerable<IHashObject> items)
            : base(items)
        {
        }

        /// <summary>Adds a HashObject of the names, each with the value at its position.</summary>
        public void Add(string[] names, object[] values)
        {
            Add(new HashObject(names, values));
        }
    }
}
