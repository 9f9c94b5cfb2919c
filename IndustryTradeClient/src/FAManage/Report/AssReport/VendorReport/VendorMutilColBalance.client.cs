/*
 * Drives a multi-column vendor balance report with vendor and account selectors. On start it adds
 * the zero-display columns, runs base initialisation, fills both selectors from is_Xtypeid and
 * is_AtypeId and resolves their full names through the service. The query button opens a modal
 * query page; on Ok its parameters are copied into the page, and the grid is rebuilt and reloaded.
 * Rows without a comment are tinted.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using IndustryTradeServer.FAManage.Report.AssReport.VendorReport;
using IndustryTradeServer.FAManage.Report.AssReport.VendorReport.Proxy;
using Carpa.Collections;

namespace IndustryTradeClient.FAManage.Report.AssReport.VendorReport
{
    public class VendorMutilColBalanceAction : AssReportParenAction<VendorMutilColBalanceForm, VendorMutilColBalanceServiceProxy>
    {

        public override void Initialize()
        {
            AddDisplayZeroClumns();
            base.Initialize();

            // Only the ids are set here; names are fetched later via the dispatcher, with type
            // Btype for the vendor and AtypeCW for the account.
            Form.edtVendor.Value = PageParams["is_Xtypeid"];
            ((SelectorEdit)Form.edtVendor).SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.SelectMulti };
            Form.Dispatcher.BeginInvoke(new Action(
                () => Form.edtVendor.Text = Service.GetBasicFullName(Form.edtVendor.Value.ToString(), "Btype", "")));

            Form.edtAtype.Value = PageParams["is_AtypeId"];
            Form.Dispatcher.BeginInvoke(new Action(
                () => Form.edtAtype.Text = Service.GetBasicFullName(Form.edtAtype.Value.ToString(), "AtypeCW", "")));
        }

        internal void DoBtnQueryClick(object sender, EventArgs e)
        {
            var form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/AssReport/VendorReport/VendorMutilColBalanceQuery.gaml", "IndustryTrade"));
            form.Ok += (sender1, e1) =>
            {
                form.PageParams.CopyTo(PageParams);

                Form.edtVendor.Value = PageParams["is_Xtypeid"];
                Form.edtVendor.Text = Service.GetBasicFullName(Form.edtVendor.Value.ToString(), "Btype", "");

                // is_BtypeId mirrors is_Xtypeid, so the vendor chosen in the query page is also
                // held under the key DoSelectorSelected writes.
                PageParams["is_BtypeId"] = PageParams["is_Xtypeid"];

                Form.edtAtype.Value = PageParams["is_AtypeId"];
                Form.edtAtype.Text = Service.GetBasicFullName(Form.edtAtype.Value.ToString(), "AtypeCW", "");
                // Layout and number-column events are rebuilt before RefreshGridData, so the
                // reload fills the columns set up for the new conditions.
                InitGrid();
                SetNumberColumnsEvent();
                RefreshGridData();
            };
        }
        protected override void InitGrid(bool isLoadAType = true)
        {
            // The multi-column layout is built first, then the base grid setup runs with the same
            // flag.
            InitMutilColGrid(isLoadAType);
            base.InitGrid(isLoadAType);
        }

        internal override void DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            // The picked selector's value is stored as is_BtypeId before the base handler runs.
            PageParams["is_BtypeId"] = (sender as XWSelectorEdit).Value;
            base.DoSelectorSelected(sender, e);
        }

        internal void OnSelfRowRendering(object sender, DataGridRowRenderingEventArgs e)
        {
            var HashObject = e.RowData as IHashObject;
            // Rows that are not IHashObject stay white; others are tinted DBE8EE when comment is
            // missing or empty.
            if (HashObject == null) e.BackColor = "white";
            else e.BackColor = string.IsNullOrEmpty(HashObject.GetValue<string>("comment", string.Empty)) ? "DBE8EE" : "white";
        }

        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            RefreshGridData();
        }
        public VendorMutilColBalanceAction(VendorMutilColBalanceForm form) : base(form) { }
        public VendorMutilColBalanceAction() { }

        protected override VendorMutilColBalanceForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<VendorMutilColBalanceForm>("FAManage/Report/AssReport/VendorReport/VendorMutilColBalance.gaml");
        }

    }
}
