using System;
using System.Collections.Generic;

namespace Galbenia.Web.Script
{
    /// <summary>One series of a chart: its title and its (x, y) points in order.</summary>
    [Serializable]
    public class ChartItem
    {
        readonly List<object> xValues = new List<object>();
        readonly List<decimal> yValues = new List<decimal>();

        public ChartItem(string title)
        {
            Title = title;
        }

        public string Title { get; private set; }

        public IList<object> XValues
        {
            get { return xValues; }
        }

        public IList<decimal> YValues
        {
            get { return yValues; }
        }

        public void AddCoordinate(object x, decimal y)
        {
            xValues.Add(x);
            yValues.Add(y);
        }
    }

    /// <summary>The data of a chart: series that DoRefresh fills.</summary>
    [Serializable]
    public abstract class ChartDataSource
    {
        readonly List<ChartItem> items = new List<ChartItem>();

        public IList<ChartItem> Items
        {
            get { return items; }
        }

        /// <summary>Fills the series again from the source data.</summary>
        public void Refresh()
        {
            DoRefresh();
        }

        protected abstract void DoRefresh();

        protected void ClearItems()
        {
            items.Clear();
        }

        protected ChartItem AddItem(string title)
        {
            ChartItem item = new ChartItem(title);
            items.Add(item);
            return item;
        }
    }
}
