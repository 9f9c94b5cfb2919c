/*
 * Collects report query conditions. It fetches every control of the dialog into internal fields,
 * then hands load, change, selection and click events to one BankDuiZhangCondAction, which does
 * the work. The fields expose the account selector, the date range, the period and to-date edits,
 * the days spinner, the settlement-type selector, the number range, the amount range and three
 * radio lists. Lookup comes before any subscription because each += reads a field that must
 * already be set, and a null field there would throw NullReferenceException.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;

namespace IndustryTradeClient.GeneralManage.Report
{
    public class BankDuiZhangCondForm : Form
    {
        internal HiddenField queryParams;
        internal XWSelectorEdit aTypeId;
        internal DateEdit beginDate;
        internal DateEdit endDate;
        internal VSpacer sp1;
        internal VPanel panel1;
        internal RadioButtonList radio1;
        internal VSpacer sp2;
        internal VPanel panel2;
        internal RadioButtonList radio2;
        internal VPanel radio2_List;
        internal DropDownEdit beginPeriod;
        internal DropDownEdit endPeriod;
        internal VPanel radio2_Date;
        internal DateEdit toDate;
        internal SpinEdit days;
        internal VSpacer sp3;
        internal VPanel panel3;
        internal XWSelectorEdit jTypeId;
        internal TextEdit beginNo;
        internal TextEdit endNo;
        internal VSpacer sp4;
        internal VPanel panel4;
        internal NumberEdit minSum;
        internal NumberEdit maxSum;
        internal RadioButtonList radio3;
        internal Button preOption;
        internal Button confirm;
        internal CancelButton cancel;

        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.aTypeId = this.GetControl<XWSelectorEdit>("aTypeId");
            this.beginDate = this.GetControl<DateEdit>("beginDate");
            this.endDate = this.GetControl<DateEdit>("endDate");
            this.sp1 = this.GetControl<VSpacer>("sp1");
            this.panel1 = this.GetControl<VPanel>("panel1");
            this.radio1 = this.GetControl<RadioButtonList>("radio1");
            this.sp2 = this.GetControl<VSpacer>("sp2");
            this.panel2 = this.GetControl<VPanel>("panel2");
            this.radio2 = this.GetControl<RadioButtonList>("radio2");
            this.radio2_List = this.GetControl<VPanel>("radio2_List");
            this.beginPeriod = this.GetControl<DropDownEdit>("beginPeriod");
            this.endPeriod = this.GetControl<DropDownEdit>("endPeriod");
            this.radio2_Date = this.GetControl<VPanel>("radio2_Date");
            this.toDate = this.GetControl<DateEdit>("toDate");
            this.days = this.GetControl<SpinEdit>("days");
            this.sp3 = this.GetControl<VSpacer>("sp3");
            this.panel3 = this.GetControl<VPanel>("panel3");
            this.jTypeId = this.GetControl<XWSelectorEdit>("jTypeId");
            this.beginNo = this.GetControl<TextEdit>("beginNo");
            this.endNo = this.GetControl<TextEdit>("endNo");
            this.sp4 = this.GetControl<VSpacer>("sp4");
            this.panel4 = this.GetControl<VPanel>("panel4");
            this.minSum = this.GetControl<NumberEdit>("minSum");
            this.maxSum = this.GetControl<NumberEdit>("maxSum");
            this.radio3 = this.GetControl<RadioButtonList>("radio3");
            this.preOption = this.GetControl<Button>("preOption");
            this.confirm = this.GetControl<Button>("confirm");
            this.cancel = this.GetControl<CancelButton>("cancel");
            // The cast throws InvalidCastException if the form's Action is of another type, so
            // form and action must be paired.
            BankDuiZhangCondAction act = (BankDuiZhangCondAction)this.Action;
            // Hooking the form's own Loaded event gives start-up work to the action, which can
            // then use every field set above.
            this.Loaded += new EventHandler(act.OnCondLoaded);
            // The account selector feeds two handlers: TextChanged goes to OnATypeSelected, and a
            // pick from the selector goes to DoATypeSelected with its SelectorSelectedEventArgs.
            this.aTypeId.TextChanged += new EventHandler(act.OnATypeSelected);
            this.aTypeId.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(act.DoATypeSelected);
            // Each date, period and to-date edit has its own handler, so the action knows which
            // edit moved without looking at the sender.
            this.beginDate.Change += new EventHandler(act.OnBeginDateChange);
            this.endDate.Change += new EventHandler(act.OnEndDateChange);
            // radio2 is the only one of the three radio lists wired here.
            this.radio2.Change += new EventHandler(act.OnRadio2Change);
            this.beginPeriod.Change += new EventHandler(act.OnBeginPeriodChange);
            this.endPeriod.Change += new EventHandler(act.OnEndPeriodChange);
            this.toDate.Change += new EventHandler(act.OnToDateChange);
            // minSum and maxSum share DoTotalChange, so a change at either end of the amount range
            // runs the same code.
            this.minSum.Change += new EventHandler(act.DoTotalChange);
            this.maxSum.Change += new EventHandler(act.DoTotalChange);
            // Only preOption and confirm are wired; cancel, a CancelButton, gets no handler in
            // this method.
            this.preOption.Click += new EventHandler(act.OnPreOptionClick);
            this.confirm.Click += new EventHandler(act.OnConfirmClick);
        }
    }
}
