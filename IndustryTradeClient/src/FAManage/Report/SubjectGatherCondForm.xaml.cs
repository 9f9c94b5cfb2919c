/*
 * Binds the inputs of the subject summary condition form to one SubjectGatherCondAction.
 * InitializeAction looks up every markup control into a typed field, then casts Action and
 * attaches change, click and key handlers. The lookups come first, since each subscription reads a
 * field. The conditions cover a period, an employee selector, a subject level, a currency, a
 * voucher type, debit and lend subject selectors with condition drop-downs and ddpLogic, a voucher
 * number range and a date range.
 */
using System.Windows;
using System.Windows.Controls;

using Galbenia.Windows.Controls;

namespace IndustryTradeClient.FAManage.Report
{
    /// <summary>
    /// 科目汇总条件
    /// </summary>
    public partial class SubjectGatherCondForm : Form
    {
        // The controls of its markup (SubjectGatherCondForm.xaml) and their handlers.
        internal Galbenia.Windows.Controls.DropDownEdit ddpPeriod;
        /// <summary>
        /// edtEmployee is a plain SelectorEdit with two hooks: its button click goes to
        /// doInputNoClick and its key presses go to DoSelOpKeyDown.
        /// </summary>
        internal Galbenia.Windows.Controls.SelectorEdit edtEmployee;
        internal Galbenia.Windows.Controls.DropDownEdit ddpSubLevel;
        internal Galbenia.Windows.Controls.DropDownEdit ddpCurrency;
        /// <summary>
        /// rdoVoucherType, rdoAtypeLimit, rdoVoucherNoRange and rdoDateRange are separate
        /// RadioButton fields, and each is hooked through Click rather than a change event.
        /// </summary>
        internal Galbenia.Windows.Controls.RadioButton rdoVoucherType;
        internal Galbenia.Windows.Controls.DropDownEdit ddpVoucherType;
        internal Galbenia.Windows.Controls.RadioButton rdoAtypeLimit;
        /// <summary>
        /// rdoType, pnlAtypeLimit and the debit, lend and ddpLogic controls below are fetched but
        /// get no handlers here.
        /// </summary>
        internal Galbenia.Windows.Controls.RadioButtonList rdoType;
        internal Galbenia.Windows.Controls.VPanel pnlAtypeLimit;
        internal Galbenia.Windows.Controls.DropDownEdit ddpDebitCondtion;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtDebitSubject;
        internal Galbenia.Windows.Controls.DropDownEdit ddpLogic;
        internal Galbenia.Windows.Controls.DropDownEdit ddpLendCondtion;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtLendSubject;
        /// <summary>
        /// rdoVoucherNoRange and rdoDateRange both go to OnrdoVoucherNoRangeClick. That one handler
        /// runs for either range choice and has only the sender or the buttons' state to tell which
        /// was clicked.
        /// </summary>
        internal Galbenia.Windows.Controls.RadioButton rdoVoucherNoRange;
        /// <summary>
        /// The voucher number bounds edtStartNo and edtEndNo have no change handler, unlike the
        /// date bounds below.
        /// </summary>
        internal Galbenia.Windows.Controls.NumberEdit edtStartNo;
        internal Galbenia.Windows.Controls.NumberEdit edtEndNo;
        internal Galbenia.Windows.Controls.RadioButton rdoDateRange;
        /// <summary>
        /// edtStartDate and edtEndDate each get their own change handler, OnStartDateChange and
        /// OnEndDateChange.
        /// </summary>
        internal Galbenia.Windows.Controls.DateEdit edtStartDate;
        internal Galbenia.Windows.Controls.DateEdit edtEndDate;
        internal Galbenia.Windows.Controls.Button btnOK;
        internal Galbenia.Windows.Controls.CloseButton btnClose;

        protected override void InitializeAction()
        {
            // Each string must match the x:Name of the control in SubjectGatherCondForm.xaml, and
            // the type argument must match its declared control type.
            ddpPeriod = GetControl<Galbenia.Windows.Controls.DropDownEdit>("ddpPeriod");
            edtEmployee = GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtEmployee");
            ddpSubLevel = GetControl<Galbenia.Windows.Controls.DropDownEdit>("ddpSubLevel");
            ddpCurrency = GetControl<Galbenia.Windows.Controls.DropDownEdit>("ddpCurrency");
            rdoVoucherType = GetControl<Galbenia.Windows.Controls.RadioButton>("rdoVoucherType");
            ddpVoucherType = GetControl<Galbenia.Windows.Controls.DropDownEdit>("ddpVoucherType");
            rdoAtypeLimit = GetControl<Galbenia.Windows.Controls.RadioButton>("rdoAtypeLimit");
            rdoType = GetControl<Galbenia.Windows.Controls.RadioButtonList>("rdoType");
            pnlAtypeLimit = GetControl<Galbenia.Windows.Controls.VPanel>("pnlAtypeLimit");
            ddpDebitCondtion = GetControl<Galbenia.Windows.Controls.DropDownEdit>("ddpDebitCondtion");
            edtDebitSubject = GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtDebitSubject");
            ddpLogic = GetControl<Galbenia.Windows.Controls.DropDownEdit>("ddpLogic");
            ddpLendCondtion = GetControl<Galbenia.Windows.Controls.DropDownEdit>("ddpLendCondtion");
            edtLendSubject = GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtLendSubject");
            rdoVoucherNoRange = GetControl<Galbenia.Windows.Controls.RadioButton>("rdoVoucherNoRange");
            edtStartNo = GetControl<Galbenia.Windows.Controls.NumberEdit>("edtStartNo");
            edtEndNo = GetControl<Galbenia.Windows.Controls.NumberEdit>("edtEndNo");
            rdoDateRange = GetControl<Galbenia.Windows.Controls.RadioButton>("rdoDateRange");
            edtStartDate = GetControl<Galbenia.Windows.Controls.DateEdit>("edtStartDate");
            edtEndDate = GetControl<Galbenia.Windows.Controls.DateEdit>("edtEndDate");
            btnOK = GetControl<Galbenia.Windows.Controls.Button>("btnOK");
            btnClose = GetControl<Galbenia.Windows.Controls.CloseButton>("btnClose");

            // The explicit cast throws InvalidCastException if Action is not a
            // SubjectGatherCondAction, so none of the handlers below is attached.
            SubjectGatherCondAction action = (SubjectGatherCondAction)Action;
            // ddpPeriod.Change is the only drop-down hook. ddpSubLevel, ddpCurrency,
            // ddpVoucherType and the condition drop-downs are not wired.
            ddpPeriod.Change += action.OnddpPeriodChange;
            edtEmployee.ButtonClick += action.doInputNoClick;
            edtEmployee.KeyDown += action.DoSelOpKeyDown;
            rdoVoucherType.Click += action.OnrdoVoucherTypeClick;
            rdoAtypeLimit.Click += action.OnrdoSubjectLimitClick;
            rdoVoucherNoRange.Click += action.OnrdoVoucherNoRangeClick;
            rdoDateRange.Click += action.OnrdoVoucherNoRangeClick;
            edtStartDate.Change += action.OnStartDateChange;
            edtEndDate.Change += action.OnEndDateChange;
            // btnOK is the last hook. btnClose, a CloseButton, gets no handler in this method.
            btnOK.Click += action.DobtnOKClick;
        }
    }
}
