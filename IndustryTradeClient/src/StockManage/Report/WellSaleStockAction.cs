/*
 * Client logic for the grouped report of fast- and slow-selling products. Initialize sets
 * inherited field names for the product type id parameter and column and its child-count column,
 * which the base report uses. The gather-settings button opens a settings page on a copy of the
 * query parameters, merges the returned values back on Ok, and then refreshes the grid. OnLoading
 * picks the grid's ConfigID from the "cMode" page parameter.
 */
using System;
using System.Windows;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.Report;
using IndustryTradeServer.StockManage.Report.Proxy;

namespace IndustryTradeClient.StockManage.Report
{

    public class WellSaleStockAction : GatherReportParentAction<WellSaleStockForm, WellSaleStockServiceProxy>
    {

        public WellSaleStockAction(WellSaleStockForm form)
            : base(form)
        {
        }

        public WellSaleStockAction()
        {
        }

        protected override WellSaleStockForm CreateForm()
        {
            return GamlReader.LoadForm<WellSaleStockForm>("StockManage/Report/WellSaleStock.gaml");
        }

        #region public override void Initialize()
        public override void Initialize()
        {
            base.Initialize();
            // These values are set after base.Initialize runs. They name the query parameter and
            // the grid columns for the product type id and its child count.
            parIdName = "PTypeId";
            typeidFieldName = "ptypeid";
            sonnumname = "ptypeid_psonnum";
        }
        #endregion


        #region protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.WellSaleCondition();
        }
        #endregion


        #region internal void BtnGatherSetClick(object sender, EventArgs e)
        internal void BtnGatherSetClick(object sender, EventArgs e)
        {
            // Working on a clone means queryParams changes only when the settings page confirms
            // with Ok. "lMode" "C" is passed to that page.
            IHashObject queryParamstemp = queryParams.Clone();
            queryParamstemp["lMode"] = "C";
            var queryForm = PageManager.ShowModal(string.Format("{0}/StockManage/Report/GatherSet.gaml", "IndustryTrade"), queryParamstemp);
            queryForm.Ok += (sd, ed) =>
            {
                HiddenField hidtemp = queryForm.FindControl<HiddenField>("retRecords");
                IHashObject retRecord = hidtemp.Value as IHashObject;
                // Every returned key overwrites the matching query parameter. Keys the settings
                // page does not return keep their current values.
                foreach (string key in retRecord.Keys)
                {
                    queryParams[key] = retRecord[key];
                }

                Form.grid.Pager.Refresh(queryParams);
            };
        }
        #endregion


        #region internal void OnLoading(object sender, EventArgs e)
        internal void OnLoading(object sender, EventArgs e)
        {
            string cMode = PageParams.GetValue<string>("cMode");
            // A cMode outside B, E, N, O and C leaves ConfigID unchanged.
            switch (cMode)
            {
                case "B":
                    Form.grid.ConfigID = 114401;
                    break;
                case "E":
                    Form.grid.ConfigID = 114402;
                    break;
                case "N":
                    Form.grid.ConfigID = 114403;
                    break;
                case "O":
                    Form.grid.ConfigID = 114404;
                    break;
                case "C":
                    Form.grid.ConfigID = 114405;
                    break;          
            }
        }
        #endregion


        #region internal void HClick(object sender, EventArgs e)
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/畅销滞销商品", false);
        }
        #endregion

        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

    }
}
