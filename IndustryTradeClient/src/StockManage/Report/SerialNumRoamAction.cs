/*
 * Action for a serial-number flow report. It lists the default serial, bill and product columns.
 * Double-click opens the row's bill through the base ViewBill, and the query condition comes from
 * ReportQueryCondition.SerialNumRoamCondition. The bill-column setup button runs a config dialog
 * and attaches an Ok handler. That handler sets String01 to "0" in queryParams and requeries the
 * grid.
 */
using System;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Bills;
using CommonClient.Common;
using CommonClient.Report;
using IndustryTradeServer.StockManage.Report.Proxy;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    ///  序列号流转表页面 action
    /// </summary>
    public class SerialNumRoamAction : DetailReportParentAction<SerialNumRoamForm, SerialNumRoamServiceProxy>
    {
        #region 构造函数
        // 构造函数
        public SerialNumRoamAction(SerialNumRoamForm form)
            : base(form)
        {

        }
        public SerialNumRoamAction()
            : base()
        {

        }
        #endregion 构造函数

        /// <summary>
        /// 页面初始化方法
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void InitDefaultShowCaptions()
        {
            // Serial number, bill date, number, type and note are the captions shown by default.
            defaultShowCaptions.Add("序列号");
            defaultShowCaptions.Add("单据日期");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("单据类型");
            defaultShowCaptions.Add("备注");
            // Product and warehouse are the base-info fields shown by default.
            defaultShowBaseInfoFields.Add("ptypeid");
            defaultShowBaseInfoFields.Add("ktypeid");
        }

        #region 按钮事件
        // 行双击调单据
        internal virtual void DoRowDblClick(object sender, EventArgs e)
        {
            // Bill opening is delegated to the inherited ViewBill using this form's grid.
            ViewBill(this.Form.grid);
        }
        // 帮助
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/序列号流转表", false);
        }

        // 局部设置单据列
        internal void btnBillConfigClick(object sender, EventArgs e)
        {
            //显示表头列样设置窗口
            var action = new SerialNumRoamConfigAction();
            // The config dialog runs modally, and the Ok handler below is attached after this
            // call.
            action.ExecuteModal();

            action.Form.Ok += delegate
            {
                queryParams["String01"] = "0";              // 这里触发重新配置单据列
                // queryParams keeps the other filters, so only the String01 flag changes between
                // queries.
                this.Form.grid.Pager.Refresh(queryParams);  // 重新查询刷新
            };
        }

        #endregion 按钮事件

        #region 函数
        // 得到查询条件
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // The query condition is built by ReportQueryCondition.SerialNumRoamCondition.
            return queryCondition.SerialNumRoamCondition();
        }
        #endregion 函数

        /// <summary>
        /// 编辑窗口工厂方法
        /// </summary>
        /// <returns></returns>
        protected override SerialNumRoamForm CreateForm()
        {
            // The form is built from the gaml layout at this relative path.
            return GamlReader.LoadForm<SerialNumRoamForm>("StockManage/Report/SerialNumRoam.gaml");
        }
    }
}
