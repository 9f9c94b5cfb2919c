/*
 * Drives a sales gross-profit detail report on the shared detail-report base class. Initialize
 * marks which numeric columns are drawn in red and shows the current condition text. The query
 * button opens a condition dialog on a copy of the parameters. When the dialog settles, every key
 * it returns is merged into queryParams, the basic parameters are rebuilt and the report reloads
 * through AfterQueryConditonClick. The grid layout id is set when the form loads.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.CommonBox;
using CommonClient.Common;
using CommonClient.Report;
using IndustryTradeServer.SaleManage.Report.Proxy;
using System;

namespace IndustryTradeClient.SaleManage.Report
{
    
    
    /// <summary>
    /// 界面行动控制类。
    /// </summary>
    public partial class SaleMaoLIDetailAction : DetailReportParentAction<SaleMaoLIDetailForm, SaleMaoLIDetailServiceProxy>
    {
        
        public override void Initialize()
        {
            base.Initialize();
            // Replaces any inherited list, so only quantity, discounted total, cost total and
            // profit total get the red treatment.
            needRedCol.Clear();
            needRedCol.Add("qty");
            needRedCol.Add("discounttotal");
            needRedCol.Add("costtotal");
            needRedCol.Add("profittotal");

            // Shows the readable condition summary carried in the page parameters as the report
            // header.
            Form.lblCondition.Text = queryParams.GetValue<string>("QueryParamStr");


        }
        
        internal override void BtnQueryConditonClick(object sender, EventArgs e)
        {
            var queryForm = new QueryConditionBoxAction();
            // The dialog edits a clone, so cancelling leaves this page's parameters untouched.
            // FirstQuery=false keeps the dialog from behaving as the page's initial query, and
            // ModuleName selects which condition set it shows.
            queryForm.Form.PageParams = queryParams.Clone();
            queryForm.Form.PageParams["FirstQuery"] = false;
            queryForm.Form.PageParams["ModuleName"] = "销售毛利明细表";
            queryForm.Form.ShowModal();

            // On settle, each key from the dialog overwrites the same key in queryParams. Keys the
            // dialog does not return keep their old values. BeforeQueryFormOk runs before the
            // merge and SetBasicParams after it.
            queryForm.OnSettled += delegate
            {
                BeforeQueryFormOk();
                foreach (string key in queryForm.Form.PageParams.Keys)
                    queryParams[key] = queryForm.Form.PageParams[key];
                SetBasicParams();
                AfterQueryConditonClick();
            };


        }
        
        protected override void InitDefaultShowCaptions()
        {
            defaultShowCaptions.Add("日期");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("单据类型");
            defaultShowCaptions.Add("销售收入");
            defaultShowCaptions.Add("销售成本");
            defaultShowCaptions.Add("销售毛利");
            defaultShowCaptions.Add("销售毛利率(%)");
        }
        
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.SaleMaoLIDetailCondition();
        }

        internal void DoLoading(object sender, EventArgs e)
        {
            // Ties the grid to saved layout configuration 1708.
            this.Form.grid.ConfigID = 1708;
        }
        
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/销售毛利汇总表", false);
        }

        public SaleMaoLIDetailAction(SaleMaoLIDetailForm form)
            : base(form)
        {
        }

        public SaleMaoLIDetailAction()
        {
        }

        protected override SaleMaoLIDetailForm CreateForm()
        {
            return GamlReader.LoadForm<SaleMaoLIDetailForm>("SaleManage/Report/SaleMaoLiDetail.gaml");
        }
    }
}
