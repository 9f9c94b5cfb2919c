/*
 * InitializeAction looks up each named control on the loaded page and stores it in an internal
 * field, so BaseQueryFormAction can read the dates, fill the panel and check the box. It then
 * wires the OK and Cancel buttons to that action's handlers. The form only works with a
 * BaseQueryFormAction, because the cast throws for any other action type.
 */
namespace CommonClient.CommonBox
{
    /// <summary>
    /// The form of BaseQueryFormAction (CommonBox/BaseQueryForm.gaml): the date fields it reads,
    /// the panel it fills with condition controls, the save-date check box and the two buttons,
    /// laid out as QueryConditionBoxForm.
    /// </summary>
    public class BaseQueryFormForm : Galbenia.Windows.Controls.Form
    {
        /// <summary>
        /// The fields are internal so the action in the same assembly can use them. They are null
        /// until InitializeAction runs.
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField JxcBeginDate;
        internal Galbenia.Windows.Controls.HiddenField JxcEndDate;
        internal Galbenia.Windows.Controls.HiddenField BeginDate;
        internal Galbenia.Windows.Controls.HiddenField EndDate;
        internal Galbenia.Windows.Controls.HiddenField YearBeginDate;
        internal Galbenia.Windows.Controls.HiddenField YearEndDate;
        internal Galbenia.Windows.Controls.VPanel vControlParent;
        internal Galbenia.Windows.Controls.CheckBox chkSaveDate;
        internal Galbenia.Windows.Controls.Button btnOK;
        internal Galbenia.Windows.Controls.Button btnCancel;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            // Each id string must match the control name in the page layout. A renamed control
            // breaks the lookup.
            JxcBeginDate = base.GetControl<Galbenia.Windows.Controls.HiddenField>("JxcBeginDate");
            JxcEndDate = base.GetControl<Galbenia.Windows.Controls.HiddenField>("JxcEndDate");
            BeginDate = base.GetControl<Galbenia.Windows.Controls.HiddenField>("BeginDate");
            EndDate = base.GetControl<Galbenia.Windows.Controls.HiddenField>("EndDate");
            YearBeginDate = base.GetControl<Galbenia.Windows.Controls.HiddenField>("YearBeginDate");
            YearEndDate = base.GetControl<Galbenia.Windows.Controls.HiddenField>("YearEndDate");
            vControlParent = base.GetControl<Galbenia.Windows.Controls.VPanel>("vControlParent");
            chkSaveDate = base.GetControl<Galbenia.Windows.Controls.CheckBox>("chkSaveDate");
            btnOK = base.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
            btnCancel = base.GetControl<Galbenia.Windows.Controls.Button>("btnCancel");
            // This is a direct cast, so an action of another type throws InvalidCastException.
            BaseQueryFormAction action = (BaseQueryFormAction)this.Action;
            // The handlers are attached only after the buttons are fetched, which is why the
            // lookups come first.
            this.btnOK.Click += new System.EventHandler(action.DobtnOKClick);
            this.btnCancel.Click += new System.EventHandler(action.DobtnCancelClick);
        }
    }
}
