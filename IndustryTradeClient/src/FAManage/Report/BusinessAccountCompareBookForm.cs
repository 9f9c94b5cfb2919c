/*
 * Binds a report window's named controls to typed fields and routes their events to a
 * BusinessAccountCompareBookAction. InitializeAction first looks up each control by its string
 * name, then subscribes the query, help, close, check box and grid-reset handlers. The action
 * holds the behaviour; this class only does the wiring.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonClient;

namespace IndustryTradeClient.FAManage.Report
{
    public class BusinessAccountCompareBookForm : Form
    {
        #region Fields

        /// <summary>
        /// These fields stay null until InitializeAction assigns them, and each string passed to
        /// GetControl must be the name of the control meant for that field.
        /// </summary>
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQuery;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal CMTitleLable lbTitle;
        internal Galbenia.Windows.Controls.CheckBox chkIsShow;
        internal Galbenia.Windows.Controls.Label lblBeginPeriod;
        internal Galbenia.Windows.Controls.Label lblEndPeriod;
        internal CMXWGrid grid;

        #endregion

        #region Contructor

        public BusinessAccountCompareBookForm()
        {
            
        }
        #endregion

        #region Override method

        /// <summary>
        /// DebuggerNonUserCode makes the debugger step over this wiring method.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            // btnPrint, printAction, lbTitle and the two period labels are looked up but get no
            // handler here.
            btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            printAction = this.GetControl<CMReportAction>("printAction");
            btnQuery = this.GetControl<CMToolButton>("btnQuery");
            btnHelp = this.GetControl<CMToolButton>("btnHelp");
            btnClose = this.GetControl<CMToolButton>("btnClose");
            lbTitle = this.GetControl<CMTitleLable>("lbTitle");
            chkIsShow = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkIsShow");
            lblBeginPeriod = this.GetControl<Galbenia.Windows.Controls.Label>("lblBeginPeriod");
            lblEndPeriod = this.GetControl<Galbenia.Windows.Controls.Label>("lblEndPeriod");
            grid = this.GetControl<CMXWGrid>("grid");


            // Action must be a BusinessAccountCompareBookAction, or the as-cast yields null and
            // creating the delegate throws NullReferenceException. The lookups must come first
            // because each subscription dereferences its control field.
            btnQuery.Click += (Action as BusinessAccountCompareBookAction).btnQueryClick;
            btnHelp.Click += (Action as BusinessAccountCompareBookAction).btnHelpClick;
            btnClose.Click += (Action as BusinessAccountCompareBookAction).DoBtnCloseClick;
            chkIsShow.Click += (Action as BusinessAccountCompareBookAction).chkIsShowClick;
            grid.AfterReset += (Action as BusinessAccountCompareBookAction).gridAfterReset;

        }


        #endregion

    }
}
