/*
 * Runs the purchase summary report grouped by supplier, and the jump from a supplier row to the
 * purchase detail page. Initialize sets the grouping field names and caption around
 * base.Initialize and then builds the condition header. RefreshGridData rebuilds that header after
 * every reload. A detail request checks the selected row and the form's detail flag, then builds
 * the page parameters with CallPage. It opens the page only inside the HasLimit reply, so the
 * detail limit is already on those parameters.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using IndustryTradeServer.BuyManage.Report.Proxy;
using ClientCommonLibrary.Common;
using IBasicInfo = Carpa.Collections.IHashObject;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Bills.Common;
using Carpa.Net;
using CommonServer.Report.Proxy;
using Galbenia.Windows.Controls.Extensions;
using CommonClient.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using CommonClient.Report;
using CommonClient.Common;

namespace IndustryTradeClient.BuyManage.Report
{
    /// <summary>
    /// 采购商品汇总表窗体交互逻辑
    /// </summary>
    public class BTypeBuyGatherAction : BuyGatherBaseAction<BTypeBuyGatherForm, BTypeBuyGatherServiceProxy>
    {
        #region 公共方法
        public override void Initialize()
        {
            fullname = "bvtypeid_bvbfullname";
            showname = "供 应 商";
            functiono = 1712;
            grid = base.Form.grid;
            base.Initialize();
            // STypeId is also the property that CallPage fills with the selected supplier id.
            parIdName = "STypeId";
            typeidFieldName = "bvtypeid";
            sonnumname = "bvtypeid_bvbsonnum";
            GetTitle();
        }
        /// <summary>
        /// Adds a labelled query entry for each of product, stock, department and brand, taking the
        /// id from queryParams and the name from the local base-info cache. It then joins
        /// basicParams.queryFields into QueryParamStr and shows it.
        /// </summary>
        void GetTitle()
        {
            // 获取查询条件
            this.SetLabelQuery(basicParams, BasicType.Store, queryParams.GetValue<string>("PTypeId"), LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", queryParams.GetValue<string>("PTypeId")), "存    货");
            this.SetLabelQuery(basicParams, BasicType.Stock, queryParams.GetValue<string>("KTypeId"), LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", queryParams.GetValue<string>("KTypeId")), "仓   库");
            string cDTypeId = queryParams.GetValue<string>("DTypeId");
            this.SetLabelQuery(basicParams, BasicType.Department, cDTypeId, LocalBaseInfo.GetBasicLocalValueByString("department", "dfullname", cDTypeId), "部    门");
            this.SetLabelQuery(basicParams, BasicType.BrandType, queryParams.GetValue<string>("BrandTypeId"), LocalBaseInfo.GetBasicLocalValueByString("brandtype", "tfullname", queryParams.GetValue<string>("BrandTypeId")), "品    牌");
            basicParams.QueryParamStr = CommonFunc.GetQueryCond(basicParams.queryFields);
            ShowQueryParamStr(basicParams.QueryParamStr);
        }

        protected override void InitDefaultShowCaptions()
        {
            defaultShowCaptions.Add("采购数量");
            defaultShowCaptions.Add("采购金额");
            defaultShowCaptions.Add("价税合计");
            defaultShowCaptions.Add("进项税额");
            defaultShowCaptions.Add("采购比重(%)");

            this.defaultShowBaseInfoFields.Add("bvtypeid");
        }
        #region 查询相关
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.StockBuyGatherCondition(base.PageParams.Clone().GetValue<string>("cMode"));
        }
        #endregion
        #region 事件
        #region 双击行
        internal void btnDetailViewClick(object sender, EventArgs e)
        {
            // Returns quietly when no row is selected, when the row has no supplier id, or when it
            // is a group total row, since none of these names one supplier.
            if (grid.SelectedRowData == null || string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("bvtypeid")))
                return;
            //做分组总计行判断
            if (CheckSelectRowDataIsGroupingSummaryRow(grid, grid.SelectedRowData)) return;
            bool isshowDetail = Convert.ToBoolean(Form.IsShowDetail.Value);
            // CheckError receives the negated IsShowDetail flag with a message that the user has
            // no right to the purchase detail report.
            UIUtils.CheckError(!isshowDetail, "没有使用采购明细表的权限。");
            IHashObject parm = CallPage(false);

            // Mode "B" and the brand id from queryParams are set on top of what CallPage built.
            parm["cMode"] = "B";
            parm["BrandTypeId"] = queryParams["BrandTypeId"];

            Service.HasLimit(2209, (s) =>
            {
                // Filled from the reply's "detailLimit", or an empty string, before ShowPage runs.
                parm["powerdetail"] = s.GetValue<string>("detailLimit", "");
                PageManager.ShowPage(
                string.Format("{0}/BuyManage/Report/StockBuyDetail.gaml", "IndustryTrade"), parm);
            }
            );
        }
        #endregion
        protected override void RefreshGridData()
        {
            base.RefreshGridData();
            GetTitle();
        }


        #region 详细跳转方法
        /// <summary>
        /// Loads a clone of basicParams' hash into a new TBasicParams. With isnotdetail true it
        /// takes the result of RemoveQueryfields; otherwise it passes the object to
        /// RemoveQueryfieldsBrand. The supplier label is added before QueryParamStr is rebuilt, so
        /// the condition text includes it. A row without "bvtypeid" yields "%" as the id.
        /// </summary>
        protected IBasicInfo CallPage(bool isnotdetail)
        {
            IBasicInfo parm = basicParams.ToHash().Clone();
            TBasicParams fsi = new TBasicParams();
            QueryFields q = new QueryFields();
           
            string id = grid.SelectedRowData.GetValue<string>("bvtypeid", "%");

            // 调用来自列表的原始参数
            fsi.SetDetailData(parm);

            // 设置查询
            if(isnotdetail)
                fsi = RemoveQueryfields(fsi);
            else
                RemoveQueryfieldsBrand(fsi);
            q = SetLabelQuery(fsi, BasicType.BTypeCustomer, id, grid.SelectedRowData.GetValue<string>("bvtypeid_bvbfullname", ""), "供 应 商");
            fsi.QueryParamStr = CommonFunc.GetQueryCond(fsi.queryFields);
            fsi.STypeId = id;

            parm = fsi.ToHash();
            return parm;
        }
        #endregion
        #endregion
        #region 设置帮助
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/采购汇总表", false);
        }
        #endregion
        internal void OnLoading(object sender, EventArgs e)
        {
            Form.grid.ConfigID = 171233;
        }

        /// <summary>
        /// Sets report field names for the supplier code and name columns; a column that the grid
        /// layout lacks is skipped.
        /// </summary>
        internal void OnFormLoaded(object sender, EventArgs e)
        {
            Column column= new Column();
            column = Form.grid.FindColumn("bvtypeid_bvbusercode");
            if (column != null)
                column.ReportField = "供应商编号";
            column = Form.grid.FindColumn("bvtypeid_bvbfullname");
            if (column != null)
                column.ReportField = "供应商全名";
        }
        #endregion
        public BTypeBuyGatherAction(BTypeBuyGatherForm form) : base(form) { }
        public BTypeBuyGatherAction() { }

        protected override BTypeBuyGatherForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<BTypeBuyGatherForm>("BuyManage/Report/BTypeBuyGather.gaml");
        }
}
}
