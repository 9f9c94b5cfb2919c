/*
 * Binds a piece-work entry dialog to GZPieceWorkEditAction. The title label, selectors, date,
 * number and text editors and the OK button are fetched by name. The seGX selection, the cost and
 * quantity changes and the OK click are then routed to the action. The other editors, txtTotal
 * included, get no handler here and are read through their internal fields.
 */
namespace IndustryTradeClient.WAManage.BusinessManage.Data {
    using System;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using System.Windows;
    
    
    public class GZPieceWorkEditForm : Form {
        internal CMTitleLable lbTitle;

        internal XWSelectorEdit txtEType;

        internal DateEdit dtTime;

        internal XWSelectorEdit seGX;

        internal NumberEdit txtCost;

        internal NumberEdit txtQty;

        internal TextEdit txtTotal;

        internal TextEdit txtComment;

        internal Button btnOK;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.lbTitle = base.GetControl<CMTitleLable>("lbTitle");
            this.txtEType = base.GetControl<XWSelectorEdit>("txtEType");
            this.dtTime = base.GetControl<DateEdit>("dtTime");
            this.seGX = base.GetControl<XWSelectorEdit>("seGX");
            this.txtCost = base.GetControl<NumberEdit>("txtCost");
            this.txtQty = base.GetControl<NumberEdit>("txtQty");
            this.txtTotal = base.GetControl<TextEdit>("txtTotal");
            this.txtComment = base.GetControl<TextEdit>("txtComment");
            this.btnOK = base.GetControl<Button>("btnOK");
            GZPieceWorkEditAction action = (GZPieceWorkEditAction)(this.Action);
            // SelectorSelected carries SelectorSelectedEventArgs, so DoSelectSelected receives the
            // selection details. Only seGX is hooked; txtEType, though also a selector, is not.
            this.seGX.SelectorSelected += new System.EventHandler<SelectorSelectedEventArgs>(action.DoSelectSelected);
            // Cost and quantity each have their own change handler, so editing txtCost reaches
            // DoCostChange and never DoQtyChange.
            this.txtCost.Change += new System.EventHandler(action.DoCostChange);
            this.txtQty.Change += new System.EventHandler(action.DoQtyChange);
            this.btnOK.Click += new System.EventHandler(action.DoOkClick);
        }
    }
}
