/*
 * Runs the sales unpaid quantity report: it loads the form, relabels the unit and employee
 * captions as customer and handler, sets needStartCol and the default captions, and supplies the
 * unpaid count query condition. Its query condition button opens a QueryConditionBoxAction on
 * queryParams.Clone(). Once that dialog settles, every key is merged back and the base query flow
 * runs again.
 */
using System;
using System.Collections.Generic;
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
	///SaleUnpaidCount
	/// </summary>
	public class SaleUnpaidCountAction : DetailReportParentAction<SaleUnpaidCountForm, SaleUnpaidCountServiceProxy>
	{
		public SaleUnpaidCountAction(SaleUnpaidCountForm form) : base(form) { }
		public SaleUnpaidCountAction() { }
		protected override SaleUnpaidCountForm CreateForm()
		{
			return GamlReader.LoadForm<SaleUnpaidCountForm>("SaleManage/Report/SaleUnpaidCount.gaml");
		}

	    public override void Initialize()
	    {
	        base.Initialize();
	        this.Form.grid.ClearReplaceBaseInfoCaption();
	        this.Form.grid.AddReplaceBaseInfoCaption("btypeid", "单位", "客户");
	        this.Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
	        needStartCol = new List<string>() { "unpaidtotal", "unpaidtaxtotal", "price" };
	    }
	    protected override void InitDefaultShowCaptions()
	    {
	        defaultShowCaptions.Add("单据日期");
	        defaultShowCaptions.Add("订单编号");
	        defaultShowCaptions.Add("交货日期");
	        defaultShowCaptions.Add("订货数量");
	        defaultShowCaptions.Add("未交数量");
	        defaultShowCaptions.Add("行摘要");
	        defaultShowBaseInfoFields.Add("ptypeid");
	    }
	    internal override void BtnQueryConditonClick(object sender, System.EventArgs e)
	    {
	        var queryForm = new QueryConditionBoxAction();
            queryForm.Form.PageParams = queryParams.Clone();
            // FirstQuery is set to false, so the dialog is not treated as the opening query.
            queryForm.Form.PageParams["FirstQuery"] = false;
            queryForm.Form.ShowModal();
            // When the dialog settles, BeforeQueryFormOk runs first. Then each key from the dialog
            // overwrites queryParams, and SetBasicParams and AfterQueryConditonClick act on the
            // merged values. Keys absent from the dialog keep their old values.
            queryForm.OnSettled += () =>
	        {
	            BeforeQueryFormOk();
	            foreach (string key in queryForm.Form.PageParams.Keys)
	            {
	                queryParams[key] = queryForm.Form.PageParams[key];
	            }
	            SetBasicParams();
	            AfterQueryConditonClick();
	        };
	    }
		protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
		{
			return queryCondition.SaleUnpaidCountCondition();
		}
		internal void HOnClick(object sender, System.EventArgs e)
		{
			AppUtils.ExecHelp("业务查询/销售未交数量表", false);
		}

		/// <summary>
		/// Once the form has loaded, the customer base-info column can be expanded.
		/// </summary>
		internal void OnFormLoaded(object sender, EventArgs e)
		{
				(this.Form.grid.FindColumn("btypeid") as XWBaseInfoColumn).AllowExpand = true;
		}
	}
}
