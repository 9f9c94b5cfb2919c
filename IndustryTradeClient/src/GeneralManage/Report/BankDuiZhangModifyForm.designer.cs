using System;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.GeneralManage.Report
{
    public class BankDuiZhangModifyForm : Form
    {
        internal DateEdit date;
        internal SpinEdit serialNo;
        internal XWSelectorEdit jtype;
        internal TextEdit settlementno;
        internal XWSelectorEdit etype;
        internal NumberEdit debittotal;
        internal NumberEdit lendtotal;
        internal XWSelectorEdit summary;
        internal Button btnOK;
        internal CancelButton btnCancel;
        protected override void InitializeAction()
        {
            date = GetControl<DateEdit>("date");
            serialNo = GetControl<SpinEdit>("serialNo");
            jtype = GetControl<XWSelectorEdit>("jtype");
            settlementno = GetControl<TextEdit>("settlementno");
            etype = GetControl<XWSelectorEdit>("etype");
            debittotal = GetControl<NumberEdit>("debittotal");
            lendtotal = GetControl<NumberEdit>("lendtotal");
            summary = GetControl<XWSelectorEdit>("summary");
            btnOK = GetControl<Button>("btnOK");
            btnCancel = GetControl<CancelButton>("btnCancel");
            BankDuiZhangModifyAction action = (BankDuiZhangModifyAction)Action;

            this.Closing += new EventHandler<System.ComponentModel.CancelEventArgs>(action.DoFormClosing);
            this.date.Change += new System.EventHandler(action.OnDateChange);
            this.jtype.Change += new System.EventHandler(action.OnFormChange);
            this.settlementno.Change += new System.EventHandler(action.OnFormChange);
            this.etype.Change += new System.EventHandler(action.OnFormChange);
            this.debittotal.Change += new System.EventHandler(action.DoTotalChange);
            this.lendtotal.Change += new System.EventHandler(action.DoTotalChange);
            this.summary.Change += new System.EventHandler(action.OnFormChange);
            this.summary.KeyDown += new EventHandler<System.Windows.Input.KeyEventArgs>(action.DoSummaryKeyDown);
            this.btnOK.Click += new System.EventHandler(action.BtnOKClick);
        }

    }
}
