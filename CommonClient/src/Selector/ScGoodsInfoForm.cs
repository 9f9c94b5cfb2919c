/*
 * Binds the goods-selector controls from the gaml by name. It then wires the quantity checkbox,
 * the grid's before-bind and begin-edit events, the multi-select column and the confirm button to
 * the ScGoodsInfoAction set as the form's action.
 */
namespace CommonClient.Selector
{
    using System;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;

    public class ScGoodsInfoForm : Form
    {
        internal CheckBox chkInputQty;
        internal CMXWGrid grid;
        internal HiddenField retRecords;
        internal XWSelectorEdit edtPtype;

        [DebuggerNonUserCode]
        public ScGoodsInfoForm()
        {
        }

        [DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            // Each lookup name must match the gaml; the column and button are kept only as locals
            // for their handlers.
            this.retRecords = base.GetControl<HiddenField>("retRecords");
            this.edtPtype = base.GetControl<XWSelectorEdit>("edtPtype");
            this.chkInputQty = base.GetControl<CheckBox>("chkInputQty");
            this.grid = base.GetControl<CMXWGrid>("grid");
            MultiSelectColumn column = base.GetControl<MultiSelectColumn>("__卍grid卍multiSelectColumn1");
            Button button = base.GetControl<Button>("__button1");
            // The cast requires the form's action to be a ScGoodsInfoAction.
            ScGoodsInfoAction action = (ScGoodsInfoAction)base.Action;
            this.chkInputQty.Change += new EventHandler(action.DoCheckBoxChange);
            this.grid.BeforeDataBind += new EventHandler(action.DoBeforeDataBind);
            this.grid.CellBeginEdit += new EventHandler<DataGridCellBeginEditEventArgs>(action.DoCellBeginEdit);
            column.Change += new EventHandler<ColumnChangeEventArgs>(action.DoSelectChange);
            button.Click += new EventHandler(action.DoBtnSeleceClick);
        }
    }
}
