/*
 * Wires a purchase price analysis chart form to PurchasePriceAnalyseGraphAction. The override
 * fetches the toolbar buttons, title, condition label, chart panels, chart option controls and
 * grid by name into internal fields. It then casts the form's Action to that type and subscribes
 * action methods to button clicks and option changes. Chart behaviour therefore lives in the
 * action, and the form only passes Click and Change events on to it.
 */
namespace IndustryTradeClient.BuyManage.Report
{
    #region Using Directives

    using System;
    using System.Windows;
    using System.Windows.Browser;
    using System.Windows.Controls;

    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Controls.Extensions;

    using IndustryTradeClient;

    using Grasp.IndustryTrade.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using Galbenia.Windows.Controls.Primitives;

    #endregion

    public class PurchasePriceAnalyseGraphForm : Galbenia.Windows.Controls.Form
    {
        /// <summary>
        /// btnPrint, printAction, Title, lblCondition, pnlChart, pnlChartRight and grid are looked
        /// up but get no handler in this form. Any code that uses them works through these fields.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnList;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable Title;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Galbenia.Windows.Controls.VPanel pnlChart;
        internal Galbenia.Windows.Controls.RadioButtonList rdlRenderAs;
        internal Galbenia.Windows.Controls.CheckBox cbk3D;
        internal Galbenia.Windows.Controls.CheckBox cbkShowPrice;
        internal Galbenia.Windows.Controls.CheckBox cbkZQ;
        internal Galbenia.Windows.Controls.CheckBox cbkZH;
        internal Galbenia.Windows.Controls.CheckBox cbkSH;
        internal Galbenia.Windows.Controls.VBlock pnlChartRight;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        #region Initialization

        /// <summary>
        /// 初始化动作对象。
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnList = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnList");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.Title = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("Title");
            this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.pnlChart = this.GetControl<Galbenia.Windows.Controls.VPanel>("pnlChart");
            this.rdlRenderAs = this.GetControl<Galbenia.Windows.Controls.RadioButtonList>("rdlRenderAs");
            this.cbk3D = this.GetControl<Galbenia.Windows.Controls.CheckBox>("cbk3D");
            this.cbkShowPrice = this.GetControl<Galbenia.Windows.Controls.CheckBox>("cbkShowPrice");
            this.cbkZQ = this.GetControl<Galbenia.Windows.Controls.CheckBox>("cbkZQ");
            this.cbkZH = this.GetControl<Galbenia.Windows.Controls.CheckBox>("cbkZH");
            this.cbkSH = this.GetControl<Galbenia.Windows.Controls.CheckBox>("cbkSH");
            this.pnlChartRight = this.GetControl<Galbenia.Windows.Controls.VBlock>("pnlChartRight");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // The cast requires Action to be a PurchasePriceAnalyseGraphAction, and any other type
            // throws InvalidCastException before wiring begins.
            PurchasePriceAnalyseGraphAction action = ((PurchasePriceAnalyseGraphAction)(this.Action));
            this.btnList.Click += new System.EventHandler(action.btnList_Click);
            this.btnHelp.Click += new System.EventHandler(action.btnHelp_Click);
            this.btnClose.Click += new System.EventHandler(action.btnClose_Click);
            // The render choice, the 3D box and the show-price box each raise Change to a handler
            // of their own, so there is one method per chart option.
            this.rdlRenderAs.Change += new System.EventHandler(action.rdlRenderAs_Change);
            this.cbk3D.Change += new System.EventHandler(action.cbk3D_Change);
            this.cbkShowPrice.Change += new System.EventHandler(action.cbkShowPrice_Change);
            // cbkZQ, cbkZH and cbkSH share cbkField_Change, so one handler runs whichever of the
            // three boxes changes. To tell them apart, it must use its sender or read all three
            // boxes.
            this.cbkZQ.Change += new System.EventHandler(action.cbkField_Change);
            this.cbkZH.Change += new System.EventHandler(action.cbkField_Change);
            this.cbkSH.Change += new System.EventHandler(action.cbkField_Change);
        }
        #endregion
    }
}
