using Galbenia.Windows.Controls;

namespace IndustryTradeClient.PAManage.BusinessManage
{
    public class FixAssetDeleteForm : Form
    {
        internal SelectorEdit ZCBH;
        internal TextEdit ZCQM;
        internal DateEdit JSRQ;
        internal SelectorEdit JSFS;
        internal TextEdit QLYY;
        internal Button JZPZ;
        protected override void InitializeAction()
        {
            ZCBH = GetControl<SelectorEdit>("ZCBH");
            ZCQM = GetControl<TextEdit>("ZCQM");
            JSRQ = GetControl<DateEdit>("JSRQ");
            JSFS = GetControl<SelectorEdit>("JSFS");
            QLYY = GetControl<TextEdit>("QLYY");
            JZPZ = GetControl<Button>("JZPZ");
            Button saveButton = GetControl<Button>("__button1");
            Button cancelButton = GetControl<Button>("__button2");
            FixAssetDeleteAction action = (FixAssetDeleteAction)Action;
            ZCBH.ButtonClick += new System.EventHandler(action.ShowBH);
            JSRQ.LostFocus += new System.EventHandler(action.DoTimeLostFoucs);
            JSFS.ButtonClick += new System.EventHandler(action.ShowFS);
            JZPZ.Click += new System.EventHandler(action.BtnViewVou);
            saveButton.Click += new System.EventHandler(action.BtnSave);
            cancelButton.Click += new System.EventHandler(action.DoClose);

        }
    }
}
