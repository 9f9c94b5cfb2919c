/*
 * Connects a cheque-use dialog to CheckUseAction. Text, date and number editors are fetched by
 * name. Four of the editors report value changes and four buttons report clicks to the action. The
 * remaining text editors (bankname, checknum, checktypename, useman, gathereid, hxr and used) get
 * no handlers here and are reached only through their internal fields.
 */
namespace IndustryTradeClient.GeneralManage.BusinessManage {
    using System;
    using Galbenia.Windows.Controls;
    using System.Windows;
    
    
    public class CheckUseForm : Form {
        internal TextEdit bankname;

        internal TextEdit checknum;

        internal TextEdit checktypename;

        internal TextEdit useman;

        internal DateEdit usetime;

        internal NumberEdit uselimit;

        internal NumberEdit usemoney;

        internal TextEdit gathereid;

        internal DateEdit blankouttime;

        internal TextEdit hxr;

        internal TextEdit used;

        internal Button btnUse;

        internal Button btnHX;

        internal Button btnAbort;

        internal Button btnCancel;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.bankname = base.GetControl<TextEdit>("bankname");
            this.checknum = base.GetControl<TextEdit>("checknum");
            this.checktypename = base.GetControl<TextEdit>("checktypename");
            this.useman = base.GetControl<TextEdit>("useman");
            this.usetime = base.GetControl<DateEdit>("usetime");
            this.uselimit = base.GetControl<NumberEdit>("uselimit");
            this.usemoney = base.GetControl<NumberEdit>("usemoney");
            this.gathereid = base.GetControl<TextEdit>("gathereid");
            this.blankouttime = base.GetControl<DateEdit>("blankouttime");
            this.hxr = base.GetControl<TextEdit>("hxr");
            this.used = base.GetControl<TextEdit>("used");
            this.btnUse = base.GetControl<Button>("btnUse");
            this.btnHX = base.GetControl<Button>("btnHX");
            this.btnAbort = base.GetControl<Button>("btnAbort");
            this.btnCancel = base.GetControl<Button>("btnCancel");
            // Each Change subscription below goes to its own handler. usetime, uselimit, usemoney
            // and blankouttime are therefore handled independently; for example, editing uselimit
            // invokes OnLimitChange and never OnTotalChange.
            CheckUseAction action = (CheckUseAction)(this.Action);
            this.usetime.Change += new System.EventHandler(action.OnUseTimeChange);
            this.uselimit.Change += new System.EventHandler(action.OnLimitChange);
            this.usemoney.Change += new System.EventHandler(action.OnTotalChange);
            this.blankouttime.Change += new System.EventHandler(action.OnBlankoutChange);
            // Each of the four buttons has its own handler, so use, HX, abort and cancel can be
            // changed without affecting one another.
            this.btnUse.Click += new System.EventHandler(action.BtnUseClick);
            this.btnHX.Click += new System.EventHandler(action.BtnHXClick);
            this.btnAbort.Click += new System.EventHandler(action.BtnAbortClick);
            this.btnCancel.Click += new System.EventHandler(action.BtnCancelClick);
        }
    }
}
