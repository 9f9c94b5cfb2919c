/*
 * Resolves the work-ticket report's hidden query field, print controls, toolbar buttons, condition
 * label and grid. It then hands the query-condition, view-bill, help and close clicks to one
 * GZWorkTicketDetailAction. Every field is filled before any handler is attached, since each
 * subscription dereferences its field.
 */
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.WAManage;

namespace IndustryTradeClient.WAManage.Report
{
    /// <summary>
    /// 工作单明细表（GZWorkTicketDetailForm.xaml）
    /// </summary>
    public class GZWorkTicketDetailForm : Form
    {
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnViewBill;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal Label lblCondition;
        internal CMXWGrid grid;

        protected override void InitializeAction()
        {
            queryParams = this.GetControl<HiddenField>("queryParams");
            btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            printAction = this.GetControl<CMReportAction>("printAction");
            btnQueryCond = this.GetControl<CMToolButton>("btnQueryCond");
            btnViewBill = this.GetControl<CMToolButton>("btnViewBill");
            btnHelp = this.GetControl<CMToolButton>("btnHelp");
            btnClose = this.GetControl<CMToolButton>("btnClose");
            lblCondition = this.GetControl<Label>("lblCondition");
            grid = this.GetControl<CMXWGrid>("grid");
            // The explicit cast throws InvalidCastException when the form is paired with an action
            // of another type.
            var action = (GZWorkTicketDetailAction)this.Action;
            btnQueryCond.Click += action.BtnQueryConditonClick;
            // The view-bill button has its own handler, separate from the query and close
            // handlers, so each button can be changed without touching the others.
            btnViewBill.Click += action.BtnViewBillClick;
            btnHelp.Click += action.BtnHelpClick;
            btnClose.Click += action.BtnCloseClick;
        }
    }
}
