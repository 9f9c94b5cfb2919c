namespace IndustryTradeClient.FAManage.Report
{
    using System;

    public class VoucherCondForm : Galbenia.Windows.Controls.Form
    {

        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Galbenia.Windows.Controls.TreeView mySummary;
        internal Galbenia.Windows.Controls.RadioButton btnByPeriod;
        internal Galbenia.Windows.Controls.RadioButton btnByDate;
        internal Galbenia.Windows.Controls.HPanel BeginPeriod;
        internal Galbenia.Windows.Controls.DropDownEdit beginPeriodEdit;
        internal Galbenia.Windows.Controls.HPanel EndPeriod;
        internal Galbenia.Windows.Controls.DropDownEdit endPeriodEdit;
        internal Galbenia.Windows.Controls.HPanel BeginDay;
        internal Galbenia.Windows.Controls.DateEdit beginDayEdit;
        internal Galbenia.Windows.Controls.HPanel EndDay;
        internal Galbenia.Windows.Controls.DateEdit endDayEdit;
        internal Galbenia.Windows.Controls.DropDownEdit ddedtVoucherType;
        internal Galbenia.Windows.Controls.NumberEdit edtStartNo;
        internal Galbenia.Windows.Controls.NumberEdit edtEndNo;
        internal Galbenia.Windows.Controls.CheckBox isDetailIsVisible;
        internal Galbenia.Windows.Controls.HPanel Detail1;
        internal Galbenia.Windows.Controls.XWSelectorEdit btype;
        internal Galbenia.Windows.Controls.XWSelectorEdit etype;
        internal Galbenia.Windows.Controls.XWSelectorEdit dtype;
        internal Galbenia.Windows.Controls.XWSelectorEdit mtype;
        internal Galbenia.Windows.Controls.CheckBox isVisibleAllAccount;
        internal Galbenia.Windows.Controls.SelectorEdit make_etype;
        internal Galbenia.Windows.Controls.SelectorEdit check_etype;
        internal Galbenia.Windows.Controls.SelectorEdit account_etype;
        internal Galbenia.Windows.Controls.HPanel Detail2;
        internal Galbenia.Windows.Controls.XWSelectorEdit atype;
        internal Galbenia.Windows.Controls.DropDownEdit cmbForeign;
        internal Galbenia.Windows.Controls.DropDownEdit debit;
        internal Galbenia.Windows.Controls.DropDownEdit lend;

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {

            this.queryParams = this.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.mySummary = this.GetControl<Galbenia.Windows.Controls.TreeView>("mySummary");
            this.btnByPeriod = this.GetControl<Galbenia.Windows.Controls.RadioButton>("btnByPeriod");
            this.btnByDate = this.GetControl<Galbenia.Windows.Controls.RadioButton>("btnByDate");
            this.BeginPeriod = this.GetControl<Galbenia.Windows.Controls.HPanel>("BeginPeriod");
            this.beginPeriodEdit = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("beginPeriodEdit");
            this.EndPeriod = this.GetControl<Galbenia.Windows.Controls.HPanel>("EndPeriod");
            this.endPeriodEdit = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("endPeriodEdit");
            this.BeginDay = this.GetControl<Galbenia.Windows.Controls.HPanel>("BeginDay");
            this.beginDayEdit = this.GetControl<Galbenia.Windows.Controls.DateEdit>("beginDayEdit");
            this.EndDay = this.GetControl<Galbenia.Windows.Controls.HPanel>("EndDay");
            this.endDayEdit = this.GetControl<Galbenia.Windows.Controls.DateEdit>("endDayEdit");
            this.ddedtVoucherType = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("ddedtVoucherType");
            this.edtStartNo = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtStartNo");
            this.edtEndNo = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtEndNo");
            this.isDetailIsVisible = this.GetControl<Galbenia.Windows.Controls.CheckBox>("isDetailIsVisible");
            this.Detail1 = this.GetControl<Galbenia.Windows.Controls.HPanel>("Detail1");
            this.btype = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("btype");
            this.etype = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("etype");
            this.dtype = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("dtype");
            this.mtype = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("mtype");
            this.isVisibleAllAccount = this.GetControl<Galbenia.Windows.Controls.CheckBox>("isVisibleAllAccount");
            this.make_etype = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("make_etype");
            this.check_etype = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("check_etype");
            this.account_etype = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("account_etype");
            this.Detail2 = this.GetControl<Galbenia.Windows.Controls.HPanel>("Detail2");
            this.atype = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("atype");
            this.cmbForeign = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("cmbForeign");
            this.debit = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("debit");
            this.lend = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("lend");
            Galbenia.Windows.Controls.Button __button1 = this.GetControl<Galbenia.Windows.Controls.Button>("__button1");

            VoucherCondAction action = ((VoucherCondAction)(this.Action));
            ((Galbenia.Windows.Controls.Primitives.ToggleButton)(this.btnByPeriod)).Click += new System.EventHandler(action.DoDateQuery);
            ((Galbenia.Windows.Controls.Primitives.ToggleButton)(this.btnByDate)).Click += new System.EventHandler(action.DoDateQuery);
            ((Galbenia.Windows.Controls.EditBase)(this.isDetailIsVisible)).Change += new System.EventHandler(action.DoDetailIsVisible);
            ((Galbenia.Windows.Controls.EditBase)(this.isVisibleAllAccount)).Change += new System.EventHandler(action.DoIsVisibleAllAccount);
            ((Galbenia.Windows.Controls.Primitives.ButtonEditBase)(this.make_etype)).ButtonClick += new System.EventHandler(action.doInputNoClick);
            ((Galbenia.Windows.Controls.Control)(this.make_etype)).KeyDown += new System.EventHandler<System.Windows.Input.KeyEventArgs>(action.DoSelOpKeyDown);
            ((Galbenia.Windows.Controls.Primitives.ButtonEditBase)(this.check_etype)).ButtonClick += new System.EventHandler(action.doCheckNoClick);
            ((Galbenia.Windows.Controls.Control)(this.check_etype)).KeyDown += new System.EventHandler<System.Windows.Input.KeyEventArgs>(action.DoSelOpKeyDown);
            ((Galbenia.Windows.Controls.Primitives.ButtonEditBase)(this.account_etype)).ButtonClick += new System.EventHandler(action.doAccountNoClick);
            ((Galbenia.Windows.Controls.Control)(this.account_etype)).KeyDown += new System.EventHandler<System.Windows.Input.KeyEventArgs>(action.DoSelOpKeyDown);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(__button1)).Click += new System.EventHandler(action.DoOk);
        }
    }
}
