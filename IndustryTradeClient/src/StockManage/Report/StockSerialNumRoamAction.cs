/*
 * Drives the warehouse serial-number flow report screen. It loads the form layout from its gaml
 * file and seeds the columns and base-info fields shown by default. It builds the query condition
 * from the shared report condition object. A row double-click opens the bill behind that row, and
 * the help handler opens this report's help page.
 */
using System;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using IndustryTradeServer.StockManage.Report.Proxy;
using Galbenia.Windows.Gaml;
using CommonClient.Report;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// 仓库序列号流转表
    /// </summary>
    public class StockSerialNumRoamAction : DetailReportParentAction<StockSerialNumRoamForm, StockSerialNumRoamServiceProxy>
    {
        public StockSerialNumRoamAction(StockSerialNumRoamForm form) : base(form) { }

        public StockSerialNumRoamAction() { }

        protected override StockSerialNumRoamForm CreateForm()
        {
            return GamlReader.LoadForm<StockSerialNumRoamForm>("StockManage/Report/StockSerialNumRoam.gaml");
        }

		public override void Initialize()
        {
			base.Initialize();
		}
        protected override void InitDefaultShowCaptions()
        {	
 			// These captions are the grid columns visible by default, and the ktypeid and ptypeid
 			// entries below are the base-info fields shown with them.
 			defaultShowCaptions.Add("序列号");
            defaultShowCaptions.Add("单据日期");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("单据类型");
            defaultShowCaptions.Add("备注");

			defaultShowBaseInfoFields.Add("ktypeid");
			defaultShowBaseInfoFields.Add("ptypeid");
        }

        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
             // Delegates to the serial-number-flow builder on the condition object; the Condition
             // it returns drives the service query.
             return queryCondition.StockSerialNumRoamCondition();
        }

        //双击事件
        internal virtual new void DoRowDblClick(object sender, EventArgs e)
        {
            // Declared with new, so this hides the base handler instead of overriding it, and
            // calls made through a base-typed reference still run the base version.
            ViewBill(Form.grid);
        }

        #region 通用查询菜单事件
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/仓库序列号流转表", false);
        }
        #endregion
    }
}
