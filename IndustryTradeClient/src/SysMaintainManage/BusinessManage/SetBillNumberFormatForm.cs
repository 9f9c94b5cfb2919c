/*
 * Binds a bill-number format dialog to SetBillNumberFormatAction. InitializeAction reads all
 * controls into internal fields, then subscribes Loaded, the first radio list's change, ten
 * drop-down changes, the ckblistMode change and seven buttons. Two pairs of buttons share
 * handlers, so the same action code runs whichever button of a pair is clicked. The ten drop-downs
 * likewise share DPOnchange.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    public class SetBillNumberFormatForm : Form
    {
        internal CMTitleLable lblBillName;
        internal PageControl pgMain;
        internal TabPage tpSetnumber;
        internal RadioButtonList radioList1;
        /// <summary>
        /// Unlike radioList1, radioList2 and chckList1 get no Change handler here, so their values
        /// are seen only when the action reads these fields.
        /// </summary>
        internal RadioButtonList radioList2;
        internal CheckBoxList chckList1;
        internal TabPage tpmode;
        internal DropDownEdit dp1;
        internal DropDownEdit dp3;
        internal DropDownEdit dp5;
        internal DropDownEdit dp7;
        internal DropDownEdit dp9;
        internal DropDownEdit dp2;
        internal DropDownEdit dp4;
        internal DropDownEdit dp6;
        internal DropDownEdit dp8;
        internal DropDownEdit dp10;
        internal Label lblSimple;
        internal Button btnClearBillNumber;
        internal Button btnOtherBill1;
        internal Button btnUseAllBill1;
        internal TabPage tpusuallMode;
        internal RadioButtonList ckblistMode;
        internal Button btnOtherBill2;
        internal Button btnUserAllBill;
        internal Button btnOk;
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.lblBillName = this.GetControl<CMTitleLable>("lblBillName");
            this.pgMain = this.GetControl<PageControl>("pgMain");
            this.tpSetnumber = this.GetControl<TabPage>("tpSetnumber");
            this.radioList1 = this.GetControl<RadioButtonList>("radioList1");
            this.radioList2 = this.GetControl<RadioButtonList>("radioList2");
            this.chckList1 = this.GetControl<CheckBoxList>("chckList1");
            this.tpmode = this.GetControl<TabPage>("tpmode");
            this.dp1 = this.GetControl<DropDownEdit>("dp1");
            this.dp3 = this.GetControl<DropDownEdit>("dp3");
            this.dp5 = this.GetControl<DropDownEdit>("dp5");
            this.dp7 = this.GetControl<DropDownEdit>("dp7");
            this.dp9 = this.GetControl<DropDownEdit>("dp9");
            this.dp2 = this.GetControl<DropDownEdit>("dp2");
            this.dp4 = this.GetControl<DropDownEdit>("dp4");
            this.dp6 = this.GetControl<DropDownEdit>("dp6");
            this.dp8 = this.GetControl<DropDownEdit>("dp8");
            this.dp10 = this.GetControl<DropDownEdit>("dp10");
            this.lblSimple = this.GetControl<Label>("lblSimple");
            this.btnClearBillNumber = this.GetControl<Button>("btnClearBillNumber");
            this.btnOtherBill1 = this.GetControl<Button>("btnOtherBill1");
            this.btnUseAllBill1 = this.GetControl<Button>("btnUseAllBill1");
            this.tpusuallMode = this.GetControl<TabPage>("tpusuallMode");
            this.ckblistMode = this.GetControl<RadioButtonList>("ckblistMode");
            this.btnOtherBill2 = this.GetControl<Button>("btnOtherBill2");
            this.btnUserAllBill = this.GetControl<Button>("btnUserAllBill");
            this.btnOk = this.GetControl<Button>("btnOk");
            // This is a direct cast to SetBillNumberFormatAction, so an Action of another type
            // makes InitializeAction throw before any event is attached.
            SetBillNumberFormatAction action = ((SetBillNumberFormatAction)(this.Action));
            this.Loaded += new System.EventHandler(action.DoFormLoaded);
            radioList1.Change += new System.EventHandler(action.DoRdio1OnChange);
            // One handler serves all ten drop-downs, so DPOnchange has to use the sender to know
            // which one changed. A new drop-down needs a field, a lookup and a subscription here.
            dp1.Change += new System.EventHandler(action.DPOnchange);
            dp3.Change += new System.EventHandler(action.DPOnchange);
            dp5.Change += new System.EventHandler(action.DPOnchange);
            dp7.Change += new System.EventHandler(action.DPOnchange);
            dp9.Change += new System.EventHandler(action.DPOnchange);
            dp2.Change += new System.EventHandler(action.DPOnchange);
            dp4.Change += new System.EventHandler(action.DPOnchange);
            dp6.Change += new System.EventHandler(action.DPOnchange);
            dp8.Change += new System.EventHandler(action.DPOnchange);
            dp10.Change += new System.EventHandler(action.DPOnchange);
            btnClearBillNumber.Click += new System.EventHandler(action.DoBtnClearBillClick);
            // btnOtherBill1 and btnOtherBill2 both call DoBtnOtherBillClick, and btnUseAllBill1
            // and btnUserAllBill both call DoBtnUserAllBillClick. Renaming either handler means
            // changing both lines of its pair.
            btnOtherBill1.Click += new System.EventHandler(action.DoBtnOtherBillClick);
            btnUseAllBill1.Click += new System.EventHandler(action.DoBtnUserAllBillClick);
            ckblistMode.Change += new System.EventHandler(action.DoCkbListModeOnchange);
            btnOtherBill2.Click += new System.EventHandler(action.DoBtnOtherBillClick);
            btnUserAllBill.Click += new System.EventHandler(action.DoBtnUserAllBillClick);
            // btnOk is the only control wired to DoBtnOkClick, so that method is the dialog's
            // single confirm handler.
            btnOk.Click += new System.EventHandler(action.DoBtnOkClick);
        }
    }
}
