/*
 * Shows one page of a client-side row list in a DataGrid at a time. Every public paging call ends
 * in ShowPage. ShowPage clamps the page number and lets the grid replace the query parameters
 * through RaiseDataLoading. It then copies that slice of rows into a new list, assigns the list as
 * the grid's DataSource and calls the optional callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Common;

namespace Galbenia.Windows.Controls
{
	/// <summary>
	/// 表格的分页器：记下查询参数和页号，把数据源中的一页放进表格，放好后调用回调。
	/// 数据源是客户端已有的行（IList，如 Load 交给的结果）。服务器端的分页数据源
	/// （Galbenia.Web.Script.PagerDataSource，按 PagerId 由 DbPagerInfo 找回）还没有供客户端
	/// 取行数、取页的请求地址，这样的数据源在这里取页时抛出 NotSupportedException。
	/// </summary>
	public class DataPager : Control
	{
		private readonly DataGrid grid;

		private IHashObject queryParams = new HashObject();

		public DataPager(DataGrid grid)
		{
			this.grid = grid;
		}

		/// <summary>
		/// 分页的数据源
		/// </summary>
		public object DataSource { get; set; }

		/// <summary>
		/// 最近一次刷新所用的查询参数
		/// </summary>
		public IHashObject QueryParams
		{
			get { return queryParams; }
		}

		/// <summary>
		/// 每页行数；不大于 0 时取 ClientSettings.GridDefaultPagerPageSize，仍不大于 0 时一页显示全部
		/// </summary>
		public int PageSize { get; set; }

		/// <summary>
		/// 一页显示全部行
		/// </summary>
		public bool ShowAll { get; set; }

		/// <summary>
		/// 当前页号，从 0 起
		/// </summary>
		public int PageIndex { get; private set; }

		/// <summary>
		/// 数据源的总行数
		/// </summary>
		public int Count
		{
			// Computed on each read from the data source, so like Rows it throws
			// NotSupportedException when DataSource is not an IList.
			get { return Rows().Count; }
		}

		/// <summary>
		/// 当前页放进表格的行数
		/// </summary>
		public int DataBindingCount
		{
			get { return grid.RowCount; }
		}

		/// <summary>
		/// 取页期间禁用窗体
		/// </summary>
		public bool AutoDisableFormWhenLoading { get; set; }

		/// <summary>
		/// 以 result 为数据源显示第一页
		/// </summary>
		public void Load(object result)
		{
			DataSource = result;

			ShowPage(0, null);
		}

		public void Refresh()
		{
			ShowPage(0, null);
		}

		public void Refresh(Action loaded)
		{
			ShowPage(0, loaded);
		}

		public void Refresh(IHashObject queryParams)
		{
			RefreshPage(queryParams, 0, null);
		}

		public void Refresh(IHashObject queryParams, Action loaded)
		{
			RefreshPage(queryParams, 0, loaded);
		}

		/// <summary>
		/// 以新的查询参数重取当前页
		/// </summary>
		public void RefreshPage(IHashObject queryParams)
		{
			RefreshPage(queryParams, PageIndex, null);
		}

		public void RefreshPage(int pageIndex, Action loaded)
		{
			ShowPage(pageIndex, loaded);
		}

		public void RefreshPage(IHashObject queryParams, int pageIndex, Action loaded)
		{
			// A null argument becomes an empty hash, so QueryParams is not null after this call.
			this.queryParams = queryParams ?? new HashObject();

			ShowPage(pageIndex, loaded);
		}

		public void MovePrevious()
		{
			if (PageIndex > 0) ShowPage(PageIndex - 1, null);
		}

		/// <summary>
		/// 去掉数据源，表格清空
		/// </summary>
		public void Clear()
		{
			DataSource = null;

			PageIndex = 0;

			grid.DataSource = null;
		}

		private IList Rows()
		{
			// A missing data source counts as zero rows, which gives a single empty page rather
			// than an error.
			if (DataSource == null) return new object[0];

			IList rows = DataSource as IList;

			if (rows == null) throw new NotSupportedException("服务器端的分页数据源没有供客户端取页的请求地址");

			return rows;
		}

		private void ShowPage(int pageIndex, Action loaded)
		{
			IList rows = Rows();

			int size = PageSize > 0 ? PageSize : ClientSettings.GridDefaultPagerPageSize;

			// ShowAll or a non-positive size uses one page of max(Count, 1) rows; the floor of 1
			// also keeps the division below from dividing by zero.
			if (ShowAll || size <= 0) size = Math.Max(rows.Count, 1);

			// Example: 23 rows with size 10 gives (23 + 9) / 10 = 3 pages. With 0 rows the formula
			// gives 0, which is raised to 1 so that page 0 still exists.
			int pageCount = Math.Max((rows.Count + size - 1) / size, 1);

			// Out-of-range requests are clamped: asking for page 5 of 3 shows page 2, the last
			// one, and a negative index shows page 0.
			PageIndex = Math.Max(Math.Min(pageIndex, pageCount - 1), 0);

			// If the grid's handler returns null, the current parameters are kept.
			queryParams = grid.RaiseDataLoading(queryParams) ?? queryParams;

			Form form = grid.Form;

			// The form is disabled only if it was enabled, so the finally block never re-enables a
			// form that something else had disabled.
			bool disable = AutoDisableFormWhenLoading && form != null && form.IsEnabled;

			if (disable) form.IsEnabled = false;

			try
			{
				List<object> page = new List<object>();

				// Copies rows from PageIndex * size up to but not including (PageIndex + 1) *
				// size, capped at Count. With 23 rows, size 10 and page 2, that is rows 20 to 22.
				for (int i = PageIndex * size; i < rows.Count && i < (PageIndex + 1) * size; i++)
				{
					page.Add(rows[i]);
				}

				grid.DataSource = page;
			}
			finally
			{
				if (disable) form.IsEnabled = true;
			}

			// The callback runs after the form is enabled again, and it is skipped if filling the
			// grid threw.
			if (loaded != null) loaded();
		}
	}
}
