namespace IndustryTradeClient.BuyManage.Bills {
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    
    
    /// <summary>Code-behind for form IndustryTradeClient.BuyManage.Bills.PriceMakeBillForm</summary>
    public class PriceMakeBillForm : Form {
        
        #pragma warning disable 649

        /// <summary>Control period.</summary>
        internal HiddenField period;
        
        /// <summary>Control userid.</summary>
        internal HiddenField userid;
        
        /// <summary>Control LogOnDate.</summary>
        internal HiddenField LogOnDate;
        
        /// <summary>Control btnPrint.</summary>
        internal CMToolPrintButton btnPrint;
        
        /// <summary>Control printAction.</summary>
        internal CMReportAction printAction;
        
        /// <summary>Control btnBack.</summary>
        internal CMToolButton btnBack;
        
        /// <summary>Control ptypeCollect.</summary>
        internal CheckBox ptypeCollect;
        
        /// <summary>Control mainGrid.</summary>
        internal CMXWGrid mainGrid;
        
        /// <summary>Control collectGrid.</summary>
        internal CMXWGrid collectGrid;
        
        /// <summary>Control bottomGrid.</summary>
        internal CMXWGrid bottomGrid;
        
        #pragma warning restore 649

        [global::System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction() {
            this.period = this.GetControl<HiddenField>("period");
            this.userid = this.GetControl<HiddenField>("userid");
            this.LogOnDate = this.GetControl<HiddenField>("LogOnDate");
            CMToolButton __cMToolButton1 = this.GetControl<CMToolButton>("__cMToolButton1");
            CMToolButton __cMToolButton2 = this.GetControl<CMToolButton>("__cMToolButton2");
            CMToolButton __cMToolButton3 = this.GetControl<CMToolButton>("__cMToolButton3");
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            CMToolButton __cMToolButton4 = this.GetControl<CMToolButton>("__cMToolButton4");
            this.btnBack = this.GetControl<CMToolButton>("btnBack");
            this.ptypeCollect = this.GetControl<CheckBox>("ptypeCollect");
            this.mainGrid = this.GetControl<CMXWGrid>("mainGrid");
            Galbenia.Windows.Controls.MultiSelectColumn __卍mainGrid卍multiSelectColumn1 = this.GetControl<Galbenia.Windows.Controls.MultiSelectColumn>("__卍mainGrid卍multiSelectColumn1");
            Galbenia.Windows.Controls.SelectorColumn __卍mainGrid卍selectorColumn1 = this.GetControl<Galbenia.Windows.Controls.SelectorColumn>("__卍mainGrid卍selectorColumn1");
            Galbenia.Windows.Controls.SelectorColumn __卍mainGrid卍selectorColumn2 = this.GetControl<Galbenia.Windows.Controls.SelectorColumn>("__卍mainGrid卍selectorColumn2");
            Galbenia.Windows.Controls.XWSelectorColumn __卍mainGrid卍xWSelectorColumn1 = this.GetControl<Galbenia.Windows.Controls.XWSelectorColumn>("__卍mainGrid卍xWSelectorColumn1");
            Galbenia.Windows.Controls.XWSelectorColumn __卍mainGrid卍xWSelectorColumn2 = this.GetControl<Galbenia.Windows.Controls.XWSelectorColumn>("__卍mainGrid卍xWSelectorColumn2");
            Galbenia.Windows.Controls.XWSelectorColumn __卍mainGrid卍xWSelectorColumn3 = this.GetControl<Galbenia.Windows.Controls.XWSelectorColumn>("__卍mainGrid卍xWSelectorColumn3");
            Galbenia.Windows.Controls.XWSelectorColumn __卍mainGrid卍xWSelectorColumn4 = this.GetControl<Galbenia.Windows.Controls.XWSelectorColumn>("__卍mainGrid卍xWSelectorColumn4");
            Galbenia.Windows.Controls.XWSelectorColumn __卍mainGrid卍xWSelectorColumn5 = this.GetControl<Galbenia.Windows.Controls.XWSelectorColumn>("__卍mainGrid卍xWSelectorColumn5");
            Galbenia.Windows.Controls.XWSelectorColumn __卍mainGrid卍xWSelectorColumn6 = this.GetControl<Galbenia.Windows.Controls.XWSelectorColumn>("__卍mainGrid卍xWSelectorColumn6");
            Galbenia.Windows.Controls.SelectorColumn __卍mainGrid卍selectorColumn3 = this.GetControl<Galbenia.Windows.Controls.SelectorColumn>("__卍mainGrid卍selectorColumn3");
            Galbenia.Windows.Controls.SelectorColumn __卍mainGrid卍selectorColumn4 = this.GetControl<Galbenia.Windows.Controls.SelectorColumn>("__卍mainGrid卍selectorColumn4");
            Galbenia.Windows.Controls.XWNumberColumn __卍mainGrid卍xWNumberColumn1 = this.GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍mainGrid卍xWNumberColumn1");
            Galbenia.Windows.Controls.XWNumberColumn __卍mainGrid卍xWNumberColumn2 = this.GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍mainGrid卍xWNumberColumn2");
            Galbenia.Windows.Controls.XWNumberColumn __卍mainGrid卍xWNumberColumn3 = this.GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍mainGrid卍xWNumberColumn3");
            Galbenia.Windows.Controls.DateColumn __卍mainGrid卍dateColumn1 = this.GetControl<Galbenia.Windows.Controls.DateColumn>("__卍mainGrid卍dateColumn1");
            this.collectGrid = this.GetControl<CMXWGrid>("collectGrid");
            this.bottomGrid = this.GetControl<CMXWGrid>("bottomGrid");
            Galbenia.Windows.Controls.XWNumberColumn __卍bottomGrid卍xWNumberColumn1 = this.GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍bottomGrid卍xWNumberColumn1");
            IndustryTradeClient.BuyManage.Bills.PriceMakeBillAction CastedAction = ((IndustryTradeClient.BuyManage.Bills.PriceMakeBillAction)(this.Action));
            this.Loaded += new System.EventHandler(CastedAction.DoFormLoaded);
            __cMToolButton1.Click += new System.EventHandler(CastedAction.DoSelectBillClick);
            __cMToolButton2.Click += new System.EventHandler(CastedAction.DoContrastPriceClick);
            __cMToolButton3.Click += new System.EventHandler(CastedAction.DoMakeBuyBillClick);
            __cMToolButton4.Click += new System.EventHandler(CastedAction.DClick);
            this.btnBack.Click += new System.EventHandler(CastedAction.DoCloseClick);
            this.ptypeCollect.Change += new System.EventHandler(CastedAction.DoCheckBoxChange);
            this.mainGrid.RowEnterPress += new System.EventHandler<System.ComponentModel.CancelEventArgs>(CastedAction.DoRowEnterPress);
            this.mainGrid.CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(CastedAction.DoCellBeginEdit);
            __卍mainGrid卍multiSelectColumn1.AfterToggleSelectAll += new System.EventHandler<Galbenia.Windows.Controls.MultiSelectColumnAfterToggleSelectAllEventArgs>(CastedAction.DoAfterToggleSelectAll);
            __卍mainGrid卍selectorColumn1.ButtonClick += new System.EventHandler<Galbenia.Windows.Controls.SelectorButtonClickEventArgs>(CastedAction.DoPtypeSelect);
            __卍mainGrid卍selectorColumn1.EnterPress += new System.EventHandler<Galbenia.Windows.Controls.SelectorEnterPressEventArgs>(CastedAction.DoPtypeEnter);
            __卍mainGrid卍selectorColumn1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(CastedAction.DoPtypeChange);
            __卍mainGrid卍selectorColumn2.ButtonClick += new System.EventHandler<Galbenia.Windows.Controls.SelectorButtonClickEventArgs>(CastedAction.DoPtypeSelect);
            __卍mainGrid卍selectorColumn2.EnterPress += new System.EventHandler<Galbenia.Windows.Controls.SelectorEnterPressEventArgs>(CastedAction.DoPtypeEnter);
            __卍mainGrid卍selectorColumn2.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(CastedAction.DoPtypeChange);
            __卍mainGrid卍xWSelectorColumn1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(CastedAction.DoBtypeChange);
            __卍mainGrid卍xWSelectorColumn2.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(CastedAction.DoBtypeChange);
            __卍mainGrid卍xWSelectorColumn3.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(CastedAction.DoCT1SelectorInit);
            __卍mainGrid卍xWSelectorColumn3.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(CastedAction.DoCustom1Change);
            __卍mainGrid卍xWSelectorColumn4.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(CastedAction.DoCT1SelectorInit);
            __卍mainGrid卍xWSelectorColumn4.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(CastedAction.DoCustom1Change);
            __卍mainGrid卍xWSelectorColumn5.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(CastedAction.DoCT2SelectorInit);
            __卍mainGrid卍xWSelectorColumn5.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(CastedAction.DoCustom2Change);
            __卍mainGrid卍xWSelectorColumn6.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(CastedAction.DoCT2SelectorInit);
            __卍mainGrid卍xWSelectorColumn6.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(CastedAction.DoCustom2Change);
            __卍mainGrid卍selectorColumn3.ButtonClick += new System.EventHandler<Galbenia.Windows.Controls.SelectorButtonClickEventArgs>(CastedAction.DoCustom3Select);
            __卍mainGrid卍selectorColumn3.EnterPress += new System.EventHandler<Galbenia.Windows.Controls.SelectorEnterPressEventArgs>(CastedAction.DoCustom3Enter);
            __卍mainGrid卍selectorColumn4.ButtonClick += new System.EventHandler<Galbenia.Windows.Controls.SelectorButtonClickEventArgs>(CastedAction.DoCustom4Select);
            __卍mainGrid卍selectorColumn4.EnterPress += new System.EventHandler<Galbenia.Windows.Controls.SelectorEnterPressEventArgs>(CastedAction.DoCustom4Enter);
            __卍mainGrid卍xWNumberColumn1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(CastedAction.DoQtychange);
            __卍mainGrid卍xWNumberColumn2.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(CastedAction.DoPriceOnChange);
            __卍mainGrid卍xWNumberColumn3.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(CastedAction.DoTotalOnChange);
            __卍mainGrid卍dateColumn1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(CastedAction.DoDateOnChange);
            __卍bottomGrid卍xWNumberColumn1.GetDisplayText += new System.EventHandler<Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs>(CastedAction.DoQtyUpGetText);
        }
    }
}
