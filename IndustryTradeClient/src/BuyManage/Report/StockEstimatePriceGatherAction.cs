/*
 * Drives the estimated-price stock-in summary report window. Initialization reads the page's cMode
 * parameter to set the type-id field names, and it limits the amount columns when the server
 * context does not allow viewing cost. The query condition comes from the estimate-price gather
 * condition. Drilling down on a row first asks the service for the detail right on report 1718.
 * When the answer comes back, it builds the detail page's parameters from a clone of the current
 * query plus the row's stock item and opens the detail page.
 */
using System;
using CommonClient.Report;
using IndustryTradeServer.BuyManage.Report.Proxy;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using IndustryTradeServer.BuyManage.Report;
using CommonServer.Report.Proxy;
using Galbenia.Windows.Common;
using Carpa.Net;
using ClientCommonLibrary.Bills.Common;
using Galbenia.Windows.Gaml;
using CommonClient.Common;

namespace IndustryTradeClient.BuyManage.Report
{
    /// <summary>
    /// 介质名称:存货估价入库汇总表窗口处理类。
    /// 功能描述:存货估价入库汇总表窗口业务操作代码。
    /// </summary>
    public class StockEstimatePriceGatherAction : GatherReportParentAction<StockEstimatePriceGatherForm, StockEstimatePriceGatherServiceProxy>
    {
        public string cmode;

        public override void Initialize()
        {
            base.Initialize();
            // cMode must be read before parIdName is set, because parIdName is built from it; for
            // example, a cMode of "P" gives "PTypeId".
            cmode = base.PageParams.GetValue<string>("cMode");
            parIdName = cmode + "TypeId";
            typeidFieldName = "ptypeid";
            sonnumname = "ptypeid_psonnum";

            //权限控制金额列
            bool checkViewCost = Convert.ToBoolean(((Galbenia.Windows.GamlContext)base.ServerContext)["CheckViewCost"]);
            if (!checkViewCost)
            {
                DynamicColumn dynamicColumn = new DynamicColumn((XWGrid)base.Form.grid, false);
                dynamicColumn.AddFieldLimit("initdiscounttotal,indiscounttotal,reddiscounttotal,backdiscounttotal,total");
            }
        }

        /// <summary>
        /// Sets grid config 1718, which is the same id passed to GetDetailRight when drilling down.
        /// </summary>
        internal void DoLoading(object sender, EventArgs e)
        {
            ((DataGrid)this.Form.grid).ConfigID = 1718;
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.PBEstimatePriceGatherCondition();
        }

        #region 下查看单、退出

        internal void btnDetailViewClick(object sender, EventArgs e)
        {
            // Returns when nothing is selected or when the selected row has no stock id, so
            // CallPage always has a ptypeid to read.
            if (this.grid.SelectedRowData == null || string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid"))) return;
            //报表统计行不能下查看单
            if (this.CheckSelectRowDataIsGroupingSummaryRow(this.grid, this.grid.SelectedRowData)) return;

            //权限控制
            this.Service.GetDetailRight(1718, data =>
            {
                // This runs inside the asynchronous right callback, so the detail page opens only
                // after the server answers. The check is given the negation of Limit along with
                // the no-permission message.
                UIUtils.CheckError(!data.GetValue<bool>("Limit"), @"没有使用存货估价入库明细表的权限。");
                IHashObject tableNamePair = CallPage();
                // An absent detailLimit entry is passed on as an empty string.
                tableNamePair["powerdetail"] = data.GetValue<IHashObject>("LimitDetail").GetValue<string>("detailLimit", "");
                tableNamePair["cMode"] = PageParams["cMode"];
                tableNamePair["lMode"] = "1";
                PageManager.ShowPage(string.Format("{0}/BuyManage/Report/PTypeEstimatePriceDetail.gaml", "IndustryTrade"), tableNamePair);

            });
        }

        /// <summary>
        /// 调用存货估价入库明细表。
        /// </summary>
        private IHashObject CallPage()
        {
            // Cloning keeps the label and date changes below out of this window's own queryParams,
            // which later refreshes still use.
            IHashObject queryParams = this.queryParams.Clone();
            TBasicParams tBasicParams = new TBasicParams();
            string ptypeid = this.grid.SelectedRowData.GetValue<string>("ptypeid"); //双击行存货名称 

            tBasicParams.SetDetailData(queryParams);

            //修正增加开始结束日期的类型判断
            bool isBeginDate = false;
            bool isEndDate = false;

            // Scans for existing date labels so they are not added twice. For example, with a
            // BeginDate label present but no EndDate label, only the end-date label and EndDate
            // are taken from queryParams.
            for (int i = 0; i < tBasicParams.queryFields.Count; i++)
            {
                if (tBasicParams.queryFields[i].labelQueryType == LabelQueryType.BeginDate)
                {
                    isBeginDate = true;
                }
                else if (tBasicParams.queryFields[i].labelQueryType == LabelQueryType.EndDate)
                {
                    isEndDate = true;
                }
            }
            if (!isBeginDate)
            {
                this.SetLabelQueryBeginDate(tBasicParams, queryParams.GetValue<string>("BeginDate"));
                tBasicParams.BeginDate = queryParams.GetValue<string>("BeginDate");
            }
            if (!isEndDate)
            {
                this.SetLabelQueryEndDate(tBasicParams, queryParams.GetValue<string>("EndDate"));
                tBasicParams.EndDate = queryParams.GetValue<string>("EndDate");
            }

            // The stock label uses the row's ptypeid_pfullname, or an empty string if absent. It
            // must be added before QueryParamStr is built so that the query string includes it.
            this.SetLabelQuery(tBasicParams, BasicType.PBType, ptypeid, this.grid.SelectedRowData.GetValue<string>("ptypeid_pfullname", ""), "存   货");
            tBasicParams.QueryParamStr = CommonFunc.GetQueryCond(tBasicParams.queryFields);
            tBasicParams.PTypeId = ptypeid;
            return tBasicParams.ToHash();
        }
        #endregion

        internal void HOnClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/估价入库汇总表", false);
        }

        #region Constructor & Gaml Builder

        /// <summary>首选构造器。</summary>
        public StockEstimatePriceGatherAction(StockEstimatePriceGatherForm form) : base(form) { }

        public StockEstimatePriceGatherAction() { }

        /// <summary>创建窗体实例。</summary>
        protected override StockEstimatePriceGatherForm CreateForm()
        {
            return GamlReader.LoadForm<StockEstimatePriceGatherForm>("BuyManage/Report/StockEstimatePriceGather.gaml");
        }
        #endregion
    }


}
