/*
 * Drives the provider estimate-price inbound gather page, a summary grid with one row per provider
 * id in bvtypeid. The detail button first checks the user's right to the detail report. It then
 * turns the current query, narrowed to the selected provider and given a date range, into a
 * parameter hash and opens the detail page with lMode "1". Cost total columns are limited when the
 * server context denies cost viewing. On load, the provider code and name columns get their report
 * field names.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using System.Windows;
using Galbenia.Windows.Common;
using Carpa.Collections;
using IndustryTradeServer.BuyManage.Report.Proxy;

namespace IndustryTradeClient.BuyManage.Report
{
    /// <summary>
    /// 供应商估价入库汇总表Action
    /// </summary>
    public class ProviderEstimatePriceGatherAction : CommonClient.Report.GatherReportParentAction<ProviderEstimatePriceGatherForm, ProviderEstimatePriceGatherServiceProxy>
    {
        /// <summary>
        /// 在Form载入的时候执行
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // parIdName is assigned again below, so it ends as STypeId. typeidFieldName and
            // sonnumname point the base at the provider column and its branch count.
            parIdName = "BTypeId";//单位
            typeidFieldName = "bvtypeid";//供应商
            sonnumname = "bvtypeid_bvbsonnum";//获取分店
            parIdName = "STypeId";//存货

            // A missing entry converts to false, which also limits the five total columns.
            bool CheckViewCost = Convert.ToBoolean(ServerContext["CheckViewCost"]);

            if (!CheckViewCost)
            {
                ClientCommonLibrary.Common.DynamicColumn dynamicColumn = new ClientCommonLibrary.Common.DynamicColumn(Form.grid, false);
                dynamicColumn.AddFieldLimit("initdiscounttotal,indiscounttotal,reddiscounttotal,backdiscounttotal,total"); 
            }

        }

        internal void DoLoading(object sender, EventArgs e)
        {
            // Same config value that btnDetailViewClick passes to GetDetailRight.
            Form.grid.ConfigID = 1720;
        }

        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
        {
            // Both branches return the same gather condition. typeidFieldName is bvtypeid after
            // Initialize, so the else branch is taken.
            if (typeidFieldName.Contains("ptypeid"))
            {
                return queryCondition.PBEstimatePriceGatherCondition();
            }
            else
            {
                return queryCondition.PBEstimatePriceGatherCondition();
            }
        }

        /// <summary>
        /// 查看明细钮
        /// </summary>
        internal void btnDetailViewClick(object sender, EventArgs e)
        {
            IHashObject row = grid.SelectedRowData;
            // A row without a provider id, or a grouping summary row, is ignored.
            if (row == null || String.IsNullOrEmpty(row.GetValue<String>("bvtypeid"))) return;

            if (CheckSelectRowDataIsGroupingSummaryRow(grid, row)) return;

            // The page opens inside the callback, once the right has been returned. CheckError
            // stops the flow when Limit is false.
            Service.GetDetailRight(1720, (IHashObject data) =>
            {
                UIUtils.CheckError(!data.GetValue<bool>("Limit"), "没有使用供应商估价入库明细表的权限。");
                IHashObject hash = CallPage();
                // The detail limit string, or empty when missing, becomes powerdetail. cMode is
                // forwarded unchanged, and lMode "1" tells the detail page it is a drill-down.
                hash["powerdetail"] = data.GetValue<IHashObject>("LimitDetail").GetValue<string>("detailLimit", "");
                hash["cMode"] = PageParams["cMode"];
                hash["lMode"] = "1";
                PageManager.ShowPage(string.Format("{0}/BuyManage/Report/ProviderEstimatePriceDetail.gaml", "IndustryTrade"), hash);
            });
        }

        private IHashObject CallPage()
        {
            // The detail parameters start from this page's queryParams and are then converted into
            // a TBasicParams for editing.
            IHashObject hash = queryParams.Clone();
            ClientCommonLibrary.Common.TBasicParams BAS = new ClientCommonLibrary.Common.TBasicParams();
             String strQueryID = grid.SelectedRowData.GetValue<String>("bvtypeid");

             BAS.SetDetailData(hash);//转换供应商

             // A begin or end date label is added only when the converted query fields lack one,
             // using this page's BeginDate or EndDate. A query that already carries both keeps its
             // own dates.
             bool hasBeginDate = false;
             bool hasEndDate = false;
             for (int i = 0; i < BAS.queryFields.Count; i++)
             {
                 if (BAS.queryFields[i].labelQueryType == ClientCommonLibrary.Common.LabelQueryType.LabelQueryType_DateB)
                 {
                     hasBeginDate = true;
                 }
                 else if (BAS.queryFields[i].labelQueryType == ClientCommonLibrary.Common.LabelQueryType.LabelQueryType_DateE)
                 {
                     hasEndDate = true;
                 }
             }
             if (!hasBeginDate)
             {
                 SetLabelQueryBeginDate(BAS, queryParams.GetValue<string>("BeginDate"));
                 BAS.BeginDate = queryParams.GetValue<string>("BeginDate");
             }
             if (!hasEndDate)
             {
                 SetLabelQueryEndDate(BAS, queryParams.GetValue<string>("EndDate"));
                 BAS.EndDate = queryParams.GetValue<string>("EndDate");
             }

            // Adds the selected provider, with its full name, as a labelled query field. The
            // display string is then rebuilt from every field, the new one included.
            SetLabelQuery(BAS, ClientCommonLibrary.Common.BasicType.BaseProvider, strQueryID, grid.SelectedRowData.GetValue<string>("bvtypeid_bvbfullname", ""), "供 应 商");

             BAS.QueryParamStr = ClientCommonLibrary.Common.CommonFunc.GetQueryCond(BAS.queryFields);

            // The provider id is also put in STypeId before the parameters are turned back into a
            // hash.
            BAS.STypeId = strQueryID;
             return BAS.ToHash();
         }
        #region 帮助按钮的单击事件
        /// <summary>
        /// 帮助按钮的单击事件
        /// </summary>
        internal void HOnClick(object sender, EventArgs e)
        {
            ClientCommonLibrary.Common.AppUtils.ExecHelp("业务查询/估价入库汇总表", false);
        }
        #endregion

        internal void OnFormLoaded(object sender, EventArgs e)
        {
            //供应商编码 全名 
            Column column = new Column();
            // Sets report field names on the provider code and name columns. A column the grid
            // lacks is skipped.
            column = Form.grid.FindColumn("bvtypeid_bvbusercode");
            if (column != null)
                column.ReportField = "供应商编号";

            column = Form.grid.FindColumn("bvtypeid_bvbfullname");
            if (column != null)
                column.ReportField = "供应商全名";
        }

        #region 构造函数
        public ProviderEstimatePriceGatherAction(ProviderEstimatePriceGatherForm form)
            : base(form)
        {
        }

        public ProviderEstimatePriceGatherAction()
        {
        }
        #endregion

        #region 创建Form
        /// <summary>
        /// 创建form窗体
        /// </summary>
        /// <returns></returns>
        protected override ProviderEstimatePriceGatherForm CreateForm()
        {
            // Builds the form from its layout file each time the base class asks for one.
            return GamlReader.LoadForm<ProviderEstimatePriceGatherForm>("BuyManage/Report/ProviderEstimatePriceGather.gaml");
        }
        #endregion
    }
}
