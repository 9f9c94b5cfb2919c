/*
 * Builds a cross-tab view of an existing pager's data. Each selected number field is spread into
 * one column per distributing object plus a total column. DistributingQueryPager copies the source
 * pager's current view when it is built and gathers the grid settings into a
 * DistributingQueryParams. On each query it hands off to DistributingQueryPagerHelper, which maps
 * each row's distributing key to a symbol cut to the given layer. Distributing objects are paged
 * apart from rows: the interface SetState stores their page index and size, and DoFormatClientData
 * and ExpandColumn read them to pick which per-symbol columns to show.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Web;
using Galbenia.XiWa.Script;
using Galbenia.XiWa.Script.Internal;
using Galbenia.Web.Script;

namespace Galbenia.Web.UI
{
	[Serializable]
	public class DistributingQueryPager : XWDbPagerDataSource, IPagerDataColumnExpand, IPagerDataState
	{
		/// <summary>
		/// Only sourceTableColumnNames, taken from this table in the constructor, is serialized.
		/// After deserialization this table is null, so the later code reads the saved name list
		/// instead.
		/// </summary>
		[NonSerialized]
		private DataTable sourceTable;

		private DistributingQueryParams disQueryParams = new DistributingQueryParams();

		private string pagerId;
		private int layer;
		private string distributingTypeName; //"Customer"
		private string distibutingKeyName;//"$Customer$CustomerId"
		private IHashObject numberFieldCaptions; //numberFields对应的字段中文
		private ArrayList sourceTableColumnNames;  //源表的column集合
		public IList BaseSummaryFields; //数值列

		public DistributingQueryPager(string pagerId, IHashObject gridInfo, int layer, string connectionString)
			: base(connectionString)
		{
			NeedRequeryWhenReporting = false;
			this.distibutingKeyName = gridInfo["distributingTypeName"].ToString();
			// The key name is split on '$'. For "$Customer$CustomerId" the parts are "",
			// "Customer" and "CustomerId", so index 1 gives the type name and index 2 gives the
			// data field. A key with fewer than two '$' throws IndexOutOfRangeException.
			this.distributingTypeName = this.distibutingKeyName.Split('$')[1];
			// ToTable on the default view takes a snapshot of the source pager's rows as they are
			// currently filtered and sorted.
			sourceTable = ((XWDbPagerDataSource)DbPagerInfo.GetPagerDataSource(pagerId)).QueryData.DefaultView.ToTable();
			this.layer = layer;
			this.pagerId = pagerId;
			this.numberFieldCaptions = (HashObject)gridInfo["numberFields"];
			this.BaseSummaryFields = (IList)gridInfo["summaryFields"];
			this.disQueryParams.numberFields = (IList)gridInfo["summaryFields"];
			this.disQueryParams.numberFieldCaptions = this.numberFieldCaptions;
			this.disQueryParams.baseInfoFields = (HashObject)gridInfo["baseInfoFields"];
			this.disQueryParams.baseInfoKeyFields = (HashObject)gridInfo["baseInfoKeyFields"];
			this.disQueryParams.otherColumnsFields = (IList)gridInfo["otherColumnFields"];
			this.disQueryParams.dateColumnsFields = (IList)gridInfo["dateColumnsFields"];
			disQueryParams.distributingDataField = this.distibutingKeyName.Split('$')[2];
			this.disQueryParams.distributingInfoList = (IList)DistributingQueryPagerBaseHelper.GetDistributingFilterSymobls
				(pagerId, disQueryParams.baseInfoKeyFields, this.distibutingKeyName, this.layer);
			this.sourceTableColumnNames = DistributingQueryPagerBaseHelper.GetTableColumnNames(this.sourceTable);
			// Default paging for distributing objects is page 0 with five objects per page. These
			// values reach disQueryParams only when the interface SetState receives them with
			// turnPage true.
			queryParams["turnPage"] = true;
			queryParams["currentTransPageIndex"] = 0;
			queryParams["transPageSize"] = 5;
		}


		/// <summary>
		/// A new helper is built on every query, so it sees the current disQueryParams, including
		/// the page settings. The dbHelper argument is not used.
		/// </summary>
		protected override DataTable DoQuery(DbHelper dbHelper)
		{
			var disHelper = new DistributingQueryPagerHelper(pagerId, disQueryParams, distibutingKeyName, layer);
			return disHelper.GetDistributingDataSource();
		}

		public override object GetItemList(int first, int count)
		{
			// The rows are copied so DoFormatClientData can drop columns without touching the
			// cached query result. While reporting no columns are dropped, so exports keep every
			// distributing object.
			var sourceTable = GetQueryData().DefaultView.ToTable().Copy();
			if (!IsReporting)
				DoFormatClientData(sourceTable);
			return DbHelper.DataTableToItemList(sourceTable, first, count);
		}

		void IPagerDataState.SetState(object state)
		{
			this.queryParams = (HashObject)state;
			// A state with turnPage true only updates the distributing-object page index and size.
			// Any other state is passed on to SetState.
			if (queryParams.ContainsKey("turnPage") && Convert.ToBoolean(queryParams["turnPage"]))
			{
				disQueryParams.CustomerPageIndex = Convert.ToInt32(queryParams["currentTransPageIndex"]);
				disQueryParams.CustomerPageSize = Convert.ToInt32(queryParams["transPageSize"]);
			}
			else
				SetState(state);
		}

		//格式化前台显示数据
		private void DoFormatClientData(DataTable table)
		{
			//删除分配对象后面的那些客户列
			IList<string> keepFields = new List<string>();
			// keepFields starts with whatever SetKeepFields picks from the saved column names and
			// query settings. The loop then adds numberField_symbol names for the current page of
			// symbols.
			DistributingQueryPagerBaseHelper.SetKeepFields(keepFields, sourceTableColumnNames, queryParams, disQueryParams.numberFields, this.numberFieldCaptions);
			int pageIndex = this.disQueryParams.CustomerPageIndex;
			int pageSize = this.disQueryParams.CustomerPageSize;
			// Example: page index 1 with size 5 visits symbols 5 to 9. If only 7 symbols exist,
			// the loop stops at 7.
			for (int i = pageIndex * pageSize; i < (pageIndex + 1) * pageSize; i++)
			{
				if (i >= this.disQueryParams.distributingInfoList.Count)
				{
					break;
				}
				string baseInfoKeyField = this.disQueryParams.distributingInfoList[i].ToString();   //其实就是symbol
				foreach (KeyValuePair<string, object> field in this.numberFieldCaptions)
				{
					string numberField = field.Key.ToString();
					if (!this.disQueryParams.numberFields.Contains(numberField))
						continue;
					if (keepFields.Contains(numberField + "_" + baseInfoKeyField.ToString()))
						continue;
					keepFields.Add(numberField + "_" + baseInfoKeyField.ToString());
				}
			}
			// Columns are enumerated on a clone so they can be removed from table without changing
			// the collection being walked.
			DataTable keepTable = table.Clone();
			foreach (DataColumn c in keepTable.Columns)
			{
				if (!keepFields.Contains(c.ColumnName))
					table.Columns.Remove(c.ColumnName);
			}
		}
		//用于显示表格底部统计行
		public override void AddSummaryItems(SummaryItemCollection items)
		{
			// Summary items cover every distributing object, not just the current page, and then
			// add one total per selected number field. The names use the same numberField_symbol
			// and numberField_合计 pattern as the helper's table columns.
			foreach (string baseInfoKeyField in this.disQueryParams.distributingInfoList)
			{
				foreach (KeyValuePair<string, object> kv in this.numberFieldCaptions) //numberFields = user数值列集合
				{
					string numberField = kv.Key.ToString();
					if (!this.disQueryParams.numberFields.Contains(numberField))
						continue;
					items.Add(numberField + "_" + baseInfoKeyField.ToString());		//ex:ActualSumFlag1_2265
				}
			}
			foreach (KeyValuePair<string, object> kv in this.numberFieldCaptions)   //总计列
			{
				string numberField = kv.Key.ToString();
				if (!this.disQueryParams.numberFields.Contains(numberField))
					continue;
				items.Add(numberField + "_合计");
			}
		}

		public void ExpandColumn(ColumnExpandInfo info)
		{
			DataTable sourceData = this.GetQueryData();
			info.Name = "Customer";     //扩展的baseinfoType
			int pageIndex = this.disQueryParams.CustomerPageIndex;
			int pageSize = this.disQueryParams.CustomerPageSize;
			// Reporting widens the page to the whole symbol list so every distributing object gets
			// columns. With an empty list the loop does not run.
			if (this.IsReporting)
			{
				pageIndex = 0;
				pageSize = this.disQueryParams.distributingInfoList.Count;
			}
			for (int i = pageIndex * pageSize; i < (pageIndex + 1) * pageSize; i++)
			{
				if (i >= this.disQueryParams.distributingInfoList.Count)
					return;
				SetExpandColumnInfo(info, i);
			}
		}
		//设置客户维度列
		private void SetExpandColumnInfo(ColumnExpandInfo info, int i)
		{
			// Each symbol adds one caption. For each selected number field it also adds a data
			// field that matches the table column and a report header that joins the display name
			// and the field caption.
			string symbol = this.disQueryParams.distributingInfoList[i].ToString();
			string displayName = DistributingQueryPagerBaseHelper.GetBaseInfoDisplayField(distributingTypeName, symbol).ToString();
			info.Captions.Add(displayName);
			foreach (KeyValuePair<string, object> field in this.numberFieldCaptions)
			{
				string numberField = field.Key.ToString();
				if (!this.disQueryParams.numberFields.Contains(numberField))
					continue;
				info.DataFields.Add(numberField + "_" + symbol.ToString());

				string numberCaption = field.Value.ToString();
				info.ReportFields.Add(displayName + "_" + numberCaption);
			}
		}

	}

	/// <summary>
	/// Feeds rows into the base helper's distributing table. It takes its symbol list from the
	/// parameters, drops the distributing key from the inherited baseInfoFields, and cuts each key
	/// to the prefix for the chosen layer.
	/// </summary>
	[Serializable]
	public class DistributingQueryPagerHelper : DistributingQueryPagerBaseHelper
	{

		private int layer;
		private string distributingTypeName; //"Customer"
		private string distibutingKeyName;//"$Customer$CustomerId"

		public DistributingQueryPagerHelper(string pagerId, DistributingQueryParams queryParams, string distibutingKeyName, int layer)
			: base(pagerId, queryParams)
		{
			this.layer = layer;
			this.distibutingKeyName = distibutingKeyName;
			this.distributingTypeName = this.distibutingKeyName.Split('$')[1];
			if (this.baseInfoFields.ContainsKey(distibutingKeyName))
				this.baseInfoFields.Remove(distibutingKeyName);
			distributingFilterSymobls = queryParams.distributingInfoList; //分配对象集合  
			this.distributingType = 0;	//最底层

		}

		/// <summary>
		/// Returns a one-entry map from a row position to a map of column index to value. Each
		/// number field present in the row puts its value under the index of its numberField_symbol
		/// column and again under numberField_合计; IndexOf gives -1 for a missing column. The outer
		/// key is key's stored position in baseInfoKeys, or baseInfoKeys.Count for a new key, e.g.
		/// "22" after 22 entries.
		/// </summary>
		protected override IHashObject GetCurRowDistrbutingData(DataRow row, ref string key, IHashObject baseInfoKeys)
		{
			base.GetCurRowDistrbutingData(row, ref key, baseInfoKeys);
			IHashObject fieldsLog = new HashObject();
			string key_value = this.distributingDataField;
			foreach (string numberField in this.numberFields)
			{
				if (!row.Table.Columns.Contains(numberField))
					continue;
				// The symbol comes from this row's distributing data field, cut to the layer
				// prefix by GetNumFieldSymbol.
				string baseInfoKeyField = this.GetNumFieldSymbol(row[key_value].ToString()).ToString(); //"1_615"
				int intfield = this.distributingTable.Columns.IndexOf(numberField + "_" + baseInfoKeyField);
				fieldsLog.Add(intfield.ToString(), row[numberField]); //"14_615", "9"
				//添加合计
				int totalIntfield = this.distributingTable.Columns.IndexOf(numberField + "_合计");
				fieldsLog.Add(totalIntfield.ToString(), row[numberField]); //"14_合计", "9"
			}
			IHashObject actualList = new HashObject();
			int count = baseInfoKeys.ContainsKey(key) ? (int)baseInfoKeys[key] : baseInfoKeys.Count; //22
			actualList.Add(count.ToString(), fieldsLog); //“22”， "14_615", "9"
			return actualList;
		}
		//从baseinfokey取symbol
		protected override object GetNumFieldSymbol(object distributingKey)
		{
			XWBaseInfoConfig baseInfoConfig = XWSettings.FindBaseInfo(distributingTypeName);
			//递归层数之前的长度
			int lastlength = (this.layer - 1) * baseInfoConfig.LayerGrowthLength + baseInfoConfig.RootLayerIdLength;
			//如果改变了baseinfokeyfield值，将不能再计算keystring,要重新取得id
			if (baseInfoConfig.UseKeyId && (distributingKey != null && (!string.IsNullOrEmpty(distributingKey.ToString()))))
			{
				// With UseKeyId the incoming value is looked up as an id, and the cached record's
				// KeyField value replaces it. An id with no cached record is kept unchanged.
				XWBaseInfoCache cache = XWPagerDataSourceHelper.GetBaseInfoCache(XWProfileCache.Current, distributingTypeName);
				IHashObject record = cache.GetRecord(distributingKey);
				if (record != null) distributingKey = record.GetValue<string>(baseInfoConfig.KeyField);
			}
			// Example: layer 2, LayerGrowthLength 4 and RootLayerIdLength 5 give (2 - 1) * 4 + 5 =
			// 9, so "000010001000" becomes "000010001". Keys no longer than that are returned
			// whole.
			string upLayerField = string.Empty;
			string key = distributingKey.ToString();
			if (key.Length > lastlength)
				upLayerField = key.Substring(0, lastlength);
			else
				upLayerField = key;
			return upLayerField;
		}
	}
}
