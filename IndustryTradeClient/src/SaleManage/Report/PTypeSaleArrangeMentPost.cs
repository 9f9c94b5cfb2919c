/*
 * Holds three report page actions. Two of them derive from SellGatherBaseAction and differ in
 * their base-info field, ptypeid or ktypeid. On form Loading they point grid2 at the form's grid
 * before IniGenGrid runs. They build their query condition through SellGatherCondition using the
 * inherited mode. They also rewrite the percentage cells of the grid's summary row before handing
 * the event to the base. The ptypeid report can open a gift-sales summary page for the selected
 * row after a rights check. The third class is a per-employee detail report that marks some
 * columns red, sets the default columns and adds an employee master field to printouts.
 */
using System;
using System.Windows;
using IndustryTradeServer.SaleManage.Report.Proxy;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Carpa.Net;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;

namespace IndustryTradeClient.SaleManage.Report
{
	public class PTypeSaleArrangeMentPostAction : SellGatherBaseAction<PTypeSaleArrangeMentPostForm, PTypeSaleArrangeMentPostServiceProxy>
	{
		public override void Initialize()
		{
			base.Initialize();
		}

		public void Form_Loading(object sender, EventArgs e)
		{
			// grid2 must point at the form's grid before IniGenGrid runs.
			this.grid2 = this.Form.grid;
			this.IniGenGrid();
		}
		#region --- 订制报表设置

		protected override void InitDefaultShowCaptions()
		{
			// Captions shown by default; ptypeid is the base-info field kept visible.
			this.defaultShowCaptions.Add("实销数量");
			this.defaultShowCaptions.Add("实销金额");
			this.defaultShowCaptions.Add("销项税额");
			this.defaultShowCaptions.Add("实销含税金额");
			this.defaultShowBaseInfoFields.Add("ptypeid");
		}

		protected override ClientCommonLibrary.Common.Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
		{
			// The condition varies with the inherited mode field.
			return queryCondition.SellGatherCondition(this.mode);
		}
		#endregion
		#region--销售订单收发存上级--销售汇总表
		internal void HOnClick(object sender, EventArgs e)
		{
		    ClientCommonLibrary.Common.AppUtils.ExecHelp("业务查询/销售汇总表", false);
        }
        #endregion
        #region 赠品销售汇总表
        internal void btnPGiveGatherClick(object sender, EventArgs e)
        {
            // Nothing happens when no row is selected, the row's id in typeidFieldName is empty,
            // or the row is a grouping summary row.
            if (this.grid.SelectedRowData == null || string.IsNullOrEmpty(this.grid.SelectedRowData.GetValue<string>(this.typeidFieldName))) return;
            if (CheckSelectRowDataIsGroupingSummaryRow(this.grid, this.grid.SelectedRowData)) return;
            Service.CheckRights(2212, new WebServiceSucceedEventHandler<IHashObject>(delegate(IHashObject data)
            {
                // CheckError raises the message when Limit is false, so the page opens only when
                // the right is granted; the granted LimitDetail goes along as powerdetail.
                UIUtils.CheckError(!data.GetValue<bool>("Limit"), string.Format("没有使用{0}的权限。", "存货赠品销售汇总表"));
                IHashObject page = new HashObject();
                page = this.CallPage();
                page["powerdetail"] = data.GetValue<string>("LimitDetail");
                CommonClient.Common.MenuFunc.ShowPage(string.Format("{0}/SaleManage/Report/{1}", "IndustryTrade", "PtypeSaleGiveGather.gaml"), page, true);
            }));
        }

        private IHashObject CallPage()
        {
            ClientCommonLibrary.Common.TBasicParams qp = new ClientCommonLibrary.Common.TBasicParams();
            string ptypeid = this.Form.grid.SelectedRowData.GetValue<string>("ptypeid");
            // The current query params are copied in, order-type query fields are removed, and the
            // brand is fixed to one code. A label for the selected ptypeid is added before
            // QueryParamStr is built, so that string includes the label.
            qp.SetDetailData(this.queryParams);
            this.RemoveQueryFieldByBasicType(qp, ClientCommonLibrary.Common.BasicType.Order); //不需要以往销售订单属性
            qp.BrandTypeId = "00000";     //删除使用的品牌条件，使用统一存货品牌
            this.SetLabelQuery(qp, ClientCommonLibrary.Common.BasicType.PType, ptypeid, this.Form.grid.SelectedRowData.GetValue<string>("ptypeid_pfullname", ""), "存    货");
            //设置其他条件
            qp.QueryParamStr = ClientCommonLibrary.Common.CommonFunc.GetQueryCond(qp.queryFields);
            qp.PTypeId = ptypeid;
            // A blank employee, C, K or D id falls back to the fixed code "00000"; any other value
            // passes through.
            qp.ETypeId = this.queryParams.GetValue<string>("ETypeId") == "" ? "00000" : this.queryParams.GetValue<string>("ETypeId");
            qp.CTypeId = this.queryParams.GetValue<string>("CTypeId") == "" ? "00000" : this.queryParams.GetValue<string>("CTypeId");
            qp.KTypeId = this.queryParams.GetValue<string>("KTypeId") == "" ? "00000" : this.queryParams.GetValue<string>("KTypeId");
            qp.DTypeId = this.queryParams.GetValue<string>("DTypeId") == "" ? "00000" : this.queryParams.GetValue<string>("DTypeId");
            return qp.ToHash();
        }

        #endregion
        #region--合计行
        internal override void gridOnSummaryLoaded(object sender, EventArgs e)
        {
            // Applies only when the rate column is summed. It is profit × 100 / (total −
            // totalback), rounded to 2 places. Example: 30 × 100 / (250 − 50) = 15.00; when total
            // equals totalback the result is 0 instead of a division by zero.
            if (base.CheckColumnSum("rate"))
            {
                decimal profitTotal = GetSummaryValue("profittotal");
                decimal Total = GetSummaryValue("total");
                decimal TotalBack = GetSummaryValue("totalback");
                decimal rate = decimal.Round(Total - TotalBack == 0 ? 0 : profitTotal * 100 / (Total - TotalBack), 2);
                (sender as XWGrid).Columns["rate"].SummaryValue = rate;
            }

            decimal QtyBack = GetSummaryValue("qtyback");
            decimal Qty = GetSummaryValue("qty");
            // Example: qtyback 10 of qty 200 gives 5.00. The result is 0 unless both values are
            // positive.
            decimal backPercent = decimal.Round(Qty > 0 && QtyBack > 0 ? QtyBack * 100 / Qty : 0, 2);
            (sender as XWGrid).Columns["backpercent"].SummaryValue = backPercent;

            decimal TotalFact = GetSummaryValue("totalfact");
            // The summary row shows the grand total as a share of itself: 100 when the total is
            // positive, otherwise 0.
            decimal salerate = TotalFact > 0 ? 100 : 0;
            (sender as XWGrid).Columns["salerate"].SummaryValue = salerate;

            decimal profitTotalFact = GetSummaryValue("profittotal");
            // Uses the same profittotal field as rate and shows 100 or 0 by its sign.
            decimal maolirate = profitTotalFact > 0 ? 100 : 0;
            (sender as XWGrid).Columns["maolirate"].SummaryValue = maolirate;
            // Runs last, after the custom summary values are written.
            base.gridOnSummaryLoaded(sender,e);
        }
        #endregion

        public PTypeSaleArrangeMentPostAction(PTypeSaleArrangeMentPostForm form)
            : base(form)
        {
        }

        public PTypeSaleArrangeMentPostAction()
        {
        }

        protected override PTypeSaleArrangeMentPostForm CreateForm()
        {
            return GamlReader.LoadForm<PTypeSaleArrangeMentPostForm>("SaleManage/Report/PTypeSaleArrangeMentPost.gaml");
        }
    }
    #region 客户销售安排表发货作业
    public class KTypeSaleArrangeMentPostAction : SellGatherBaseAction<KTypeSaleArrangeMentPostForm, KTypeSaleArrangeMentPostServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
        }
        public void Form_Loading(object sender, EventArgs e)
        {
            this.grid2 = this.Form.grid;
            this.IniGenGrid();
        }
        #region --- 订制报表设置

        protected override void InitDefaultShowCaptions()
        {
            this.defaultShowCaptions.Add("销售数量");
            this.defaultShowCaptions.Add("销售收入");
            this.defaultShowCaptions.Add("销项税额");
            this.defaultShowCaptions.Add("价税合计");
            this.defaultShowBaseInfoFields.Add("ktypeid");
        }

        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
        {
            return queryCondition.SellGatherCondition(this.mode);
        }
        #endregion
        #region--销售订单收发存上级--销售汇总表
        internal void HOnClick(object sender, EventArgs e)
        {
		    ClientCommonLibrary.Common.AppUtils.ExecHelp("业务查询/销售汇总表", false);
        }
        #endregion
        #region--合计行
        internal override void gridOnSummaryLoaded(object sender, EventArgs e)
        {
            // Same 100-or-0 rule as the ptypeid report, but salerate here reads the total field,
            // not totalfact, and no rate or backpercent cells are set.
            decimal profitTotalFact = GetSummaryValue("profittotal");
            decimal maolirate = profitTotalFact > 0 ? 100 : 0;
            (sender as XWGrid).Columns["maolirate"].SummaryValue = maolirate;

            decimal TotalFact = GetSummaryValue("total");
            decimal salerate = TotalFact > 0 ? 100 : 0;
            (sender as XWGrid).Columns["salerate"].SummaryValue = salerate;
            base .gridOnSummaryLoaded(sender,e);
        }
        #endregion

        public KTypeSaleArrangeMentPostAction(KTypeSaleArrangeMentPostForm form)
            : base(form)
        {
        }

        public KTypeSaleArrangeMentPostAction()
        {
        }

        protected override KTypeSaleArrangeMentPostForm CreateForm()
        {
            return GamlReader.LoadForm<KTypeSaleArrangeMentPostForm>("SaleManage/Report/KTypeSaleArrangeMentPost.gaml");
        }
    }
    #endregion
    #region 业务员销售明细表
    public class EmployeeSellDetailAction : CommonClient.Report.DetailReportParentAction<EmployeeSellDetailForm, EmployeeSellDetailServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            // The inherited red-column list is emptied first so only these four fields are marked.
            needRedCol.Clear();
            needRedCol.Add("qty");
            needRedCol.Add("total");
            needRedCol.Add("taxtotal");
            needRedCol.Add("tax_total");
            //部分列缺省不显示,设置各个列
            ClientCommonLibrary.Common.CommonFunc.SetGridDefaultColumns(this.Form.grid, "单据日期,单据编号,单据类型,数量,单价,折后金额,税额,价税合计", "ptypeid,ktypeid", false);
        }
        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
        {
            // Uses the employee condition instead of a mode-based sell-gather condition.
            return queryCondition.EmployeeYJCondition();
        }

        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
            // The field's name also serves as its data field and as the MasterData key, so the
            // printed field finds its value. The value is the efullname looked up from local
            // employee info by the ETypeId page param.
            Galbenia.Windows.Common.MasterFieldData mfd = new Galbenia.Windows.Common.MasterFieldData();
            mfd.name = "经 办 人";
            mfd.dataField = mfd.name;
            mfd.value = ClientCommonLibrary.Common.LocalBaseInfo.GetBasicLocalValueByString("employee", "efullname", this.PageParams.GetValue<string>("ETypeId"));
            e.MasterFields.Add(mfd);
            e.MasterData.Add(mfd.name, mfd.value);
        }

        public EmployeeSellDetailAction(EmployeeSellDetailForm form)
            : base(form)
        {
        }

        public EmployeeSellDetailAction()
        {
        }

        /// <summary>
        /// The form is built from GAML markup at a fixed relative path.
        /// </summary>
        protected override EmployeeSellDetailForm CreateForm()
        {
            return GamlReader.LoadForm<EmployeeSellDetailForm>("SaleManage/Report/EmployeeSellDetail.gaml");
        }
    }
    #endregion
}
