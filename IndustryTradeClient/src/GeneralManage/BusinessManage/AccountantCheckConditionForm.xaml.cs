/*
 * Binds the controls of a condition dialog (an account selector, a date range, a radio list and
 * three buttons) to fields and forwards their edit and click events to
 * AccountantCheckConditionAction.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.GeneralManage.BusinessManage
{
    public class AccountantCheckConditionForm : Form
    {
        internal HiddenField queryParams;
        internal XWSelectorEdit aTypeId;
        internal DateEdit beginDate;
        internal DateEdit endDate;
        internal VSpacer sp1;
        internal VPanel panel1;
        internal RadioButtonList radio2;
        internal Button preOption;
        internal Button confirm;
        internal CancelButton cancel;

        protected override void InitializeAction()
        {
            queryParams = GetControl<HiddenField>("queryParams");
            aTypeId = GetControl<XWSelectorEdit>("aTypeId");
            beginDate = GetControl<DateEdit>("beginDate");
            endDate = GetControl<DateEdit>("endDate");
            sp1 = GetControl<VSpacer>("sp1");
            panel1 = GetControl<VPanel>("panel1");
            radio2 = GetControl<RadioButtonList>("radio2");
            preOption = GetControl<Button>("preOption");
            confirm = GetControl<Button>("confirm");
            cancel = GetControl<CancelButton>("cancel");

            // The cast runs after every lookup, so if Action is another type it throws with the
            // fields already set and no handler attached.
            AccountantCheckConditionAction action = (AccountantCheckConditionAction)Action;
            // The selector reports through TextChanged, while each date edit has its own Change
            // handler, so the begin and end dates are handled apart.
            aTypeId.TextChanged += action.OnATypeSelected;
            beginDate.Change += action.OnBeginDateChange;
            endDate.Change += action.OnEndDateChange;
            preOption.Click += action.OnPreOptionClick;
            // The cancel button, the hidden queryParams field, the spacer, the panel and the radio
            // list get no handler here.
            confirm.Click += action.OnConfirmClick;
        }

        public AccountantCheckConditionForm()
        {
        }
    }
}
