/*
 * Looks up the selector's controls by their markup names and keeps the hidden retRecords field,
 * the edtPtype selector, the quantity checkbox and the grid as internal fields for the action. It
 * routes their events to handlers on the FactGoodsAction that the base Form exposes as Action.
 */
namespace CommonClient.Selector
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using Galbenia.Windows.Common;
    using CommonClient.Selector;
    using Grasp.IndustryTrade.Controls.CMControls;
    
    
    public class FactGoodsForm : Galbenia.Windows.Controls.Form
    {
        
        internal Galbenia.Windows.Controls.HiddenField retRecords;
        
        internal Galbenia.Windows.Controls.XWSelectorEdit edtPtype;
        
        internal Galbenia.Windows.Controls.CheckBox chkInputQty;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.retRecords = this.GetControl<Galbenia.Windows.Controls.HiddenField>("retRecords");
            this.edtPtype = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtPtype");
            this.chkInputQty = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkInputQty");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // The selection column and the number column are found by compound names scoped to the
            // grid. They, like the button, stay local because they are only needed to attach their
            // handlers.
            Galbenia.Windows.Controls.MultiSelectColumn multiSelectColumn1 = this.GetControl<Galbenia.Windows.Controls.MultiSelectColumn>("__卍grid卍multiSelectColumn1");
            Galbenia.Windows.Controls.XWNumberColumn xWNumberColumn1 = this.GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍grid卍xWNumberColumn1");
            Galbenia.Windows.Controls.Button __button1 = this.GetControl<Galbenia.Windows.Controls.Button>("__button1");
            // The cast throws InvalidCastException if Action is not a FactGoodsAction, so this
            // form must be paired with that action type.
            CommonClient.Selector.FactGoodsAction action = ((CommonClient.Selector.FactGoodsAction)(this.Action));
            // Each control event is handed to one action method. The handlers are attached
            // whenever InitializeAction runs, and this class never removes them.
            this.chkInputQty.Change += new System.EventHandler(action.DoCheckBoxChange);
            this.grid.BeforeDataBind += new System.EventHandler(action.DoBeforeDataBind);
            this.grid.CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(action.DoCellBeginEdit);
            multiSelectColumn1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.DoSelectChange);
            // Changes in the number column go to DoInputQtychange, separately from selection
            // changes in the multi-select column.
            xWNumberColumn1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.DoInputQtychange);
            __button1.Click += new System.EventHandler(action.DoBtnSeleceClick);
        }
        
        public FactGoodsForm() {
        }
    }
}
