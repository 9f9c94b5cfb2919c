/*
 * Binds a query form to its GZPieceWorkDetailAction. InitializeAction fetches the toolbar, title,
 * period label and grid by layout name and casts the form's Action. It then attaches handlers only
 * to the query, help and close buttons. The hidden query field, print button, print action, title,
 * period label and grid are stored without any event binding in this method.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
namespace IndustryTradeClient.WAManage.BusinessManage.Data
{
    public class GZPieceWorkDetailForm : Form
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnQuery = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQuery");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            // The close button is fetched under a generic layout name and kept as a local, so no
            // field refers to it. The layout string, not the variable name, is what must match the
            // form definition.
            Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("__cMToolButton1");
            this.lbltitle = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("lbltitle");
            this.txtPeriod = this.GetControl<Galbenia.Windows.Controls.Label>("txtPeriod");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // The cast requires Action to be a GZPieceWorkDetailAction; any other type throws
            // InvalidCastException.
            WAManage.BusinessManage.Data.GZPieceWorkDetailAction actObj = (WAManage.BusinessManage.Data.GZPieceWorkDetailAction)this.Action;
            this.btnQuery.Click += new EventHandler(actObj.btnQueryClick);
            this.btnHelp.Click += new EventHandler(actObj.btnHClick);
            // The local close button is bound here, which is the only place the class touches it.
            btnClose.Click += new EventHandler(actObj.btnCloseClick);
        }

        internal Galbenia.Windows.Controls.HiddenField queryParams;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;

        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQuery;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;

        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lbltitle;

        internal Galbenia.Windows.Controls.Label txtPeriod;

        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
    }
}
