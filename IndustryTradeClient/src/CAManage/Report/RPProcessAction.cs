/*
 * Runs a report page whose behaviour depends on the "vchtype" page parameter, which defaults to 0
 * when absent. Initialize registers two column names in needRedCol and passes them, with vchtype
 * and the grid, to a hook. vchtype also sets the grid's ConfigID on loading and picks the
 * report-title suffix. Default captions come from the server context, and print master data is
 * left to PrintCommon. After load, the grid is sized from the panel's measured width.
 */
using System;
using System.Windows;
using Galbenia.Windows;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.CAManage.Report.Proxy;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using CommonClient.Report;
using System.Windows.Controls;

namespace IndustryTradeClient.CAManage.Report
{[ClientComponent(ACCLevel.Full)]
    public class RPProcessAction : DetailReportParentAction<RPProcessForm, RPProcessServiceProxy>
    {
        public RPProcessAction(RPProcessForm form)
            : base(form)
        {
        }

        public RPProcessAction() {
        }

        protected override RPProcessForm CreateForm()
        {
           return GamlReader.LoadForm<RPProcessForm>("CAManage/Report/RPProcess.gaml");
        }


        public override void Initialize()
        {
            base.Initialize();
            // The column names must be in needRedCol before the hook call on the next line,
            // because the hook receives this same collection.
            needRedCol.Add("billtotal");
            needRedCol.Add("total");
            HookObject.HookBillRPProcessInitGrid(PageParams.GetValue<int>("vchtype", 0), Form.grid, needRedCol);

        }

        protected override void InitDefaultShowCaptions()
        {
            // Each caption is looked up in the server context, cast to GamlContext, and added as
            // text in this order: date, number, summary, total.
            defaultShowCaptions.Add((((GamlContext)base.ServerContext)["captiondate"]).ToString());
            defaultShowCaptions.Add((((GamlContext)base.ServerContext)["captionnumber"]).ToString());
            defaultShowCaptions.Add((((GamlContext)base.ServerContext)["captionsummary"]).ToString());
            defaultShowCaptions.Add((((GamlContext)base.ServerContext)["captiontotal"]).ToString());
        }

        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            PrintCommon.LoadPrintMasterData(ref e);
        }

        internal void DoLoading(object sender, EventArgs e) {
            // The grid's ConfigID follows the voucher type, so vchtype 0 is used when the page
            // parameter is missing.
            Form.grid.ConfigID = PageParams.GetValue<int>("vchtype", 0);
        }

        protected override void SetReportTitle(CMReportAction action)
        {
            if (Form != null)
            {
                action.CMReportName = Form.Title;
                // Only vchtype 6 and 45 get a suffix, the purchase-return or the sales-return one.
                // Every other value keeps the plain form title.
                if (PageParams.GetValue<int>("vchtype", 0) == 6)
                    action.CMReportName = Form.Title + "(采购退货单)";
                else if (PageParams.GetValue<int>("vchtype", 0) == 45)
                    action.CMReportName = Form.Title + "(销售退货单)";
            }
        }

        internal void DoLoaded(object sender, System.EventArgs e)
        {
            // Measuring with unbounded size makes DesiredSize report the panel's natural width.
            // For example, a desired width of 800 gives the grid MaxWidth 780 and Width 765.
            Form.panel.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
            Form.grid.MaxWidth = Form.panel.DesiredSize.Width - 20;
            Form.grid.Width = Form.panel.DesiredSize.Width - 35;
        }
    }
}
