/*
 * Sets up the settlement-unit receivable/payable detail report on a shared base action. It names
 * the parent-id, child-count and type-id fields before running the base initialization, then
 * relabels the unit column and sets the default columns. Each refresh reloads the grid pager with
 * the current query parameters and rebuilds the condition label from the date range and the chosen
 * unit. It also decides whether the previous-level button is usable.
 */
using System;
using System.Linq;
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
 * 文件说明：客户-往来 - 客户往来明细表
 * 
 =============================================*/


namespace IndustryTradeClient.CAManage.Report {
	public class CTypeComeAndGoAction : CSComeAndGoBaseAction<CTypeComeAndGoForm, CTypeComeAndGoServiceProxy> 
	{
		public CTypeComeAndGoAction(CTypeComeAndGoForm form) : base(form) 
		{
		}
		
		public CTypeComeAndGoAction() 
		{
		}
		
		protected override CTypeComeAndGoForm CreateForm() 
		{
			return GamlReader.LoadForm<CTypeComeAndGoForm>("CAManage/Report/CTypeComeAndGo.gaml");
		}
		
		public override void Initialize() 
		{
			// These field names are assigned before base.Initialize() so they are already in place
			// when it runs.
			parIdName="CTypeId";
			sonnumname="sonnum";
			typeidFieldName="bctypeid";
			typeidTextName="bctypeid_bcbfullname";
			base.Initialize();
			((XWGrid)Form.grid).AddReplaceBaseInfoCaption("bctypeid","单位","结算单位");
			CommonFunc.SetGridDefaultColumns(Form.grid, "期初余额,本期发生,期末余额,结算单位信用额度,超额度应收账款","bctypeid",false);
		}
		
		internal void HClick(object sender, EventArgs e) 
		{
			// A cMode of "S" opens the payables help topic; any other value opens the receivables
			// topic.
			AppUtils.ExecHelp(PageParams.GetValue<string>("cMode")=="S"?"业务查询/应付账款查询":"业务查询/应收账款查询",false);
		}
		
		protected override void RefreshGridData() 
		{  
			grid.Pager.Refresh(queryParams);
			Form.lblCondition.Text ="";
			// The label was just cleared, so the unit is appended only when CTypeId is neither
			// "00000" nor empty.
			if(!Form.lblCondition.Text.Contains("结算单位") && queryParams.GetValue<string>("CTypeId")!="00000" && queryParams.GetValue<string>("CTypeId")!="")
			{
				Form.lblCondition.Text =Form.lblCondition.Text+" 结算单位："+LocalBaseInfo.GetBasicLocalValueByString("bctype","bcbfullname",queryParams.GetValue<string>("CTypeId"));
			}
			// The first ten characters of BeginDate and EndDate are prefixed as "begin--end";
			// Substring throws if either value is shorter than ten characters.
			if(!Form.lblCondition.Text.Contains(queryParams.GetValue<string>("BeginDate").Substring(0,10)))
			{
				Form.lblCondition.Text =queryParams.GetValue<string>("BeginDate").Substring(0,10)+"--"+queryParams.GetValue<string>("EndDate").Substring(0,10)+" "+
				                        Form.lblCondition.Text;
			}
			
			// In list mode the button is always off; otherwise it is off only when fszBtypeID is
			// "00000" or empty.
			if(fbListMode){
				SetPreLevelEnable(false);
			}else{
				if(fszBtypeID == "00000" || fszBtypeID == "")
					SetPreLevelEnable(false);
				else
					SetPreLevelEnable(true);
			}
		}
		protected override Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition) {
			return queryCondition.SCQueryCondition(queryParams.GetValue<string>("cMode"));
		}
	}
}
