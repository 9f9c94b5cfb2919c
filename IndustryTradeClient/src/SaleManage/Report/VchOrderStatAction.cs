/*
 * Shows an order summary report grouped by one dimension, with cMode and ChoiceType read from page
 * params. ChoiceType 0 groups by product, 1 by counterparty (customer for cMode "S", supplier for
 * "I") and 2 by employee. InitPage loads those params, and GetIdType derives the query key, row
 * field and label for the chosen dimension; InitPage then hands the key and row field to the base
 * fields parIdName and typeidFieldName. Drill-down handlers read the selected row's grouping value
 * through SelectedRowTypeValue. They open the detail page, the list page, or this same page
 * regrouped by product, passing the other filters and the abeyant-order checkbox as 1 or 0.
 */
namespace IndustryTradeClient.SaleManage.Report
{
	using CommonClient.Common;
	using CommonClient.CommonBox;
	using CommonClient.Report;
	using Carpa.Collections;
	using Carpa.Net;
	using Galbenia.Windows.Controls;
	using Galbenia.Windows.Gaml;
	using Galbenia.Windows.Common;
	using ClientCommonLibrary.Common;
	using IndustryTradeServer.SaleManage.Report;
	using IndustryTradeServer.SaleManage.Report.Proxy;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows;
	using System;
	using ClientCommonLibrary.Bills.Common;
	using System.Windows.Controls;
	
	
	public class VchOrderStatAction : GatherReportParentAction<VchOrderStatForm, VchOrderStatServiceProxy>
	{
		
		private string mode = string.Empty;
		
		/// <summary>
		/// Query-parameter key for the grouping dimension, such as "PTypeId"; typeId holds the
		/// matching row field used to read the selected row.
		/// </summary>
		private string typeIdType = string.Empty;
		
		private string typeId = string.Empty;
		
		/// <summary>
		/// Caption and BasicType used when the selected row's value is added as a label condition
		/// on drill-down.
		/// </summary>
		private string typeName = string.Empty;
		
		private BasicType typeBasicType;
		
		/// <summary>
		/// Read from page params; any value other than 0, 1 or 2 leaves the type fields empty in
		/// GetIdType.
		/// </summary>
		private int ChoiceType;
		
		public VchOrderStatAction(VchOrderStatForm form) : 
				base(form)
		{
		}
		
		public VchOrderStatAction()
		{
		}
		
		/// <summary>
		/// Sets the key, row field, text field, caption and BasicType for ChoiceType, and renames
		/// the report fields of the shipped and unshipped quantity and amount columns. For
		/// ChoiceType 1 the renames, including total3, happen only in mode "S". For example, mode
		/// "I" yields STypeId, bvtypeid and bvtypeid_bvbfullname with no renames. Columns missing
		/// from the grid are skipped.
		/// </summary>
		private void GetIdType()
		{
			Column col;
			if ((this.ChoiceType == 0))
			{
				this.typeIdType = "PTypeId";
				this.typeidTextName = "ptypeid_pfullname";
				this.typeId = this.typeIdType.ToLower();
				this.typeName = "存    货";
				this.typeBasicType = BasicType.存货;
				if ((this.typeIdType == "PTypeId"))
				{
					col = this.Form.grid.FindColumn("qty2");
					if ((col != null))
					{
						col.ReportField = "发货数量";
					}
					col = this.Form.grid.FindColumn("total4");
					if ((col != null))
					{
						col.ReportField = "发货金额[含税]";
					}
					col = this.Form.grid.FindColumn("qty3");
					if ((col != null))
					{
						col.ReportField = "未发货数量";
					}
					col = this.Form.grid.FindColumn("total6");
					if ((col != null))
					{
						col.ReportField = "未发货金额[含税]";
					}
				}
			}
			else
			{
				if ((this.ChoiceType == 1))
				{
					this.typeIdType = ((this.mode == "S") ? "CTypeId" : "STypeId");
					this.typeId = ((this.mode == "S") ? "bctypeid" : "bvtypeid");
					this.typeidTextName = ((this.mode == "S") ? "bctypeid_bcbfullname" : "bvtypeid_bvbfullname");
					if (((this.typeIdType == "CTypeId") 
								|| (this.typeId == "bctypeid")))
					{
						col = this.Form.grid.FindColumn("total3");
						if ((col != null))
						{
							col.ReportField = "订货金额[含税]";
						}
						col = this.Form.grid.FindColumn("qty2");
						if ((col != null))
						{
							col.ReportField = "发货数量";
						}
						col = this.Form.grid.FindColumn("total4");
						if ((col != null))
						{
							col.ReportField = "发货金额[含税]";
						}
						col = this.Form.grid.FindColumn("qty3");
						if ((col != null))
						{
							col.ReportField = "未发货数量";
						}
						col = this.Form.grid.FindColumn("total6");
						if ((col != null))
						{
							col.ReportField = "未发货金额[含税]";
						}
					}
					this.typeName = ((this.mode == "S") ? "客    户" : "供 应 商");
					this.typeBasicType = ((this.mode == "S") ? BasicType.客户 : BasicType.供应商);
				}
				else
				{
					if ((this.ChoiceType == 2))
					{
						this.typeIdType = "ETypeId";
						this.typeId = this.typeIdType.ToLower();
						this.typeidTextName = "etypeid_efullname";
						if ((this.typeIdType == "ETypeId"))
						{
							col = this.Form.grid.FindColumn("qty2");
							if ((col != null))
							{
								col.ReportField = "发货数量";
							}
							col = this.Form.grid.FindColumn("total4");
							if ((col != null))
							{
								col.ReportField = "发货金额[含税]";
							}
							col = this.Form.grid.FindColumn("qty3");
							if ((col != null))
							{
								col.ReportField = "未发货数量";
							}
							col = this.Form.grid.FindColumn("total6");
							if ((col != null))
							{
								col.ReportField = "未发货金额[含税]";
							}
						}
						this.typeName = "经 办 人";
						this.typeBasicType = BasicType.职员;
					}
				}
			}
		}
		
		public override void Initialize()
		{
			base.Initialize();
			this.InitPage();
			this.Form.lblCondition.Text = queryParams.GetValue<string>("QueryParamStr");
			DynamicColumn dyCol = new DynamicColumn(this.Form.grid, false);
			// Without CheckViewCost, the listed price and total fields are added as limits on the
			// dynamic column helper.
			if ((queryParams.GetValue<bool>("CheckViewCost") == false))
			{
				dyCol.AddFieldLimit("price1,price2,price3,total1,total2");
				dyCol.AddFieldLimit("total3,total4,total5,total6");
			}
			if ((this.mode == "S"))
			{
				this.Form.grid.AddReplaceBaseInfoCaption("bctypeid", "单位", "客户");
			}
		}
		
		public void Form_OnLoading(object sender, EventArgs e)
		{
			this.SetFormDefault();
			this.SetColsCap();
			// The grid config id is a base plus ChoiceType, using 16740 for mode "I" and 16820
			// otherwise; for example, mode "S" with ChoiceType 2 gives 16822.
			this.Form.grid.ConfigID = ((this.mode == "I") ? (16740 + this.ChoiceType) : (16820 + this.ChoiceType));
		}
		
		public void InitPage()
		{
			// SetFormDefault must run before GetIdType, which branches on the mode and ChoiceType
			// it loads.
			this.SetFormDefault();
			this.SetBtVisible();
			this.GetIdType();
			parIdName = this.typeIdType;
			typeidFieldName = this.typeId;
			sonnumname = "sonnum";
		}
		
		private void SetBtVisible()
		{
			// Regrouping by product is offered only when the page is not already grouped by
			// product.
			this.Form.btnGatherByPType.IsVisible = (this.ChoiceType != 0);
		}
		
		private void SetFormDefault()
		{
			this.mode = base.PageParams.GetValue<string>("cMode");
			this.ChoiceType = base.PageParams.GetValue<int>("ChoiceType");
			this.Form.ckAbeyantOrder.IsChecked = base.PageParams.GetValue<bool>("ExcludeUserOver");
		}
		
		private void SetColsCap()
		{
			// The first grid column must be an XWBaseInfoColumn or the cast throws. For ChoiceType
			// 0 it keeps the layout's own setup; for 1 or 2 it is pointed at the supplier,
			// customer or employee table.
			XWBaseInfoColumn parCol = ((XWBaseInfoColumn)(this.Form.grid.Columns[0]));
			if ((this.ChoiceType == 1))
			{
				if ((this.mode == "I"))
				{
					parCol.TypeName = "bvtype";
					parCol.DataField = "bvtypeid";
					parCol.DisplayFields = "bvbusercode,bvbfullname";
				}
				else
				{
					parCol.TypeName = "bctype";
					parCol.DataField = "bctypeid";
					parCol.DisplayFields = "bcbusercode,bcbfullname";
				}
			}
			else
			{
				if ((this.ChoiceType == 2))
				{
					parCol.TypeName = "employee";
					parCol.DataField = "etypeid";
					parCol.DisplayFields = "eusercode,efullname";
				}
			}
		}
		
		protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
		{
			return queryCondition.OrderTotalCondition(this.mode, this.ChoiceType);
		}
		
		protected override void ShowQueryParamStr(string queryParamStr)
		{
			// IntoPTypePage sets OtherLoad, so a page opened that way appends the current product
			// text to the condition when that text is not empty.
			if (base.PageParams.GetValue<bool>("OtherLoad", false))
			{
				this.lblCondition.Text = (queryParamStr + ((this.CurTypeIdText == "") ? "" : string.Format("  存    货 : {0}", this.CurTypeIdText)));
			}
			else
			{
				base.ShowQueryParamStr(queryParamStr);
			}
		}
		
		/// <summary>
		/// Copies queryParams and replaces only the grouped dimension with the selected row's
		/// value. For example, ChoiceType 1 in mode "S" takes CTypeId from the row, while PTypeId,
		/// STypeId and ETypeId come from the copy. A missing BeginDate or EndDate throws on
		/// ToString. The row's value is added as a label condition before the condition string is
		/// built.
		/// </summary>
		private TBasicParams GetDetailTParams()
		{
			IHashObject queryPar = new HashObject();
			queryPar = queryParams.Clone(true);
			TBasicParams tFilter = new TBasicParams();
			tFilter.PTypeId = ((this.ChoiceType == 0) ? this.SelectedRowTypeValue() : queryPar.GetValue<string>("PTypeId"));
			tFilter.STypeId = (((this.ChoiceType == 1) 
						&& (this.mode == "I")) ? this.SelectedRowTypeValue() : queryPar.GetValue<string>("STypeId"));
			tFilter.CTypeId = (((this.ChoiceType == 1) 
						&& (this.mode == "S")) ? this.SelectedRowTypeValue() : queryPar.GetValue<string>("CTypeId"));
			tFilter.ETypeId = ((this.ChoiceType == 2) ? this.SelectedRowTypeValue() : queryPar.GetValue<string>("ETypeId"));
			tFilter.BeginDate = queryPar["BeginDate"].ToString();
			tFilter.EndDate = queryPar["EndDate"].ToString();
			tFilter.queryFields = queryPar.GetValue<List<QueryFields>>("queryFields");
			this.SetLabelQuery(tFilter, this.typeBasicType, this.SelectedRowTypeValue(), this.SelectedRowTypeText(), this.typeName);
			tFilter.QueryParamStr = CommonFunc.GetQueryCond(tFilter.queryFields);
			return tFilter;
		}
		
		internal void IntoDetailPage()
		{
			TBasicParams tFilter;
			// Nothing opens when no row value is selected or when the row is a grouping summary
			// row.
			if ((this.SelectedRowTypeValue() == string.Empty))
			{
				return;
			}
			if (base.CheckSelectRowDataIsGroupingSummaryRow(this.Form.grid, this.Form.grid.SelectedRowData))
			{
				return;
			}
			tFilter = this.GetDetailTParams();
			IHashObject hs = tFilter.ToHash();
			hs["cMode"] = this.mode;
			hs["ChoiceType"] = this.ChoiceType.ToString();
			hs["ExcludeUserOver"] = (this.Form.ckAbeyantOrder.IsChecked ? 1 : 0);
			// The page opens only after the limit call returns, with the detail limit and the
			// current date range added to its parameters.
			this.Service.HasLimit(queryParams.GetValue<int>("ChildFunNo"), new WebServiceSucceedEventHandler<IHashObject>((IHashObject limit) => {
						hs["powerdetail"] = limit.GetValue<string>("detailLimit");
						hs["BeginDate"] = queryParams.GetValue<string>("BeginDate", "");
						hs["EndDate"] = queryParams.GetValue<string>("EndDate", "");
						MenuFunc.ShowPage(string.Format("{0}/SaleManage/Report/VchOrderStatBillDetail.gaml", "IndustryTrade"), hs, false);
					}));
		}
		
		private string SelectedRowTypeText()
		{
			IHashObject selectedRow = this.Form.grid.SelectedRowData;
			return ((selectedRow == null) ? string.Empty : selectedRow.GetValue<string>(this.typeidTextName, ""));
		}
		
		internal void IntoListPage()
		{
			IHashObject listParams = null;
			listParams = queryParams.Clone(true);
			IHashObject selectedRow = this.Form.grid.SelectedRowData;
			// sonnum falls back to 0 when no row is selected.
			listParams["sonnum"] = ((selectedRow != null) ? selectedRow.GetValue<int>("sonnum") : 0);
			listParams["ExcludeUserOver"] = (this.Form.ckAbeyantOrder.IsChecked ? 1 : 0);
			listParams[this.typeIdType] = this.SelectedRowTypeValue();
			MultiRadioBoxAction queryForm = null;
			queryForm = new MultiRadioBoxAction(new string[] {
						"全部列表",
						"部分列表"});
			queryForm.ExecuteModal();
			// A result of 1 keeps the row's grouping value, requires CheckSonnum to pass and
			// appends the row's label condition to QueryParamStr. Any other result replaces the
			// grouping value with "00000".
			queryForm.Form.Ok += new EventHandler<CancelEventArgs>((object senderOk, CancelEventArgs eOk) => {
						int result = queryForm.Form.PageParams.GetValue<int>("result");
						if ((result == 1))
						{
							if ((this.CheckSonnum(listParams) == false))
							{
								Galbenia.Windows.Common.MessageBox.Show("只能对一类进行部分列表。");
								return;
							}
							TBasicParams tFilter = new TBasicParams();
							tFilter.queryFields = listParams.GetValue<List<QueryFields>>("queryFields");
							this.SetLabelQuery(tFilter, this.typeBasicType, this.SelectedRowTypeValue(), this.SelectedRowTypeText(), this.typeName);
							listParams["queryFields"] = tFilter.queryFields;
							listParams["QueryParamStr"] = (listParams["QueryParamStr"] + this.SetCondionString());
						}
						else
						{
							listParams[this.typeIdType] = "00000";
						}
						listParams["powerdetail"] = queryParams.GetValue<string>("powerdetail", "");
						PageManager.ShowPage(string.Format("{0}/SaleManage/Report/VchOrderStatList.gaml", "IndustryTrade"), listParams);
					});
		}
		
		private string SetCondionString()
		{
			TBasicParams tFilter = new TBasicParams();
			this.SetLabelQuery(tFilter, this.typeBasicType, this.SelectedRowTypeValue(), this.SelectedRowTypeText(), this.typeName);
			return CommonFunc.GetQueryCond(tFilter.queryFields);
		}
		
		/// <summary>
		/// Builds a fresh filter from the row's grouping value plus the other of employee and
		/// counterparty taken from queryParams. It then reopens this page with ChoiceType 0,
		/// PTypeId "00000" and OtherLoad set. For example, ChoiceType 2 in mode "I" puts the row's
		/// employee in ETypeId and takes STypeId from queryParams. A mode other than "I" or "S"
		/// sets neither id in these branches.
		/// </summary>
		internal void IntoPTypePage()
		{
			TBasicParams tFilter = new TBasicParams();
			if ((this.SelectedRowTypeValue() == string.Empty))
			{
				return;
			}
			if (base.CheckSelectRowDataIsGroupingSummaryRow(this.grid, this.grid.SelectedRowData))
			{
				return;
			}
			if ((this.ChoiceType == 1))
			{
				if ((this.mode == "I"))
				{
					tFilter.STypeId = this.SelectedRowTypeValue();
					tFilter.ETypeId = queryParams.GetValue<string>("ETypeId");
				}
				else
				{
					if ((this.mode == "S"))
					{
						tFilter.CTypeId = this.SelectedRowTypeValue();
						tFilter.ETypeId = queryParams.GetValue<string>("ETypeId");
					}
				}
			}
			else
			{
				if ((this.ChoiceType == 2))
				{
					if ((this.mode == "I"))
					{
						tFilter.ETypeId = this.SelectedRowTypeValue();
						tFilter.STypeId = queryParams.GetValue<string>("STypeId");
					}
					else
					{
						if ((this.mode == "S"))
						{
							tFilter.ETypeId = this.SelectedRowTypeValue();
							tFilter.CTypeId = queryParams.GetValue<string>("CTypeId");
						}
					}
				}
			}
			tFilter.BeginDate = queryParams["BeginDate"].ToString();
			tFilter.EndDate = queryParams["EndDate"].ToString();
			tFilter.BeginDate = queryParams["BeginDate"].ToString();
			tFilter.EndDate = queryParams["EndDate"].ToString();
			this.SetLabelQueryBeginDate(tFilter, tFilter.BeginDate);
			this.SetLabelQueryEndDate(tFilter, tFilter.EndDate);
			this.SetLabelQuery(tFilter, BasicType.职员, tFilter.ETypeId, ClientCommonLibrary.Common.LocalBaseInfo.GetBasicLocalValueByString("employee", "efullname", tFilter.ETypeId), "经 办 人");
			// Mode "I" labels the supplier filter, and any other mode labels the customer filter.
			if ((this.mode == "I"))
			{
				this.SetLabelQuery(tFilter, BasicType.供应商, tFilter.STypeId, ClientCommonLibrary.Common.LocalBaseInfo.GetBasicLocalValueByString("bvtype", "bvbfullname", tFilter.STypeId), "供 应 商");
			}
			else
			{
				this.SetLabelQuery(tFilter, BasicType.客户, tFilter.CTypeId, ClientCommonLibrary.Common.LocalBaseInfo.GetBasicLocalValueByString("bctype", "bcbfullname", tFilter.CTypeId), "客    户");
			}
			tFilter.QueryParamStr = CommonFunc.GetQueryCond(tFilter.queryFields);
			IHashObject queryPar = tFilter.ToHash();
			queryPar["cMode"] = this.mode;
			queryPar["ChoiceType"] = 0;
			queryPar["ExcludeUserOver"] = (this.Form.ckAbeyantOrder.IsChecked ? 1 : 0);
			queryPar["PTypeId"] = "00000";
			queryPar["OtherLoad"] = true;
			queryPar["powerdetail"] = queryParams.GetValue<string>("powerdetail", "");
			MenuFunc.ShowPage(string.Format("{0}/SaleManage/Report/VchOrderStat.gaml", "IndustryTrade"), queryPar, false);
		}
		
		internal void ckIsShowAbeyantOrderClick(object sender, EventArgs e)
		{
			queryParams["ExcludeUserOver"] = (this.Form.ckAbeyantOrder.IsChecked ? 1 : 0);
			// The checkbox stays disabled until the pager refresh calls back, so it cannot be
			// toggled again while that refresh runs.
			this.Form.ckAbeyantOrder.IsEnabled = false;
			this.Form.grid.Pager.Refresh(queryParams, new Action(() => {
						this.Form.ckAbeyantOrder.IsEnabled = true;
					}));
		}
		
		internal void btnDetailViewClick(object sender, EventArgs e)
		{
			// The permission result goes to UIUtils.CheckError with a message built from ModeName
			// and OperateType before the detail page is entered.
			this.Service.GetLimit(queryParams.GetValue<int>("ChildFunNo"), new WebServiceSucceedEventHandler<Boolean>((System.Boolean ok) => {
						UIUtils.CheckError((ok == false), string.Format("没有使用{0}{1}订单明细表的权限。", queryParams.GetValue<string>("ModeName"), queryParams.GetValue<string>("OperateType")));
						this.IntoDetailPage();
					}));
		}
		
		internal void btnListViewClick(object sender, EventArgs e)
		{
			this.IntoListPage();
		}
		
		internal void btnGatherByPTypeClick(object sender, EventArgs e)
		{
			this.IntoPTypePage();
		}
		
		public string SelectedRowTypeValue()
		{
			IHashObject selectedRow = this.Form.grid.SelectedRowData;
			// Unlike SelectedRowTypeText, this read passes no default for the field.
			return ((selectedRow == null) ? string.Empty : selectedRow.GetValue<string>(this.typeId));
		}
		
		internal void HOnClick(object sender, EventArgs e)
		{
			// cMode "I" selects the purchase order summary help topic, and any other mode selects
			// the sales one.
			AppUtils.ExecHelp(((this.PageParams.GetValue<string>("cMode") == "I") ? "业务查询/采购订单汇总表" : "业务查询/销售订单汇总表"), false);
		}
		
		protected override VchOrderStatForm CreateForm()
		{
			return GamlReader.LoadForm<VchOrderStatForm>("SaleManage/Report/VchOrderStat.gaml");
		}
	}
}
