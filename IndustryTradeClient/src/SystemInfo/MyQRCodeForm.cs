/*
 * Looks up the code and name labels, print button, report action and QR-code box of a small
 * display form into fields; unlike the other forms, it casts no action and attaches no handlers.
 */
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.SystemInfo
{
    public class MyQRCodeForm : Form
    {
        internal Label lblCode;
        internal Label lblName;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMAdvQRCodeBox qrCode;

        public MyQRCodeForm()
        {
        }

        protected override void InitializeAction()
        {
            lblCode = GetControl<Label>("lblCode");
            lblName = GetControl<Label>("lblName");
            btnPrint = GetControl<CMToolPrintButton>("btnPrint");
            printAction = GetControl<CMReportAction>("printAction");
            qrCode = GetControl<CMAdvQRCodeBox>("qrCode");
        }
    }
}
