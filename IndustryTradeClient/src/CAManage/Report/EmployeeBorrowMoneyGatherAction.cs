/*
 * Builds the employee borrowing summary report page on the shared gather-report base and lets the
 * user drill from a summary row into the borrowing detail page. Initialize relabels the employee
 * column and names the id parameter. GetQueryCondition supplies the report's filter. Both the
 * detail button and a row double-click go through BtnDetailViewClick, which checks the user's
 * detail right before opening the detail page with a copy of the current query parameters.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonClient.Common;

using IndustryTradeServer.CAManage.Report.Proxy;

namespace IndustryTradeClient.CAManage.Report
{
    public class EmployeeBorrowMoneyGatherAction : CommonClient.Report.GatherReportParentAction<EmployeeBorrowMoneyGatherForm, EmployeeBorrowMoneyGatherServiceProxy>
    {

        #region 初始化
        public override void Initialize()
        {
            base.Initialize();
            // Captions are cleared first, so only the employee-to-borrower replacement below
            // applies to the etypeid base-info column.
            this.Form.grid.ClearReplaceBaseInfoCaption();
            this.Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "借款人");
            // parIdName names the query parameter that holds the employee id; BtnDetailViewClick
            // reads and writes the same "ETypeId" key.
            this.parIdName = "ETypeId";
        }
        #endregion
        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.EBorrowMeney();
        }
        internal void BtnDetailViewClick(object sender, EventArgs e)
        {
            // The right check runs on the service and all later steps sit in the callback, so the
            // detail page opens only after the reply arrives.
            Service.GetDetailRight(2015, (data) =>
            {
                UIUtils.CheckError(!data.GetValue<bool>("Limit"), "没有使用职员借款明细表的权限。");
                // Cloning keeps this page's queryParams unchanged while the detail page gets its
                // own employee id and title text.
                IHashObject queryParam = this.queryParams.Clone();
                IHashObject rowData = this.Form.grid.SelectedRowData;
                // With no selected row, the handler ends without opening anything.
                if (rowData == null)
                    return;
                queryParam["ETypeId"] = rowData.GetValue<string>("etypeid");
                queryParam["powerdetail"] = data.GetValue<IHashObject>("LimitDetail").GetValue<string>("detailLimit", "");
                // If the summary ran for all employees ("00000" or empty), the borrower name is
                // appended to the existing title text. If it ran for a different employee than the
                // row, the title is rebuilt from BeginDate--EndDate plus the borrower. If it is
                // the same employee, the cloned title is kept. For example, filter "00000" and
                // borrower "A" give QueryParamStr + "借 款 人：A".
                if (this.queryParams.GetValue<string>("ETypeId").Equals("00000") || this.queryParams.GetValue<string>("ETypeId").Equals(""))
                    queryParam["QueryParamStr"] = this.queryParams.GetValue<string>("QueryParamStr") + "借 款 人：" + rowData.GetValue<string>("etypeid_efullname");
                else if (this.queryParams.GetValue<string>("ETypeId") != queryParam["ETypeId"].ToString())
                    queryParam["QueryParamStr"] = this.queryParams.GetValue<string>("BeginDate") + "--" + this.queryParams.GetValue<string>("EndDate") + "  借 款 人：" + rowData.GetValue<string>("etypeid_efullname");
                PageManager.ShowPage(string.Format("{0}/CAManage/Report/EmployeeBorrowMoneyDetail.gaml", "IndustryTrade"), queryParam);
            });
        }

        internal void DoRowDoubleClick(object sender, EventArgs e)
        {
           // Double-click reuses the detail-button path, so both share the right check and the
           // selected-row rule.
           BtnDetailViewClick(sender, e);
        }

        internal void OnLoading(object sender, EventArgs e)
        {
            (this.Form.grid.FindColumn("etypeid") as XWBaseInfoColumn).AllowExpand = true;
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/职员借款汇总表", false);
        }

        internal void OnFormLoaded(object sender, EventArgs e)
        {
            Column OriggrossmarginColumn = new Column();
            // Each lookup replaces the column reference, and a column that is not in the grid is
            // skipped.
            OriggrossmarginColumn = this.Form.grid.FindColumn("etypeid_eusercode");
            if(OriggrossmarginColumn!=null)
            OriggrossmarginColumn.ReportField = "职员编号";
            OriggrossmarginColumn = this.Form.grid.FindColumn("etypeid_efullname");
            if (OriggrossmarginColumn != null)
            OriggrossmarginColumn.ReportField = "职员全名";
        }

        #region 构造函数
        public EmployeeBorrowMoneyGatherAction(EmployeeBorrowMoneyGatherForm form)
            : base(form)
        {
        }

        public EmployeeBorrowMoneyGatherAction()
        {
        }
        #endregion
        #region 内部方法
        /// <summary>
        /// 加载页面对象
        /// </summary>
        /// <returns></returns>
        protected override EmployeeBorrowMoneyGatherForm CreateForm()
        {
            return GamlReader.LoadForm<EmployeeBorrowMoneyGatherForm>("CAManage/Report/EmployeeBorrowMoneyGather.gaml");
        }

        #endregion
    }
}
