/*
 * Runs the sales trend report at year, month or day level, with the level held in CMode as Y, M or
 * D. Setting CMode writes it into queryParams and updates the buttons, title, print name, visible
 * period column and date label together. Double-clicking a row drills down from Y to M to D,
 * writing Period and Date into queryParams before reloading the form, and the previous-level
 * button steps back up. At D, a double-click opens the bill instead. The grid config id is chosen
 * per level when the form loads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CommonClient.CommonBox;
using CommonClient.Report;
using Carpa.Collections;
using Galbenia.Windows.Common;
using CommonClient.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using ClientCommonLibrary;
using CommonClient.Bills;
namespace IndustryTradeClient.SaleManage.Report
{
	/// <summary>
	///Year
	/// </summary>
	public class SaleYearMonthDayAction : DetailReportParentAction<SaleYearMonthDayForm, IndustryTradeServer.SaleManage.Report.Proxy.SaleYearMonthDayServiceProxy>
	{
		public SaleYearMonthDayAction(SaleYearMonthDayForm form) : base(form) { }
		public SaleYearMonthDayAction() { }
		protected override SaleYearMonthDayForm CreateForm()
		{
			return Galbenia.Windows.Gaml.GamlReader.LoadForm<SaleYearMonthDayForm>("SaleManage/Report/SaleYearMonthDay.gaml");
		}		
		public override void Initialize()
		{
			base.Initialize();			
			// Assigning through the property rather than the field runs the setter, so the form
			// matches the starting level.
			CMode = this.queryParams.GetValue<string>("cMode");
			this.needRedCol.Clear();
			this.needRedCol.Add("total");
			this.needRedCol.Add("taxtotal");
			this.needRedCol.Add("tax_total");
			this.needRedCol.Add("costtotal");
			this.needRedCol.Add("profittotal");
		}

		private string cMode;
		/// <summary>
		/// Mode 年月日 
		/// </summary>
		public string CMode
		{
			get
			{
				return cMode;
			}
			set
			{
				cMode = value;
				queryParams["cMode"] = this.cMode;
				// Only Y enables the query condition button, only D enables the bill button, and
				// every level except Y enables the previous-level button.
				Form.btnQueryCond.IsEnabled = (this.cMode == "Y");
				Form.btnCallBill.IsEnabled = (this.cMode == "D");
				Form.btnPre.IsEnabled = (this.cMode != "Y");
				// Any value other than Y or M is titled as the day report.
				Form.lbltitle.Text = string.Format("销售趋势表--{0}报", (this.cMode == "Y") ? "年" : ((this.cMode == "M") ? "月" : "日"));
				Form.printAction.CMReportName = string.Format("销售趋势表--{0}报", (this.cMode == "Y") ? "年" : ((this.cMode == "M") ? "月" : "日"));
				Form.Title = Form.lbltitle.Text;
				Form.grid.FindColumn("perioddisplay").IsVisible = (this.cMode == "Y");
				Form.grid.FindColumn("perioddisplay").DesignVisible = (this.cMode == "Y");
				Form.grid.FindColumn("date").IsVisible = (this.cMode == "M");
				Form.grid.FindColumn("date").DesignVisible = (this.cMode == "M");
				Form.grid.FindColumn("number").IsVisible = (this.cMode == "D");
				Form.grid.FindColumn("number").DesignVisible = (this.cMode == "D");
				Form.lblQueryDate.Text = this.queryParams.GetValue<string>("lblText");
			}
		}

		protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
		{
			return queryCondition.SellYearMonthDayCondition();
		}

		internal void DoBtnPreLevelClick(object sender, EventArgs e)
		{
			// From D the report goes up to M; from M or Y it goes to Y.
			CMode = (CMode == "D") ? "M" : "Y";
			Form.Refresh(string.Format("{0}/SaleManage/Report/SaleYearMonthDay.gaml", "IndustryTrade"), queryParams);
		}

		internal void OnRowDoubleClick(object sender, EventArgs e)
		{
			if (CMode == "D") // 单据明细双击显示单据
			{
				BtnViewBillClick(sender, e);
				return;
			}
			IHashObject rowhDate = grid.SelectedRowData;
			if (rowhDate == null) return;
			CMode = (CMode == "Y") ? "M" : "D";
			string queryperiod = rowhDate.GetValue<string>("period");
			// A one-character period is zero-padded, so 3 becomes 03.
			if (queryperiod != null && queryperiod.Length == 1) queryperiod = "0" + queryperiod;
			// CMode already holds the new level here, so only M or D can occur. Going from Y to M
			// sets Period to the row's padded period and clears Date. Going from M to D keeps
			// Period and sets Date from the row.
			queryParams["Period"] = (CMode == "Y") ? "0" : ((CMode == "M") ? queryperiod : queryParams.GetValue<string>("Period"));
			queryParams["Date"] = (CMode == "Y") ? "" : ((CMode == "M") ? "" : rowhDate.GetValue<string>("date"));
			Form.Refresh(string.Format("{0}/SaleManage/Report/SaleYearMonthDay.gaml", "IndustryTrade"), queryParams);

		}


		internal void DoLoading(object sender, EventArgs e)
		{
			IHashObject numd = new HashObject();
			numd["Y"] = 1;
			numd["M"] = 2;
			numd["D"] = 3;
			// Y, M and D add 1, 2 and 3 to the base id, giving a separate grid config per level. A
			// missing cMode counts as Y.
			Form.grid.ConfigID = 16540 + numd.GetValue<int>(PageParams.GetValue<string>("cMode", "Y"), 1);
		}

		protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
		{			
			// The base master data is loaded first, then the query date label is added as an extra
			// master field named 统计时间 with the same value in MasterData.
			base.LoadPrintMasterData(ref e);
			MasterFieldData fd = new MasterFieldData();
			fd.name = "统计时间";
			fd.dataField = fd.name;
			fd.value = Form.lblQueryDate.Text;
			e.MasterFields.Add(fd);
			e.MasterData.Add(fd.name, fd.value);
		}
		internal void HOnClick(object sender, EventArgs e)
		{
			AppUtils.ExecHelp("业务查询/销售趋势表", false);
		}

	}
}
