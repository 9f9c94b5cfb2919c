/*
 * Drives an order query report that switches between purchase and sales behaviour on the cMode
 * page parameter. "I" selects bill type 150, grid config 1090 and the bvtypeid column; any other
 * value selects 151, config 1154 and rebinds that column to bctype fields. Toolbar handlers reopen
 * the query-condition box, create or open bills, delete selected rows, and pause or resume orders.
 * Deletion works through the selected rows from the end, one asynchronous delete at a time, then
 * reports counts. Pause and resume send an XML snapshot of all selected rows in one service call.
 */
using System;
using CommonClient.Report;
using IndustryTradeServer.BuyManage.Report.Proxy;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.CommonBox;
using CommonClient.Common;
using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;
using Carpa.Net;
using Galbenia.Windows.Common;
using System.Text;
using ClientCommonLibrary.Common;
using System.Collections;
using CommonClient.Bills;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills.BillsManage;
using CommonClient.Message;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.BuyManage.Report {
	public class BuyVchOrderQueryAction : DetailReportParentAction<BuyVchOrderQueryForm,BuyVchOrderQueryServiceProxy> {
		public BuyVchOrderQueryAction(BuyVchOrderQueryForm form)
			: base(form) {
		}

		public BuyVchOrderQueryAction() {
		}

		protected override BuyVchOrderQueryForm CreateForm() {
			return GamlReader.LoadForm<BuyVchOrderQueryForm>("BuyManage/Report/BuyVchOrderQuery.gaml");
		}

		#region 变量
		//是否有删除其他操作员新建的单据的权限
		private bool deleteLimit = true;
		private string cmode;
		private string comment;

		/// <summary>
		/// Bill type passed to the delete and pause/resume permission checks; it is not derived
		/// from cMode.
		/// </summary>
		private int vchType = 150;
		#endregion

		/// <summary>
		/// 初始化
		/// </summary>
		public override void Initialize() {
			// cmode and comment are filled before base.Initialize runs, so base initialization
			// sees the page-parameter values.
			SetModeValue();
			base.Initialize();
			//替换基础资料汇总字段
			grid.ClearReplaceBaseInfoCaption();
			grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
			//检查是否有查看成本金额的权限
			var dyncol = new ClientCommonLibrary.Common.DynamicColumn(Form.grid, false);
			if(!Convert.ToBoolean(ServerContext["CheckViewCost"]))//查看成本权限)
			{
				dyncol.AddFieldLimit("total,tax_total");
			}

			#region 操作权限
			// Each toolbar button is visible only when the user's function-detail power grants
			// that action.
			Form.btnAdd.IsVisible = powerDetail.Detail[FuncDetailPowers.Add];
			Form.btnDelete.IsVisible = powerDetail.Detail[FuncDetailPowers.Delete];
			Form.btnPause.IsVisible = powerDetail.Detail[FuncDetailPowers.Pause];
			Form.btnResume.IsVisible = powerDetail.Detail[FuncDetailPowers.Resume];

			#endregion
		}

		/// <summary>
		/// 设置默认显示字段
		/// </summary>
		protected override void InitDefaultShowCaptions() {
			defaultShowCaptions.Add("日期");
			defaultShowCaptions.Add("订单编号");
			defaultShowCaptions.Add("金额");
			defaultShowCaptions.Add("制单人");
			defaultShowCaptions.Add("金额（含税）");
			defaultShowCaptions.Add("是否完成");
			defaultShowCaptions.Add("中止执行");
			defaultShowCaptions.Add("摘要");
			defaultShowBaseInfoFields.Add("bvtypeid");
		}

		void SetModeValue() {
			cmode = PageParams.GetValue<string>("cMode");
			// "0" gives all orders, "1" completed orders, and any other value, including a missing
			// one, uncompleted orders.
			comment = PageParams.GetValue<string>("Comment") == "0" ?
				"所有订单" : PageParams.GetValue<string>("Comment") == "1" ?
				"已完成订单" : "未完成订单";
		}

		protected override Condition GetQueryCondition(ReportQueryCondition queryCondition) {
			return queryCondition.VchOrderQueryCondition(cmode);
		}

		internal override void BtnQueryConditonClick(object sender,EventArgs e) {
			var queryForm = new QueryConditionBoxAction();
			// The box edits a clone, so queryParams changes only when the box settles and its keys
			// are copied back.
			queryForm.Form.PageParams = queryParams.Clone();
			queryForm.Form.PageParams["FirstQuery"] = false;
			queryForm.Form.ShowModal();
			queryForm.OnSettled += () => {
				BeforeQueryFormOk();
				// Every key from the box overwrites or adds an entry; keys the box lacks keep
				// their old values.
				foreach(string key in queryForm.Form.PageParams.Keys) {
					queryParams[key] = queryForm.Form.PageParams[key];
				}
				// Runs after the merge so the basic parameters and the follow-up step see the new
				// conditions.
				SetBasicParams();
				AfterQueryConditonClick();

			};
		}


		/// <summary>
		/// 新建订单
		/// </summary>
		internal void btnAddClick(object sender, EventArgs e) {
			UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
			// cMode "I" gives 150, anything else 151; the new bill opens only inside the
			// permission-check callback.
			int vchtype = PageParams.GetValue<string>("cMode", "") == "I" ? 150 : 151;
			//判断是否有新建的权限
			Service.CheckBillDetailLimit(vchtype, 0, (sender as CMToolButton).Text, () => {

				BillInterFace BillInterFace = new BillInterFace();
				BillInterFace.AllNewBill(vchtype);
			});
		}

		internal override void BtnViewBillClick(object sender, System.EventArgs e) {
			IHashObject bill = grid.SelectedRowData;
			// With no current row there is nothing to open.
			if (bill == null)
				return;

			UIUtils.CheckError(!bill.ContainsKey("vchcode"), "表格中没有vchcode字段。");

			FunParams funParams = new FunParams();
			funParams.vchcode = bill.GetValue<int>("vchcode");
			funParams.vchtype = PageParams.GetValue<string>("cMode", "") == "I" ? 150 : 151;

			BillInterFace bil = new BillInterFace();
			bil.AllLoadBill(funParams);
		}
		internal void Form_Loading(object sender, EventArgs e) {
			// For cMode "I" the grid uses config 1090, otherwise 1154.
			Form.grid.ConfigID = PageParams.GetValue<string>("cMode") == "I" ? 1090:1154;
			((XWBaseInfoColumn)Form.grid.FindColumn("etypeid")).AllowExpand = true;
			// Purchase mode keeps the bvtypeid binding; other modes rebind the column to the
			// bctype fields.
			if (PageParams.GetValue<string>("cMode") == "I")
				return;
			XWBaseInfoColumn c = Form.grid.FindColumn("bvtypeid") as XWBaseInfoColumn;
			c.DataField = "bctypeid";
			c.TypeName = "bctype";
			c.DisplayFields = "bcbusercode,bcbfullname";
		}

		protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e) {
			// Appends start and end dates to the base master data, each both as a field definition
			// and as a value, defaulting to empty strings.
			base.LoadPrintMasterData(ref e);
			//兼容以前V6模板字段
			MasterFieldData field = new MasterFieldData();
			field.name = "开始日期";
			field.dataField = field.name;
			field.value = queryParams.GetValue<string>("BeginDate", "");
			e.MasterFields.Add(field);
			e.MasterData[field.name] = field.value;

			// A fresh object is needed because the first one is already held in MasterFields.
			field = new MasterFieldData();
			field.name = "结束日期";
			field.dataField = field.name;
			field.value = queryParams.GetValue<string>("EndDate", "");
			e.MasterFields.Add(field);
			e.MasterData[field.name] = field.value;
		}

		internal void HOnClick(object sender, EventArgs e) {
			string title = PageParams.GetValue<string>("cMode") == "I" ? "业务查询/采购订单查询" : "业务查询/销售订单查询";
			AppUtils.ExecHelp(title, false);
		}
		internal void OnFormLoaded(object sender, EventArgs e) {

		}

		/// <summary>
		/// Consumes list from its last element, removing each row after handling it and recursing
		/// until the list is empty; nSelect is the original count and nDelete the running success
		/// count. Example: three rows, one saved by another operator while deleteLimit is false and
		/// one delete returning a negative retCode, ends with 3 selected and 1 deleted.
		/// </summary>
		private void DeleteBill(IList list, int nSelect, int nDelete, MessageComm FMessageComm) {
            
            string msg = null;
			// Empty list ends the recursion; the pager refreshes after the message only if at
			// least one bill was deleted.
			if(list.Count <= 0) {
				msg = string.Format("本次共选择【{0}】条单据，成功删除【{1}】条单据。", nSelect, nDelete);
				FMessageComm.AddMsg(msg);
				FMessageComm.ShowMsg();
				if(nDelete>0) {
					FMessageComm.OnSettled += InfoResult => grid.Pager.Refresh(queryParams);
				}
				return;
			}
			var bill = list[list.Count - 1] as HashObject;
			int vchcode = bill.GetValue<int>("vchcode", 0);
			// Rows saved by another operator are skipped with a message when deleteLimit is false;
			// removing the row first lets the recursion advance.
			if(bill.GetValue<string>("replacefullname", "") != GlobalStaticParams.CurrOperatorName && !deleteLimit) {
				FMessageComm.AddMsg(string.Format("单据【{0}】是{1}保存的，你没有删除其他操作员录入的单据的权限。", bill.GetValue<string>("number", ""), bill.GetValue<string>("replacefullname", "")));
				list.RemoveAt(list.Count - 1);
				DeleteBill(list, nSelect, nDelete, FMessageComm);
				return;
			}

			// This picks 150 or 151 from cMode, as new and view do.
			BillManage m = new BillManage(PageParams.GetValue<string>("cMode", "") == "I" ? 150 : 151, vchcode, TBillProcessType.Del);
			// The next step runs only in this callback, so deletes go one at a time; retCode zero
			// or above counts as success, and the row is removed either way.
			m.Process((result) => {
				//单据对象删掉
				list.RemoveAt(list.Count - 1);
				if(result.retCode >= 0)//成功
					nDelete++;
				DeleteBill(list, nSelect, nDelete, FMessageComm);
			});
		}

		internal void btnDeleteClick(object sender, EventArgs e) {
			UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
			// An empty grid gives nothing to delete.
			if(grid.RecordCount == 0) return;
			if(!Service.CheckVchtypeCanDelete(vchType)) {
				MessageBox.Show(string.Format("您没有删除采购订单的权限。"));
				return;
			}
			IList list = new ArrayList();
			if(grid.SelectedItems.Count == 0 && grid.SelectedRowData == null) return;
			// A multi-selection takes precedence; otherwise only the current row is deleted.
			if(grid.SelectedItems.Count == 0)
				list.Add(grid.SelectedRowData);
			else
				list = grid.SelectedItems;

			//检查是否有删除其他操作员的权限
			MessageBox.ConfirmOk("请确认是否删除选中的单据，删除后不能恢复，是否继续？", () => {
				// The limit is read on confirmation, before the first delete, so DeleteBill uses
				// the current permission.
				deleteLimit = Service.GetLimit(2226);
				MessageComm msg = new MessageComm();
				DeleteBill(list, list.Count, 0, msg);
			});
		}


		#region   中止执行 恢复执行

		/// <summary>
		/// Pause and resume share the same checks and differ only in aMode: true pauses, false
		/// resumes.
		/// </summary>
		internal void btnPauseClick(object sender, EventArgs e) {
			UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
			if(grid.RecordCount == 0)
				return;

			if(grid.SelectedItems.Count == 0 && grid.SelectedRowData == null)
				return;


			Service.CheckBillDetailLimit(vchType, 72, (sender as CMToolButton).Text, () => {
				// With no multi-selection, a new list holding just the current row is used.
				IList list = grid.SelectedItems.Count == 0 ? new HashObjectList() : grid.SelectedItems;
				if(list.Count <= 0)
				{				
					list.Add(grid.SelectedRowData);
				}

				bool aMode = true;
				StopOrRestoreOrderBefore(list, aMode);

			});


		}
		internal void btnResumeClick(object sender, EventArgs e) {
			UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
			if(grid.RecordCount == 0)
				return;
			if(grid.SelectedItems.Count == 0 && grid.SelectedRowData == null)
				return;

			Service.CheckBillDetailLimit(vchType, 72, (sender as CMToolButton).Text, () => {
				IList list = grid.SelectedItems.Count == 0 ? new HashObjectList() : grid.SelectedItems;
				if (list.Count <= 0) {
					list.Add(grid.SelectedRowData);
				}

				bool aMode = false;
				StopOrRestoreOrderBefore(list, aMode);
			});
		}
		
		//循环获取SnapXml
		private void StopOrRestoreOrderBefore(IList list, bool aMode) {
			// Builds a Root element holding one Record per row, with RowNo counting from 1.
			StringBuilder xml = new StringBuilder();
			xml.Append("<Root>");
			for(int i = 0; i < list.Count; i++) {
				LoadXmlByRowIndex(i, ref xml, list);
			}
			xml.Append("</Root>");
			string SnapXml = xml.ToString();
			// Each DataTable row in the result carries one error message, and @count is the number
			// of orders changed; the pager refreshes only when that count is above zero.
			Service.StopOrRestoreOrder(SnapXml, aMode, (result) => {

				int nPause = 0;
				string msg, diffStr;
				var FMessageComm = new MessageComm();
				foreach (IHashObject m in result.GetValue<IList>("DataTable")) {
					FMessageComm.AddMsg(m.GetValue<string>("errmsg"));
				}
				nPause = result.GetValue<int>("@count");
				diffStr = aMode ? "中止" : "恢复";
				msg = string.Format("本次共选择【{0}】条单据，成功{1}【{2}】条单据。", list.Count, diffStr, nPause);
				FMessageComm.AddMsg(msg);
				FMessageComm.ShowMsg();
				if (nPause > 0)
					FMessageComm.OnSettled += (TMessageResult errorResult) => grid.Pager.Refresh(queryParams);
			});
		}
		//取xml
		private void LoadXmlByRowIndex(int i, ref StringBuilder xml, IList list) {
			var hm = list[i] as HashObject;
			xml.Append("<Record ");
			xml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", (i + 1), " "));
			xml.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", hm.GetValue<int>("vchcode", 0), " "));
			xml.Append(ReplaceSpecialChar("Number=\"{0}\"{1}", hm.GetValue<string>("number"), " "));
			xml.Append("/> ");
		}
		private string ReplaceSpecialChar(string AText, object value, string spaceStr) {
			// Formats the attribute, then escapes it; & is replaced first so the entities added
			// for < are not escaped again. Double quotes stay as they are because the formatted
			// text already holds the attribute's own quotes. Example: number A&B<1 becomes
			// Number="A&amp;B&lt;1".
			AText = string.Format(AText, value, spaceStr);
			AText = AText.Replace("&", "&amp;");
			AText = AText.Replace("<", "&lt;");
			AText = AText.Replace("''", "&apos;");
			return AText;
		}
		#endregion

	}
}
