/*
 * Builds chart series from a DataTable whose numeric columns are named field_suffix. Each number
 * field that is also a summary field, and whose title is not hidden, gets one chart item. Each
 * entry of distList becomes one coordinate, valued at the column total for that field and entry.
 * chartType 0 takes the suffix from an entry's typeid and the label from its caption; any other
 * chartType uses the entry's name for both. DoRefresh clears existing items before rebuilding.
 */
namespace Galbenia.Web.UI
{
    using System;
    using System.Data;
    using System.Collections;
    using Galbenia.Common;
    using Galbenia.Web.Script;

    [Serializable]
    public class MyChartDataSource:ChartDataSource
    {
        /// <summary>
        /// Marked NonSerialized, so a deserialized instance holds null here, while GetDecimal reads
        /// it on every refresh.
        /// </summary>
        [NonSerialized]
        DataTable table;
        private int chartType = 0;
        IList distList;
        string distributingTypeName;
        IHashObject numberFields;
        IList summaryFields;
        IList hidedFields;
        IHashObject numberDecimalScale;

        IList customerHidedFields;

        public MyChartDataSource(DataTable sourceTable, IHashObject gridInfo,IHashObject numberDecimalScale, IList distList,int charType,IList hidedFields,IList customerHidedFields)
        {
            if (gridInfo.ContainsKey("distributingTypeName")) distributingTypeName = gridInfo["distributingTypeName"].ToString();
            numberFields =(IHashObject)gridInfo["numberFields"];
            summaryFields = (IList)gridInfo["summaryFields"];
            this.numberDecimalScale = numberDecimalScale;
            this.hidedFields = hidedFields;
            this.distList = distList;
            table = sourceTable;
            this.chartType = charType;
            this.customerHidedFields = customerHidedFields;
           // Called only after every field is assigned, so the first build sees all inputs.
           DoRefresh(); 
        }

        protected override void DoRefresh()
        {
            base.ClearItems();
            if (chartType == 0)
                Refresh();
            else
                DateRefresh();
        }

        private void Refresh()
        {
            string title;
            foreach (var item in numberFields)
            {
                if (!summaryFields.Contains(item.Key)) continue;
                title = item.Value.ToString();
                if (hidedFields.Contains(title)) continue;
                FillChartItem(title,item.Key);                
            }
        }

        private void FillChartItem(string title,string numField)
        {

            // The cast requires distList to be an actual object array; any other IList throws
            // InvalidCastException, whereas DateFillChartItem just enumerates it.
            object[] copyList = (object[])distList;

            ChartItem item = null;
            item = base.AddItem(title);        

            foreach (IHashObject distItem in copyList)
            {
                int t = 2;
                // Two decimal digits unless numberDecimalScale names the field, in which case its
                // value must be a boxed int.
                if (numberDecimalScale.ContainsKey(numField))
                  t = (int)numberDecimalScale[numField];

                 // For field amount and typeid 3 this sums column amount_3.
                 object sum = GetDecimal(numField+"_"+distItem["typeid"].ToString(),t);
                 string y = distItem["caption"].ToString();
                 if(y.Length>10)
                    y = y.Substring(0,10);
                decimal d;
                // A masked "****" total fails to parse and is charted as 0.
                if (!decimal.TryParse(sum.ToString(), out d))
                    d = 0.0m;
                item.AddCoordinate(y,  d);
            }
        }

        private void DateRefresh()
        {
            string title;
            foreach (var item in numberFields)
            {
                if (!summaryFields.Contains(item.Key)) continue;
                title = item.Value.ToString();
                if (hidedFields.Contains(title)) continue;
                DateFillChartItem(title, item.Key);
            }
            
        }

        private void DateFillChartItem(string title, string numField)
        {
            ChartItem item = null;
            item = base.AddItem(title);
            foreach (HashObject distItem in distList)
            {
                int t = 2;
                if (numberDecimalScale.ContainsKey(numField))
                    t = (int)numberDecimalScale[numField];

                object sum = GetDecimal(numField + "_" + distItem["name"].ToString(), t);
                decimal d;
                if (!decimal.TryParse(sum.ToString(), out d))
                    d = 0.0m;
                string x = distItem["name"].ToString();
                if(x.Length >10)
                    x = x.Substring(0,10);
                item.AddCoordinate(x,d);
            }

        }

       
        /// <summary>
        /// Sums the column over all rows, skipping DBNull and text that does not parse as a
        /// decimal, then rounds to digits. A hidden column is skipped row by row, so its total
        /// stays 0, and any value containing * returns "****" at once.
        /// </summary>
        private object GetDecimal(string numField, int digits)
        {
            decimal d = 0.0m;            
            string s;
            decimal temp;
            foreach (DataRow row in table.Rows)
            {
                if (row[numField] == DBNull.Value)
                    continue;
                if (customerHidedFields.Contains(numField)) continue;
                s = row[numField].ToString();
                if (s.IndexOf("*") > -1)
                    return "****";

                temp = 0.0m;
                if (decimal.TryParse(s, out temp))
                {
                    d += temp;
                }
            }
            return NumberUtils.Round(d, digits);
        }

    }
}
