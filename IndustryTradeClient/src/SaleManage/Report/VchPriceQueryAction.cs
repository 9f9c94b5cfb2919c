/*
 * Backs a voucher price query report. It loads the layout from gaml, supplies no query condition
 * of its own, and from a selected row opens the bill it refers to through BillInterFace.
 */
using System;
using CommonClient.Report;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using CommonClient.Common;
using IndustryTradeServer.SaleManage.Report.Proxy;
using Carpa.Net;
using Carpa.Collections;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills;

namespace IndustryTradeClient.SaleManage.Report
{
    public class VchPriceQueryAction : BaseReportAction<VchPriceQueryForm, VchPriceQueryServiceProxy>
    {
        public VchPriceQueryAction(VchPriceQueryForm form) : base(form)
        {
        }

        public VchPriceQueryAction()
        {
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override VchPriceQueryForm CreateForm()
        {
            return GamlReader.LoadForm<VchPriceQueryForm>("SaleManage/Report/VchPriceQuery.gaml");
        }

        /// <summary>
        /// Returns null instead of building a condition from queryCondition.
        /// </summary>
        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return null;
        }

        /// <summary>
        /// Quits silently when no row is selected, the row lacks vchcode or vchtype, or either
        /// value is 0 or negative. Otherwise both numbers go into a FunParams and AllLoadBill opens
        /// that bill; a row with vchcode 1203 and vchtype 11, for example, opens that voucher.
        /// </summary>
        internal void BtnViewBillClick(object sender, EventArgs e)
        {
            IHashObject selRow = grid.SelectedRowData;
            if (selRow == null)
                return;
            if (!selRow.ContainsKey("vchcode") || !selRow.ContainsKey("vchtype"))
                return;
            int vchcode = AppUtils.ToInt32(selRow.GetValue<int>("vchcode"));
            int vchType = AppUtils.ToInt32(selRow.GetValue<int>("vchtype"));
            if (vchcode <= 0 || vchType <= 0)
                return;
            FunParams fp = new FunParams();
            fp.vchcode = vchcode;
            fp.vchtype = vchType;
            new BillInterFace().AllLoadBill(fp);
        }

        /// <summary>
        /// Opens the same help topic as the sales summary report.
        /// </summary>
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/销售汇总表", false);
        }
    }
}
