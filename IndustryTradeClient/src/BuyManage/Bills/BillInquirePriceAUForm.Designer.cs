#pragma warning disable 1591

namespace IndustryTradeClient.BuyManage.Bills {
    
    
    /// <summary>
    /// BillInquirePriceAUForm
    /// </summary>
    public class BillInquirePriceAUForm : Galbenia.Windows.Controls.Form {
        
        /// <summary>
        /// vchcode 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField vchcode;
        
        /// <summary>
        /// brate 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField brate;
        
        /// <summary>
        /// btnSave 控件。
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSave;
        
        /// <summary>
        /// btnPrint 控件。
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        
        /// <summary>
        /// printAction 控件。
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        
        /// <summary>
        /// btnClose 控件。
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        
        /// <summary>
        /// edtBType 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.XWSelectorEdit edtBType;
        
        /// <summary>
        /// edtEType 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.XWSelectorEdit edtEType;
        
        /// <summary>
        /// edtAskDate 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.DateEdit edtAskDate;
        
        /// <summary>
        /// edtPType 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.XWSelectorEdit edtPType;
        
        /// <summary>
        /// edtstandard 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.TextEdit edtstandard;
        
        /// <summary>
        /// edttype 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.TextEdit edttype;
        
        /// <summary>
        /// edtunit 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.TextEdit edtunit;
        
        /// <summary>
        /// edtBeginDate 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.DateEdit edtBeginDate;
        
        /// <summary>
        /// edtEndDate 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.DateEdit edtEndDate;
        
        /// <summary>
        /// edtUserDefined01 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.XWSelectorEdit edtUserDefined01;
        
        /// <summary>
        /// edtUserDefined02 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.XWSelectorEdit edtUserDefined02;
        
        /// <summary>
        /// edtCustom3 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.XWSelectorEdit edtCustom3;
        
        /// <summary>
        /// edtCustom4 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.XWSelectorEdit edtCustom4;
        
        /// <summary>
        /// edtSummary 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.XWSelectorEdit edtSummary;
        
        /// <summary>
        /// grid 控件。
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        
        /// <summary>
        /// lblNextQtyDown 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.Label lblNextQtyDown;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.vchcode = this.GetControl<Galbenia.Windows.Controls.HiddenField>("vchcode");
            this.brate = this.GetControl<Galbenia.Windows.Controls.HiddenField>("brate");
            this.btnSave = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSave");
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.edtBType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtBType");
            this.edtEType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtEType");
            this.edtAskDate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("edtAskDate");
            this.edtPType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtPType");
            this.edtstandard = this.GetControl<Galbenia.Windows.Controls.TextEdit>("edtstandard");
            this.edttype = this.GetControl<Galbenia.Windows.Controls.TextEdit>("edttype");
            this.edtunit = this.GetControl<Galbenia.Windows.Controls.TextEdit>("edtunit");
            this.edtBeginDate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("edtBeginDate");
            this.edtEndDate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("edtEndDate");
            this.edtUserDefined01 = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtUserDefined01");
            this.edtUserDefined02 = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtUserDefined02");
            this.edtCustom3 = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtCustom3");
            this.edtCustom4 = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtCustom4");
            this.edtSummary = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtSummary");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            Galbenia.Windows.Controls.XWNumberColumn columnSQtyUp = this.GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍grid卍xWNumberColumn1");
            Galbenia.Windows.Controls.XWNumberColumn columnPYNQty = this.GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍grid卍xWNumberColumn2");
            Galbenia.Windows.Controls.XWNumberColumn columnCQtyUp = this.GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍grid卍xWNumberColumn3");
            Galbenia.Windows.Controls.XWNumberColumn columnXQtyUp = this.GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍grid卍xWNumberColumn4");
            this.lblNextQtyDown = this.GetControl<Galbenia.Windows.Controls.Label>("lblNextQtyDown");
            
            #line 38 "BuyManage/BuyManage/Bills/BillInquirePriceAU.xaml"
            BillInquirePriceAUAction action = ((BillInquirePriceAUAction)(this.Action));
            
            #line default
            #line hidden
            
            #line 38 "BuyManage/BuyManage/Bills/BillInquirePriceAU.xaml"
            this.Change += new System.EventHandler(action.DoStateChange);
            
            #line default
            #line hidden
            
            #line 39 "BuyManage/BuyManage/Bills/BillInquirePriceAU.xaml"
            this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.Form_Closing);
            
            #line default
            #line hidden
            
            #line 42 "BuyManage/BuyManage/Bills/BillInquirePriceAU.xaml"
            this.btnSave.Click += new System.EventHandler(action.DobtnSaveClick);
            
            #line default
            #line hidden
            
            #line 46 "BuyManage/BuyManage/Bills/BillInquirePriceAU.xaml"
            this.btnClose.Click += new System.EventHandler(action.OnClosing);
            
            #line default
            #line hidden
            
            #line 82 "BuyManage/BuyManage/Bills/BillInquirePriceAU.xaml"
            this.edtBType.Change += new System.EventHandler(action.DoStateChange);
            
            #line default
            #line hidden
            
            #line 91 "BuyManage/BuyManage/Bills/BillInquirePriceAU.xaml"
            this.edtEType.Change += new System.EventHandler(action.DoStateChange);
            
            #line default
            #line hidden
            
            #line 99 "BuyManage/BuyManage/Bills/BillInquirePriceAU.xaml"
            this.edtAskDate.Change += new System.EventHandler(action.DoStateChange);
            
            #line default
            #line hidden
            
            #line 108 "BuyManage/BuyManage/Bills/BillInquirePriceAU.xaml"
            this.edtPType.Change += new System.EventHandler(action.DoPtypeChange);
            
            #line default
            #line hidden
            
            #line 108 "BuyManage/BuyManage/Bills/BillInquirePriceAU.xaml"
            this.edtPType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.OnPTypeSelected);
            
            #line default
            #line hidden
            
            #line 157 "BuyManage/BuyManage/Bills/BillInquirePriceAU.xaml"
            this.edtstandard.Change += new System.EventHandler(action.DoStateChange);
            
            #line default
            #line hidden
            
            #line 166 "BuyManage/BuyManage/Bills/BillInquirePriceAU.xaml"
            this.edttype.Change += new System.EventHandler(action.DoStateChange);
            
            #line default
            #line hidden
            
            #line 175 "BuyManage/BuyManage/Bills/BillInquirePriceAU.xaml"
            this.edtunit.Change += new System.EventHandler(action.DoStateChange);
            
            #line default
            #line hidden
            
            #line 183 "BuyManage/BuyManage/Bills/BillInquirePriceAU.xaml"
            this.edtBeginDate.Change += new System.EventHandler(action.DoStateChange);
            
            #line default
            #line hidden
            
            #line 192 "BuyManage/BuyManage/Bills/BillInquirePriceAU.xaml"
            this.edtEndDate.Change += new System.EventHandler(action.DoStateChange);
            
            #line default
            #line hidden
            
            #line 214 "BuyManage/BuyManage/Bills/BillInquirePriceAU.xaml"
            this.edtUserDefined01.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(action.DoCustomSelectorInit);
            
            #line default
            #line hidden
            
            #line 214 "BuyManage/BuyManage/Bills/BillInquirePriceAU.xaml"
            this.edtUserDefined01.Change += new System.EventHandler(action.DoStateChange);
            
            #line default
            #line hidden
            
            #line 229 "BuyManage/BuyManage/Bills/BillInquirePriceAU.xaml"
            this.edtUserDefined02.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(action.DoCustomSelectorInit);
            
            #line default
            #line hidden
            
            #line 229 "BuyManage/BuyManage/Bills/BillInquirePriceAU.xaml"
            this.edtUserDefined02.Change += new System.EventHandler(action.DoStateChange);
            
            #line default
            #line hidden
            
            #line 244 "BuyManage/BuyManage/Bills/BillInquirePriceAU.xaml"
            this.edtCustom3.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(action.DoCustomSelectorInit);
            
            #line default
            #line hidden
            
            #line 244 "BuyManage/BuyManage/Bills/BillInquirePriceAU.xaml"
            this.edtCustom3.Change += new System.EventHandler(action.DoStateChange);
            
            #line default
            #line hidden
            
            #line 259 "BuyManage/BuyManage/Bills/BillInquirePriceAU.xaml"
            this.edtCustom4.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(action.DoCustomSelectorInit);
            
            #line default
            #line hidden
            
            #line 259 "BuyManage/BuyManage/Bills/BillInquirePriceAU.xaml"
            this.edtCustom4.Change += new System.EventHandler(action.DoStateChange);
            
            #line default
            #line hidden
            
            #line 274 "BuyManage/BuyManage/Bills/BillInquirePriceAU.xaml"
            this.edtSummary.Change += new System.EventHandler(action.DoStateChange);
            
            #line default
            #line hidden
            
            #line 274 "BuyManage/BuyManage/Bills/BillInquirePriceAU.xaml"
            this.edtSummary.KeyDown += new System.EventHandler<System.Windows.Input.KeyEventArgs>(action.DoSummaryKeyDown);
            
            #line default
            #line hidden
            
            #line 298 "BuyManage/BuyManage/Bills/BillInquirePriceAU.xaml"
            this.grid.Change += new System.EventHandler(action.DoStateChange1);
            
            #line default
            #line hidden
            
            #line 299 "BuyManage/BuyManage/Bills/BillInquirePriceAU.xaml"
            this.grid.CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(action.DoCellBeginEdit);
            
            #line default
            #line hidden
            
            #line 306 "BuyManage/BuyManage/Bills/BillInquirePriceAU.xaml"
            this.grid.SelectedRowDeleting += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.DoRowDeletinng);
            
            #line default
            #line hidden
            
            #line 329 "BuyManage/BuyManage/Bills/BillInquirePriceAU.xaml"
            columnSQtyUp.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.DoQtyUpChange);
            
            #line default
            #line hidden
            
            #line 330 "BuyManage/BuyManage/Bills/BillInquirePriceAU.xaml"
            columnSQtyUp.GetDisplayText += new System.EventHandler<Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs>(action.DoQtyUpGetText);
            
            #line default
            #line hidden
            
            #line 390 "BuyManage/BuyManage/Bills/BillInquirePriceAU.xaml"
            columnPYNQty.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.DoQtyUpChange);
            
            #line default
            #line hidden
            
            #line 415 "BuyManage/BuyManage/Bills/BillInquirePriceAU.xaml"
            columnCQtyUp.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.DoQtyUpChange);
            
            #line default
            #line hidden
            
            #line 443 "BuyManage/BuyManage/Bills/BillInquirePriceAU.xaml"
            columnXQtyUp.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.DoQtyUpChange);
            
            #line default
            #line hidden
        }
    }
}

#pragma warning restore 1591
