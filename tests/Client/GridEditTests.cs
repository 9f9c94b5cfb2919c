using System.Collections.Generic;
using System.ComponentModel;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Xunit;

namespace Tests.Client
{
	/// <summary>
	/// Grid and list behaviour the report and bill pages rest on: a header sort, a deletion a
	/// page can refuse, and the tick limit of a check-box list (undone through SelectedItemChecked).
	/// </summary>
	public class GridEditTests
	{
		[Fact]
		public void SortOrdersNumbersByValueKeepsEmptyRowsLastAndFollowsSelection()
		{
			XWGrid grid = new XWGrid();

			grid.DataSource = new List<object>
			{
				new HashObject(new[] { "qty" }, new object[] { "10" }),
				new HashObject(),
				new HashObject(new[] { "qty" }, new object[] { 9 }),
			};

			grid.SelectedRowIndex = 0;

			int sorted = 0;

			grid.AfterProcessSort += delegate { sorted++; };

			// The number 9 sorts before the string "10", so values are compared as numbers, and
			// the row with no qty goes last.
			grid.DoSort("qty", false);

			Assert.Equal(1, sorted);
			Assert.Equal(9, grid.DataItems[0]["qty"]);
			Assert.Equal("10", grid.DataItems[1]["qty"]);
			Assert.True(grid.IsEmptyRow(2));
			// Row 0 was the "10" row, which moves to index 1; the selection follows it.
			Assert.Equal(1, grid.SelectedRowIndex);
		}

		[Fact]
		public void DeletingTheSelectedRowCanBeRefused()
		{
			DataGrid grid = new DataGrid();

			grid.DataSource = new List<object> { new HashObject(new[] { "a" }, new object[] { 1 }) };

			bool refuse = true;

			// refuse is captured, so flipping it changes the answer for the second deletion.
			grid.SelectedRowDeleting += delegate(object sender, CancelEventArgs e) { e.Cancel = refuse; };

			grid.DeleteSelectedRow();

			Assert.Equal(1, grid.RowCount);

			refuse = false;

			grid.DeleteSelectedRow();

			Assert.Equal(0, grid.RowCount);
		}

		[Fact]
		public void CheckBoxListValueHoldsTheTickedValuesAndTheLastTickCanBeUndone()
		{
			CheckBoxList list = new CheckBoxList();

			list.Items.Add(new ListItem { Text = "A", Value = "a" });
			list.Items.Add(new ListItem { Text = "B", Value = "b" });

			list.SelectedItems = new[] { "b" };

			list.SetItemChecked(0, true);

			Assert.True(list.SelectedItemChecked);
			Assert.Equal(new object[] { "a", "b" }, (object[])list.Value);

			// Clearing SelectedItemChecked takes back the last tick ("a") and leaves the earlier
			// selection ("b").
			list.SelectedItemChecked = false;

			Assert.Equal(new object[] { "b" }, (object[])list.Value);
		}
	}
}
