using System;
using System.Collections.Generic;

namespace Galbenia.Web.Script
{
    /// <summary>A column whose total is shown under a grid; Value is null until it is summed.</summary>
    [Serializable]
    public class SummaryItem
    {
        public SummaryItem(string dataField, object value)
        {
            DataField = dataField;
            Value = value;
        }

        public string DataField { get; private set; }

        public object Value { get; set; }
    }

    /// <summary>The summary columns of a grid, in the order they were added.</summary>
    [Serializable]
    public class SummaryItemCollection : List<SummaryItem>
    {
        /// <summary>A column the pager sums itself.</summary>
        public SummaryItem Add(string name)
        {
            return Add(name, null);
        }

        /// <summary>A column whose total is already known.</summary>
        public SummaryItem Add(string name, object value)
        {
            SummaryItem item = new SummaryItem(name, value);
            Add(item);
            return item;
        }
    }
}
