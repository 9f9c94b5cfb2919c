/*
 * Shows the detail rows for one order, identified by the number page parameter. Initialization
 * turns off query error messages, refills needRedCol, labels the condition with the order number,
 * and limits cost fields when the context lacks CheckViewCost. GetQueryCondition returns null, and
 * refreshing passes PageParams straight to the grid pager. Printing adds the order number as a
 * master field.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CommonClient.Report;
using IndustryTradeServer.SaleManage.Report.Proxy;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using ClientCommonLibrary;
using CommonClient.Common;

namespace IndustryTradeClient.SaleManage.Report
{
    /// <summary>
    /// 销售统计->销售执行情况
    /// </summary>
    public class SaleExecuteCourseAction : DetailReportParentAction<SaleExecuteCourseForm, SaleExecuteCourseServiceProxy>
    {

        public override void Initialize()
        {

            // Cleared before base.Initialize so the setting already applies during the base setup.
            basicParams.IsShowError = false;//不显示查询错误提示
            base.Initialize();
            // The list is cleared first so that only qty, discounttotal and taxtotal remain,
            // whatever the base initialization put there.
            needRedCol.Clear();
            needRedCol.Add("qty");
            needRedCol.Add("discounttotal");
            needRedCol.Add("taxtotal");
            SetQueryCondLabel();


            //权限字段处理
            DynamicColumn dc = new DynamicColumn(this.Form.grid as XWGrid, false);
            // Convert.ToBoolean gives false for a null value, so a missing or false CheckViewCost
            // passes price, discounttotal, taxprice and taxtotal to AddFieldLimit.
            if (!Convert.ToBoolean(this.ServerContext["CheckViewCost"]))
            {
                dc.AddFieldLimit("price,discounttotal,taxprice,taxtotal");
            }            
        }

        /// <summary>
        /// 设置基础参数
        /// </summary>
        protected override void SetBasicParams()
        {
            basicParams.IsShowError = false;//不显示查询错误提示
            base.SetBasicParams();
        }

        /// <summary>
        /// 将查询条件转换为查询进行查询
        /// </summary>
        /// <returns></returns>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return null;
        }

        /// <summary>
        /// 设置显示的条件
        /// </summary>
        private void SetQueryCondLabel()
        {
            // A null number parameter makes ToString throw NullReferenceException.
            this.Form.lblCondition.Text = "订单编号：" + PageParams["number"].ToString();
        }

        /// <summary>
        /// 刷新窗体
        /// </summary>
        public void RefreshData()
        {
            // The page parameters themselves are passed as the refresh query.
            this.Form.grid.Pager.Refresh(PageParams);
        }

        internal void btnRefresh_Click(object sender, EventArgs e)
        {
            RefreshData();
        }


        #region 报表打印

        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
            //打印加单据编号
            MasterFieldData data = new MasterFieldData();
            data.name = "订单编号";
            data.dataField = data.name;
            // The value comes from queryParams, not PageParams, and falls back to an empty string;
            // the name also serves as dataField, so the MasterData key matches the field.
            data.value = queryParams.GetValue<string>("number", "");
            e.MasterFields.Add(data);
            e.MasterData.Add(data.name, data.value);
        }

        #endregion

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/销售订单明细表", false);
        }

        internal void DoLoading(object sender, EventArgs e)
        {
            this.Form.grid.ConfigID = 1683;
        }

        public SaleExecuteCourseAction(SaleExecuteCourseForm form)
            : base(form)
        {
        }

        public SaleExecuteCourseAction()
        {
        }

        protected override SaleExecuteCourseForm CreateForm()
        {
            return GamlReader.LoadForm<SaleExecuteCourseForm>("SaleManage/Report/SaleExecuteCourse.gaml");
        }
    }
}
