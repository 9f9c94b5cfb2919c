/*
 * Declares the controls of a message window and connects them to BillBatchMessageAction. The
 * layout holds an icon, a panel, a page control with eight tab pages, eight CMXWGrid grids, a
 * check box, and OK and close buttons. InitializeAction looks up every control by its layout name
 * and then routes the check box click and both button clicks to the action's handlers. The form
 * itself stores no data and fills no grid.
 */
namespace CommonClient.Message
{
    using System;
    using Galbenia.Windows.Controls;

    /// <summary>
    /// 《消息窗体》窗体。
    /// </summary>
    public class BillBatchMessageForm : Form
    {
        // Controls:
        internal Image imgIcon;
        /// <summary>
        /// Each control field stays null until InitializeAction assigns it the control whose layout
        /// name matches the string passed to GetControl.
        /// </summary>
        internal HPanel gridPanel;
        /// <summary>
        /// Page control for the message tabs; the tab and grid fields below are declared in pairs,
        /// each tab followed by one grid.
        /// </summary>
        internal PageControl MsgPageControl;
        internal TabPage TabMsg;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid MsgGrid;
        internal TabPage TabStockMsg;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid StockQtyGrid;
        internal TabPage TabCommissionMsg;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid CommissionQtyGrid;
        internal TabPage TabFactStockMsg;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid FactStockQtyGrid;
        internal TabPage TabProduceStockMsg;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid ProduceStockQtyGrid;
        internal TabPage TabConsignStockMsg;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid ConsignStockQtyGrid;
        internal TabPage TabSerialNoMsg;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid SerialNoGrid;
        internal TabPage TabFactSerialNoMsg;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid FactSerialNoGrid;
        /// <summary>
        /// Fully qualified so the Galbenia check box type is used; only its Click event is
        /// connected to the action.
        /// </summary>
        internal Galbenia.Windows.Controls.CheckBox cbShowModaless;
        internal Button btnOk;
        internal Button btnClose;

        #region 重载方法
        /// <summary>
        /// 初始化此窗体对象。
        /// </summary>
        protected override void InitializeAction()
        {
            // Lookups depend on the element names in the form's layout, and the grids are fetched
            // with the fully qualified CMXWGrid type.
            imgIcon = this.GetControl<Image>("imgIcon");
            gridPanel = this.GetControl<HPanel>("gridPanel");
            MsgPageControl = this.GetControl<PageControl>("MsgPageControl");
            TabMsg = this.GetControl<TabPage>("TabMsg");
            MsgGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("MsgGrid");
            TabStockMsg = this.GetControl<TabPage>("TabStockMsg");
            StockQtyGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("StockQtyGrid");
            TabCommissionMsg = this.GetControl<TabPage>("TabCommissionMsg");
            CommissionQtyGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("CommissionQtyGrid");
            TabFactStockMsg = this.GetControl<TabPage>("TabFactStockMsg");
            FactStockQtyGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("FactStockQtyGrid");
            TabProduceStockMsg = this.GetControl<TabPage>("TabProduceStockMsg");
            ProduceStockQtyGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("ProduceStockQtyGrid");
            TabConsignStockMsg = this.GetControl<TabPage>("TabConsignStockMsg");
            ConsignStockQtyGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("ConsignStockQtyGrid");
            TabSerialNoMsg = this.GetControl<TabPage>("TabSerialNoMsg");
            SerialNoGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("SerialNoGrid");
            TabFactSerialNoMsg = this.GetControl<TabPage>("TabFactSerialNoMsg");
            FactSerialNoGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("FactSerialNoGrid");
            cbShowModaless = this.GetControl<Galbenia.Windows.Controls.CheckBox>("cbShowModaless");
            btnOk = this.GetControl<Button>("btnOk");
            btnClose = this.GetControl<Button>("btnClose");

            // The cast requires the form's Action to be a BillBatchMessageAction; events are
            // attached only after all lookups, so each handler is attached to a control that has
            // already been fetched.
            BillBatchMessageAction vAction = (BillBatchMessageAction)this.Action;
            cbShowModaless.Click += new EventHandler(vAction.DocbShowModalessClick);
            btnOk.Click += new EventHandler(vAction.DobtnOkClick);
            btnClose.Click += new EventHandler(vAction.DobtnCloseClick);
        }
        #endregion
    }
}
