/*
 * Runs the sales detail report by warehouse on top of SaleDetailBaseAction: it loads the form,
 * renames the employee base-info caption to the handler caption, sets the default grid columns and
 * selects the sell detail query condition. queryParams IsPrint stays false except while print
 * master data loads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CommonClient.Common;
using CommonClient.CommonBox;
using CommonClient.Report;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
namespace IndustryTradeClient.SaleManage.Report
{
	using IndustryTradeServer.SaleManage.Report.Proxy;
	
	/// <summary>
	///销售明细表SaleDetail
	/// </summary>
	public class KTypeSaleDetailAction : SaleDetailBaseAction<KTypeSaleDetailForm, KTypeSaleDetailServiceProxy>
	{
		public KTypeSaleDetailAction(KTypeSaleDetailForm form) : base(form) { }
		public KTypeSaleDetailAction() { }
		protected override KTypeSaleDetailForm CreateForm()
		{
			return GamlReader.LoadForm<KTypeSaleDetailForm>("SaleManage/Report/KTypeSaleDetail.gaml");
		}

	    public override void Initialize()
	    {
	        base.Initialize();
            this.Form.grid.ClearReplaceBaseInfoCaption();
            this.Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
	        this.queryParams["IsPrint"] = false;
            ClientCommonLibrary.Common.CommonFunc.SetGridDefaultColumns(this.Form.grid, "单据日期,单据编号,单据类型,数量,单价,金额,税额,价税合计", "btypeid,ptypeid", false);

	    }

		internal void HOnClick(object sender, System.EventArgs e)
		{
            AppUtils.ExecHelp("业务查询/销售明细表", false);
		}

		protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
		{
			return queryCondition.SellDetailCondition();
		}
		protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
		{
		    // IsPrint is true only while the base print load runs and is reset afterwards, so
		    // later grid queries run with it false.
		    queryParams["IsPrint"] = true;
			base.LoadPrintMasterData(ref e);
		    queryParams["IsPrint"] = false;
		}
	}
}
