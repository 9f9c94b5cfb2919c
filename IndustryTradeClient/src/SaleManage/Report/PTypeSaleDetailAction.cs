
/*
 * Runs a product sales detail report page on top of the shared sale-detail base action, which
 * holds queryParams and basicParams. Initialize sets the grid caption replacements and the report
 * flags, and GetTitle turns the current id filters and date range into the condition label.
 * AfterRefreshGridData calls GetTitle again, so the label follows each reload. The query-condition
 * button edits a copy of queryParams in a dialog and copies it back once the dialog settles.
 */
namespace IndustryTradeClient.SaleManage.Report
{
	using CommonClient.Common;
	using CommonClient.CommonBox;
	using CommonClient.Report;
	using Galbenia.Windows.Controls;
	using Galbenia.Windows.Gaml;
	using Galbenia.Windows.Common;
	using ClientCommonLibrary.Common;
	using Carpa.Collections;
	using Carpa.Net;
	using IndustryTradeServer.SaleManage.Report;
	using IndustryTradeServer.SaleManage.Report.Proxy;
	using System.Windows;
	using System;
	
	public class PTypeSaleDetailAction : SaleDetailBaseAction<PTypeSaleDetailForm, PTypeSaleDetailServiceProxy>
	{
		
		public override void Initialize()
		{
			// The base runs first, and the caption replacements and title are built after it.
			base.Initialize();
			this.Form.grid.ClearReplaceBaseInfoCaption();
			// Each call maps a base-info field's generic caption to the one this report shows; for
			// example, btypeid's "单位" becomes "客户".
			this.Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
			this.Form.grid.AddReplaceBaseInfoCaption("btypeid", "单位", "客户");
			this.Form.grid.AddReplaceBaseInfoCaption("bctypeid", "单位", "结算单位");
			this.GetTitle();
			queryParams["ModuleName"] = "销售明细表";
			queryParams["PlugInLoad"] = false;
			queryParams["IsPrint"] = false;
		}
		
		/// <summary>
		/// Each SetLabelQuery adds one filter entry to basicParams. The entry holds the id from
		/// queryParams and the full name read from the named local base-info table, under a fixed
		/// caption. The collected fields are then joined into QueryParamStr and shown.
		/// </summary>
		private void GetTitle()
		{
			this.SetLabelQuery(this.basicParams, BasicType.职员, queryParams.GetValue<string>("ETypeId"), ClientCommonLibrary.Common.LocalBaseInfo.GetBasicLocalValueByString("employee", "efullname", queryParams.GetValue<string>("ETypeId")), "经 办 人");
			this.SetLabelQuery(this.basicParams, BasicType.客户, queryParams.GetValue<string>("CTypeId"), ClientCommonLibrary.Common.LocalBaseInfo.GetBasicLocalValueByString("bctype", "bcbfullname", queryParams.GetValue<string>("CTypeId")), "客    户");
			this.SetLabelQuery(this.basicParams, BasicType.存货, queryParams.GetValue<string>("PTypeId"), ClientCommonLibrary.Common.LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", queryParams.GetValue<string>("PTypeId")), "存    货");
			this.SetLabelQuery(this.basicParams, BasicType.仓库, queryParams.GetValue<string>("KTypeId"), ClientCommonLibrary.Common.LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", queryParams.GetValue<string>("KTypeId")), "仓   库");
			string dTypeId = queryParams.GetValue<string>("DTypeId");
			this.SetLabelQuery(this.basicParams, BasicType.部门, dTypeId, ClientCommonLibrary.Common.LocalBaseInfo.GetBasicLocalValueByString("department", "dfullname", dTypeId), "部    门");
			this.SetLabelQuery(this.basicParams, BasicType.品牌, queryParams.GetValue<string>("BrandTypeId"), ClientCommonLibrary.Common.LocalBaseInfo.GetBasicLocalValueByString("brandtype", "tfullname", queryParams.GetValue<string>("BrandTypeId")), "品    牌");
			this.basicParams.QueryParamStr = CommonFunc.GetQueryCond(this.basicParams.queryFields);
			this.ShowQueryParamStr(this.basicParams.QueryParamStr);
			// Uses the first ten characters of BeginDate and EndDate, so a missing value or one
			// shorter than ten characters throws here. The Contains check stops the range from
			// being prefixed again when GetTitle reruns after each refresh.
			if ((this.Form.lblCondition.Text.Contains(queryParams.GetValue<string>("BeginDate").Substring(0, 10)) == false))
			{
				this.Form.lblCondition.Text = (((queryParams.GetValue<string>("BeginDate").Substring(0, 10) + ("--" + queryParams.GetValue<string>("EndDate").Substring(0, 10))) 
							+ (" " + this.Form.lblCondition.Text)));
			}
		}
		
		/// <summary>
		/// Fills lists inherited from the base with nine column captions and four base-info id
		/// fields that are visible by default.
		/// </summary>
		protected override void InitDefaultShowCaptions()
		{
			this.defaultShowCaptions.Add("单据日期");
			this.defaultShowCaptions.Add("单据编号");
			this.defaultShowCaptions.Add("单据类型");
			this.defaultShowCaptions.Add("单位");
			this.defaultShowCaptions.Add("数量");
			this.defaultShowCaptions.Add("折后单价");
			this.defaultShowCaptions.Add("折后金额");
			this.defaultShowCaptions.Add("含税单价");
			this.defaultShowCaptions.Add("价税合计");
			this.defaultShowBaseInfoFields.Add("btypeid");
			this.defaultShowBaseInfoFields.Add("ptypeid");
			this.defaultShowBaseInfoFields.Add("etypeid");
			this.defaultShowBaseInfoFields.Add("rtypeid");
		}
		
		protected override void AfterRefreshGridData()
		{
			base.AfterRefreshGridData();
			this.GetTitle();
		}

		internal void HOnClick(object sender, EventArgs e)
		{
			AppUtils.ExecHelp("业务查询/销售明细表", false);
		}
		
		public PTypeSaleDetailAction(PTypeSaleDetailForm form) : 
				base(form)
		{
		}
		
		public PTypeSaleDetailAction()
		{
		}
		
		protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
		{
			return queryCondition.SellPtypeDetailCondition();
		}
		internal void OnFormLoaded(object sender, EventArgs e)
		{
			Column col = new Column();
			col = this.Form.grid.FindColumn("btypeid_bcbfullname");
			// The column may be absent from the loaded layout, so its report field is renamed only
			// when the column is found.
			if ((col != null))
			{
				col.ReportField = "单位全名";
			}
		}
		
		protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
		{
			// IsPrint is true only while the base loads print master data, and it is set back to
			// false afterwards.
			queryParams["IsPrint"] = true;
			base.LoadPrintMasterData(ref e);
			queryParams["IsPrint"] = false;
		}
		
		internal override void BtnQueryConditonClick(object sender, EventArgs e)
		{
			QueryConditionBoxAction queryForm = null;
			queryForm = new QueryConditionBoxAction();
			// The dialog works on a clone with FirstQuery forced to false, so queryParams stays
			// unchanged unless the dialog settles.
			queryForm.Form.PageParams = queryParams.Clone();
			queryForm.Form.PageParams["FirstQuery"] = false;
			queryForm.Form.ShowModal();
			// On settle, every key the dialog holds overwrites queryParams and keys it lacks keep
			// their old values. Basic params are then rebuilt and the after-query hook runs.
			queryForm.OnSettled += new QueryConditionSelectedHandler(() => {
						this.BeforeQueryFormOk();
						foreach (string key in queryForm.Form.PageParams.Keys)
						{
							queryParams[key] = queryForm.Form.PageParams[key];
						}
						this.SetBasicParams();
						this.AfterQueryConditonClick();
					});
		}
		
		protected override PTypeSaleDetailForm CreateForm()
		{
			return GamlReader.LoadForm<PTypeSaleDetailForm>("SaleManage/Report/PTypeSaleDetail.gaml");
		}
	}
}
