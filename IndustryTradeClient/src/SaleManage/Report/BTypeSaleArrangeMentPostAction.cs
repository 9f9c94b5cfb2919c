/*
 * Drives a sales summary report keyed by customer (bctypeid). It sets the default visible columns
 * and the customer caption, and builds the query condition from the inherited mode. After grid
 * totals load it recomputes three percentage summary cells. From a selected customer row it checks
 * right 2213 and, inside that callback, builds parameters with CallPage and opens the customer
 * gift sales summary page.
 */
using System;
using ClientCommonLibrary.Common;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.CommonBox;
using Carpa.Collections;
using CommonClient.Report;
using CommonClient.Common;
using System.Windows.Controls;
using ClientCommonLibrary.Bills.Common;
using Carpa.Net;
using IndustryTradeServer;
using System.Windows.Browser;
namespace IndustryTradeClient.SaleManage.Report
{
    public class BTypeSaleArrangeMentPostAction : SellGatherBaseAction<BTypeSaleArrangeMentPostForm, IndustryTradeServer.SaleManage.Report.Proxy.BTypeSaleArrangeMentPostServiceProxy>
    {
        public void Form_Loading(object sender, EventArgs e)
        {
            grid2 = Form.grid;
            IniGenGrid();
        }

        /// <summary>
        /// Default visible columns are chosen by caption, and bctypeid is the one base-info field
        /// shown by default.
        /// </summary>
        protected override void InitDefaultShowCaptions()
        {
            defaultShowCaptions.Add("实销数量");
            defaultShowCaptions.Add("实销金额");
            defaultShowCaptions.Add("销项税额");
            defaultShowCaptions.Add("实销含税金额");

            defaultShowBaseInfoFields.Add("bctypeid");
        }

        /// <summary>
        /// Base initialization runs first. The caption replacements are then cleared and rebuilt,
        /// so the bctypeid column shows the customer wording in place of the unit wording.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            Form.grid.ClearReplaceBaseInfoCaption();
            Form.grid.AddReplaceBaseInfoCaption("bctypeid", "单位", "客户");
        } 
        public BTypeSaleArrangeMentPostAction(BTypeSaleArrangeMentPostForm form) : base(form) {}
        public BTypeSaleArrangeMentPostAction() {}
        protected override BTypeSaleArrangeMentPostForm CreateForm() { return GamlReader.LoadForm<BTypeSaleArrangeMentPostForm>("SaleManage/Report/BTypeSaleArrangeMentPost.gaml"); }
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.SellGatherCondition(mode);
        }
        internal void HOnClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/销售汇总表", false);
        }
        /// <summary>
        /// Does nothing when there is no selection, when the row's typeidFieldName value is empty,
        /// or when the row is a grouping summary row.
        /// </summary>
        internal void btnBGiveGatherClick(object sender, EventArgs e)
        {
            if (grid.SelectedRowData == null || string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(typeidFieldName))) return;
            if (CheckSelectRowDataIsGroupingSummaryRow(grid, grid.SelectedRowData)) return;
            // The page opens only inside the rights callback. CheckError stops with a
            // no-permission message when Limit is false, and LimitDetail is passed on as
            // powerdetail.
            Service.CheckRights(2213, delegate(IHashObject data)
            {
                UIUtils.CheckError(!data.GetValue<bool>("Limit"), string.Format("没有使用{0}的权限。", "客户赠品销售汇总表")); 
                IHashObject info = new HashObject();
                info = CallPage(); //传递共用
                info["powerdetail"] = data.GetValue<string>("LimitDetail");
                MenuFunc.ShowPage(string.Format("{0}/SaleManage/Report/{1}", "IndustryTrade", "CtypeSaleGiveGather.gaml"), info, true);
            }
            );
        }

        /// <summary>
        /// Reads the selected row directly, so it relies on the caller having already rejected a
        /// null selection. It copies the current queryParams, drops FPCGroup query fields, adds the
        /// customer code and full name as a label query, and carries over ETypeId, KTypeId and
        /// DTypeId before converting to a hash.
        /// </summary>
        private IHashObject CallPage() //共用生成参数方法：给单位区表赠品销售汇总表调用
        {
            //创建参数
            TBasicParams basicParams = new TBasicParams();
            string cTypeId = Form.grid.SelectedRowData.GetValue<string>("bctypeid");//客户编码
            //获取明细表中的所有参数(不包括查询字段)
            basicParams.SetDetailData(queryParams);
            //清空容器中基础档案类型的明细数据
            RemoveQueryFieldByBasicType(basicParams, BasicType.FPCGroup);
            //设置主品牌为00000(为了报表查询变动明细调用凭证浏览的数据权限)
            basicParams.BrandTypeId = "00000";
            //把客户编号和名称传递过去,添加条件区供查询方案用
            SetLabelQuery(basicParams, BasicType.Cust, cTypeId, Form.grid.SelectedRowData.GetValue<string>("bctypeid_bcbfullname", ""), "客    户");
            //把用来进行查询方案比对的查询字段和查询字段值取出
            basicParams.QueryParamStr = CommonFunc.GetQueryCond(basicParams.queryFields);
            basicParams.CTypeId = cTypeId;
            basicParams.ETypeId = queryParams.GetValue<string>("ETypeId");
            basicParams.KTypeId = queryParams.GetValue<string>("KTypeId");
            basicParams.DTypeId = queryParams.GetValue<string>("DTypeId");
            //进行转换
            return basicParams.ToHash();
        }
        internal void gridOnSummaryLoaded(object sender, EventArgs e)
        {
            // backpercent is qtyback as a percentage of qty, rounded to two places, and is 0
            // unless both totals are positive. For example, qtyback 5 and qty 40 give 5*100/40 =
            // 12.5.
            decimal backTotal = GetSummaryValue("qtyback");
            decimal qty = GetSummaryValue("qty");
            decimal back = Math.Round((qty > 0 && backTotal > 0) ? backTotal * 100 / qty : 0, 2);
            (sender as XWGrid).Columns["backpercent"].SummaryValue = back;

            // The maolirate and salerate summary cells are set to 100 when profittotal or
            // totalfact, respectively, is positive, and to 0 when that total is zero or negative.
            decimal profit = GetSummaryValue("profittotal");
            decimal maolirate = Math.Round((profit > 0 ? 100m : 0m), 2);
            (sender as XWGrid).Columns["maolirate"].SummaryValue = maolirate;

            decimal totalfact = GetSummaryValue("totalfact");
            decimal salerate = Math.Round((totalfact > 0 ? 100m : 0m), 2);
            (sender as XWGrid).Columns["salerate"].SummaryValue = salerate;

            base.gridOnSummaryLoaded(sender, e);
        }
    }
}
