/*
 * Computes sum, count, average, max and min for each double or decimal column of a DataTable,
 * once, in the constructor, and serves the results through the two-key indexer. Each row feeds
 * every such column's FieldStatData through Update, with null, DBNull and unparsable values
 * counted as 0. Field names match case-insensitively. Asking for a field that was not aggregated
 * creates an empty entry, so every function returns 0 for it.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Galbenia.XiWa.Script.Internal
{
    /// <summary>
    /// 统计内核类，用以统计的数据（表）。
    /// </summary>
    public class XWBusinessStatData
    {
        private const double DBL_DefaultValue = 0.0;
        
        private XWBusinessStatData()
        {
        }

        /// <summary>
        /// 以一个数据表初始化统计对象
        /// </summary>
        /// <param name="table">要统计的数据表</param>
        public XWBusinessStatData(DataTable table) : this()
        {
            // A null table is replaced by an empty one, which leaves the dictionary empty.
            if (table == null)
            {
                InitStatData(new DataTable());
            }
            else
                InitStatData(table);
        }

        /// <summary>
        /// Reading a missing name adds an empty FieldStatData to dict as a side effect.
        /// </summary>
        private FieldStatData this[string fieldName]
        {
            get 
            {
                FieldStatData fieldData;
                if (dict.TryGetValue(fieldName, out fieldData))
                {
                    return fieldData;
                }
                else
                {
                    fieldData = new FieldStatData();
                    dict.Add(fieldName, fieldData);
                    return fieldData;
                }  
            }
        }

        /// <summary>
        /// functionName is sum, count, average, max or min in any letter case; anything else throws
        /// InvalidOperationException. Example: a column holding 3, DBNull and 5 gives sum 8, count
        /// 3, average 8/3, max 5 and min 0.
        /// </summary>
        public double this[string fieldName, string functionName]
        {
            get
            {
                FieldStatData fieldData = this[fieldName];
                return fieldData[functionName];
            }
        }

        private void InitStatData(DataTable table)
        {
            // The dictionary is created before the empty-table check, so lookups also work on an
            // empty table.
            dict = new Dictionary<string, FieldStatData>(StringComparer.OrdinalIgnoreCase);

            if (table == null || table.Rows.Count == 0)
            {
                return;
            }
            
            IList<string> fields = GetStatFields(table);
            foreach (DataRow row in table.Rows)
            {
                InitStatData(fields, row);
            }
        }

        private void InitStatData(IList<string> fields, DataRow row)
        {
            FieldStatData fieldData;
            foreach (string s in fields)
            {
                fieldData = this[s];
                fieldData.Update(GetValue(row, s));
            }
        }

        private Double GetValue(DataRow row, String field)
        {
            Object fieldValue = row[field];
            if (fieldValue == null || fieldValue == DBNull.Value)
            {
                return 0D;
            }

            double doubleValue;
            if (Double.TryParse(fieldValue.ToString(), out doubleValue))
            {
                return doubleValue;
            }

            return 0D;

        }

        private List<string> GetStatFields(DataTable table)
        {
            List<String> retList = new List<String>();
            foreach (DataColumn dc in table.Columns)
            {
                if (!IsNumberType(dc.DataType)) continue;

                retList.Add(dc.ColumnName);
            }
            return retList;
        }

        /// <summary>
        /// Only double and decimal columns qualify; int and every other type are skipped.
        /// </summary>
        private static bool IsNumberType(Type dataType)
        {
            if (dataType == typeof(double))
            {
                return true;
            }
            else if (dataType == typeof(decimal))
            {
                return true;
            }
            else if (dataType == typeof(int))
            {
                return false;
            }
            return false;
        }

        private class FieldStatData
        {
            private const String STR_Total = "sum";

            private const String STR_Count = "count";

            private const String STR_Average = "average";

            private const String STR_Max = "max";

            private const String STR_Min = "min";

            /// <summary>
            /// Running aggregates, updated one row at a time.
            /// </summary>
            private Double total = 0D;

            private Int32 count = 0;

            private Double max = 0D;

            private Double min = 0D;

            /// <summary>
            /// The first Update seeds both max and min with its value; with no rows both stay 0.
            /// </summary>
            private Boolean initializedValue = false;

            /// <summary>
            /// 当前对象的访问器，可以通过键值（sum|count|average|max|min）来访问统计结果
            /// </summary>
            /// <param name="keyName"></param>
            /// <returns></returns>
            internal Double this[String keyName]
            {
                get
                {
                    if (IgnoreCaseCompare(keyName, STR_Total))
                    {
                        return total;
                    }
                    else if (IgnoreCaseCompare(keyName, STR_Count))
                    {
                        return count;
                    }
                    else if (IgnoreCaseCompare(keyName, STR_Average))
                    {
                        return Average;
                    }
                    else if (IgnoreCaseCompare(keyName, STR_Max))
                    {
                        return max;
                    }
                    else if (IgnoreCaseCompare(keyName, STR_Min))
                    {
                        return min;
                    }
                    else throw new InvalidOperationException();
                }
            }

            internal Double Total
            {
                get { return total; }
            }

            internal Double Count
            {
                get { return count; }
            }

            internal Double Average
            {
                get
                {
                    // No values gives an average of 0 instead of dividing by zero.
                    if (count == 0) { return 0; }
                    return total / count;
                }
            }

            internal Double Max
            {
                get { return max; }
            }

            internal Double Min
            {
                get { return min; }
            }

            internal void Update(Double value)
            {
                if (!initializedValue)
                {
                    max = min = value;
                    initializedValue = true;
                }
                total += value;
                count++;
                if (value > max)
                {
                    max = value;
                }
                if (value < min)
                {
                    min = value;
                }
            }

            private static bool IgnoreCaseCompare(string strA, string strB)
            {
                return 0 == String.Compare(strA, strB, true);
            }
        }

        private IDictionary<string, FieldStatData> dict;
    }
}
