/*
 * Sets up the customer sales detail report on top of SaleDetailBaseAction. Initialize first runs
 * the base setup, then renames the employee caption, builds the condition label from the query ids
 * and date range, and tags the query parameters with the module name. The default visible columns,
 * the form layout and the query condition come from the overrides below.
 */
using System;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.Report;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.SaleManage.Report.Proxy;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
namespace IndustryTradeClient.SaleManage.Report
{
    /// <summary>
    /// 客户销售明细表
    /// </summary>
    public class BTypeSaleDetailAction : SaleDetailBaseAction<BTypeSaleDetailForm, BTypeSaleDetailServiceProxy>
    {
        #region 初始化
        public override void Initialize()
        {
            // The base setup must run first: it finds the title label and detail grid and hides
            // price and cost columns that the server context denies.
            base.Initialize();

            // Clearing first leaves only this report's rename, which shows the employee column as
            // the handler.
            Form.grid.ClearReplaceBaseInfoCaption();
            Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");

            // Builds the condition label text from the query ids, resolving names from locally
            // cached base info.
            SetLabelQuery(basicParams, BasicType.EMPLOYEE, queryParams.GetValue<string>("ETypeId"), LocalBaseInfo.GetBasicLocalValueByString("employee", "efullname", queryParams.GetValue<string>("ETypeId")), "经 办 人");
            SetLabelQuery(basicParams, BasicType.COMPANY, queryParams.GetValue<string>("CTypeId"), LocalBaseInfo.GetBasicLocalValueByString("bctype", "bcbfullname", queryParams.GetValue<string>("CTypeId")), "客    户");
            SetLabelQuery(basicParams, BasicType.PTYPE, queryParams.GetValue<string>("PTypeId"), LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", queryParams.GetValue<string>("PTypeId")), "存    货");
            SetLabelQuery(basicParams, BasicType.STOCK, queryParams.GetValue<string>("KTypeId"), LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", queryParams.GetValue<string>("KTypeId")), "仓   库");
            var department = queryParams.GetValue<string>("DTypeId");
            SetLabelQuery(basicParams, BasicType.DEPARTMENT, department, LocalBaseInfo.GetBasicLocalValueByString("department", "dfullname", department), "部    门");

            // The query string is rebuilt from basicParams.queryFields only after the five label
            // calls above, so it includes any field they added.
            basicParams.QueryParamStr = CommonFunc.GetQueryCond(basicParams.queryFields);
            ShowQueryParamStr(basicParams.QueryParamStr);
            // Dates are taken as their first 10 characters, so BeginDate and EndDate must be at
            // least that long; the range is added only if the start date is not already in the
            // label, so reloads do not repeat it.
            if (!Form.lblCondition.Text.Contains(queryParams.GetValue<string>("BeginDate").Substring(0, 10)))
            {
                // The date range goes in front of the existing label text, joined by "--" and
                // followed by one space.
                Form.lblCondition.Text = queryParams.GetValue<string>("BeginDate").Substring(0, 10) + "--" + queryParams.GetValue<string>("EndDate").Substring(0, 10) + " " + Form.lblCondition.Text;
            }
            queryParams["ModuleName"] = "客户销售明细表";
            // Both values are written into the shared queryParams, so later queries built from
            // them carry these keys.
            queryParams["PlugInLoad"] = false;
        }
        #endregion

        #region 重载函数
        /// <summary>
        /// 显示缺省的报表
        /// </summary>
        protected override void InitDefaultShowCaptions()
        {
            defaultShowCaptions.Add("单据日期");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("单据类型");
            defaultShowCaptions.Add("数量");
            defaultShowCaptions.Add("单价");
            defaultShowCaptions.Add("金额");
            defaultShowCaptions.Add("税额");
            defaultShowCaptions.Add("价税合计");
            // Besides the eight captions, only the ptypeid base-info field is shown by default.
            defaultShowBaseInfoFields.Add("ptypeid");
        }
        #endregion

        internal void HOnClick(object sender, EventArgs e)
        {
            // The help topic opened is the general sales detail one, not one for this customer
            // report.
            AppUtils.ExecHelp("业务查询/销售明细表", false);
        }

        #region 构造函数
        public BTypeSaleDetailAction(BTypeSaleDetailForm form)
            : base(form)
        {
        }

        public BTypeSaleDetailAction()
        {

        }

        protected override BTypeSaleDetailForm CreateForm()
        {
            // The layout is loaded from this gaml path, so the file must exist at that location.
            return GamlReader.LoadForm<BTypeSaleDetailForm>("SaleManage/Report/BTypeSaleDetail.gaml");
        }
        #endregion

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // The query condition is the sales detail condition from ReportQueryCondition.
            return queryCondition.SellDetailCondition();
        }
    }
}
