namespace IndustryTradeClient.WorkTable.BusinessManage {
    
    
    public class WorkExpainForm : Galbenia.Windows.Controls.Form {
        
        internal Galbenia.Windows.Controls.GridBlock gBlock;
        
        internal Galbenia.Windows.Controls.Image backImage;
        
        internal Galbenia.Windows.Controls.Image image1;
        
        internal Galbenia.Windows.Controls.Image image2;
        
        internal Galbenia.Windows.Controls.Image image3;
        
        internal Galbenia.Windows.Controls.Image image4;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.gBlock = this.GetControl<Galbenia.Windows.Controls.GridBlock>("gBlock");
            this.backImage = this.GetControl<Galbenia.Windows.Controls.Image>("backImage");
            this.image1 = this.GetControl<Galbenia.Windows.Controls.Image>("image1");
            this.image2 = this.GetControl<Galbenia.Windows.Controls.Image>("image2");
            this.image3 = this.GetControl<Galbenia.Windows.Controls.Image>("image3");
            this.image4 = this.GetControl<Galbenia.Windows.Controls.Image>("image4");
            WorkExpainAction action = (WorkExpainAction)this.Action;
        }
    }
}
