/*
 * Drives the purchase summary report grouped by handler (etypeid), on top of BuyGatherBaseAction.
 * Initialize sets the grid, caption and name field, runs the base, and derives the id field names
 * from cMode. GetTitle then adds label queries for item, stock, department and brand, shows the
 * condition text, and appends the supplier. RefreshGridData reruns GetTitle after each base
 * refresh. Drilling into a row copies basicParams, adds the selected handler as ETypeId, and opens
 * StockBuyDetail after an asynchronous limit lookup.
 */
using System;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls;
using CommonClient.Common;
using IndustryTradeServer.BuyManage.Report.Proxy;
using CommonClient.Report;
using CommonClient.CommonBox;
using CommonServer.Report.Proxy;
namespace IndustryTradeClient.BuyManage.Report
{
    public class EmployBuyGatherAction : BuyGatherBaseAction<EmployBuyGatherForm, EmployBuyGatherServiceProxy>
    {
        public EmployBuyGatherAction(EmployBuyGatherForm form) : base(form)
        {
        }

        public EmployBuyGatherAction()
        {
        }

        protected override EmployBuyGatherForm CreateForm()
        {
            return GamlReader.LoadForm<EmployBuyGatherForm>("BuyManage/Report/EmployBuyGather.gaml");
        }

        public override void Initialize()
        {
            grid = Form.grid;
            showname = "经 办 人";
            fullname = "etypeid_efullname";

            base.Initialize();

            // cMode comes from the base. Example: cMode "E" gives parIdName "ETypeId",
            // typeidFieldName "etypeid" and sonnumname "etypeid_esonnum".
            parIdName = cMode + "TypeId";
            typeidFieldName = cMode.ToLower() + "typeid";
            sonnumname = cMode.ToLower() + "typeid_" + cMode.ToLower() + "sonnum";

            GetTitle();
        }
        private void GetTitle()
        {
            // Each SetLabelQuery call gets the filter id from queryParams together with its full
            // name, looked up from local base info.
            SetLabelQuery(basicParams, ClientCommonLibrary.Common.BasicType.pType, queryParams.GetValue<string>("PTypeId"), ClientCommonLibrary.Common.LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", queryParams.GetValue<string>("PTypeId")), "存    货");
            SetLabelQuery(basicParams, ClientCommonLibrary.Common.BasicType.stockType, queryParams.GetValue<string>("KTypeId"), ClientCommonLibrary.Common.LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", queryParams.GetValue<string>("KTypeId")), "仓    库");
            // Department is skipped when the label already shows a department caption or DTypeId
            // is "00000".
            if (!Form.lblCondition.Text.Contains("部    门：　") && queryParams.GetValue<string>("DTypeId") != "00000")
                SetLabelQuery(basicParams, ClientCommonLibrary.Common.BasicType.department, queryParams.GetValue<string>("DTypeId"), ClientCommonLibrary.Common.LocalBaseInfo.GetBasicLocalValueByString("department", "dfullname", queryParams.GetValue<string>("DTypeId")), "部    门");

            SetLabelQuery(basicParams, ClientCommonLibrary.Common.BasicType.brandType, queryParams.GetValue<string>("BrandTypeId"), ClientCommonLibrary.Common.LocalBaseInfo.GetBasicLocalValueByString("brandtype", "tfullname", queryParams.GetValue<string>("BrandTypeId")), "品    牌");

            // The condition text is regenerated only after every SetLabelQuery call, so it
            // includes all of them.
            basicParams.QueryParamStr = ClientCommonLibrary.Common.CommonFunc.GetQueryCond(basicParams.queryFields);
            ShowQueryParamStr(basicParams.QueryParamStr);

            // Unlike the detail report, an empty STypeId also skips the supplier suffix here.
            if (!Form.lblCondition.Text.Contains("供 应 商") && queryParams.GetValue<string>("STypeId") != "00000" && queryParams.GetValue<string>("STypeId") != "")
            {
                Form.lblCondition.Text = Form.lblCondition.Text + " 供 应 商：" + ClientCommonLibrary.Common.LocalBaseInfo.GetBasicLocalValueByString("bvtype", "bvbfullname", queryParams.GetValue<string>("STypeId"));
            }
        }
        protected override void InitDefaultShowCaptions()
        {
            defaultShowCaptions.Add("采购数量");
            defaultShowCaptions.Add("采购金额");
            defaultShowCaptions.Add("价税合计");
            defaultShowCaptions.Add("进项税额"); 
            defaultShowCaptions.Add("采购比重(%)");

            defaultShowBaseInfoFields.Add("etypeid");
        }

        protected override int GetFuntionNo(string cmode)
        {
            // Only mode "E" maps to a number, 1713; any other mode gets the default 0.
            HashObject temp_table = new HashObject();
            temp_table["E"] = 1713;
            return temp_table.GetValue<int>(cmode, 0);
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // The cMode page parameter selects which gather condition StockBuyGatherCondition
            // builds.
            return queryCondition.StockBuyGatherCondition(PageParams.Clone().GetValue<string>("cMode"));
        }

        internal void btnDetailViewClick(object sender, EventArgs e)
        {
            int powerKeyId;
            bool isdetailLimit;
            // Needs a selected row with a non-empty etypeid; grouping summary rows are rejected as
            // well.
            if (grid.SelectedRowData == null || string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("etypeid"))) return;
            if (CheckSelectRowDataIsGroupingSummaryRow(grid, grid.SelectedRowData)) return;
            // powerKeyId ends up as 2209 on every path that gets past the detail-limit check.
            powerKeyId = 0;
            isdetailLimit = Convert.ToBoolean(Form.IsShowDetail.Value);
            UIUtils.CheckError(!isdetailLimit, "没有使用采购明细表的权限。");
            powerKeyId = 2209;


            // Passing false removes the brand query fields; cMode and BrandTypeId are added later,
            // inside the callback.
            IHashObject parm = CallPage(false);
            // cMode, BrandTypeId and powerdetail are written inside the callback, just before the
            // page opens, with an empty powerdetail when detailLimit is absent.
            Service.HasLimit(powerKeyId, delegate(IHashObject limit)
            {
                parm["powerdetail"] = limit.GetValue<string>("detailLimit", "");
                parm["cMode"] = cMode;
                parm["BrandTypeId"] = queryParams["BrandTypeId"];
                PageManager.ShowPage(string.Format("{0}/BuyManage/Report/StockBuyDetail.gaml", "IndustryTrade"), parm);
            });
        }


        protected override void RefreshGridData()
        {
            // Rebuilding the title after every data refresh keeps the condition label in line with
            // the current queryParams.
            base.RefreshGridData();
            GetTitle();
        }



        private IHashObject CallPage(bool isnotdetail)
        {
            IHashObject parms = new HashObject();
            // Loads a copy of basicParams into a new TBasicParams, strips the general or the brand
            // query fields according to isnotdetail, then adds the selected handler as a label
            // query and as ETypeId before regenerating QueryParamStr.
            IHashObject newparams = basicParams.ToHash().Clone();
            TBasicParams Basicparams = new TBasicParams();
            QueryFields queryFields = new QueryFields();
            Basicparams.SetDetailData(newparams);
            if (isnotdetail) Basicparams = RemoveQueryfields(Basicparams);
            else
                RemoveQueryfieldsBrand(Basicparams);
            queryFields = SetLabelQuery(Basicparams, ClientCommonLibrary.Common.BasicType.eType, Form.grid.SelectedRowData.GetValue<string>("etypeid", ""), Form.grid.SelectedRowData.GetValue<string>("etypeid_efullname", ""), "经 办 人");
            Basicparams.ETypeId = Form.grid.SelectedRowData.GetValue<string>("etypeid", "");
            Basicparams.QueryParamStr = ClientCommonLibrary.Common.CommonFunc.GetQueryCond(Basicparams.queryFields);
            parms = Basicparams.ToHash();
            return parms;
        }

        internal void DoLoading(object sender, EventArgs e)
        {
            // ConfigID follows cMode when the form loads; a mode other than "E" gives 0.
            Form.grid.ConfigID = GetFuntionNo(PageParams.GetValue<string>("cMode"));
        }

        internal void HClick(object sender, EventArgs e)
        {
            // Opens the purchase summary help topic.
            AppUtils.ExecHelp("业务查询/采购汇总表", false);
        }
    }
}
