/*
 * Supplies paged query results to a page: on initialization it checks that a subclass has set a
 * data source name and either SQL text or a procedure name, then stores a
 * HelperXWDbPagerDataSource in the page context under that name. That data source runs the SQL, or
 * else the procedure through XWSettings.QueryProvider, using the page parameters as its query
 * parameters. After base-info joins it hands the table to an optional processor. It also turns a
 * comma-separated field list into summary items.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;

namespace Galbenia.Web.Ajax
{
	public class XWDbQueryPageService : DbPageService
	{
		private string pagerDataSourceName;
		private string sql;
		private string procedureName;
		private string summaryFields;
		private XWDbPagerDataProcessor pagerDataProcessor;

		protected string PagerDataSourceName
		{
			get { return pagerDataSourceName; }
			set { pagerDataSourceName = value; }
		}

		protected string SQL
		{
			get { return sql; }
			set { sql = value; }
		}

		protected string ProcedureName
		{
			get { return procedureName; }
			set { procedureName = value; }
		}

		protected string SummaryFields
		{
			get { return summaryFields; }
			set { summaryFields = value; }
		}

		/// <summary>
		/// The same parameter object the helper data source later receives, so values set through
		/// this property reach the query.
		/// </summary>
		public IHashObject QueryParams
		{
			get
			{
				return base.PageParams;
			}
		}

		/// <summary>
		/// Optional; when it is left null the data source skips the extra post-join step.
		/// </summary>
		protected XWDbPagerDataProcessor PagerDataProcessor
		{
			get
			{
				return pagerDataProcessor;
			}
			set
			{
				pagerDataProcessor = value;
			}
		}

		/// <summary>
		/// The base initialization runs first, then the required settings are checked, so a missing
		/// setting throws before anything is placed in the context.
		/// </summary>
		protected internal override void InternalInitialize()
		{
			base.InternalInitialize();
			if (String.IsNullOrEmpty(this.PagerDataSourceName))
				throw new InvalidOperationException("没有指定属性 PagerDataSourceName");
			if (String.IsNullOrEmpty(this.SQL) && String.IsNullOrEmpty(this.ProcedureName))
				throw new InvalidOperationException("没有指定属性 SQL 或 ProcedureName");
			// Both the name and either SQL or ProcedureName must be set by a subclass before
			// initialization; when both are set SQL takes precedence.
			base.Context[this.PagerDataSourceName] = new HelperXWDbPagerDataSource(this.SQL, this.ProcedureName, this.SummaryFields, base.PageParams, this.PagerDataProcessor);
		}
	}

	[Serializable]
	sealed internal class HelperXWDbPagerDataSource : XWDbPagerDataSource
	{
		private string sql;
		private string procedureName;
		private string summaryFields;
		private XWDbPagerDataProcessor pagerDataProcessor;

		/// <summary>
		/// The connection string always comes from XWSettings.QueryConnectionString; pageParams
		/// must really be a HashObject or the cast throws.
		/// </summary>
		internal HelperXWDbPagerDataSource(string sql, string procedureName, string summaryFields, IHashObject pageParams, XWDbPagerDataProcessor pagerDataProcessor) : base(XWSettings.QueryConnectionString)
		{
			this.sql = sql;
			this.procedureName = procedureName;
			this.summaryFields = summaryFields;
			// Page parameters are passed straight through as the query parameters.
			queryParams = (HashObject)pageParams;
			this.pagerDataProcessor = pagerDataProcessor;
		}

		protected override DataTable DoQuery(DbHelper dbHelper)
		{
			// An empty string counts as no SQL, so the procedure is called whenever sql is null or
			// empty.
			if (!String.IsNullOrEmpty(sql))
				return dbHelper.ExecuteSQL(sql, queryParams);
			else
				return XWSettings.QueryProvider.ExecuteProcedure(dbHelper, procedureName, queryParams);
		}

		protected override void DoAfterJoin(DbHelper dbHelper, DataTable table)
		{
			// The base hook runs before the processor, so the processor sees the table after any
			// base work.
			base.DoAfterJoin(dbHelper, table);
            if (pagerDataProcessor != null)
            {
                // The processor needs the column count of the raw result, before base-info joins
                // add columns.
                this.pagerDataProcessor.TableColumnCount = this.TableColumnCount;
                pagerDataProcessor.DoAfterJoinInternal(dbHelper, table);
            }
		}

		public override void AddSummaryItems(SummaryItemCollection items)
		{
			// A null or empty field list adds no summary items.
			if (String.IsNullOrEmpty(summaryFields))
				return;

			// Comma separated list; blank entries and surrounding spaces are ignored, so "a, ,b"
			// yields "a" and "b".
			string[] sfields = summaryFields.Split(new [] {','});

			foreach (string field in sfields)
			{
				string trimField = field.Trim();
				if (!String.IsNullOrEmpty(trimField))
				{
					items.Add(trimField);
				}
			}
		}
	}
}
