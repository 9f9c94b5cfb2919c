/*
 * Runs the warehouse sales distribution summary: it loads the form, sets the parent id, type id
 * and child count field names used by the gathered-report base, and supplies the warehouse layout
 * query condition. From a selected product row, the detail action asks the user to pick a
 * warehouse. It then opens the goods detail page with a parameter hash that CallPage builds from
 * the current query plus the chosen product and warehouse. Other handlers toggle showing all
 * types, change the custom grouping in Custom1, limit cost columns when cost viewing is off and
 * hide unbound columns after a grid config reset.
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
using ClientCommonLibrary;
using System.Collections;
using CommonClient.Selector;
using CommonClient.Bills;
namespace IndustryTradeClient.SaleManage.Report
{
	using IndustryTradeServer.SaleManage.Report.Proxy;
	
	/// <summary>
	///仓库销售分布表GetSaleLay
	/// </summary>
	public class GetSaleLayAction : GatherReportParentAction<GetSaleLayForm, GetSaleLayServiceProxy>
	{
		public GetSaleLayAction(GetSaleLayForm form) : base(form) { }
		public GetSaleLayAction() { }
		protected override GetSaleLayForm CreateForm()
		{
			return GamlReader.LoadForm<GetSaleLayForm>("SaleManage/Report/GetSaleLay.gaml");
		}
		public override void Initialize()
		{
			base.Initialize();
			initForm();
		}
		
		//初始化窗体
		private void initForm()
		{
			parIdName = "PTypeId";
			typeidFieldName = "ptypeid";
			sonnumname = "sonnum";
		}

		protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
		{
			return queryCondition.KLayCondition();
		}

		//--------------------------------------------------------------------- Actions
		//明细
		internal void btnDetailViewClick(object senderout, EventArgs eout)
		{
			Carpa.Collections.IHashObject hs = grid.SelectedRowData;
			// Nothing opens for an empty selection, a row without a product id, or a grouping
			// summary row.
			if (hs == null || string.IsNullOrEmpty(hs.GetValue<string>("ptypeid"))) return;
            if (this.CheckSelectRowDataIsGroupingSummaryRow(this.grid, hs)) return;
			var btypeids = new List<BaseSelectOption>() { BaseSelectOption.KType };
		    // The detail page is built inside the selector callback, from the first warehouse in
		    // result.
		    CommonClient.Selector.SelectorIntf.SelectKtype(new SelectorEdit(), btypeids, delegate(List<BaseInfo> result)
		    {
		        IHashObject pageParams = CallPage(hs.GetValue<string>("ptypeid"), hs.GetValue<string>("ptypeid_pfullname"), result[0].TypeId, result[0].FullName);
		        // These fixed values set the detail page's mode and leave its other filters blank,
		        // alongside the product and warehouse set by CallPage.
		        pageParams["cMode"] = "M";
		        pageParams["lMode"] = "";
		        pageParams["VchType"] = "0";
		        pageParams["ATypeId"] = "21";
		        pageParams["BTypeId"] = "";
		        pageParams["ETypeId"] = "";
		        pageParams["DTypeId"] = "00000";
		        pageParams["ZTypeID"] = "";
		        pageParams["PinPai"] = "";
		        pageParams["IsShowPrint"] = Form.btnPrint.IsVisible;
		        PageManager.ShowPage(string.Format("{0}/SaleManage/Report/GetGoodsDetail.gaml", "IndustryTrade"), pageParams);
		    });
		}

		private IHashObject CallPage(string ptypeid, string pfullname, string ktypeid, string kfullname)
		{
			Carpa.Collections.IHashObject hs = queryParams.Clone();
			TBasicParams basicFormParams = new TBasicParams();
            string bd = string.Empty;
            string ed = String.Empty;
			basicFormParams.SetDetailData(hs);
			// When the query carries no begin date or no end date, the service supplies the
			// current period's boundary date, so the label and detail page get a range.
			if (basicFormParams.BeginDate.Length == 0)
			{
                bd = Service.CurrJxcPeriodToBeginDate();
				basicFormParams.BeginDate = bd;
			}
			SetLabelQueryBeginDate(basicFormParams, basicFormParams.BeginDate);
			if (basicFormParams.EndDate.Length == 0)
			{
                ed = Service.CurrJxcPeriodToEndDate();
				basicFormParams.EndDate = ed;
			}
			SetLabelQueryEndDate(basicFormParams, basicFormParams.EndDate);
			SetLabelQuery(basicFormParams, BasicType.Ptype, ptypeid, pfullname, "存   货");
			SetLabelQuery(basicFormParams, BasicType.KType, ktypeid, kfullname, "仓   库");
			// QueryParamStr is built only after every label field is set, so the detail page's
			// condition text includes the dates, product and warehouse.
			basicFormParams.QueryParamStr = CommonFunc.GetQueryCond(basicFormParams.queryFields);
			basicFormParams.PTypeId = ptypeid;
			basicFormParams.KTypeId = ktypeid;
			return basicFormParams.ToHash();
		}

		internal void DoOnChanged(object sender, EventArgs e)
		{
			this.queryParams["ShowAll"] = Form.ckbShowAllType.IsChecked;
			// The checkbox stays disabled until the refresh callback re-enables it, so it cannot
			// be toggled again while the grid is reloading.
			Form.ckbShowAllType.IsEnabled = false;
			grid.Pager.Refresh(queryParams, delegate() { Form.ckbShowAllType.IsEnabled = true; });
		}

        internal void btnMyQueryClick(object sender, EventArgs e)
        {            
            var action = new GroupAction();
            action.PageParams["Custom1"] = queryParams["Custom1"];
            action.PageParams["Count"] = 0;
            action.Form.ShowModal();
            action.Form.Ok += new EventHandler<System.ComponentModel.CancelEventArgs>(delegate(object senderin, System.ComponentModel.CancelEventArgs ein)
            {
                // On Ok, the grouping choice from the dialog replaces Custom1 and the grid reloads
                // with it.
                queryParams["Custom1"] = action.PageParams.GetValue<string>("Custom1");
                grid.Pager.Refresh(queryParams);
            });
        }

	   internal override void DoBtnDetailClick(object sender, System.EventArgs e)
	   {
	       btnDetailViewClick(null, null);
		}

	    internal override void gridOnSummaryLoaded(object sender, EventArgs e)
	    {
            DynamicColumn dy = new DynamicColumn(this.Form.grid, false);
            // With cost viewing off, the limited fields are one totalN column per group plus the
            // commission and current totals. For example, three groups give
            // total1,total2,total3,total_commission,total_current.
            if (!System.Convert.ToBoolean(this.ServerContext["CheckViewCost"]))//不显成本，将成本利润列隐藏
            {
                IList gps = Service.GetGroups(queryParams.GetValue<int>("Custom1"));
                string selects = string.Empty;

                for (int i = 0; i < gps.Count; i++)
                {
                    IHashObject tmp1 = gps[i] as IHashObject;
                    selects += "total" + (i + 1).ToString()+",";
                }
                selects = selects + "total_commission,total_current";
                dy.AddFieldLimit(selects);
            }

	    }

        internal void HOnClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/仓库销售分布表", false);
        }

	    internal void OnConfigResetted(object sender, EventArgs e)
	    {
	        XWGrid grid = sender as XWGrid;
	        // After a config reset, any column with no data field is hidden.
	        for (int i = 0; i < grid.Columns.Count; i++)
	        {
	            if (string.IsNullOrEmpty(grid.Columns[i].DataField))
	                grid.Columns[i].IsVisible = false;
	        }
	    }
	}
}
