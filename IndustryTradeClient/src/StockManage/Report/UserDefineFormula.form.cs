/*
 * Backs a formula-editing dialog. InitializeAction looks up a list box, a memo editor, two hidden
 * fields and six buttons by name. It then routes the list's double-click and every button click to
 * the matching handler on the form's UserDefineFormulaAction. The fields are filled before the
 * events are attached, because the wiring reads them.
 */
using Galbenia.Windows.Controls;
namespace IndustryTradeClient.StockManage.Report {
    public class UserDefineFormulaForm : Galbenia.Windows.Controls.Form {
        internal Galbenia.Windows.Controls.HiddenField retFormula;

        internal Galbenia.Windows.Controls.HiddenField queryParams;

        internal Galbenia.Windows.Controls.ListBox listBox;

        internal Galbenia.Windows.Controls.MemoEdit FEdit;

        internal Galbenia.Windows.Controls.Button btnAdd;

        internal Galbenia.Windows.Controls.Button btnSubstract;

        internal Galbenia.Windows.Controls.Button btnClear;

        internal Galbenia.Windows.Controls.Button btnFormulaCheck;

        internal Galbenia.Windows.Controls.Button btnOK;

        internal Galbenia.Windows.Controls.Button btnCencel;

        /// <summary>
        /// Each string passed to GetControl must match the name of a control of the requested type
        /// in the form's layout, and the field keeps the typed reference.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.retFormula = this.GetControl<Galbenia.Windows.Controls.HiddenField>("retFormula");
            this.queryParams = this.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.listBox = this.GetControl<Galbenia.Windows.Controls.ListBox>("listBox");
            this.FEdit = this.GetControl<Galbenia.Windows.Controls.MemoEdit>("FEdit");
            this.btnAdd = this.GetControl<Galbenia.Windows.Controls.Button>("btnAdd");
            this.btnSubstract = this.GetControl<Galbenia.Windows.Controls.Button>("btnSubstract");
            this.btnClear = this.GetControl<Galbenia.Windows.Controls.Button>("btnClear");
            this.btnFormulaCheck = this.GetControl<Galbenia.Windows.Controls.Button>("btnFormulaCheck");
            this.btnOK = this.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
            this.btnCencel = this.GetControl<Galbenia.Windows.Controls.Button>("btnCencel");
            // The cast throws InvalidCastException if the form's Action is of another type, so
            // this form works only with a UserDefineFormulaAction.
            UserDefineFormulaAction action = ((UserDefineFormulaAction)(this.Action));
            // Attached as a method group rather than through an explicit EventHandler, so DblClick
            // must match whatever delegate type DoubleClick declares.
            this.listBox.DoubleClick += action.DblClick;
            this.btnAdd.Click += new System.EventHandler(action.BtnAddClick);
            this.btnSubstract.Click += new System.EventHandler(action.BtnSubClick);
            this.btnClear.Click += new System.EventHandler(action.BtnClearClick);
            this.btnFormulaCheck.Click += new System.EventHandler(action.BtnCheckClick);
            this.btnOK.Click += new System.EventHandler(action.BtnOkClick);
            this.btnCencel.Click += new System.EventHandler(action.BtnCancelClick);
        }
    }
}
