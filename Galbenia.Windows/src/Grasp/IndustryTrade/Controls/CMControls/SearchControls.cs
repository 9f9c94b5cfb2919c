/*
 * Holds the client state of a document search. SearchAll turns the rows under datasource's "data"
 * key into SearchResultItem entries, each with a label that selects its item and raises Click.
 * SearchResultIndex builds one button per page; a button records its page index and raises
 * ButtonClick. Callers set datasource and call LoadAll after a new search or LoadData for another
 * page. The page bar is rebuilt from PageCount by its own LoadData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Controls;

namespace Grasp.IndustryTrade.Controls.CMControls
{
	/// <summary>
	/// 搜索结果中的一张单据
	/// </summary>
	public class SearchResultItem
	{
		public SearchResultItem(IHashObject data)
		{
			Data = data;
			// vchcode and vchtype are read once here; later changes to Data do not update them.
			vchcode = data.GetValue<int>("vchcode");
			vchtype = data.GetValue<int>("vchtype");
		}

		public int vchcode { get; private set; }

		public int vchtype { get; private set; }

		public IHashObject Data { get; private set; }
	}

	/// <summary>
	/// 单据搜索的结果列表：datasource 是服务器的结果（“data” 是一页的单据行，“pagecount”“pagetotal”），
	/// 每页 ItemCountPage 张；用户点一张单据时 SelectItem 是它，引发 Click
	/// </summary>
	public class SearchAll : Block
	{
		/// <summary>
		/// This list runs parallel to Items: LoadData clears and fills both together, with one
		/// label per item in the same order.
		/// </summary>
		private readonly List<SearchResultItem> items = new List<SearchResultItem>();

		public SearchAll()
		{
			ItemCountPage = 10;
		}

		public IHashObject datasource { get; set; }

		public string KeyWord { get; set; }

		/// <summary>
		/// 每页的单据数
		/// </summary>
		public int ItemCountPage { get; set; }

		/// <summary>
		/// 所显示的页（从 0 起）；SelectIndex 同它
		/// </summary>
		public int SelectPage { get; set; }

		public int SelectIndex
		{
			get { return SelectPage; }
		}

		public SearchResultItem SelectItem { get; private set; }

		public IList<SearchResultItem> ItemList
		{
			// Callers get a read-only view; LoadData is the only place the list changes.
			get { return items.AsReadOnly(); }
		}

		public event EventHandler Click;

		/// <summary>
		/// 重新搜索之后：回到第一页，显示 datasource 中的单据
		/// </summary>
		public void LoadAll()
		{
			SelectPage = 0;

			LoadData();
		}

		/// <summary>
		/// 显示 datasource 中（当前页）的单据
		/// </summary>
		public void LoadData()
		{
			items.Clear();

			Items.Clear();

			SelectItem = null;

			// With no datasource, or when "data" is not a list, the result stays empty. Rows that
			// are not IHashObject get no item and no label.
			IList rows = datasource == null ? null : datasource["data"] as IList;

			if (rows == null) return;

			foreach (object row in rows)
			{
				IHashObject data = row as IHashObject;

				if (data == null) continue;

				SearchResultItem item = new SearchResultItem(data);

				items.Add(item);

				Label label = new Label();

				// item is declared inside the loop, so each label's handler selects its own row.
				label.Click += delegate { DoClick(item); };

				Items.Add(label);
			}
		}

		/// <summary>
		/// 用户点了一张单据
		/// </summary>
		public void DoClick(SearchResultItem item)
		{
			SelectItem = item;

			// SelectItem is set before Click is raised, so handlers can read the chosen item.
			if (Click != null) Click(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// 搜索结果的页码条：共 PageTotal 张、PageCount 页；用户点页码时 SelectIndex 是该页（从 0 起），引发 ButtonClick；
	/// 点刷新时引发 RefreshClick
	/// </summary>
	public class SearchResultIndex : HPanel
	{
		public int Count { get; set; }

		public int PageCount { get; set; }

		public int PageTotal { get; set; }

		public string KeyWord { get; set; }

		public int SelectIndex { get; set; }

		public event EventHandler RefreshClick;

		public event EventHandler ButtonClick;

		/// <summary>
		/// 按 PageCount 重建页码按钮，选中第一页
		/// </summary>
		public void LoadData()
		{
			Items.Clear();

			// Rebuilding selects page 0 without raising ButtonClick.
			SelectIndex = 0;

			for (int i = 0; i < PageCount; i++)
			{
				// The for-loop variable i is shared by every pass, so this copy gives each handler
				// its own index; e.g. the button labelled "3" reports page 2.
				int page = i;

				Button button = new Button { Text = (i + 1).ToString() };

				button.Click += delegate { DoButtonClick(page); };

				Items.Add(button);
			}
		}

		public void DoButtonClick(int pageIndex)
		{
			SelectIndex = pageIndex;

			if (ButtonClick != null) ButtonClick(this, EventArgs.Empty);
		}

		public void DoRefreshClick()
		{
			if (RefreshClick != null) RefreshClick(this, EventArgs.Empty);
		}
	}
}
