/*
 * Binds the OK and Close toolbar buttons and the stock grid to fields by their layout names, then
 * wires them to CurrentGoodsStockAction. OK writes back and closes, Close only closes, and
 * CellBeginEdit decides which cells can be edited.
 */
namespace CommonClient.CommonBox
{
    using System;
    using System.Diagnostics;
    using System.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;

    
    public class CurrentGoodsStockForm : Galbenia.Windows.Controls.Form
    {
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnOK;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.btnOK = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnOK");
            this.btnClose = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // This only works once the action is set, and the cast fails for any other action
            // type.
            CurrentGoodsStockAction a = ((CurrentGoodsStockAction)(this.Action));
            this.btnOK.Click += new System.EventHandler(a.btnOK_Click);
            this.btnClose.Click += new System.EventHandler(a.btnClose_Click);
            this.grid.CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(a.CellBeginEdit);
        }
    }
}
