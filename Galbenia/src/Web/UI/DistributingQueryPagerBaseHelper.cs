/*
 * Builds a pivot-style table from a pager's current query result. Source rows are grouped by their
 * base-info key values and their non-distributing date columns. Each number field is spread into
 * extra columns named "numberField_symbol", plus one "_合计" total column per field. The constructor
 * copies the pager's current view into sourceTable and clones its schema into distributingTable.
 * GetDistributingDataSource then adds the extra columns and walks the source rows, appending one
 * output row per new group key and adding the subclass's column-index-to-value pairs into that
 * row; at the end it drops the columns it does not keep. Static helpers serve the report page:
 * they list distinct base-info IDs cut to a layer's length, resolve their display names, and build
 * the list of column names to keep.
 */
using System;
using System.Data;
using Carpa;
using Galbenia.Web.UI;
using Galbenia.XiWa;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using Galbenia.XiWa.Script.Internal;
using System.Collections;
using System.Collections.Generic;

namespace Galbenia.Web.UI
{
    [Serializable]
    public abstract class DistributingQueryPagerBaseHelper
    {
        /// <summary>
        /// Detached copy of the pager's current view, holding the rows that are read.
        /// </summary>
        protected DataTable sourceTable;
        /// <summary>
        /// Starts with sourceTable's schema and no rows. Extra columns are added after the source
        /// columns, so source column positions stay the same.
        /// </summary>
        protected DataTable distributingTable;
        protected IHashObject baseInfoFields;
        protected IList numberFields;
        protected IHashObject numerFieldExpressions;
        private IHashObject numerFieldAllowSummary;
        protected IHashObject baseInfoKeyFields;
        /// <summary>
        /// Running cell sums keyed by strings that subclasses build.
        /// </summary>
        protected IHashObject disCellSumList;
        /// <summary>
        /// Suffixes for the extra columns, set by the subclass constructor.
        /// </summary>
        protected IList distributingFilterSymobls; 
        protected string distributingDataField;
        protected int distributingType; 
        /// <summary>
        /// Defaults to an empty list, and the constructor keeps it when the parameter is null.
        /// </summary>
        private IList otherColumnsFields = new List<string>();
        /// <summary>
        /// Defaults to an empty list, so the loops over it run zero times when no date columns are
        /// given.
        /// </summary>
        protected IList dateColumnsFields = new List<string>();
        /// <summary>
        /// Running sums per number field and group, with no symbol part in the key.
        /// </summary>
        protected IHashObject disRowSumList = new HashObject();
        protected IHashObject newExpressions = new HashObject();
        private IHashObject summaryExpressions = new HashObject();
        private int pageIndex = 0;
        private int pageSize = 5;  

        /// <summary>
        /// The pager under pagerId must already exist and be an XWDbPagerDataSource, or the cast
        /// throws.
        /// </summary>
        public DistributingQueryPagerBaseHelper(string pagerId,  DistributingQueryParams queryParams)
        {
            disCellSumList = new HashObject();
            distributingFilterSymobls = new List<string>();
            numberFields = GetVisibleNumberFields(queryParams);
            numerFieldExpressions = queryParams.numerFieldExpressions;
            numerFieldAllowSummary = queryParams.numerFieldAllowSummary;
            baseInfoFields = queryParams.baseInfoFields;
            baseInfoKeyFields = queryParams.baseInfoKeyFields;
            otherColumnsFields = queryParams.otherColumnsFields ?? otherColumnsFields;
            dateColumnsFields = queryParams.dateColumnsFields ?? dateColumnsFields;
            distributingDataField = queryParams.distributingDataField;           
            pageIndex = queryParams.CustomerPageIndex;
            pageSize = queryParams.CustomerPageSize;
            XWDbPagerDataSource pagerSource = (XWDbPagerDataSource)DbPagerInfo.GetPagerDataSource(pagerId);
            // DefaultView.ToTable keeps the view's current filter and sort, and Copy detaches the
            // result from the pager's data.
            sourceTable = pagerSource.QueryData.DefaultView.ToTable().Copy();
            // Clone copies the schema only, with no rows.
            distributingTable = sourceTable.Clone();
        }

        /// <summary>
        /// Keeps the order of numberFieldCaptions' keys and drops any number field that has no
        /// caption.
        /// </summary>
        private IList GetVisibleNumberFields(DistributingQueryParams queryParams)
        {
            IList visibleNumberFields = new List<string>();
            foreach (string key in queryParams.numberFieldCaptions.Keys)
            {
                if (queryParams.numberFields.Contains(key)) visibleNumberFields.Add(key);
            }
            return visibleNumberFields;
        }

        /// <summary>
        /// The third argument must split on '$' into at least three parts: part 1 is the base-info
        /// name and part 2 is the source column that holds the IDs. Returns distinct ID prefixes in
        /// the order they are first seen.
        /// </summary>
        internal static IList<string> GetDistributingFilterSymobls(string pagerId, IHashObject baseInfoKeyFields, string distributingKeyName, int layer)
        {
            DataTable pageDatasourceTable = ((XWDbPagerDataSource)DbPagerInfo.GetPagerDataSource(pagerId)).QueryData.DefaultView.ToTable();
            IList<string> retList = new List<string>();
            string baseInfoName = distributingKeyName.Split('$')[1];
            string distributingKey = distributingKeyName.Split('$')[2];
            XWBaseInfoConfig config = XWSettings.FindBaseInfo(baseInfoName);
            // Prefix length for a layer. With a root length of 5 and a growth of 4, layer 1 gives
            // 5 and layer 3 gives (3-1)*4+5 = 13.
            int length = (layer - 1) * config.LayerGrowthLength + config.RootLayerIdLength;
            foreach (DataRow row in pageDatasourceTable.Rows)
            {
                string id = row[distributingKey].ToString();
                // With UseKeyId, the column holds a record key, which is swapped for the record's
                // KeyField value; if no record is found, the raw value is kept.
                if (config.UseKeyId && !string.IsNullOrEmpty(id))
                {
                    XWBaseInfoCache cache = XWPagerDataSourceHelper.GetBaseInfoCache(XWProfileCache.Current, baseInfoName);
                    IHashObject record = cache.GetRecord(id);
                    if (record != null) id = record.GetValue<string>(config.KeyField);
                } 
                string newTypeID = string.Empty;
                // IDs shorter than the layer length are kept whole.
                if (id.Length < length) newTypeID = id;
                else newTypeID = id.Substring(0, length);
                if (retList.Contains(newTypeID))
                {
                    continue;
                }
                retList.Add(newTypeID);
            }
            return retList;
        }

        /// <summary>
        /// Returns the names in the table's column order.
        /// </summary>
        internal static ArrayList GetTableColumnNames(DataTable table)
        {
            ArrayList calumnNames = new ArrayList();
            foreach (DataColumn column in table.Columns)
            {
                calumnNames.Add(column.ColumnName);
            }
            return calumnNames;
        }

        /// <summary>
        /// Appends to keepFields, without duplicates, the source column names, then a "_合计" total
        /// name for each captioned field that is also in numberFields, then "sortno". "sortno" is
        /// added without a duplicate check.
        /// </summary>
        internal static void SetKeepFields(IList<string> keepFields, ArrayList sourceTableColumnNames,
                                           IDictionary<string,object> queryParams, IList numberFields,
                                           IHashObject  numberFieldCaptions)
        {
            // For the "UpdateJoins" command, queryParams must be an IHashObject whose "Data" holds
            // KeyField and DisplayField. The joined column name is added to the caller's
            // sourceTableColumnNames list.
            if (queryParams.ContainsKey("Command") && queryParams["Command"].ToString() == "UpdateJoins")
            {
                IHashObject param = (IHashObject)queryParams;
                IHashObject data = param.GetValue<IHashObject>("Data");
                string keyField = data.GetValue<string>("KeyField");
                string displayField = data.GetValue<string>("DisplayField");
                sourceTableColumnNames.Add(string.Format("{0}_{1}", keyField, displayField));
            }
            foreach (object name in sourceTableColumnNames)
            {
                if (keepFields.Contains(name.ToString())) continue;
                keepFields.Add(name.ToString());
            }

            foreach (KeyValuePair<string,object> kvp in numberFieldCaptions)
            {
                string key = kvp.Key.ToString();
                if (!numberFields.Contains(key)) continue;
                string totalName = string.Format("{0}_合计", key);
                if (keepFields.Contains(totalName)) continue;
                keepFields.Add(totalName);
            }
            keepFields.Add("sortno");
        }

        /// <summary>
        /// Resolves a stored value to the base-info record's display text, and returns the "其他"
        /// label when no record or display value is found.
        /// </summary>
        public static object GetBaseInfoDisplayField(string typeName, string dataFieldValue)
        {
            // A missing cache is invalidated first, so the following lookup builds it again.
            if (XWProfileCache.Current.GetBaseInfoCache(typeName) == null) XWProfileCache.Current.InvalidateBaseInfoCache(typeName);
            XWBaseInfoConfig config = XWSettings.FindBaseInfo(typeName);
            XWBaseInfoCache cache = XWPagerDataSourceHelper.GetBaseInfoCache(XWProfileCache.Current, typeName);
            if (config.UseKeyId)
            {
                // A value that is not in the key index triggers one cache refresh before it is
                // mapped to the record ID.
                if(!cache.KeyValueIndexs.ContainsKey(dataFieldValue)) cache.Refresh();
                dataFieldValue = cache.KeyValueIndexs.GetValue<string>(dataFieldValue);
            }
            IHashObject record = cache.GetRecord(dataFieldValue);
            string legendValue = record != null?record.GetValue<string>(config.DisplayField, null):null;
            return legendValue ?? "其他";
        }

        /// <summary>
        /// The first value for a key is stored as it is, even if it is not numeric. A later numeric
        /// value is added only when the stored value parses, so 3 then 4 gives 7, while a stored
        /// "**" stays "**". A later non-numeric value replaces the stored one only if it contains
        /// '*'; otherwise it is ignored.
        /// </summary>
        protected void GetDisCellSumList(string numField, string newNumKey, DataRow row)
        {

            if (disCellSumList.ContainsKey(newNumKey))
            {
                decimal sum = 0;
                decimal temp = 0;
                if (!decimal.TryParse(row[numField].ToString(), out  temp))
                {
                    if (row[numField].ToString().IndexOf('*') > -1)
                        disCellSumList[newNumKey] = row[numField];
                    return;
                }
                if (decimal.TryParse(disCellSumList[newNumKey].ToString(), out  sum))
                    disCellSumList[newNumKey] = sum + temp;
            }
            else
                disCellSumList.Add(newNumKey, row[numField]);

        }

        /// <summary>
        /// Same as GetDisCellSumList, except that a stored value that does not parse counts as 0.
        /// So a stored "**" followed by 4 gives 4.
        /// </summary>
        protected void GetDisRowSumList(string numField, string baseinfoPartKey, DataRow row)
        {
            if (disRowSumList.ContainsKey(baseinfoPartKey))
            {
                decimal sum = 0;
                decimal temp = 0;
                if (!decimal.TryParse(row[numField].ToString(), out  temp))
                {
                    if (row[numField].ToString().IndexOf('*') > -1)
                        disRowSumList[baseinfoPartKey] = row[numField];
                    return;
                }
                if (!decimal.TryParse(disRowSumList[baseinfoPartKey].ToString(), out  sum))
                    sum = 0;
                disRowSumList[baseinfoPartKey] = sum + temp;
            }
            else
                disRowSumList.Add(baseinfoPartKey, row[numField]);
        }

        /// <summary>
        /// hasValues maps a row index string to a HashObject of column index strings and values;
        /// the row must already exist in distributingTable.
        /// </summary>
        protected void FillDistributingData(IHashObject hasValues)
        {
            foreach (string rowKey in hasValues.Keys)
            {
                int rowIndex = Convert.ToInt32(rowKey);
                HashObject colValues = hasValues[rowKey] as HashObject;
                FillDataToTable(rowIndex, colValues);
            }            
        }

        /// <summary>
        /// DBNull counts as 0, so an empty cell receiving 5 and then 2 ends at 7. A cell that
        /// already holds a non-numeric value is left alone. An incoming value that is not numeric
        /// is written only if it contains '*'.
        /// </summary>
        private void FillDataToTable(int rowIndex, HashObject colValues)
        {            
            foreach (string colKey in colValues.Keys)
            {
                int colIndex = Convert.ToInt32(colKey); 
                object returnValue = distributingTable.Rows[rowIndex][colIndex] == DBNull.Value?0:distributingTable.Rows[rowIndex][colIndex];
                decimal numValue = 0;
                decimal addValue = 0; 
                if (!decimal.TryParse(returnValue.ToString(), out numValue))
                {                    
                    continue;
                }
                string param = colValues.GetValue<string>(colKey);
                if (decimal.TryParse(param, out addValue))
                {
                    distributingTable.Rows[rowIndex][colIndex] = numValue + addValue;
                }
                else
                {
                    if (param.IndexOf('*') > -1)
                       distributingTable.Rows[rowIndex][colIndex] = param;
                    continue;
                } 
            }
        }

        /// <summary>
        /// Builds the group key by adding each value plus "_". For example, key values A1 and B2
        /// give "A1_B2_". The distributing column and missing key columns are skipped.
        /// </summary>
        private string SetBaseInfoValues(DataRow row)
        {
            string returnStr = string.Empty;
            foreach (KeyValuePair<string,object> kvp in baseInfoKeyFields)
            {              
                string dataField = kvp.Value.ToString();
                if (dataField.Equals(distributingDataField)) continue;
                if (!row.Table.Columns.Contains(dataField)) continue; 
                returnStr += string.Format("{0}_", row[dataField]);
            }

            for (int i = 0; i <= dateColumnsFields.Count - 1; i++)
            {
                string typeName = dateColumnsFields[i].ToString();
                // Every date column must exist in the row, because it is read before the
                // distributing-field check. Empty dates map to "其他" so that they group together.
                string dataField = row[typeName.ToString()].ToString();                
                if (dataField == "") dataField = "其他";               
                if (typeName == distributingDataField) continue; 
                returnStr += string.Format("{0}_", dataField);       
            }
            return returnStr;
        }

        /// <summary>
        /// Subclasses override this, call the base to fill key, and return their own cell map; the
        /// base returns an empty map.
        /// </summary>
        protected virtual IHashObject GetCurRowDistrbutingData(DataRow row, ref string key, IHashObject baseInfoKeys)
        {
            key = SetBaseInfoValues(row);
            return new HashObject();
        }

        /// <summary>
        /// Every number field must be a column of sourceTable, or reading its DataType fails. Total
        /// columns are added after all symbol columns, and each new column gets the source field's
        /// type.
        /// </summary>
        private void AddNewColumns()
        {
            foreach (string curValue in distributingFilterSymobls)
            {
                foreach (var item in numberFields)
                {
                    string numberField = (string)item;
                    Type type = sourceTable.Columns[numberField].DataType;
                    string addedName = string.Format("{0}_{1}", numberField, curValue);
                    if (!distributingTable.Columns.Contains(addedName))  distributingTable.Columns.Add(addedName, type);
                }         
            }
            foreach (var item in numberFields)
            {
                string numberField = (string)item;
                Type type = sourceTable.Columns[numberField].DataType;
                string totalName = string.Format("{0}_合计", numberField);
                if (!distributingTable.Columns.Contains(totalName)) distributingTable.Columns.Add(totalName, type);
            }
        }

        /// <summary>
        /// Only columns that also exist in sourceTable are judged, so the added "_symbol" and "_合计"
        /// columns always stay. Save lists are checked first, so a kept column is never removed.
        /// Otherwise, fixed cache fields, the distributing key, and any name without "_" are
        /// removed; for example, a plain "remark" column is dropped.
        /// </summary>
        private void RemoveTableColumn(DataTable table)
        {
            IList<string> removeFields = new List<string>();
            IList<string> cacheIndex = new List<string>();
            IList<string> cacheFilterIndex = new List<string>();
            LoadRemoveFields(cacheFilterIndex);
            LoadSaveIndexs(cacheIndex);
            foreach (DataColumn column in table.Columns)
            {
                string columnName = column.ColumnName.ToLower();
                if (!sourceTable.Columns.Contains(columnName)) continue;
              
                if (cacheIndex.Contains(columnName)) continue;
                 if (dateColumnsFields.Contains(columnName)) continue;
                if (cacheFilterIndex.Contains(columnName)) removeFields.Add(columnName);
                if (columnName.IndexOf("_") < 0) removeFields.Add(columnName);
            }
            // Removal happens after the enumeration, because changing Columns while looping over
            // it would throw.
            foreach (string columnName in removeFields)
            {
                if (table.Columns.Contains(columnName)) table.Columns.Remove(columnName);
            }
        }

        /// <summary>
        /// Each key of baseInfoKeyFields must hold a base-info name after its first '$'. Names are
        /// lowercased to match RemoveTableColumn.
        /// </summary>
        private void LoadRemoveFields(IList<string> removeIndexs)
        {
            foreach (KeyValuePair<string, object> kvp in baseInfoKeyFields)
            {
                string baseInfoName = kvp.Key.Split('$')[1];
                string idName = kvp.Value.ToString().ToLower();
                if (idName == distributingDataField) removeIndexs.Add(idName);
                XWBaseInfoConfig config = XWSettings.FindBaseInfo(baseInfoName);
                if (config == null) continue;
                foreach (string dataField in config.FixedCacheField)
                {
                    removeIndexs.Add(string.Format("{0}_{1}", kvp.Value.ToString().ToLower(), dataField.ToLower()));
                }
            }
        }

        /// <summary>
        /// Keeps each key column except the distributing one, plus "key_field" for each field
        /// configured in baseInfoFields, all lowercased.
        /// </summary>
        private void LoadSaveIndexs(IList<string> saveIndex)
        {
            foreach (KeyValuePair<string, object> kvp in baseInfoKeyFields)
            {
                string baseInfoName = kvp.Key.Split('$')[1];
                string keyName = kvp.Value.ToString().ToLower();
                if (keyName != distributingDataField) saveIndex.Add(keyName);
                if (!this.baseInfoFields.ContainsKey(kvp.Key)) continue;
                IHashObject baseInfoFields = this.baseInfoFields.GetValue<IHashObject>(kvp.Key);
                foreach (string dataField in baseInfoFields.Keys)
                {
                    saveIndex.Add(string.Format("{0}_{1}", keyName.ToLower(), dataField.ToLower()));
                }
            }
        }

        /// <summary>
        /// Fills three lists: key columns, "key_fixedField" names, and "key_field" names. Only the
        /// key part of the last list is lowercased.
        /// </summary>
        private void LoadSaveIndexs(IList<string> baseInfoIndex, IList<string> keyIndex, IList<string> fixedFieldIndex)
        {
            foreach (KeyValuePair<string, object> kvp in baseInfoKeyFields)
            {
                keyIndex.Add(kvp.Value.ToString());
                string baseInfoName = kvp.Key.Split('$')[1];
                XWBaseInfoConfig config = XWSettings.FindBaseInfo(baseInfoName);
                if (config == null) continue;
                foreach (string dataField in config.FixedCacheField)
                {
                    fixedFieldIndex.Add(string.Format("{0}_{1}", kvp.Value,dataField));
                }
            }
            foreach (KeyValuePair<string, object> kvp in baseInfoKeyFields)
            {
                string baseName = kvp.Key.Split('$')[1];
                string keyName = kvp.Value.ToString();
                if (!this.baseInfoFields.ContainsKey(kvp.Key)) continue;
                IHashObject baseInfoFields = this.baseInfoFields.GetValue<IHashObject>(kvp.Key);
                foreach (string dataField in baseInfoFields.Keys)
                {
                    baseInfoIndex.Add(string.Format("{0}_{1}", keyName.ToLower(), dataField));
                }
            }
        }

        /// <summary>
        /// Each value is prefixed with "_", so values A1 and B2 give "_A1_B2". Unlike
        /// SetBaseInfoValues, this keeps the distributing column.
        /// </summary>
        protected string GetBaseInfoFieldSymbol(DataRow row)
        {
            string symbol = string.Empty;
            foreach (object item in baseInfoKeyFields.Values)
            {
                string key = item.ToString();
                if (!row.Table.Columns.Contains(key)) continue;
                symbol += string.Format("_{0}", row[item.ToString()]);
            }
            for (int i = 0; i <= dateColumnsFields.Count - 1; i++)
            {
                string dateKey = dateColumnsFields[i].ToString();
                if (dateKey != distributingDataField) symbol += string.Format("_{0}", row[dateKey]);
            }
            return symbol;
        }

        /// <summary>
        /// Columns must exist before any cell is filled by index, and the group key is recorded
        /// only after the subclass has seen the current count.
        /// </summary>
        public DataTable GetDistributingDataSource()
        {
            AddNewColumns();
            IHashObject baseInfoKeys = new HashObject();
            int rowIndex = 0; 
            foreach (DataRow sourceRow in sourceTable.Rows)
            {
                string curKey = string.Empty;
                IHashObject curData = GetCurRowDistrbutingData(sourceRow, ref curKey, baseInfoKeys);
                if (!baseInfoKeys.ContainsKey(curKey))
                {
                    baseInfoKeys.Add(curKey, rowIndex);
                    DataRow distributingRow = distributingTable.NewRow();
                    // Copying by position works because distributingTable began as a clone of
                    // sourceTable, and the added columns come after the source columns.
                    for (int i = 0; i < sourceTable.Columns.Count; i++) distributingRow[i] = sourceRow[i];
                    distributingTable.Rows.Add(distributingRow);
                    rowIndex++;
                }
                FillDistributingData(curData);
            }
            // Columns are removed last, because FillDataToTable relies on the column indexes that
            // were computed before removal.
            RemoveTableColumn(distributingTable);
            return distributingTable;
        }

        protected abstract object GetNumFieldSymbol(object distributingKey);
    }
}
