/*
 * Shows the stock quantity detail report. It lists the captions and base-info field shown by
 * default, reopens a query-condition dialog that edits a clone of queryParams, and builds its
 * query condition from the cMode parameter. The dialog's values reach the report only when it
 * settles, through the BeforeQueryFormOk, SetBasicParams and AfterQueryConditonClick hooks of
 * StockDetailBaseAction.
 */
using Carpa.Collections;
using Carpa.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using IndustryTradeServer.StockManage.Report.Proxy;
using CommonClient.CommonBox;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// 库存数量明细表
    /// </summary>
    public class StockQtyDetailAction : StockDetailBaseAction<StockQtyDetailForm, StockQtyDetailServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// The dotted entries pair a heading (receipt, issue, balance) with its quantity column.
        /// ptypeid is the default base-info field.
        /// </summary>
        protected override void InitDefaultShowCaptions()
        {
            this.defaultShowCaptions.Add("单据日期");
            this.defaultShowCaptions.Add("单据编号");
            this.defaultShowCaptions.Add("单据类型");
            this.defaultShowCaptions.Add("收入.数量");
            this.defaultShowCaptions.Add("发出.数量");
            this.defaultShowCaptions.Add("结存.数量");
            this.defaultShowCaptions.Add("单据摘要");
            this.defaultShowCaptions.Add("审核状态");
            this.defaultShowBaseInfoFields.Add("ptypeid");
        }

        internal override void BtnQueryConditonClick(object sender, System.EventArgs e)
        {
            var queryForm = new QueryConditionBoxAction();
            // The dialog edits a clone, so its values reach queryParams only through the OnSettled
            // handler below. FirstQuery false and ModuleName go to the dialog with the other
            // parameters.
            queryForm.Form.PageParams = queryParams.Clone();
            queryForm.Form.PageParams["FirstQuery"] = false;
            queryForm.Form.PageParams["ModuleName"] = "库存数量明细表";
            queryForm.Form.ShowModal();
            queryForm.OnSettled += () =>
            {
                // Each key from the dialog overwrites the matching entry, and keys the dialog
                // lacks are kept. Basic params are rebuilt from the merged values before the
                // report is queried again.
                BeforeQueryFormOk();
                foreach (string Key in queryForm.Form.PageParams.Keys)
                {
                    this.queryParams[Key] = queryForm.Form.PageParams[Key];
                }
                SetBasicParams();
                AfterQueryConditonClick();
            };
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.StockQtyDetailCondition(queryParams.GetValue<string>("cMode"));
        }

        internal void HClick(object sender, System.EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/库存数量明细表");
        }

        public StockQtyDetailAction(StockQtyDetailForm form)
            : base(form)
        {
        }
        public StockQtyDetailAction()
            : base()
        {
        }

        protected override StockQtyDetailForm CreateForm()
        {
            return GamlReader.LoadForm<StockQtyDetailForm>("StockManage/Report/StockQtyDetail.gaml");
        }
    }
}
