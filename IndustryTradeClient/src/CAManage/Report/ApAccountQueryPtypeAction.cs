/*
 * Runs a payables report grid of bills settled by stock item, showing amount, settled and
 * unsettled columns. The form is loaded from a gaml file. Initialize renames base-info column
 * captions, the default columns and base-info fields are set up, and the query condition is passed
 * on to the base report action. Row actions open the selected bill, and the show-over checkbox
 * reruns the pager with the shared queryParams.
 */
namespace IndustryTradeClient.CAManage.Report {
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using Carpa.Collections;
	using Galbenia.Windows.Controls;
	using Galbenia.Windows.Controls.Extensions;
	using Galbenia.Windows.Gaml;
	using Galbenia.Windows.Common;
	
	using IndustryTradeServer;
	using IndustryTradeServer.CAManage.Report.Proxy;
	
	using ClientCommonLibrary.Common;
	using CommonClient.Common;
	
	/*===========================================
	 * 文件说明：应付按存货结算查询
	 * 
	 =============================================*/
	public class ApAccountQueryPtypeAction : CommonClient.Report.DetailReportParentAction<ApAccountQueryPtypeForm, ApAccountQueryPtypeServiceProxy> {
		public ApAccountQueryPtypeAction(ApAccountQueryPtypeForm form) : base(form) {
		}
		public ApAccountQueryPtypeAction() {
		}
		protected override ApAccountQueryPtypeForm CreateForm() {
			return GamlReader.LoadForm<ApAccountQueryPtypeForm>("CAManage/Report/ApAccountQueryPtype.gaml");
		}
		/// <summary>
		/// Existing caption replacements are cleared first. Each replacement then maps a base-info
		/// field's generic caption to this report's wording, for example btypeid's 单位 becomes 发货单位.
		/// </summary>
		public override void Initialize() {
			base.Initialize();
			((XWGrid)Form.grid).ClearReplaceBaseInfoCaption();
			((XWGrid)Form.grid).AddReplaceBaseInfoCaption("etypeid","职员","经办人");
			((XWGrid)Form.grid).AddReplaceBaseInfoCaption("btypeid","单位","发货单位");
			((XWGrid)Form.grid).AddReplaceBaseInfoCaption("bvtypeid","单位","结算单位");
		}
		/// <summary>
		/// Plain columns are listed by caption in defaultShowCaptions, while base-info columns are
		/// listed by field id in defaultShowBaseInfoFields.
		/// </summary>
		protected override void InitDefaultShowCaptions() {
			defaultShowCaptions.Add("日期");
			defaultShowCaptions.Add("单据编号");
			defaultShowCaptions.Add("单据类型");
			defaultShowCaptions.Add("金额");
			defaultShowCaptions.Add("已结算金额");
			defaultShowCaptions.Add("未结算金额");
			defaultShowBaseInfoFields.Add("bvtypeid");
			defaultShowBaseInfoFields.Add("ptypeid");
			defaultShowBaseInfoFields.Add("btypeid");
		}
		protected override Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition) {
			return queryCondition.BillApQueryPtypeCondition();
		}
		
		/// <summary>
		/// Both entry points share BtnViewClick, so the toolbar and row actions open bills the same
		/// way.
		/// </summary>
		internal void DoViewBillClick(object sender, EventArgs e) {
			BtnViewClick(sender, e);
		}

		internal void BtnViewClick(object sender, EventArgs e) {
			IHashObject hashObject = grid.SelectedRowData;
			if (hashObject == null) return;
			// Rows without bill keys, such as total rows, have no bill to open.
			if(!hashObject.ContainsKey("vchcode") || !hashObject.ContainsKey("vchtype")) return;
			int vchcode = hashObject.GetValue<int>("vchcode").ToInt32();
			int vchtype = hashObject.GetValue<int>("vchtype").ToInt32();

			// A bill code of 0 means no bill, so nothing happens. A negative code marks an
			// opening-balance row, and CheckError reports it to the user.
			if (vchcode == 0) return;
			UIUtils.CheckError((vchcode < 0), "你选择的期初记录，不能查看单据。");
			// The bill is identified by both its code and its type, and both are passed to
			// AllLoadBill.
			FunParams fun = new FunParams();
			fun.vchcode = vchcode;
			fun.vchtype = vchtype;
			CommonClient.Bills.BillInterFace billInfc = new CommonClient.Bills.BillInterFace();
			billInfc.AllLoadBill(fun);
		}
		
		internal void BtnShowOver(object sender, EventArgs e) {
			// The grid reloads with the new flag. Other query parameters stay as they were.
			queryParams["ShowOver"] = Form.cbShowOver.IsChecked;
			Form.grid.Pager.Refresh(queryParams);
		}

		/// <summary>
		/// 打印：由窗体的打印动作（printAction）打印表格
		/// </summary>
		internal void DoFormPrint(object sender, EventArgs e) {
			Form.printAction.Execute();
		}

		internal void HClick(object sender, EventArgs e) {
			AppUtils.ExecHelp("业务查询/应付按存货结算查询", false);
		}
		/// <summary>
		/// The grid must hold an etypeid column of type XWBaseInfoColumn. Otherwise the as-cast
		/// gives null and setting AllowExpand throws.
		/// </summary>
		internal void DoLoading(object sender, EventArgs e) {
			(Form.grid.FindColumn("etypeid")as XWBaseInfoColumn).AllowExpand=true;
		}
	}
}
