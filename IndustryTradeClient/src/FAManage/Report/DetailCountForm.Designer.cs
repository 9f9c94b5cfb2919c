using System;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.FAManage.Report
{
   public partial class DetailCountForm : Form  {
      [System.Diagnostics.DebuggerNonUserCode]
      protected override void InitializeAction() {
         XWNumberColumn xWNumberColumn1;
         XWNumberColumn xWNumberColumn2;
         XWNumberColumn xWNumberColumn3;
         XWNumberColumn xWNumberColumn4;
         XWNumberColumn xWNumberColumn5;
         XWNumberColumn xWNumberColumn6;
         XWNumberColumn xWNumberColumn7;
         XWNumberColumn xWNumberColumn8;
         XWNumberColumn xWNumberColumn9;
         XWNumberColumn xWNumberColumn10;
         XWNumberColumn xWNumberColumn11;
         XWNumberColumn xWNumberColumn12;
         XWNumberColumn xWNumberColumn13;
         XWNumberColumn xWNumberColumn14;
         XWNumberColumn xWNumberColumn15;
         XWNumberColumn xWNumberColumn16;
         XWNumberColumn xWNumberColumn17;
         XWNumberColumn xWNumberColumn18;
         this.btnPrint = base.GetControl<CMToolPrintButton>("btnPrint");
         this.printAction = base.GetControl<CMReportAction>("printAction");
         this.btnPrintAll = base.GetControl<CMToolPrintButton>("btnPrintAll");
         this.printActionAll = base.GetControl<CMReportAction>("printActionAll");
         this.btnQuery = base.GetControl<CMToolButton>("btnQuery");
         this.btnRefresh = base.GetControl<CMToolButton>("btnRefresh");
         this.btnPrior = base.GetControl<CMToolButton>("btnPrior");
         this.btnNext = base.GetControl<CMToolButton>("btnNext");
         this.btnViewVoucher = base.GetControl<CMToolButton>("btnViewVoucher");
         this.btnSummart = base.GetControl<CMToolButton>("btnSummart");
         this.btnHelp = base.GetControl<CMToolButton>("btnHelp");
         this.btnClose = base.GetControl<CMToolButton>("btnClose");
         this.unaccount = base.GetControl<Label>("unaccount");
         this.accounted = base.GetControl<Label>("accounted");
         this.edtDisplayMode = base.GetControl<DropDownEdit>("edtDisplayMode");
         this.sedtAtype = base.GetControl<SelectorEdit>("sedtAtype");
         this.lblQtyUnit = base.GetControl<Label>("lblQtyUnit");
         this.lblCondition = base.GetControl<Label>("lblCondition");
         this.grid = base.GetControl<CMXWGrid>("grid");
         xWNumberColumn1 = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn1");
         xWNumberColumn2 = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn2");
         xWNumberColumn3 = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn3");
         xWNumberColumn4 = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn4");
         xWNumberColumn5 = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn5");
         xWNumberColumn6 = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn6");
         xWNumberColumn7 = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn7");
         xWNumberColumn8 = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn8");
         xWNumberColumn9 = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn9");
         xWNumberColumn10 = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn10");
         xWNumberColumn11 = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn11");
         xWNumberColumn12 = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn12");
         xWNumberColumn13 = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn13");
         xWNumberColumn14 = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn14");
         xWNumberColumn15 = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn15");
         xWNumberColumn16 = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn16");
         xWNumberColumn17 = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn17");
         xWNumberColumn18 = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn18");
         this.gridPrint = base.GetControl<CMXWGrid>("gridPrint");
         DetailCountAction action = (DetailCountAction)this.Action;
         this.btnQuery.Click += new EventHandler(action.DoBtnQuery);
         this.btnRefresh.Click += new EventHandler(action.DoBtnRefreshClick);
         this.btnPrior.Click += new EventHandler(action.DoBtnPrior);
         this.btnNext.Click += new EventHandler(action.DoBtnNext);
         this.btnViewVoucher.Click += new EventHandler(action.DobtnViewVoucherClick);
         this.btnSummart.Click += new EventHandler(action.DoBtnSummart);
         this.btnHelp.Click += new EventHandler(action.HClick);
         this.btnClose.Click += new EventHandler(action.DoBtnCloseClick);
         this.edtDisplayMode.Change += new EventHandler(action.DoChangeCrash);
         this.sedtAtype.ButtonClick += new EventHandler(action.sedtAtypeClick);
         this.grid.RowDoubleClick += new EventHandler(action.DoRowDblClick);
         this.grid.RowRendering += new EventHandler<DataGridRowRenderingEventArgs>(action.OnRowRendering);
         this.grid.CellRendering += new EventHandler<DataGridCellRenderingEventArgs>(action.OnCellRenderingAccount);
         xWNumberColumn1.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(action.OnGetDisplayText);
         xWNumberColumn2.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(action.OnGetDisplayText);
         xWNumberColumn3.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(action.OnGetDisplayText);
         xWNumberColumn4.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(action.OnGetDisplayText);
         xWNumberColumn5.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(action.OnGetDisplayText);
         xWNumberColumn6.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(action.OnGetDisplayText);
         xWNumberColumn7.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(action.OnGetDisplayText);
         xWNumberColumn8.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(action.OnGetDisplayText);
         xWNumberColumn9.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(action.OnGetDisplayText);
         xWNumberColumn10.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(action.OnGetDisplayText);
         xWNumberColumn11.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(action.OnGetDisplayText);
         xWNumberColumn12.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(action.OnGetDisplayText);
         xWNumberColumn13.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(action.OnGetDisplayText);
         xWNumberColumn14.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(action.OnGetDisplayText);
         xWNumberColumn15.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(action.OnGetDisplayText);
         xWNumberColumn16.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(action.OnGetDisplayText);
         xWNumberColumn17.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(action.OnGetDisplayText);
         xWNumberColumn18.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(action.OnGetDisplayText);
      }
      
      /// <summary>
      /// btnPrint 的接口实现
      /// </summary>
      internal CMToolPrintButton btnPrint;
      
      /// <summary>
      /// printAction 的接口实现
      /// </summary>
      internal CMReportAction printAction;
      
      /// <summary>
      /// btnPrintAll 的接口实现
      /// </summary>
      internal CMToolPrintButton btnPrintAll;
      
      /// <summary>
      /// printActionAll 的接口实现
      /// </summary>
      internal CMReportAction printActionAll;
      
      /// <summary>
      /// btnQuery 的接口实现
      /// </summary>
      internal CMToolButton btnQuery;
      
      /// <summary>
      /// btnRefresh 的接口实现
      /// </summary>
      internal CMToolButton btnRefresh;
      
      /// <summary>
      /// btnPrior 的接口实现
      /// </summary>
      internal CMToolButton btnPrior;
      
      /// <summary>
      /// btnNext 的接口实现
      /// </summary>
      internal CMToolButton btnNext;
      
      /// <summary>
      /// btnViewVoucher 的接口实现
      /// </summary>
      internal CMToolButton btnViewVoucher;
      
      /// <summary>
      /// btnSummart 的接口实现
      /// </summary>
      internal CMToolButton btnSummart;
      
      /// <summary>
      /// btnHelp 的接口实现
      /// </summary>
      internal CMToolButton btnHelp;
      
      /// <summary>
      /// btnClose 的接口实现
      /// </summary>
      internal CMToolButton btnClose;
      
      /// <summary>
      /// unaccount 的接口实现
      /// </summary>
      internal Label unaccount;
      
      /// <summary>
      /// accounted 的接口实现
      /// </summary>
      internal Label accounted;
      
      /// <summary>
      /// edtDisplayMode 的接口实现
      /// </summary>
      internal DropDownEdit edtDisplayMode;
      
      /// <summary>
      /// sedtAtype 的接口实现
      /// </summary>
      internal SelectorEdit sedtAtype;
      
      /// <summary>
      /// lblQtyUnit 的接口实现
      /// </summary>
      internal Label lblQtyUnit;
      
      /// <summary>
      /// lblCondition 的接口实现
      /// </summary>
      internal Label lblCondition;
      
      /// <summary>
      /// grid 的接口实现
      /// </summary>
      internal CMXWGrid grid;
      
      /// <summary>
      /// gridPrint 的接口实现
      /// </summary>
      internal CMXWGrid gridPrint;
   }
}
