/*
 * Builds the data behind a base-info filter dialog. Initialize reads the pager ID, type name, key
 * field and root layer length from the page parameters. It takes the ungrouped query data of that
 * pager and wraps it in a BaseInfoFilterSource, which goes into the context with the dialog title.
 * The source cuts each key to its root-layer prefix, keeps one entry per distinct prefix, and
 * builds a table of check flag, key and display name. That table is cached in session state under
 * the pager ID until InvalidateCache removes it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;

namespace Galbenia.Web.UI
{
	public class BaseInfoFilterService : DbPageService
	{
		public override void Initialize()
		{
			base.Initialize();
			// 分页器ID
			String pagerID = this.PageParams.GetValue<String>("pagerID");
			String typeName = this.PageParams.GetValue<String>("typeName");
			String keyField = this.PageParams.GetValue<String>("keyField");
			// 过滤表达式
			String baseInfoFilterExpr = this.PageParams.GetValue<String>("baseInfoFilterExpr");
			// A zero here makes BaseInfoFilterSource fall back to the configured root layer
			// length.
			int rootLayerIdLength = this.PageParams.GetValue<int>("RootLayerIdLength");

			// 创建行级分页器数据源
			XWDbPagerDataSourceBase pagerSource = (XWDbPagerDataSourceBase)this.GetPagerDataSource(pagerID);
			// The cast requires the pager registered under pagerID to derive from
			// XWDbPagerDataSourceBase. The table read here is kept by the source as the raw input
			// for GetBaseInfo.
			BaseInfoFilterSource source = new BaseInfoFilterSource(pagerSource.GetQueryData(GroupingState.None), typeName, keyField, rootLayerIdLength);

			// Filter对话框TreeList数据
			this.Context["dataSource"] = source;

			// 对话框标题
			this.Context["title"] = this.PageParams.GetValue<String>("title", "基本信息过滤");
		}
	}

	[Serializable]
	public class BaseInfoFilterQueryParams
	{
		public Boolean SelectedAll = false;
	}

	[Serializable]
	internal class BaseInfoFilterSource : PagerDataSource<BaseInfoFilterQueryParams>, IPagerDataSourceGetQueryParams
	{
		private DataTable table;
		private String typeName;
		private String keyField;
		/// <summary>
		/// The constructor replaces both defaults. Keys are cut to rootLayerIdLength, and a cut key
		/// must be at least layerGrowthLength long to be kept.
		/// </summary>
		private int rootLayerIdLength = 5;
		private int layerGrowthLength = 5;
		private HashObjectList hasList = new HashObjectList();

		public BaseInfoFilterSource(DataTable table, String typename, String keyfiled, int rootLayerIdLength)
		{
			this.table = table;
			this.typeName = typename;
			this.keyField = keyfiled;
			this.rootLayerIdLength = rootLayerIdLength;
			// The result is used without a null check, so the type name must resolve to a
			// configuration.
			XWBaseInfoConfig baseInfoConfig = XWSettings.FindBaseInfo(typename);

			// A non-zero length from the caller wins over the configured one; the growth length
			// always comes from the configuration.
			if (this.rootLayerIdLength == 0) this.rootLayerIdLength = baseInfoConfig.RootLayerIdLength;
			this.layerGrowthLength = baseInfoConfig.LayerGrowthLength;
			
			// Rows built later get this value in their chk column, so nothing starts out selected.
			this.queryParams.SelectedAll = false;
		}

		// 缓存所有查询数据
		private DataTable QueryData
		{
			get
			{
				// The first access builds the table through GetBaseInfo and stores it. Later
				// accesses from GetItemCount, GetItemList and SetQueryParams reuse it until
				// InvalidateCache runs.
				DataTable data = (DataTable)SessionCacheManager.Get(base.PagerId);
				if (data == null)
				{
					data = GetBaseInfo();
					SessionCacheManager.Add(base.PagerId, data);
				}
				return data;
			}
		}

		public override void InvalidateCache()
		{
			SessionCacheManager.Remove(base.PagerId);
		}

		public override int GetItemCount()
		{
			return QueryData.Rows.Count;
		}

		public override object GetItemList(int first, int count)
		{
			return DbHelper.DataTableToItemList(QueryData, first, count);
		}

		public override void SetQueryParams(IHashObject queryParams)
		{
			base.SetQueryParams(queryParams);
			// 全选与反选
			foreach (DataRow row in QueryData.Rows)
			{
				// The flag is read after the base call, so every cached row gets whatever
				// select-all value the base call left in queryParams.
				row["chk"] = this.queryParams.SelectedAll;
			}
		}

		/// <summary>
		/// Collects distinct cut layer IDs from the raw table, each mapped to the first full key
		/// that produced it, then turns them into the display table. Returns null when the type has
		/// no base-info configuration.
		/// </summary>
		private DataTable GetBaseInfo()
		{
			IHashObject indexs = new HashObject();
			XWBaseInfoConfig baseInfoConfig = XWSettings.FindBaseInfo(typeName);
			if (baseInfoConfig == null) return null;
			XWBaseInfoCache baseInfoCache = Galbenia.XiWa.Script.Internal.XWPagerDataSourceHelper.GetBaseInfoCache(XWProfileCache.Current, typeName);
			int minLength = rootLayerIdLength;	// 最小长度
			String layerID;
			String keyvalue;

			// 裁剪所有key
			foreach (DataRow row in table.Rows)
			{
				layerID = String.Empty;
				keyvalue = String.Empty;

				// Both variables start from the trimmed key; keyvalue keeps the original while
				// layerID is rewritten below.
				keyvalue = layerID = row[keyField].ToString().Trim();
				if (String.IsNullOrEmpty(keyvalue) || String.IsNullOrEmpty(layerID))
				{
					// 无效层级ID或者KeyValue，继续下一轮
				}
				else
				{
					// With UseKeyId the table holds record IDs, so the configured key field of the
					// cached record becomes the layer ID; rows with no cached record are skipped.
					if (baseInfoConfig.UseKeyId)
					{
						IHashObject record = baseInfoCache.GetRecord(layerID);
						if (record == null) continue;
						layerID = record.GetValue<String>(baseInfoConfig.KeyField);
					}

					// 根据LayerLength从layer中截取
					if (layerID.Length >= minLength)
					{
						// Example with minLength 5: "0100203" becomes "01002", while a 3-character
						// key is left unchanged.
						layerID = layerID.Substring(0, minLength);
					}

					// 过滤长度小于生长长度的 layerid
					if (layerID.Length < layerGrowthLength)
					{
						// Example with growth length 5: "010" is dropped here, "01002" is kept.
						continue;
					}

					// The first key with a given prefix wins; later keys with the same prefix are
					// ignored.
					if (!indexs.ContainsKey(layerID))
					{
						indexs.Add(layerID, keyvalue);
					}
				}
			}
			DataTable keyNames = GetBaseInfo(indexs, baseInfoConfig, baseInfoCache);

			return keyNames;
		}

		/// <summary>
		/// Builds a table with columns chk, the key field and name, one row per collected prefix in
		/// the enumeration order of indexs.
		/// </summary>
		private DataTable GetBaseInfo(IHashObject indexs, XWBaseInfoConfig baseInfoConfig, XWBaseInfoCache baseInfoCache)
		{
			DataTable tmpdt = new DataTable();	// 采集的表
			tmpdt.Columns.Add("chk", typeof(Boolean));
			tmpdt.Columns.Add(keyField, typeof(String));
			tmpdt.Columns.Add("name", typeof(Object));

			DataRow newRow;
			Object keyname;
			foreach (KeyValuePair<String, Object> index in indexs)
			{
				newRow = tmpdt.NewRow();
				newRow[keyField] = index.Key;

				keyname = index.Key;

				if (baseInfoConfig.UseKeyId)
				{
					// A prefix missing from KeyValueIndexs causes one Refresh of the cache before
					// the lookup.
					if (!baseInfoCache.KeyValueIndexs.ContainsKey(index.Key))
						baseInfoCache.Refresh();

					// With UseKeyId the prefix is mapped back through KeyValueIndexs before the
					// display lookup; otherwise the prefix itself is looked up.
					keyname = baseInfoCache.KeyValueIndexs.GetValue<String>(index.Key);
				}

				newRow["name"] = GetBaseInfoDisplayField(typeName, baseInfoConfig.DisplayField, keyname);
				newRow["chk"] = queryParams.SelectedAll;

				tmpdt.Rows.Add(newRow);
			}

			return tmpdt;
		}

		/// <summary>
		/// Returns the matching record's display field from the profile's base-info hashtable for
		/// the type, or null when no record matches; throws when the value is null.
		/// </summary>
		private object GetBaseInfoDisplayField(string typeName, string displayField, object dataFieldValue)
		{
			// A missing cache for the type is invalidated before it is read again below.
			if (XWProfileCache.Current.GetBaseInfoCache(typeName) == null)
				XWProfileCache.Current.InvalidateBaseInfoCache(typeName);

			if (dataFieldValue == null)
			{
				throw new System.Exception("基本信息返回数据为null");
			}

			System.Collections.Hashtable baseInfoCache = XWProfileCache.Current.GetBaseInfoCache(typeName).BaseInfoCache;
			if (baseInfoCache.ContainsKey(dataFieldValue))
			{
				HashObject record = (HashObject)baseInfoCache[dataFieldValue];
				return record[displayField];
			}
			else
				return null;
		}

		#region IPagerDataSourceGetQueryParams Members

		object IPagerDataSourceGetQueryParams.GetQueryParams()
		{
			// The interface returns null here, whatever the stored select-all flag is.
			return null;
		}

		#endregion
	}
}
