/*
 * Runs a sales report form that switches between an area view (mode "G") and a per-customer view
 * of one selected area (mode "L"). The Mode setter rewires key field names, titles and button
 * visibility for the current mode. Drilling into an area or closing back out stores cMode, ZTypeId
 * and areaName in queryParams and reloads the same gaml through Form.Refresh. Form_OnLoading then
 * resets queryParams from PageParams and reapplies the mode. Initialize reads FunNo and cMode and
 * hides amount columns according to two ServerContext flags, and the summary handler recomputes
 * the rate columns.
 */
using IndustryTradeServer.SaleManage.Report.Proxy;
using System;
using System.Windows;
using ClientCommonLibrary.Common;
using CommonClient;
using CommonClient.Common;
using System.Windows.Controls;
using IndustryTradeServer.SaleManage.Report;
using CommonClient.Report;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using Galbenia.Windows;
using Carpa.Collections;

namespace IndustryTradeClient.SaleManage.Report
{
	public class AreaSaleStatusQueryAction : GatherReportParentAction<AreaSaleStatusQueryForm, AreaSaleStatusQueryServiceProxy>
	{
		private string areaName;
        //报表数据形式
        private string mode;
        /// <summary>
        /// Setting Mode has side effects: it toggles three buttons and resets parIdName,
        /// typeidFieldName, titles and the print report name, so assign it rather than the mode
        /// field when switching views.
        /// </summary>
        private string Mode
        {
            get { return mode; }
            set
            {
                mode = value;
                // Only "G" counts as area mode; any other value, null included, falls into the
                // customer branch.
                bool visible = mode == "G";
                Form.btnListView.IsVisible = visible;
                Form.btnQueryByCType.IsVisible = visible;
                Form.btnPreLevel.IsVisible = visible;
                sonnumname = "sonnum";
                //是否为地区数据模式
                if (visible)
                {
                    parIdName = "ZTypeId";
                    typeidFieldName = "rtypeid";
                    typeidTextName = "rtypeid_rfullname";
                    Form.ckbShowAllType.Text = "显示所有地区";
                    Form.lbTitle.Text = "地区销售报表";
                    Form.Title = "地区销售报表";
                    Form.printAction.CMReportName = "地区销售报表";
                }
                else
                {
                    parIdName = "CTypeId";
                    typeidFieldName = "bctypeid";
                    Form.ckbShowAllType.Text = "显示所有客户";
                    Form.lbTitle.Text = "客户销售汇总表";
                    Form.Title = "客户销售汇总表";
                    Form.printAction.CMReportName = "客户销售汇总表";
                    // The customer-mode condition text is the string btnQueryByCTypeClick saved in
                    // queryParams before reloading.
                    Form.lblCondition.Text = queryParams.GetValue<string>("QueryParamStr_L");
                }
            }
        }

		private int functionNo = 0;

		public AreaSaleStatusQueryAction(AreaSaleStatusQueryForm form)
			: base(form)
        {
        }

		public AreaSaleStatusQueryAction()
		{
		}

		protected override AreaSaleStatusQueryForm CreateForm()
		{
			return GamlReader.LoadForm<AreaSaleStatusQueryForm>("SaleManage/Report/AreaSaleStatusQuery.gaml");
		}

		public override void Initialize()
		{
			base.Initialize();
			functionNo = queryParams.GetValue<int>("FunNo");
            Mode = queryParams.GetValue<string>("cMode");
			SetViewCost();
			SetModifyTotal();
			Form.grid.AddReplaceBaseInfoCaption("bctypeid", "单位", "客户");
		}

		protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
		{
			base.LoadPrintMasterData(ref e);
			MasterFieldData reportTitle = new MasterFieldData();
			reportTitle.name = "地    区";
			reportTitle.dataField = reportTitle.name;
            // In area mode the printed area value is the current type text; otherwise it is the
            // saved areaName, defaulting to an empty string.
            reportTitle.value = Mode == "G" ? CurTypeIdText : queryParams.GetValue<string>("areaName", "");
			e.MasterFields.Add(reportTitle);
			e.MasterData.Add(reportTitle.name, reportTitle.value);
		}

		private void SetViewCost()
		{
			DynamicColumn column = new DynamicColumn(Form.grid, false);
			// When CheckViewCost is false the listed amount and profit columns are hidden;
			// profittotal, rate and rate2 are also hidden when CheckModifyTotal is false, so
			// either flag can remove them.
			if (!Convert.ToBoolean(ServerContext["CheckViewCost"]))
				column.AddFieldLimit("total,taxtotal,tax_total,zqtotal,profittotal,rate,rate2");
		}

		private void SetModifyTotal()
		{
			DynamicColumn column = new DynamicColumn(Form.grid, false);
			if (!Convert.ToBoolean(ServerContext["CheckModifyTotal"]))
				column.AddFieldLimit("costtotal,profittotal,rate,rate2");
		}

		protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
		{
			return queryCondition.AreaSellGatherCondition();
		}

		public override void AfterDoListBase()
		{
			if (Form.btnListView.Text == "分组")
			{
				// The area label is appended only when listSelectd is 1 and an area name was
				// captured; an empty areaName leaves just the base condition text.
				if (listSelectd == 1)
					Form.lblCondition.Text = string.Format("{0} {1}{2}", basicParams.QueryParamStr, areaName != "" ? "地    区:" : "", areaName);
				else
					Form.lblCondition.Text = basicParams.QueryParamStr;
			}
			else
				ShowQueryParamStr(basicParams.QueryParamStr);

			// Query-condition and by-customer buttons are enabled only while the view button reads
			// "列表".
			Form.btnQueryCond.IsEnabled = Form.btnListView.Text == "列表";
            Form.btnQueryByCType.IsEnabled = Form.btnListView.Text == "列表";
		}

		protected override void AfterRefreshGridData()
		{
			base.AfterRefreshGridData();
            if (Mode == "L")
            {
                Form.lblCondition.Text = string.Format("{0} {1}{2}", basicParams.QueryParamStr, queryParams.GetValue<string>("areaName") != "" ? "地    区:" : "", queryParams.GetValue<string>("areaName"));
            }
        }

		internal void DoListBase(object sender, EventArgs e)
		{
			IHashObject hash = Form.grid.SelectedRowData;
			if (hash != null)
			    areaName = hash.GetValue<string>("rtypeid_rfullname", "");
			else
				areaName = "";
            if (GetListViewText() != "分组")
                CurTypeIdText = areaName;
            else
            {
                // An empty value or "00000" means no area is chosen; otherwise the text comes from
                // the last entry of selectedTypeIdTexts.
                CurTypeIdText = (CurTypeIdValue == "" || CurTypeIdValue=="00000") ? "" : selectedTypeIdTexts[selectedTypeIdTexts.Count - 1].ToString();
            }
			ListBase(Form.grid.Name, "");
		}

		internal void btnQueryByCTypeClick(object sender, EventArgs e)
		{
			// Does nothing without a selected row, when the row has no rtypeid, or when the row is
			// a grouping summary row.
			if (grid.SelectedRowData == null || string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("rtypeid")))
				return;
			if (CheckSelectRowDataIsGroupingSummaryRow(grid, grid.SelectedRowData))
			    return;
			// Mode is switched before queryParams is written so that cMode carries "L" into the
			// reloaded form.
			Mode = "L";
            queryParams["cMode"] = Mode;
            queryParams["ZTypeId"] = Form.grid.SelectedRowData.GetValue<string>("rtypeid");
			IHashObject hash = Form.grid.SelectedRowData;
			areaName = hash.GetValue<string>("rtypeid_rfullname");
            queryParams["areaName"] = areaName;
            // Builds the condition text once here, e.g. base text plus "地    区:" and the area
            // name, for the Mode setter to show after reload.
            queryParams["QueryParamStr_L"] = string.Format("{0} {1}{2}", basicParams.QueryParamStr, areaName != "" ? "地    区:" : "", areaName);
            Form.Refresh(string.Format("{0}{1}", "IndustryTrade", "/SaleManage/Report/AreaSaleStatusQuery.gaml"), queryParams);
		}

		internal void DoOnChanged(object sender, EventArgs e)
		{
            // Stores a plain true or false from the checkbox state.
            queryParams["ShowAll"] = Form.ckbShowAllType.IsChecked ? 1 == 1 : 0 == 1;
			// The checkbox stays disabled until the pager refresh callback runs, so it cannot be
			// toggled again mid-refresh.
			Form.ckbShowAllType.IsEnabled = false;
			Form.grid.Pager.Refresh(queryParams, delegate()
			{
				Form.ckbShowAllType.IsEnabled = true;
			});
		}

		internal void BtnCloseClick(object sender, EventArgs e)
		{
			if (Mode == "G")
			{
				Form.Close();
				return;
			}
            // From customer mode, closing returns to area mode instead of closing; ZTypeId "00000"
            // is what ShowQueryParamStr treats as no area.
            Mode = "G"; 
            queryParams["cMode"] = Mode;
            queryParams["ZTypeId"] = "00000";
            Form.Refresh(string.Format("{0}{1}", "IndustryTrade", "/SaleManage/Report/AreaSaleStatusQuery.gaml"), queryParams);
		}

		internal void Form_OnLoading(object sender, EventArgs e)
		{
			// queryParams is reset from PageParams on every load, so cMode and ShowAll are read
			// fresh each time.
			queryParams = PageParams.Clone();
            Mode = queryParams.GetValue<string>("cMode");
            //是否为地区数据模式
			XWBaseInfoColumn column1 = (XWBaseInfoColumn)Form.grid.FindColumn("rtypeid");
			XWBaseInfoColumn column2 = (XWBaseInfoColumn)Form.grid.FindColumn("bctypeid");
			column1.IsVisible = mode == "G";
			column2.IsVisible = mode == "L";
			// The grid configuration ID is chosen by mode.
			Form.grid.ConfigID = mode == "G" ? 17971 : 17972;
			Form.ckbShowAllType.IsChecked = queryParams.GetValue<bool>("ShowAll");
		}

		internal void DoRowDblClick(object sender, EventArgs e)
		{
			base.DoRowDblClick(sender, e);
            if (GetListViewText() != "分组")
                //当前列表是分组时，单据列表中没有查询条件，所以分组后不能再调用此方法（删除单据时，重新读取报表数据，刷新报表中查询条件）
                ShowQueryParamStr(basicParams.QueryParamStr);
		}

        internal void DoBtnPreLevelClick(object sender, EventArgs e)
        {
            base.DoBtnPreLevelClick(sender,e);
            ShowQueryParamStr(basicParams.QueryParamStr);
        }

		protected override void ShowQueryParamStr(string queryParamStr)
        {
            // Customer mode sets its label in the Mode setter and AfterRefreshGridData, so this
            // method only handles area mode.
            if (mode != "L")
            {
                if (string.IsNullOrEmpty(queryParams.GetValue<string>("ZTypeId")) || queryParams.GetValue<string>("ZTypeId").Equals("00000"))
                    CurTypeIdText = "";
                else
                    CurTypeIdText = LocalBaseInfo.GetBasicLocalValueByString("areatype", "rfullname", queryParams.GetValue<string>("ZTypeId"));
                Form.lblCondition.Text = string.Format("{0} {1}{2}", queryParamStr, CurTypeIdText != "" ? "地    区:" : "", CurTypeIdText);
            }
		}

		internal void OnBeforeDataBind(object sender, EventArgs e)
		{
			CountRowRate();
		}

		internal void HClick(object sender, System.EventArgs e)
		{
			AppUtils.ExecHelp("业务查询/地区销售报表", false);
		}

		internal override void gridOnSummaryLoaded(object sender, EventArgs e)
		{
			if (CheckColumnSum("rate"))
			{
				var profit = GetSummaryValue("profittotal");
				var total = GetSummaryValue("total");
				var totalback = GetSummaryValue("totalback");
				// Rate is profit over net sales as a percentage, rounded to two places; e.g.
				// profit 30, total 250, totalback 50 gives 30*100/200 = 15.00, and zero net sales
				// gives 0 instead of dividing by zero.
				decimal rate = Math.Round((total - totalback) == 0 ? 0m : (profit * 100m / (total - totalback)), 2);
				(sender as XWGrid).Columns["rate"].SummaryValue = rate;
			}
			//加载利润毛利率
			decimal profit1 = GetSummaryValue("profittotal");
			// rate2's summary is not a ratio: it is 100 when total profit is positive and 0
			// otherwise.
			decimal rate2 = profit1 > 0 ? 100m : 0m;
			(sender as XWGrid).Columns["rate2"].SummaryValue = rate2;
			// The base handler runs after both summary values are set.
			base.gridOnSummaryLoaded(sender, e);
		}
	}
}
