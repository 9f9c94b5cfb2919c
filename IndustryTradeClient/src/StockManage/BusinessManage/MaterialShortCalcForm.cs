/*
 * Binds a calculation form's controls by name and passes its events to a MaterialShortCalcAction.
 * The events covered are loading, the calculate and exit buttons, the quantity editor, the product
 * selector, the template drop-down and the grid's post-binding step. A calculation can start
 * either from the button or from pressing Enter in the number editor.
 */
namespace IndustryTradeClient.StockManage.BusinessManage
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;

    public class MaterialShortCalcForm : Form
    {
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnCalc;
        internal CMToolButton btnExit;
        internal NumberEdit lblQty;
        internal XWSelectorEdit edtPtype;
        internal DropDownEdit cmbTemplate;
        internal CMXWGrid grid;

        public MaterialShortCalcForm()
        {
        }

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            // btnPrint and printAction are looked up but get no handler in this method.
            btnPrint = GetControl<CMToolPrintButton>("btnPrint");
            printAction = GetControl<CMReportAction>("printAction");
            btnCalc = GetControl<CMToolButton>("btnCalc");
            btnExit = GetControl<CMToolButton>("btnExit");
            lblQty = GetControl<NumberEdit>("lblQty");
            edtPtype = GetControl<XWSelectorEdit>("edtPtype");
            cmbTemplate = GetControl<DropDownEdit>("cmbTemplate");
            grid = GetControl<CMXWGrid>("grid");

            MaterialShortCalcAction action = (MaterialShortCalcAction)this.Action;
            this.Loaded += action.DoFormLoaded;
            // btnCalc.Click and lblQty.EnterPress share BtnCalc, so pressing Enter in the quantity
            // editor runs the same calculation as clicking the button.
            btnCalc.Click += action.BtnCalc;
            btnExit.Click += action.DoExit;
            lblQty.EnterPress += action.BtnCalc;
            // edtPtype has one handler for its SelectorInit event and another for changes to its
            // value.
            edtPtype.SelectorInit += action.DoPtypeSelectorInit;
            edtPtype.Change += action.DoPtypeChange;
            cmbTemplate.Change += action.DoDropDownChange;
            grid.AfterDataBind += action.AfterBind;
        }
    }
}
