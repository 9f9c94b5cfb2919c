/*
 * Looks up the GetDrawBarCW window's print button and print action, the btnDrawBar and close
 * buttons, a condition label and the grid stored as MainGrid. It then attaches two Click handlers
 * on the form's Action, cast to GetDrawBarCWAction.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.FAManage.Report;

namespace IndustryTradeClient.FAManage.Report
{
    #region 界面事件

    /// <summary>
    ///获取计提表结转 的交互逻辑
    /// </summary>
    public class GetDrawBarCWForm : Form
    {
        #region stroyboard 自动生成的变量

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDrawBar;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Label lblCondition;
        /// <summary>
        /// This grid field is named MainGrid and is looked up under "MainGrid", unlike the other
        /// forms here, whose grid is found as "grid".
        /// </summary>
        internal CMXWGrid MainGrid;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnDrawBar = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDrawBar");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.MainGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("MainGrid");
            // The explicit cast throws InvalidCastException if Action is another type, before
            // either button gets its handler.
            GetDrawBarCWAction eventListener = ((GetDrawBarCWAction)(this.Action));
            this.btnDrawBar.Click += new System.EventHandler(eventListener.DrawBarClick);
            this.btnClose.Click += new System.EventHandler(eventListener.BtnCloseClick);
        }
        #endregion 自动生成的变量
    }
    #endregion 界面事件
}
