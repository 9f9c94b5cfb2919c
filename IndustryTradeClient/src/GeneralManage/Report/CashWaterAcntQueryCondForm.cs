/*
 * Wires a query-condition dialog to its action object. The dialog has an account selector, a date
 * range, a period range, an amount range, two radio lists and three buttons. InitializeAction
 * looks up each control by layout name, casts Action to CashWaterAcntQueryCondAction and routes
 * load, selector, range and button events to it. Each end of every range has its own handler, so
 * the action can tell which bound moved. The amount bounds react on LostFocus, not on each change.
 * sp2, sp4, panel2, panel4, radio2_List, radio2, radio3 and cancel are stored in fields but get no
 * events here.
 */
namespace IndustryTradeClient.GeneralManage.Report
{
    public class CashWaterAcntQueryCondForm : Galbenia.Windows.Controls.Form
    {
#pragma warning disable 1591
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Galbenia.Windows.Controls.XWSelectorEdit aTypeId;
        internal Galbenia.Windows.Controls.DateEdit beginDate;
        internal Galbenia.Windows.Controls.DateEdit endDate;
        internal Galbenia.Windows.Controls.VSpacer sp2;
        internal Galbenia.Windows.Controls.VPanel panel2;
        internal Galbenia.Windows.Controls.RadioButtonList radio2;
        internal Galbenia.Windows.Controls.VPanel radio2_List;
        internal Galbenia.Windows.Controls.DropDownEdit beginPeriod;
        internal Galbenia.Windows.Controls.DropDownEdit endPeriod;
        internal Galbenia.Windows.Controls.VSpacer sp4;
        internal Galbenia.Windows.Controls.VPanel panel4;
        internal Galbenia.Windows.Controls.NumberEdit minSum;
        internal Galbenia.Windows.Controls.NumberEdit maxSum;
        internal Galbenia.Windows.Controls.RadioButtonList radio3;
        internal Galbenia.Windows.Controls.Button preOption;
        internal Galbenia.Windows.Controls.Button confirm;
        internal Galbenia.Windows.Controls.CancelButton cancel;
#pragma warning restore 1591
        /// <summary>
        /// DebuggerNonUserCode makes the debugger step over this method. Each += adds another
        /// subscription, so it must run once per form instance.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            queryParams = base.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            aTypeId = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("aTypeId");
            beginDate = base.GetControl<Galbenia.Windows.Controls.DateEdit>("beginDate");
            endDate = base.GetControl<Galbenia.Windows.Controls.DateEdit>("endDate");
            sp2 = base.GetControl<Galbenia.Windows.Controls.VSpacer>("sp2");
            panel2 = base.GetControl<Galbenia.Windows.Controls.VPanel>("panel2");
            radio2 = base.GetControl<Galbenia.Windows.Controls.RadioButtonList>("radio2");
            radio2_List = base.GetControl<Galbenia.Windows.Controls.VPanel>("radio2_List");
            beginPeriod = base.GetControl<Galbenia.Windows.Controls.DropDownEdit>("beginPeriod");
            endPeriod = base.GetControl<Galbenia.Windows.Controls.DropDownEdit>("endPeriod");
            sp4 = base.GetControl<Galbenia.Windows.Controls.VSpacer>("sp4");
            panel4 = base.GetControl<Galbenia.Windows.Controls.VPanel>("panel4");
            minSum = base.GetControl<Galbenia.Windows.Controls.NumberEdit>("minSum");
            maxSum = base.GetControl<Galbenia.Windows.Controls.NumberEdit>("maxSum");
            radio3 = base.GetControl<Galbenia.Windows.Controls.RadioButtonList>("radio3");
            preOption = base.GetControl<Galbenia.Windows.Controls.Button>("preOption");
            confirm = base.GetControl<Galbenia.Windows.Controls.Button>("confirm");
            cancel = base.GetControl<Galbenia.Windows.Controls.CancelButton>("cancel");
            // The cast throws InvalidCastException unless Action is a
            // CashWaterAcntQueryCondAction.
            IndustryTradeClient.GeneralManage.Report.CashWaterAcntQueryCondAction action = ((IndustryTradeClient.GeneralManage.Report.CashWaterAcntQueryCondAction)(this.Action));
            this.Loaded += new System.EventHandler(action.OnCondLoaded);
            // aTypeId has two separate paths. TextChanged reaches OnATypeSelected, while
            // SelectorSelected reaches DoATypeSelected with a SelectorSelectedEventArgs. A change
            // to one handler does not reach the other.
            this.aTypeId.TextChanged += new System.EventHandler(action.OnATypeSelected);
            this.aTypeId.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoATypeSelected);
            // beginDate, endDate, beginPeriod and endPeriod each get their own Change handler, so
            // an edit to one bound is handled apart from the other.
            this.beginDate.Change += new System.EventHandler(action.OnBeginDateChange);
            this.endDate.Change += new System.EventHandler(action.OnEndDateChange);
            this.beginPeriod.Change += new System.EventHandler(action.OnBeginPeriodChange);
            this.endPeriod.Change += new System.EventHandler(action.OnEndPeriodChange);
            // LostFocus fires only when focus leaves the editor, so DoMinLstFocus and
            // DoMaxLstFocus see a typed amount once the user moves on, not keystroke by keystroke.
            this.minSum.LostFocus += new System.EventHandler(action.DoMinLstFocus);
            this.maxSum.LostFocus += new System.EventHandler(action.DoMaxLstFocus);
            // Only preOption and confirm are routed to the action; the cancel button gets no
            // handler here.
            this.preOption.Click += new System.EventHandler(action.OnPreOptionClick);
            this.confirm.Click += new System.EventHandler(action.OnConfirmClick);
        }
    }
}
