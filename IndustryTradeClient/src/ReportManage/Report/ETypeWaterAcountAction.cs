/*
 * A ledger report built on WaterAcountBaseAction, which supplies the grid setup, the bill-type
 * filter and the column configuration. This class adds a print header entry for the handling
 * employee, a query condition chosen by the page's cMode, and a help shortcut.
 */
using System;
using System.Windows;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace IndustryTradeClient.ReportManage.Report
{
    /// <summary>
    /// 客户、厂商流水账
    /// </summary>
    public class ETypeWaterAcountAction : WaterAcountBaseAction<ETypeWaterAcountForm, IndustryTradeServer.ReportManage.Report.Proxy.ETypeWaterAcountServiceProxy>
    {
        public override void Initialize()
        {
            // All setup (grid, type list, red-column list and cost-column limit) happens in the
            // base Initialize.
            base.Initialize();
        }

        /// <summary>
        /// 加载打印基础数据
        /// </summary>
        /// <param name="e"></param>
        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);

            MasterFieldData mfd = new MasterFieldData();
            mfd.name = "经办人";
            mfd.dataField = mfd.name;
            // The ETypeId query parameter is turned into a full name by the service using the
            // "employee" and "E" arguments. When the parameter is absent, "00000" is passed
            // instead.
            mfd.value = Service.GetFullName(queryParams.GetValue<string>("ETypeId", "00000"), "employee", "E");
            e.MasterFields.Add(mfd);
            e.MasterData.Add(mfd.name, mfd.value);
        }

        /// <summary>
        /// 获取查询的条件
        /// </summary>
        /// <param name="queryCondition"></param>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // The cMode page parameter chosen here is the same key the base OnLoading uses to pick
            // the grid's ConfigID, so the condition and the column layout follow the same mode.
            return queryCondition.WaterAccountCondition(PageParams.GetValue<string>("cMode"));
        }

        internal void HOnClick(object sender, EventArgs e)
        {
            // Opens the help topic at this path, passing false as the second argument.
            AppUtils.ExecHelp("业务查询/流水账", false);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ETypeWaterAcountAction(ETypeWaterAcountForm form) : base(form) { }

        #region 固定代码

        public ETypeWaterAcountAction() { } //固定代码，请勿修改

        protected override ETypeWaterAcountForm CreateForm()
        {
            return GamlReader.LoadForm<ETypeWaterAcountForm>("ReportManage/Report/ETypeWaterAcount.gaml");
        }

        #endregion
    }
}
