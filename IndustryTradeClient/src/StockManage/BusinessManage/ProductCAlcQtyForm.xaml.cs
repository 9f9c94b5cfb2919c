/*
 * Binds the product quantity calculation form to its action object. InitializeAction looks up
 * eight controls by their markup names and stores them in the fields below. It then casts the
 * form's Action to ProductCAlcQtyAction and routes six events to its methods: form load, the
 * calculate and exit clicks, and three events from the product selector and template dropdown. The
 * print button and print action are stored here, but no handler is attached to them in this file.
 */
using System.Windows;
using CommonClient;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary;

namespace IndustryTradeClient.StockManage.BusinessManage
{
    public partial class ProductCAlcQtyForm : Form
    {
        // The controls that ProductCAlcQtyForm.xaml names, and the handlers of the action that its events name.
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCalc;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnExit;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtPtype;
        internal Galbenia.Windows.Controls.DropDownEdit cmbTemplate;
        internal Galbenia.Windows.Controls.NumberEdit lblQty;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        /// <summary>
        /// Every lookup runs before any subscription, because the subscriptions dereference
        /// btnCalc, btnExit, edtPtype and cmbTemplate. Subscribing first would attach to fields
        /// that are still null.
        /// </summary>
        protected override void InitializeAction()
        {
            // Each string passed to GetControl must match the control's name in the markup
            // exactly, so renaming a control there means changing the string here too.
            this.btnPrint = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnCalc = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnCalc");
            this.btnExit = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnExit");
            this.edtPtype = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtPtype");
            this.cmbTemplate = base.GetControl<Galbenia.Windows.Controls.DropDownEdit>("cmbTemplate");
            this.lblQty = base.GetControl<Galbenia.Windows.Controls.NumberEdit>("lblQty");
            this.grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // This is a direct cast, so if Action is not a ProductCAlcQtyAction, it throws
            // InvalidCastException before any handler is attached.
            ProductCAlcQtyAction action = (ProductCAlcQtyAction)this.Action;
            this.Loaded += new System.EventHandler(action.DoFormLoaded);
            this.btnCalc.Click += new System.EventHandler(action.DoCalc);
            this.btnExit.Click += new System.EventHandler(action.DoExit);
            // SelectorInit is typed EventHandler<SelectorInitEventArgs>, so DoPtypeSelectorInit
            // must accept SelectorInitEventArgs rather than plain EventArgs.
            this.edtPtype.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(action.DoPtypeSelectorInit);
            this.edtPtype.Change += new System.EventHandler(action.DoPtypeChange);
            // Template changes go to a separate handler from product changes, so the action can
            // tell the two sources apart without checking the sender.
            this.cmbTemplate.Change += new System.EventHandler(action.DoDropDownChange);
        }
    }
}
