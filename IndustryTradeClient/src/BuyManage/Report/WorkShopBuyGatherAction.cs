/*
 * Drives a purchase summary report grouped by warehouse (ktypeid). Initialize fixes the
 * store-based display fields, derives id field names from the base class's cMode and renders the
 * query text. The grid's config id comes from the page mode. For a selected row, the detail button
 * checks permission and builds parameters from the current query narrowed to that warehouse. It
 * then opens the stock purchase detail page once the server replies with the detail limit.
 */
namespace IndustryTradeClient.BuyManage.Report {
    using System;
    using Carpa.Collections;
    using Galbenia.Windows.Common;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Gaml;
    using ClientCommonLibrary.Common;
    using CommonClient.Common;
    using IndustryTradeServer.BuyManage.Report.Proxy;

    /// <summary>
    /// 车间采购汇总表
    /// </summary>
    public class WorkShopBuyGatherAction : BuyGatherBaseAction<WorkShopBuyGatherForm, WorkShopBuyGatherServiceProxy> {
        /// <summary>
        /// grid, fullname and showname are set before base.Initialize; the names built from cMode
        /// are set after it. With cMode "K", parIdName is "KTypeId", typeidFieldName is "ktypeid"
        /// and sonnumname is "ktypeid_ksonnum".
        /// </summary>
        public override void Initialize() {
            grid = Form.grid;
            fullname = "ktypeid_kfullname";
            showname = "仓    库";
            base.Initialize();

            parIdName = BuyGatherBaseAction<WorkShopBuyGatherForm, WorkShopBuyGatherServiceProxy>.cMode + "TypeId";
            typeidFieldName = BuyGatherBaseAction<WorkShopBuyGatherForm, WorkShopBuyGatherServiceProxy>.cMode.ToLower() + "typeid";
            sonnumname = BuyGatherBaseAction<WorkShopBuyGatherForm, WorkShopBuyGatherServiceProxy>.cMode.ToLower() + "typeid_"
                + BuyGatherBaseAction<WorkShopBuyGatherForm, WorkShopBuyGatherServiceProxy>.cMode.ToLower() + "sonnum";
            basicParams.QueryParamStr = CommonFunc.GetQueryCond(basicParams.queryFields);
            ShowQueryParamStr(basicParams.QueryParamStr);
        }

        /// <summary>
        /// 初始化默认显示的列标题
        /// </summary>
        protected override void InitDefaultShowCaptions() {
            defaultShowCaptions.Add("采购数量");
            defaultShowCaptions.Add("采购金额");
            defaultShowCaptions.Add("价税合计");
            defaultShowCaptions.Add("进项税额");
            defaultShowCaptions.Add("采购比重(%)");
            defaultShowBaseInfoFields.Add("ktypeid");
        }

        /// <summary>
        /// 得到功能号
        /// </summary>
        /// <returns></returns>
        protected override int GetFuntionNo(string cmode) {
            // Only mode "K" maps to 1818; any other mode yields the default 0.
            return new HashObject {
	           { "K", 1818 }
	       }.GetValue<int>(cmode, 0);
        }

        /// <summary>
        /// 得到查询实体
        /// </summary>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition) {
            return queryCondition.StockBuyGatherCondition(PageParams.Clone().GetValue<string>("cMode"));
        }

        /// <summary>
        /// 查阅采购明细表
        /// </summary>
        /// <param name="sender">发送体</param>
        /// <param name="e">事件参数</param>
        internal void btnDetailViewClick(object sender, EventArgs e) {
            // Nothing happens without a selected row that carries a warehouse id, or when the
            // selection is a grouping summary row.
            if (grid.SelectedRowData == null
                || string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ktypeid")))
                return;
            if (CheckSelectRowDataIsGroupingSummaryRow(grid, grid.SelectedRowData)) return;
            int limitNo = 0;
            bool limit = Convert.ToBoolean(Form.IsShowDetail.Value);
            // CheckError reports the missing-permission message when the form's IsShowDetail value
            // is false.
            UIUtils.CheckError(!limit, "没有使用采购明细表的权限。");
            limitNo = 2209;
            IHashObject parm = CallPage(false);
            // The page opens only inside the HasLimit callback for 2209. By then powerdetail
            // (empty when the reply has no detailLimit), cMode and BrandTypeId from queryParams
            // have been added. The path resolves to
            // "IndustryTrade/BuyManage/Report/StockBuyDetail.gaml".
            Service.HasLimit(limitNo, limit2 => {
                parm["powerdetail"] = limit2.GetValue<string>("detailLimit", "");
                parm["cMode"] = cMode;
                parm["BrandTypeId"] = queryParams["BrandTypeId"];
                PageManager.ShowPage(string.Format("{0}/BuyManage/Report/StockBuyDetail.gaml", "IndustryTrade"), parm);
            });
        }

        /// <summary>
        /// 这里为调到采购明细表传参数
        /// </summary>
        private IHashObject CallPage(bool isnotdetail) {
            // Starts from the report's basic parameters, so the detail page inherits the current
            // filters. With isnotdetail false, as the detail button passes, RemoveQueryfieldsBrand
            // is applied in place instead of RemoveQueryfields, whose return value would replace
            // param. The selected row's warehouse id then becomes KTypeId, and the query text is
            // rebuilt from param.queryFields before the hash is returned.
            IHashObject parm = new HashObject();
            IHashObject queryPrams = ((ClientCommonLibrary.Common.TBasicParams)basicParams).ToHash().Clone();
            TBasicParams param = new TBasicParams();
            QueryFields queryfields = new QueryFields();
            param.SetDetailData(queryPrams);
            if (isnotdetail) param = RemoveQueryfields(param);
            else RemoveQueryfieldsBrand(param);
            queryfields = SetLabelQuery(param, BasicType.Store, Form.grid.SelectedRowData.GetValue<string>("ktypeid", ""), Form.grid.SelectedRowData.GetValue<string>("ktypeid_kfullname", ""), "仓   库");
            param.KTypeId = Form.grid.SelectedRowData.GetValue<string>("ktypeid", "");
            param.QueryParamStr = CommonFunc.GetQueryCond(param.queryFields);
            parm = ((ClientCommonLibrary.Common.TBasicParams)param).ToHash();
            return parm;
        }

        #region 事件
        internal void DoLoading(object sender, EventArgs e) {
            // The grid's configuration id follows the page's cMode through GetFuntionNo, so any
            // mode other than K gives 0.
            Form.grid.ConfigID = GetFuntionNo(PageParams.GetValue<string>("cMode"));
        }
        internal void HClick(object sender, EventArgs e) {
            AppUtils.ExecHelp("业务查询/采购汇总表", false);
        }
        #endregion

        public WorkShopBuyGatherAction(WorkShopBuyGatherForm form)
            : base(form) {
        }

        public WorkShopBuyGatherAction() {
        }

        protected override WorkShopBuyGatherForm CreateForm() {
            return GamlReader.LoadForm<WorkShopBuyGatherForm>("BuyManage/Report/WorkShopBuyGather.gaml");
        }
    }
}
