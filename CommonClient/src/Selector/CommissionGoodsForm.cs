/*
 * Binds the commission-goods selector's controls by name and routes their events to a
 * CommissionGoodsAction. The grid's select column and quantity column, the input-quantity
 * checkbox, the cell-edit and data-bind hooks, and the select button all call into that action.
 */
using System;

using CommonClient.Selector;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Selector
{
	public class CommissionGoodsForm : Form
	{
		internal HiddenField retRecords;
		internal XWSelectorEdit edtPtype;
		internal CheckBox chkInputQty;
		internal CMXWGrid grid;

		public CommissionGoodsForm()
		{
		}

		protected override void InitializeAction()
		{
			retRecords = GetControl<HiddenField>("retRecords");
			edtPtype = GetControl<XWSelectorEdit>("edtPtype");
			chkInputQty = GetControl<CheckBox>("chkInputQty");
			grid = GetControl<CMXWGrid>("grid");
			// The grid's select and quantity columns are looked up by generated names and used
			// only to attach Change handlers.
			MultiSelectColumn selectColumn = GetControl<MultiSelectColumn>("__卍grid卍multiSelectColumn1");
			XWNumberColumn qtyColumn = GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn1");
			Button btnSelect = GetControl<Button>("__button1");

			// The cast fails if Action is not a CommissionGoodsAction.
			CommissionGoodsAction action = (CommissionGoodsAction)base.Action;
			chkInputQty.Change += new EventHandler(action.DoCheckBoxChange);
			grid.BeforeDataBind += new EventHandler(action.DoBeforeDataBind);
			grid.CellBeginEdit += new EventHandler<DataGridCellBeginEditEventArgs>(action.DoCellBeginEdit);
			selectColumn.Change += new EventHandler<ColumnChangeEventArgs>(action.DoSelectChange);
			qtyColumn.Change += new EventHandler<ColumnChangeEventArgs>(action.DoInputQtyChange);
			btnSelect.Click += new EventHandler(action.DoBtnSeleceClick);
		}
	}
	
}
