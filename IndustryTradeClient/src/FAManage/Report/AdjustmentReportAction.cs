/*
 * Drives the exchange-adjustment flow report window. Initialize enables column merging, adding,
 * hiding and sorting on the grid, then builds the condition label from PageParams. The query
 * button hands PageParams to AdjustmentReportQueryAction, and on Ok it rebuilds the label and
 * re-pages the grid with PageParams. The refresh button re-pages with the current PageParams and
 * leaves the label alone.
 */
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;

using IndustryTradeClient.FAManage.BusinessManage;
using ClientCommonLibrary.Common;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.Report.Proxy;

namespace IndustryTradeClient.FAManage.Report
{
    /// <summary>
    /// 调汇流水表动作
    /// </summary>
    public class AdjustmentReportAction : FAManageAction<AdjustmentReportForm, AdjustmentReportServiceProxy>
    {

        /// <summary>
        /// 设置动作的初始值以及构造相关服务。
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            //添加、隐藏设置
            Form.grid.CMAllowMerge = true;
            Form.grid.AllowAddColumn = true;
            Form.grid.AllowHideColumn = true;
            Form.grid.AllowSort = true;

            ReSetConditionLabel();
        }
        /// <summary>
        /// Builds the condition label by joining parts with two spaces; strSplit stays empty until
        /// the first part is added, so no text leads with a separator. With BeginAtypeCode "1001",
        /// an empty EndAtypeCode, BeginPeriod 0 and EndPeriod 3, the result is "开始科目：1001  开始期间：本月
        /// 结束期间：3".
        /// </summary>
        private void ReSetConditionLabel()
        {
            string querystring = "";
            string strSplit = "";
            //开始科目
            if (!string.IsNullOrEmpty(PageParams.GetValue<string>("BeginAtypeCode", "")))
            {
                querystring += strSplit + "开始科目：" + PageParams.GetValue<string>("BeginAtypeCode", "");
                strSplit = "  ";
            }
            //结束科目
            if (!string.IsNullOrEmpty(PageParams.GetValue<string>("EndAtypeCode", "")))
            {
                querystring += strSplit + "结束科目：" + PageParams.GetValue<string>("EndAtypeCode", "");
                strSplit = "  ";
            }

            //开始期间
            int strTemp = PageParams.GetValue<int>("BeginPeriod", 0);
            // A BeginPeriod of 0, which is also the default for a missing key, is shown as the
            // current month rather than as a number.
            if (strTemp == 0)
            {
                querystring += strSplit + "开始期间：本月";
                strSplit = "  ";
            }
            else
            {
                querystring += strSplit + "开始期间：" + strTemp.ToString();
                strSplit = "  ";
            }
            //结束期间
            strTemp = PageParams.GetValue<int>("EndPeriod", 0);
            // Both period parts are always written, so strSplit is already two spaces here and the
            // foreign-currency part is separated correctly.
            if (strTemp == 0)
                querystring += strSplit + "结束期间：本月";
            else
                querystring += strSplit + "结束期间：" + strTemp.ToString();

            //外币
            if (!string.IsNullOrEmpty(PageParams.GetValue<string>("ForeignName", "")))
                querystring += strSplit + "外币：" + PageParams.GetValue<string>("ForeignName", "");

            //显示到界面
            Form.lblCondition.Text = querystring;
        }

        internal void DoBtnQueryConditonClick(object sender, System.EventArgs e)
        {

            var queryAction = new AdjustmentReportQueryAction();
            queryAction.PageParams = PageParams;
            // The handler is attached before ShowModal, so it is in place when the dialog raises
            // Ok.
            queryAction.Form.Ok += (ss, ee) =>
            {
                ReSetConditionLabel();
                // The label is rebuilt before the pager refresh, so it matches the conditions used
                // for the new data.
                Form.grid.Pager.Refresh(PageParams);
            };
            queryAction.Form.ShowModal();
        }

        internal void DoBtnRefreshData(object sender, System.EventArgs e)
        {
            Form.grid.Pager.Refresh(PageParams);
        }

        internal void DobtnHelpClick(object sender, System.EventArgs e)
        {
            // Opens the help topic for the adjustment record report.
            AppUtils.ExecHelp("账务报表/调汇记录表",false);
        }
        internal void DoBtnCloseClick(object sender, System.EventArgs e)
        {
            Form.Close();
        }

        public AdjustmentReportAction(AdjustmentReportForm form)
            : base(form)
        {
        }

        public AdjustmentReportAction()
        {
        }
        protected override AdjustmentReportForm CreateForm()
        {
            return GamlReader.LoadForm<AdjustmentReportForm>(@"FAManage/Report/AdjustmentReport.gaml");
        }
    }
}
