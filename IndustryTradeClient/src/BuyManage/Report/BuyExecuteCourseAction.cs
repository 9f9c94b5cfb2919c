/*
 * Drives the read-only detail report for a single order, whose order number arrives in
 * PageParams["number"]. Initialize turns off error pop-ups, marks three amount columns for red
 * display, shows the order number in the condition label and limits the cost and price columns
 * when the server context denies cost viewing. The grid is loaded by passing PageParams straight
 * to the pager, and printing adds the same order number, read from queryParams, as a master field.
 * The form layout comes from a gaml file.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using GrWei = Grasp.IndustryTrade.Controls;
using Carpa.Collections;
using Carpa.Net;
using Carpa.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;

using ClientCommonLibrary.Common;
using IndustryTradeServer.BuyManage.Report;
using IndustryTradeServer.BuyManage.Report.Proxy;
using Grasp.IndustryTrade.Controls;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Report;
using CommonClient.Bills;
using CommonClient.Common;

namespace IndustryTradeClient.BuyManage.Report
{
    public class BuyExecuteCourseAction : DetailReportParentAction<BuyExecuteCourseForm, BuyExecuteCourseServiceProxy>
    {
        /// <summary>
        /// 初始化应用程序。默认情况下，初始化功能权限和按钮权限。
        /// </summary>
        public override void Initialize()
        {
            // This is set before base.Initialize so that the base setup already runs with error
            // pop-ups disabled.
            basicParams.IsShowError = false;//不弹出报错窗口
            base.Initialize();

            // The list is cleared first, so only qty, discounttotal and taxtotal stay marked,
            // whatever the base class added.
            needRedCol.Clear();
            needRedCol.Add("qty");
            needRedCol.Add("discounttotal");
            needRedCol.Add("taxtotal");
            SetQueryCondLabel();//设置较局条件的文字标签
            var dynamicColumn = new DynamicColumn(Form.grid, false);
            // Convert.ToBoolean on a null object gives false, so a missing or null CheckViewCost
            // value also restricts the cost columns.
            if (!Convert.ToBoolean(ServerContext["CheckViewCost"]))
            {
                // Four fields are passed as one comma-separated string: price, discounttotal,
                // taxprice and taxtotal.
                dynamicColumn.AddFieldLimit("price,discounttotal,taxprice,taxtotal");
            }
        }

        protected override void SetBasicParams()
        {
            basicParams.IsShowError = false;//不弹出报错窗口
            base.SetBasicParams();
        }

        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // No condition object is built for this page; RefreshData hands PageParams directly to
            // the pager.
            return null;
        }
        private void SetQueryCondLabel()
        {
            // ToString is called directly on PageParams["number"], so the page must be opened with
            // a non-null number.
            Form.lblCondition.Text = "订单编号：" + PageParams["number"].ToString();
        }
        #region 点“刷新”后，重载一次数据
        public void RefreshData()
        {
            // The refresh uses PageParams and not queryParams, so it reloads the same order that
            // the page was opened with.
            Form.grid.Pager.Refresh(this.PageParams);
        }
        /// <summary>
        /// 点“刷新”
        /// </summary>
        internal void btnRefresh_Click(object sender, EventArgs e)
        {
            RefreshData();
        }
        #endregion
        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
            var field = new MasterFieldData();
            field.name = "订单编号";
            field.dataField = field.name;
            // The printed order number comes from queryParams with an empty-string default, while
            // the label reads PageParams, so both must carry the number for them to match.
            field.value = queryParams.GetValue<string>("number", "");
            e.MasterFields.Add(field);
            e.MasterData.Add(field.name, field.value);
        }

        internal void HClick(object sender, EventArgs e)
        {
            ClientCommonLibrary.Common.AppUtils.ExecHelp("业务查询/采购订单明细表", false);
        }

        internal void DoLoading(object sender, EventArgs e)
        {
            Form.grid.ConfigID = 1675;
        }

        public BuyExecuteCourseAction(BuyExecuteCourseForm form) : base(form) { }
        public BuyExecuteCourseAction() { }

        protected override BuyExecuteCourseForm CreateForm()
        {
            // Loads the form from its gaml layout file; the two constructors above either take an
            // existing form or leave creation to this override.
            return GamlReader.LoadForm<BuyExecuteCourseForm>("BuyManage/Report/BuyExecuteCourse.gaml");
        }
    }
}
