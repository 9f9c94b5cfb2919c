namespace IndustryTradeClient.SaleManage.Report {
    
    
    public class GroupForm : Galbenia.Windows.Controls.Form {
        
        internal Galbenia.Windows.Controls.ListBox lstGroup;
        
        internal Galbenia.Windows.Controls.Button btnAdd;
        
        internal Galbenia.Windows.Controls.Button btnDelete;
        
        internal Galbenia.Windows.Controls.CheckBoxList ckbChoosed;
        
        internal Galbenia.Windows.Controls.Button btnConfrim;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.lstGroup = this.GetControl<Galbenia.Windows.Controls.ListBox>("lstGroup");
            this.btnAdd = this.GetControl<Galbenia.Windows.Controls.Button>("btnAdd");
            this.btnDelete = this.GetControl<Galbenia.Windows.Controls.Button>("btnDelete");
            this.ckbChoosed = this.GetControl<Galbenia.Windows.Controls.CheckBoxList>("ckbChoosed");
            this.btnConfrim = this.GetControl<Galbenia.Windows.Controls.Button>("btnConfrim");
            GroupAction action = (GroupAction)this.Action;
            this.Loaded += new System.EventHandler(action.DoLoaded);
            this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.DoClosing);
            this.lstGroup.Change += new System.EventHandler(action.lstGroup_OnChange);
            this.btnAdd.Click += new System.EventHandler(action.btnAdd_OnClick);
            this.btnDelete.Click += new System.EventHandler(action.btnDelete_OnClick);
            this.ckbChoosed.Change += new System.EventHandler(action.ckbChoosed_OnChange);
            this.btnConfrim.Click += new System.EventHandler(action.btnConfrim_OnClick);
        }
    }
}
