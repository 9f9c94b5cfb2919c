/*
 * Drives the project-vendor detail-ledger report. Initialize fixes the vendor basic type and
 * detail query mode, runs base setup, and loads data at once. The report title combines the
 * query-type and view-type texts, and the refresh button reloads through RefreshData.
 */
using System;
using IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using System.Windows.Controls;
using System.Windows;

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport
{
    /// <summary>
    /// 项目供应商明细帐
    /// </summary>
    public class MtypeVendorDetailAction : MtypeAccountParentAction<MtypeVendorDetailForm, MtypeVendorAccountServiceProxy>
    {
        public override void Initialize()
        {
            MtypeMode = MtypeBaiscType.BasicVendor;
            // AtDetail selects detail-ledger mode, unlike the general-ledger actions that set
            // AtGeneral.
            QueryMode = AccountType.AtDetail;
            base.Initialize();
            LoadData();
        }

        #region 报表工具栏控制

        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            // The title takes the trimmed display texts of the query-type and view-type editors,
            // for example 项目供应商[X]明细账--Y.
            action.CMReportName = string.Format("项目供应商[{0}]明细账--{1}", edtQueryType.Text.Trim(), edtViewType.Text.Trim());
        }

        #endregion

        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            // The refresh button calls RefreshData, not LoadData as the employee ledger's refresh
            // does.
            this.RefreshData();
        }

        #region  Constructor

        public MtypeVendorDetailAction(MtypeVendorDetailForm form) : base(form) { }

        public MtypeVendorDetailAction() { }

        #endregion

        #region CreateForm

        protected override MtypeVendorDetailForm CreateForm()
        {
            return GamlReader.LoadForm<MtypeVendorDetailForm>("FAManage/Report/AssReport/MtypeReport/MtypeVendorDetail.gaml");
        }

        #endregion
    }
}
