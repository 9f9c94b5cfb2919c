namespace IndustryTradeClient.WAManage.BusinessManage.Setting {
    
    
    public class GZPieceWorkTemplateDetailEditForm : Galbenia.Windows.Controls.Form {
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lbTitle;
        
        internal Galbenia.Windows.Controls.TextLabel txtMBname;
        
        internal Galbenia.Windows.Controls.XWSelectorEdit txtEname;
        
        internal Galbenia.Windows.Controls.XWSelectorEdit seGX;
        
        internal Galbenia.Windows.Controls.NumberEdit txtCost;
        
        internal Galbenia.Windows.Controls.NumberEdit txtQty;
        
        internal Galbenia.Windows.Controls.TextEdit txtTotal;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.lbTitle = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("lbTitle");
            this.txtMBname = this.GetControl<Galbenia.Windows.Controls.TextLabel>("txtMBname");
            this.txtEname = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("txtEname");
            this.seGX = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("seGX");
            this.txtCost = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("txtCost");
            this.txtQty = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("txtQty");
            this.txtTotal = this.GetControl<Galbenia.Windows.Controls.TextEdit>("txtTotal");
            Galbenia.Windows.Controls.Button _button1;
            _button1 = this.GetControl<Galbenia.Windows.Controls.Button>("__button1");
            GZPieceWorkTemplateDetailEditAction action = (GZPieceWorkTemplateDetailEditAction)this.Action;
            this.seGX.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoSelectSelected);
            this.txtCost.Change += new System.EventHandler(action.DoQtyChange);
            this.txtQty.Change += new System.EventHandler(action.DoQtyChange);
            _button1.Click += new System.EventHandler(action.DoOkClick);
        }
    }
}
