using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    public class AtypePrintForm : Form
    {
        internal VPanel checkListBox1;
        internal Label atypeNameLabel;
        internal Button atypeSelect;
        internal Label printNextLabel;
        internal Label printBeforeLabel;
        internal Label everyPageRowLabel;
        internal Label hasPrintPageLabel;
        internal Label printNextTotalLabel;
        internal Label printBeforeTotalLabel;
        internal Label printPageCountLabel;
        internal NumberEdit nBeging;
        internal NumberEdit nEnd;
        internal XWPrintButton btnPrint;
        CMReportAction printAction;
        internal Button bReady;
        internal Button bConfig;
        internal Button bCancel;
        internal CMXWGrid grid;
        protected override void InitializeAction()
        {
            checkListBox1 = GetControl<VPanel>("checkListBox1");
            atypeNameLabel = GetControl<Label>("atypeNameLabel");
            atypeSelect = GetControl<Button>("atypeSelect");
            printNextLabel = GetControl<Label>("printNextLabel");
            printBeforeLabel = GetControl<Label>("printBeforeLabel");
            everyPageRowLabel = GetControl<Label>("everyPageRowLabel");
            hasPrintPageLabel = GetControl<Label>("hasPrintPageLabel");
            printNextTotalLabel = GetControl<Label>("printNextTotalLabel");
            printBeforeTotalLabel = GetControl<Label>("printBeforeTotalLabel");
            printPageCountLabel = GetControl<Label>("printPageCountLabel");
            nBeging = GetControl<NumberEdit>("nBeging");
            nEnd = GetControl<NumberEdit>("nEnd");
            btnPrint = GetControl<XWPrintButton>("btnPrint");
            printAction = GetControl<CMReportAction>("printAction");
            bReady = GetControl<Button>("bReady");
            bConfig = GetControl<Button>("bConfig");
            bCancel = GetControl<Button>("bCancel");
            grid = GetControl<CMXWGrid>("grid");
            AtypePrintAction action = (AtypePrintAction)Action;
            this.atypeSelect.Click += new System.EventHandler(action.DoSelectAtypeClick);
            bReady.Click += new System.EventHandler(action.DoReadyClick);
            bConfig.Click += new System.EventHandler(action.DoConfigSet);
            bCancel.Click += new System.EventHandler(action.DoCloseClick);
        }
    }
}
