/*
 * Binds the trading-calendar settings form: InitializeAction looks up each control by name, keeps
 * the date editors and checkboxes in fields, and routes both buttons' clicks to the form's
 * CalenderSetAction.
 */
namespace IndustryTradeClient.BasicInfo.BusinessManage {
    using Galbenia.Windows.Controls;

    /// <summary>

    /// 交易日历设置

    /// </summary>
    public partial class CalenderSetForm : Form {

        /// <summary>
        /// Null until InitializeAction assigns it.
        /// </summary>
        internal Galbenia.Windows.Controls.DateEdit startdate;

        internal Galbenia.Windows.Controls.DateEdit enddate;

        internal Galbenia.Windows.Controls.CheckBox wk7;

        internal Galbenia.Windows.Controls.CheckBox wk1;

        internal Galbenia.Windows.Controls.CheckBox wk2;

        internal Galbenia.Windows.Controls.CheckBox wk3;

        internal Galbenia.Windows.Controls.CheckBox wk4;

        internal Galbenia.Windows.Controls.CheckBox wk5;

        internal Galbenia.Windows.Controls.CheckBox wk6;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            // Each string must match the control's name in the layout, or the field gets the wrong
            // control or none.
            this.startdate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("startdate");
            this.enddate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("enddate");
            this.wk7 = this.GetControl<Galbenia.Windows.Controls.CheckBox>("wk7");
            this.wk1 = this.GetControl<Galbenia.Windows.Controls.CheckBox>("wk1");
            this.wk2 = this.GetControl<Galbenia.Windows.Controls.CheckBox>("wk2");
            this.wk3 = this.GetControl<Galbenia.Windows.Controls.CheckBox>("wk3");
            this.wk4 = this.GetControl<Galbenia.Windows.Controls.CheckBox>("wk4");
            this.wk5 = this.GetControl<Galbenia.Windows.Controls.CheckBox>("wk5");
            this.wk6 = this.GetControl<Galbenia.Windows.Controls.CheckBox>("wk6");
            Galbenia.Windows.Controls.Button __button1 = this.GetControl<Galbenia.Windows.Controls.Button>("__button1");
            Galbenia.Windows.Controls.Button __button2 = this.GetControl<Galbenia.Windows.Controls.Button>("__button2");
            // The explicit cast throws InvalidCastException if Action is not a CalenderSetAction,
            // before any handler is attached.
            CalenderSetAction action = ((CalenderSetAction)(this.Action));
            // Only the two buttons get handlers. __button1 saves and __button2 closes, so swapping
            // the names swaps their behaviour.
            __button1.Click += new System.EventHandler(action.BtnSave);
            __button2.Click += new System.EventHandler(action.BtnClose);
        }
    }
}
