/*
 * Drives a gathered stock report whose grid layout and refresh behaviour depend on a mode code,
 * plus a checkbox that sets an extra query flag. Initialize names the parent-id, type-id and
 * child-count fields that the parent report class uses. Queries use the condition built by
 * WellSaleCondition. The gather-settings dialog gets a copy of the query parameters with lMode set
 * to Z. On OK, its returned values are merged back and the grid is refreshed, and the checkbox is
 * shown only when cMode is Z and follows IsCheck.
 */
using System;
using System.Windows.Browser;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.Report;
using Carpa.Collections;
using IndustryTradeServer.StockManage.Report.Proxy;

namespace IndustryTradeClient.StockManage.Report
{
	public class BadSaleStockAction : GatherReportParentAction<BadSaleStockForm, BadSaleStockServiceProxy>
	{
		public BadSaleStockAction(BadSaleStockForm form) : base(form)
		{
		}

		public BadSaleStockAction()
		{
		}

		protected override BadSaleStockForm CreateForm()
		{
			return GamlReader.LoadForm<BadSaleStockForm>("StockManage/Report/BadSaleStock.gaml");
		}

		public override void Initialize()
		{
			base.Initialize();

            this.parIdName = "PTypeID";
            this.typeidFieldName = "ptypeid";
            this.sonnumname = "ptypeid_psonnum";
		}

        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
        {
            return queryCondition.WellSaleCondition();
        }

        /// <summary>
        /// After each refresh the checkbox is cleared, then checked again only when IsCheck is true
        /// in the query parameters.
        /// </summary>
        protected override void AfterRefreshGridData()
        {
            Form.isshow.IsChecked = false;

            if (queryParams.GetValue<bool>("IsCheck"))
            {
                Form.isshow.IsChecked = true;
            }
        }

		internal void BtnGatherSetClick(object sender, EventArgs e)
		{
			// A clone is passed so that the dialog's lMode value does not enter this page's
			// parameters; only the returned records are merged.
			IHashObject newQueryParams = queryParams.Clone();
			newQueryParams["lMode"] = "Z";//只查呆滞商品

			GatherSetAction gatherset = new GatherSetAction();
			gatherset.Form.PageParams = newQueryParams;
			gatherset.Form.ShowModaless();
			gatherset.Form.Ok += (sender1, e1) =>
			{
				HiddenField h = gatherset.Form.FindControl<HiddenField>("retRecords");
				IHashObject list = h.Value as IHashObject;
								
				// Returned keys overwrite the matching query parameters, and keys that are not
				// returned keep their current values.
				foreach (string k in list.Keys)
				{
					queryParams[k] = list[k];
				}
				Form.grid.Pager.Refresh(queryParams);

                if (queryParams.GetValue<string>("cMode").Equals("Z"))
                {
                    Form.isshow.IsVisible = true;
                    Form.isshow.IsChecked = false;
                }
                else
                {
                    Form.isshow.IsVisible = false;
                
                }

                if (queryParams.GetValue<bool>("IsCheck"))
                {
                    Form.isshow.IsChecked = true;
                }
                else
                {
                    Form.isshow.IsChecked = false;
                }
			};
		}

		internal void DoShowAll(object sender, EventArgs e)
		{
            // Only mode Z reacts to the checkbox: IsCheck follows its state and the grid is
            // queried again, and in any other mode the click does nothing.
            if (queryParams.GetValue<string>("cMode").Equals("Z") && Form.isshow.IsChecked)
            {
                queryParams["IsCheck"] = true;

                Form.grid.Pager.Refresh(queryParams);
            }
            else if (queryParams.GetValue<string>("cMode").Equals("Z") && (!Form.isshow.IsChecked))
            { 
                queryParams["IsCheck"] = false;

                Form.grid.Pager.Refresh(queryParams);
            
            }
		}

		internal void OnLoading(object sender, EventArgs e)
		{
			var mode = PageParams.GetValue<string>("cMode");

			// Chooses the grid layout by mode; a mode that is not listed leaves ConfigID
			// unchanged.
			switch (mode)
			{
				case "B":
					Form.grid.ConfigID = 134301;
					break;
				case "E":
					Form.grid.ConfigID = 134302;
					break;
				case "C":
					Form.grid.ConfigID = 134305;
					break;
				case "N":
					Form.grid.ConfigID = 134303;
					break;
				case "O":
					Form.grid.ConfigID = 134304;
					break;

			}
		}

		internal void HClick(object sender, EventArgs e)
		{
			// Opens the help topic for this query page.
			AppUtils.ExecHelp("业务查询/畅销滞销商品", false);
		}

		internal void DoBtnCloseClick(object sender, EventArgs e)
		{
			Form.Close();
		}
	}
}
