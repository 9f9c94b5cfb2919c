/*
 * Binds the stock-goods selector controls from the gaml by name and wires them to the
 * StocksGoodsAction set as the form's action. Besides the checkbox, grid, multi-select column and
 * button events, it also hooks the form's Loaded event and the Change event of the grid's number
 * column.
 */
namespace CommonClient.Selector
{
    using System;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;

    public class StocksGoodsForm : Form
    {
        internal CheckBox chkInputQty;
        internal CMXWGrid grid;
        internal HiddenField retRecords;
        internal XWSelectorEdit edtPtype;

        [DebuggerNonUserCode]
        public StocksGoodsForm()
        {
        }

        [DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            this.retRecords = base.GetControl<HiddenField>("retRecords");
            this.edtPtype = base.GetControl<XWSelectorEdit>("edtPtype");
            this.chkInputQty = base.GetControl<CheckBox>("chkInputQty");
            this.grid = base.GetControl<CMXWGrid>("grid");
            MultiSelectColumn multiSelectColumn = base.GetControl<MultiSelectColumn>("__卍grid卍multiSelectColumn1");
            // The number column is looked up only so that its Change event can reach
            // DoInputQtychange.
            XWNumberColumn column = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn1");
            Button button = base.GetControl<Button>("__button1");
            // The cast requires the form's action to be a StocksGoodsAction.
            StocksGoodsAction action = (StocksGoodsAction)base.Action;
            // FormLoaded runs on the form's Loaded event, which is subscribed here in
            // InitializeAction.
            base.Loaded += new EventHandler(action.FormLoaded);
            this.chkInputQty.Change += new EventHandler(action.DoCheckBoxChange);
            this.grid.BeforeDataBind += new EventHandler(action.DoBeforeDataBind);
            this.grid.CellBeginEdit += new EventHandler<DataGridCellBeginEditEventArgs>(action.DoCellBeginEdit);
            multiSelectColumn.Change += new EventHandler<ColumnChangeEventArgs>(action.DoSelectChange);
            column.Change += new EventHandler<ColumnChangeEventArgs>(action.DoInputQtychange);
            button.Click += new EventHandler(action.DoBtnSeleceClick);
        }
    }
}
