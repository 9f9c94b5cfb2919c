using System;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Xunit;

namespace Tests.Client
{
	public class PagerTests
	{
		private static List<object> Rows(int count)
		{
			List<object> rows = new List<object>();

			for (int i = 0; i < count; i++) rows.Add(new HashObject(new[] { "no" }, new object[] { i }));

			return rows;
		}

		[Fact]
		public void RefreshPageShowsThatPageKeepsParamsAndCallsBack()
		{
			XWGrid grid = new XWGrid();

			grid.Pager.PageSize = 2;

			grid.Pager.Load(Rows(5));

			HashObject queryParams = new HashObject();

			bool loaded = false;

			// Index 9 is past the last of three pages (5 rows of 2), so page 2 shows, starting at
			// row 4.
			grid.Pager.RefreshPage(queryParams, 9, () => loaded = true);

			Assert.True(loaded);
			Assert.True(grid.HasPager);
			Assert.Same(queryParams, grid.Pager.QueryParams);
			Assert.Equal(2, grid.Pager.PageIndex);
			Assert.Equal(4, grid.DataItems[0]["no"]);

			grid.Pager.MovePrevious();

			// Each page shown counts one binding: the refresh and the move back.
			Assert.Equal(2, grid.Pager.DataBindingCount);
			Assert.Equal(2, grid.DataItems[0]["no"]);
		}

		[Fact]
		public void ServerPagerSourceHasNoClientQuery()
		{
			XWGrid grid = new XWGrid();

			// A source holding a PagerId is paged on the server, so a client refresh throws.
			grid.Pager.DataSource = new HashObject(new[] { "PagerId" }, new object[] { "p1" });

			Assert.Throws<NotSupportedException>(() => grid.Pager.Refresh(new HashObject()));
		}
	}
}
