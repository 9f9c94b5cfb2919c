/*
 * Drives the customer gift-sales summary report: it sets up the form and grid, applies the query
 * conditions, and lets the user move through the customer hierarchy. queryParams carries the
 * shared state. "Mode" is G for the grouped view and L for the list view, and "fszCtype" is the
 * current customer-class path, which grows by five characters per level. Row double-clicks, the
 * list toggle and the up-level button each rewrite these keys and then call RefreshGridData.
 * fiLevel and fbCanUse keep the Previous Level button in step with that navigation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Carpa;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.SaleManage.Report.Proxy;
using CommonClient.Common;
using CommonClient.CommonBox;
using CommonClient.Report;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;

namespace IndustryTradeClient.SaleManage.Report {
	/// <summary>
	/// 客户赠品销售汇总表 操作类
	/// </summary>
	public class CtypeSaleGiveGatherAction : BaseReportAction<CtypeSaleGiveGatherForm, CtypeSaleGiveGatherServiceProxy>
    {
		/// <summary>
		/// Holds the Previous Level button's enabled state from just before the switch to list
		/// view, so that returning to grouped view can restore it.
		/// </summary>
		private bool fbCanUse = false;
		/// <summary>
		/// Counts how many drill-down steps the user has taken below the starting class; BtnUpLevel
		/// disables Previous Level once this is back at one.
		/// </summary>
		private int fiLevel = 0;
		/// <summary>
		/// 初始化
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			fbCanUse = false;
			fiLevel = 0;
			
			Form.btnListView.IsEnabled = true;
			Form.btnPreLevel.IsEnabled = false;
			
			// Sets the buttons from the current Mode and resets the level counter and saved button
			// state.
			SetAfterGetCondition();
			
			// When the user lacks the cost-view right, the sales, tax, share and profit fields are
			// passed to a DynamicColumn field limit.
			bool rlt = Convert.ToBoolean(ServerContext["CheckViewCost"]);
			if (!rlt)
			{
				DynamicColumn dynamicColumn = new DynamicColumn(grid, false);
				dynamicColumn.AddFieldLimit("total,alltotal,taxtotal,salepercent,givesaletotal");
				dynamicColumn.AddFieldLimit("profit,allprofit,profitpercent");
			}
			rlt = Convert.ToBoolean(ServerContext["CheckModifyTotal"]);
			if (!rlt)
			{
				new DynamicColumn(grid, false).AddFieldLimit("costtotal,givecosttotal,profit,allprofit,profitpercent");
			}
			
			// Adds one query label each for goods, employee, customer, warehouse and department,
			// using the IDs from queryParams and the names looked up locally; QueryParamStr is
			// built from these labels afterwards.
			SetLabelQuery(basicParams, BasicType.PType, queryParams.GetValue<string>("PTypeId"),
						LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname",queryParams.GetValue<string>("PTypeId") ), "存    货");
			SetLabelQuery(basicParams, BasicType.EType, queryParams.GetValue<string>("ETypeId"),
						LocalBaseInfo.GetBasicLocalValueByString("employee","efullname", queryParams.GetValue<string>("ETypeId")), "经 办 人");
			
			SetLabelQuery(basicParams, BasicType.CType, queryParams.GetValue<string>("CTypeId"),
							LocalBaseInfo.GetBasicLocalValueByString("bctype", "bcbfullname", queryParams.GetValue<string>("CTypeId")), "客    户");
			
			SetLabelQuery(basicParams, BasicType.KType, queryParams.GetValue<string>("KTypeId"),
							LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", queryParams.GetValue<string>("KTypeId")), "仓   库");
			
			string dTypeID = queryParams.GetValue<string>("DTypeId");
			SetLabelQuery(basicParams, BasicType.DType, dTypeID,
							LocalBaseInfo.GetBasicLocalValueByString("department", "dfullname", dTypeID), "部    门");
			
			basicParams.QueryParamStr = CommonFunc.GetQueryCond(basicParams.queryFields);
			ShowQueryParamStr(basicParams.QueryParamStr);
			
			Form.grid.ClearReplaceBaseInfoCaption();
			Form.grid.AddReplaceBaseInfoCaption("bctypeid", "单位", "客户");
		}
		
		#region 报表设计
		
		/// <summary>
		/// 初始化报表默认显示的列
		/// </summary>
		protected override void InitDefaultShowCaptions()
		{
			defaultShowCaptions.Add("销售数量");
			defaultShowCaptions.Add("折后金额");
			defaultShowCaptions.Add("销项税额");
			defaultShowCaptions.Add("价税合计");
			defaultShowCaptions.Add("赠品数量");
			defaultShowCaptions.Add("赠品成本");
			
			defaultShowBaseInfoFields.Add("bctypeid");
		}
		
		#endregion
		
		#region 按钮事件
		/// <summary>
		/// 设置查询条件后事件
		/// </summary>
		public void SetAfterGetCondition()
		{
			// Both branches reset the level and disable Previous Level; only grouped mode enables
			// the list toggle.
			if (queryParams.GetValue<string>("Mode") == "G")
			{
				fiLevel = 0;
				fbCanUse = false;
				Form.btnListView.IsEnabled = true;
				Form.btnPreLevel.IsEnabled = false;
				SetListBtn();
				
			}
			else
			{
				fiLevel = 0;
				fbCanUse = false;
				Form.btnListView.IsEnabled = false;
				Form.btnPreLevel.IsEnabled = false;
				SetListBtn();
			}
		}
		
		private void SetListBtn()
		{
			// The button names the view it switches to: grouped mode offers "list" and list mode
			// offers "group".
			if(queryParams.GetValue<string>("Mode") == "G")
				Form.btnListView.Text = "列表";
			else
				Form.btnListView.Text = "分组";
		}
		
		/// <summary>
		/// 获得行号后重绘行号
		/// </summary>
		internal void DoGetRowNo(object sender, DataGridGetRowNoEventArgs e)
        {
			if (grid == null) return;
			// Marks rows whose customer has child entries with a trailing star, so row number "3"
			// becomes "3*".
			if (e.RowData != null && CheckSonnum(e.RowData))
			{
				e.RowNo = string.Format("{0}*", e.RowNo);
			}
        }
		
		protected bool CheckSonnum(IHashObject row)
		{
			if (row == null) return false;
			// Rows without the child-count column count as leaves, so they can't be drilled into
			// or listed.
			if (!row.ContainsKey("bctypeid_bcbsonnum")) return false;
			return AppUtils.ToInt32(row.GetValue<int>("bctypeid_bcbsonnum")) > 0;
		}
		
		/// <summary>
		/// 返回一个需要索引的索引条件
		/// </summary>
		protected override Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
		{
			return queryCondition.BtypeSaleGiveGatherCondition();
		}
		
		/// <summary>
		/// 查询条件界面OK后按钮点击事件
		/// </summary>
		protected override void AfterQueryConditonClick()
		{
			//处理分组级次
			queryParams["fszCtype"] = queryParams.GetValue<string>("CTypeId");
			// An empty or root customer ID starts the grouped view at the root class "00000"; any
			// specific customer switches to list mode.
			if (queryParams.GetValue<string>("fszCtype") == "00000" || queryParams.GetValue<string>("fszCtype") == "")
			{
				queryParams["Mode"] = "G";
				queryParams["fszCtype"] = "00000";
				queryParams["CTypeId"] = "00000";
			}
			else 
				queryParams["Mode"] = "L";
			
			RefreshGridData();
			SetAfterGetCondition();
		}
		/// <summary>
		/// 切换列表按钮事件
		/// </summary>
		internal void BtnListClick(object sender, EventArgs e)
        {
            if (queryParams.GetValue<string>("Mode") == "G")
			{
				// Remembers whether Previous Level was enabled so the else branch can restore it
				// after returning from list view.
				fbCanUse = Form.btnPreLevel.IsEnabled;
				MultiRadioBoxAction queryForm = new MultiRadioBoxAction(new string[] { "全部列表", "部分列表" });
				queryForm.ExecuteModal();
				queryForm.Form.Ok += (senderOk, eOk) => {
	                int result = queryForm.Form.PageParams.GetValue<int>("result");
					// Choice 0 lists every customer from the root; choice 1 lists only under the
					// selected class row; any other result leaves the view unchanged.
					if (result == 0)
					{
						queryParams["fszCtypeTmp"] = queryParams.GetValue<string>("fszCtype");
						queryParams["fszCtype"] = "00000";
					}
					else if (result == 1)
					{
						IHashObject row = grid.SelectedRowData;
						if (row == null) 
						{
							MessageBox.Show("请选择一类进行列表。");
							return;
						}
						if (!CheckSonnum(row))
						{
							MessageBox.Show("请选择一类进行列表。");
							return;
						}
						queryParams["fszCtypeTmp"] = queryParams.GetValue<string>("fszCtype");
						queryParams["fszCtype"] = row.GetValue<string>("bctypeid");
					}
					else return;
					queryParams["Mode"] = "L";
					SetListBtn();
					RefreshGridData();
					Form.btnPreLevel.IsEnabled = false;
				};
			}
			else
			{
				// Restores the class path that was saved before entering list mode, then refreshes
				// in grouped mode.
				queryParams["fszCtype"] = queryParams["fszCtypeTmp"];
				queryParams["Mode"] = "G";
				SetListBtn();
				RefreshGridData();
				Form.btnPreLevel.IsEnabled = fbCanUse;
			}
        }
		
		/// <summary>
		/// 行双击事件
		/// </summary>
		internal void DoRowDoubleClick(object sender, EventArgs e)
        {
			IHashObject row = grid.SelectedRowData;
			if (row == null) return;
			// Only rows with child entries can be opened; the selected row's ID becomes the new
			// class path, one level deeper.
			if (!CheckSonnum(row)) return;
			queryParams["fszCtypeTmp"] = queryParams["CTypeId"];
			queryParams["fszCtype"] = row.GetValue<string>("bctypeid");
			fiLevel++;
			Form.btnPreLevel.IsEnabled = true;
			RefreshGridData();
        }
		
		/// <summary>
		/// 上一级按钮响应函数
		/// </summary>
		internal void BtnUpLevel(object sender, EventArgs e)
        {
			if (fiLevel == 1) Form.btnPreLevel.IsEnabled = false;
			fiLevel--;
			// Drops the last five-character level from the path; for example, "0000100002" becomes
			// "00001", and a path emptied this way falls back to the root "00000".
			queryParams["fszCtype"] = queryParams.GetValue<string>("fszCtype").Substring(0, queryParams.GetValue<string>("fszCtype").Length - 5);
			if (queryParams.GetValue<string>("fszCtype").Length == 0) queryParams["fszCtype"] = "00000";
			RefreshGridData();
        }
		
		#endregion
        
		 /// <summary>
        /// 点击报表明细按钮
        /// </summary>
        internal void BtnDetailClick(object sender, EventArgs e)
        {
			if (grid.SelectedRowData == null || string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("bctypeid"))) return;
			// Grouping summary rows aren't single customers, so they open no detail.
			if (CheckSelectRowDataIsGroupingSummaryRow(grid, grid.SelectedRowData)) return;
			
			// Checks right 2211 through the service. The callback raises an error unless Limit is
			// true; otherwise it opens the sales detail page with the selected customer's
			// conditions and the returned LimitDetail.
			Service.CheckRights(2211, data => 
			{
				UIUtils.CheckError(!data.GetValue<bool>("Limit"), string.Format("没有使用{0}的权限。", "销售明细表"));
				IHashObject callForm = new HashObject();
			callForm = CallPage();
			callForm["lMode"] = 0;
			callForm["cMode"] = "B";
			callForm["Custom1"] = 4;
			
			
			callForm["powerdetail"] = data.GetValue<string>("LimitDetail");

			MenuFunc.ShowPage(string.Format("{0}/SaleManage/Report/{1}", "IndustryTrade", "PTypeSaleDetail.gaml"), callForm, true);
			});
		}
		private IHashObject CallPage()
		{
			TBasicParams params_ = new TBasicParams();
			string SelectctypeiD = Form.grid.SelectedRowData.GetValue<string>("bctypeid");
			// Copies the current query and then replaces its customer condition with the selected
			// row's customer.
			params_.SetDetailData(queryParams);
			//先给条件赋值，以便点击查看明细的时候能够接收条件
			RemoveQueryFieldByBasicType(params_, BasicType.CType);
			params_.CTypeId = "00000";
            SetLabelQuery(params_, BasicType.CType, SelectctypeiD,
					Form.grid.SelectedRowData.GetValue<string>("bctypeid_bcbfullname",""), "客    户");
			params_.QueryParamStr = CommonFunc.GetQueryCond(params_.queryFields);
			// The real customer ID is assigned only after QueryParamStr has been built from the
			// label fields.
			params_.CTypeId = SelectctypeiD;
			IHashObject callForm = ((HashStructure)params_).ToHash();
			
			return callForm;
		}
		
		/// <summary>
		/// 点击帮助按钮
		/// </summary>
		internal void BtnHClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/客户赠品销售汇总表",false);
		}
		/// <summary>
		/// Percentage columns have no meaningful sum, so their footer shows 100 when the matching
		/// total (profit or sales) is positive and 0 otherwise.
		/// </summary>
		internal override void gridOnSummaryLoaded(object sender, EventArgs e)
        {
            decimal allprofit = base.GetSummaryValue("allprofit");
			(sender as XWGrid).Columns["profitpercent"].SummaryValue = allprofit > 0 ? 100 : 0;
			
			decimal total = base.GetSummaryValue("total");
			(sender as XWGrid).Columns["salepercent"].SummaryValue = total > 0 ? 100 : 0;
        }

		public CtypeSaleGiveGatherAction(CtypeSaleGiveGatherForm form) : base(form)
		{
		}

		public CtypeSaleGiveGatherAction()
		{
		}

		protected override CtypeSaleGiveGatherForm CreateForm()
		{
			// Builds the form from its GAML layout when the base class needs one.
			return GamlReader.LoadForm<CtypeSaleGiveGatherForm>("SaleManage/Report/CtypeSaleGiveGather.gaml");
		}
    }
}
