using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    public class AtypePrintForm : Form
    {
        VPanel checkListBox1;
        Label atypeNameLabel;
        Button atypeSelect;
        Label printNextLabel;
        Label printBeforeLabel;
        Label everyPageRowLabel;
        Label hasPrintPageLabel;
        Label printNextTotalLabel;
        Label printBeforeTotalLabel;
        Label printPageCountLabel;
        NumberEdit nBeging;
        NumberEdit nEnd;
        XWPrintButton btnPrint;
        CMReportAction printAction;
        Button bReady;
        Button bConfig;
        Button bCancel;
        CMXWGrid grid;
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
