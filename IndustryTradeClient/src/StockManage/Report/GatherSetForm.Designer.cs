using Galbenia.Windows.Controls;

namespace IndustryTradeClient.StockManage.Report
{
    public class GatherSetForm : Form
    {
        internal HiddenField retRecords;
        internal RadioButton radiobutton1;
        internal VPanel panel1;
        internal RadioButtonList rdlist;
        internal Label lb1;
        internal NumberEdit num1;
        internal Label lb2;
        internal RadioButton radiobutton2;
        internal HPanel panel2;
        internal Label lb3;
        internal NumberEdit num2;

        protected override void InitializeAction()
        {
            retRecords = GetControl<HiddenField>("retRecords");
            radiobutton1 = GetControl<RadioButton>("radiobutton1");
            panel1 = GetControl<VPanel>("panel1");
            rdlist = GetControl<RadioButtonList>("rdlist");
            lb1 = GetControl<Label>("lb1");
            num1 = GetControl<NumberEdit>("num1");
            lb2 = GetControl<Label>("lb2");
            radiobutton2 = GetControl<RadioButton>("radiobutton2");
            panel2 = GetControl<HPanel>("panel2");
            lb3 = GetControl<Label>("lb3");
            num2 = GetControl<NumberEdit>("num2 ");
            Button buttonSure = GetControl<Button>("__button1");

            GatherSetAction action = (GatherSetAction)base.Action;
            radiobutton1.Click += new System.EventHandler(action.doonclick);
            radiobutton2.Click += new System.EventHandler(action.doonclick);
            radiobutton2.LostFocus += new System.EventHandler(action.OnLostFocus);
            buttonSure.Click += new System.EventHandler(action.dook);
        }
    }
}
