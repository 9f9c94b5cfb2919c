/*
 * Spreads each source row's number values into one column per named date range, taking the ranges
 * from a list of items that each carry a name, a start date and an end date. The constructor turns
 * the range names into the column suffixes that the base class uses when it adds columns
 * "numberField_name". When the base class walks the rows, GetCurRowDistrbutingData matches the
 * row's date against every range that contains it. It returns column-index-to-value pairs, which
 * the base class adds into the output row chosen by the group key. A row with an empty date is
 * sent to the fixed "其他" suffix, and a date that matches no range adds no value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Galbenia.Web.Script;
using System.Data;
using Galbenia.XiWa.Script;

namespace Galbenia.Web.UI
{
    [Serializable]
    public class DateDistributingQueryPagerHelper :  DistributingQueryPagerBaseHelper
    {
        /// <summary>
        /// Name of the source column holding the date that each row is matched against the ranges
        /// by.
        /// </summary>
        private string dateField;
        /// <summary>
        /// Range items, each read by the keys "name", "startdate" and "enddate".
        /// </summary>
        private IList dateList;
        
        public DateDistributingQueryPagerHelper(string pagerId,
              DistributingQueryParams queryParams, IList dateList, string dateField)
            :base(pagerId,queryParams)
        {            
            baseInfoFields = queryParams.baseInfoFields;
            baseInfoKeyFields = queryParams.baseInfoKeyFields;            
            this.dateList = dateList;
            this.dateField = dateField;
            // The range names become the column suffixes, so each range gets one column per number
            // field.
            distributingFilterSymobls = GetDistributingInfoList(dateList);
            distributingType = 1;
        }

        /// <summary>
        /// Keeps the list order, and every item must be an IHashObject with a non-null "name"
        /// value.
        /// </summary>
        private List<string> GetDistributingInfoList(IList dateList)
        {
            List<string> retList = new List<string>();
            foreach (IHashObject item in dateList)
            {
                retList.Add(item["name"].ToString());
            }
            return retList;
        }

        /// <summary>
        /// Builds running sums keyed by number field, group symbol and range name, plus a per-group
        /// sum that has no range part.
        /// </summary>
        private void StatDistrbutingData(DataRow row)
        {
            foreach (string numberField in numberFields)
            {
                if (!row.Table.Columns.Contains(numberField)) continue;
                IList<string> dateFields = GetNewDateFields(row[dateField].ToString());
                foreach (string calDateField in dateFields)
                {
                    string newNumKey = string.Empty;
                    // GetBaseInfoFieldSymbol starts with "_", so a field "qty" with key values A1
                    // and B2 gives "qty__A1_B2", and range "Q1" then gives "qty__A1_B2_Q1".
                    string baseinfoPartKey = numberField + "_" + GetBaseInfoFieldSymbol(row);
                    string dateSymbol = calDateField;
                    newNumKey = baseinfoPartKey + "_" + dateSymbol;
                    GetDisCellSumList(numberField, newNumKey, row);
                    GetDisRowSumList(numberField, baseinfoPartKey, row);
                }
            }
        }

        /// <summary>
        /// Each value goes to both its date column and the total column. If a date falls in two
        /// ranges, the total column is filled only once.
        /// </summary>
        protected override IHashObject GetCurRowDistrbutingData(DataRow row, ref string key, IHashObject baseInfoKeys)
        {
            // The base call fills key from the row's group values, and that key decides which
            // output row receives these cells.
            base.GetCurRowDistrbutingData(row, ref key, baseInfoKeys);
            IHashObject numCellDataList = new HashObject();
            foreach (string numberField in numberFields)
            {
                if (!row.Table.Columns.Contains(numberField)) continue;
                IList<string> dateFields = GetNewDateFields(row[dateField].ToString());
                foreach (string calDateField in dateFields)
                {
                    string baseinfoPartKey = numberField + "_" + GetBaseInfoFieldSymbol(row);
                    // Range columns were added by the base class as "numberField_rangeName", so
                    // this finds the cell for this range.
                    int colIndex = distributingTable.Columns.IndexOf(numberField  + "_" + calDateField);
                    numCellDataList.Add(colIndex.ToString(), row[numberField]);

                    int totalColIndex = distributingTable.Columns.IndexOf(numberField + "_合计");
                    // When a date falls in two ranges, the second pass finds the total index
                    // already present, so the total keeps the value from the first matching range.
                    if (!numCellDataList.ContainsKey(totalColIndex.ToString()))
                        numCellDataList.Add(totalColIndex.ToString(), row[numberField]);
                }
            }
            HashObject curRowData = new HashObject();
            // A new key gets baseInfoKeys.Count. GetDistributingDataSource records the key with
            // its next row index only after this call, and that index equals the count. For
            // example, with two groups already recorded, a new group gets 2, which is the index of
            // the row about to be appended.
            int rowKey = baseInfoKeys.ContainsKey(key) ? (int)baseInfoKeys[key] : baseInfoKeys.Count;
            curRowData.Add(rowKey.ToString(), numCellDataList);
            return curRowData;
        }

        /// <summary>
        /// Returns the name of every range that holds the date, with both bounds inclusive; the
        /// result is empty when no range matches.
        /// </summary>
        private IList<string> GetNewDateFields(string dateParam)
        {
            IList<string> retList = new List<string>();
            if (string.IsNullOrEmpty(dateParam))
            {
                retList.Add("其他");
                return retList;
            }
                
            // Ranges that lack a start or an end are skipped; Convert.ToDateTime throws if the
            // row's date or a bound is not a parseable date.
            foreach (HashObject hobject in dateList)
            {
                DateTime currentDate =Convert.ToDateTime(dateParam);
                string timeStart = hobject.GetValue<string>("startdate");
                string timeEnd = hobject.GetValue<string>("enddate");
                if (string.IsNullOrEmpty(timeStart) ||
                    string.IsNullOrEmpty(timeEnd)) continue;   
                DateTime dateStart = Convert.ToDateTime(timeStart);
                DateTime dateEnd  = Convert.ToDateTime(timeEnd);
                // A bound given without a time parses as midnight, so a time later in the day on
                // the end date falls outside the range.
                if (currentDate >= dateStart && currentDate <= dateEnd)
                {
                    retList.Add(hobject.GetValue<string>("name"));
                }
            }
            return retList;
        }

        /// <summary>
        /// The key is returned unchanged as the symbol.
        /// </summary>
        protected override object GetNumFieldSymbol(object distributingKey)
        {
            return distributingKey;
        }
    }
}
