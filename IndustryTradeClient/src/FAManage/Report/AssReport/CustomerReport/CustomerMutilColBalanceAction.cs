/*
 * Drives a multi-column customer balance report filtered by a customer and an account. Both come
 * from PageParams (is_Xtypeid and is_AtypeId) and are shown in two selectors whose full names are
 * looked up through the service. The query dialog merges its parameters into PageParams, and the
 * selectors, the columns and the data are then refreshed in that order. Column building calls
 * InitMutilColGrid before the base InitGrid, and rows without a comment are tinted when rendered.
 */
using System;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using IndustryTradeServer.FAManage.Report.AssReport.CustomerReport.Proxy;

namespace IndustryTradeClient.FAManage.Report.AssReport.CustomerReport
{
    public class CustomerMutilColBalanceAction : AssReportParenAction<CustomerMutilColBalanceForm, CustomerMutilColBalanceServiceProxy>
    {
        public override void Initialize()
        {
            // Zero-display columns are registered before base.Initialize runs.
            AddDisplayZeroClumns();
            base.Initialize();
            Form.grid.AllowRefreshGrid = true;
            Form.edtCustomer.Value = PageParams["is_Xtypeid"];
            (Form.edtCustomer.SelectorPageParams as IDictionary<string, object>)["SelectOption"] = new List<ClientCommonLibrary.Common.BaseSelectOption>() { ClientCommonLibrary.Common.BaseSelectOption.OnlyEndNode };
            // Name lookups are queued on the dispatcher instead of running inline. Customer names
            // come from the Btype source and account names from AtypeCW, and both selector values
            // must hold an id, since ToString is called on them.
            Form.Dispatcher.BeginInvoke(() => { Form.edtCustomer.Text = this.Service.GetBasicFullName(Form.edtCustomer.Value.ToString(), "Btype", ""); });
            Form.edtAtype.Value = PageParams["is_AtypeId"];
            Form.Dispatcher.BeginInvoke(() => { Form.edtAtype.Text = this.Service.GetBasicFullName(Form.edtAtype.Value.ToString(), "AtypeCW", ""); });
        }

        internal void DoBtnQueryClick(object sender, EventArgs e)
        {
            var form = PageManager.ShowModal(String.Format("{0}/FAManage/Report/AssReport/CustomerReport/CustomerMutilColBalanceQuery.gaml", "IndustryTrade"));
            form.Ok += (sender1, e1) =>
            {
                // After the dialog's parameters are merged, both selectors are refreshed
                // synchronously and is_BtypeId is aligned with is_Xtypeid before the grid is
                // rebuilt.
                form.PageParams.CopyTo(PageParams as IDictionary<string, object>);
                Form.edtCustomer.Value = PageParams["is_Xtypeid"];
                Form.edtCustomer.Text = this.Service.GetBasicFullName(Form.edtCustomer.Value.ToString(), "Btype", "");
                PageParams["is_BtypeId"] = PageParams["is_Xtypeid"];
                Form.edtAtype.Value = PageParams["is_AtypeId"];
                Form.edtAtype.Text = this.Service.GetBasicFullName(Form.edtAtype.Value.ToString(), "AtypeCW", "");
                InitGrid();
                // Number-column events are wired after InitGrid so they reach the new columns, and
                // only then is the data loaded.
                SetNumberColumnsEvent();
                RefreshGridData();
            };
        }

        protected override void InitGrid(bool isLoadAType = true)
        {
            // The multi-column setup runs before the base column setup, and isLoadAType is passed
            // through to both.
            InitMutilColGrid(isLoadAType);
            base.InitGrid(isLoadAType);
        }

        internal override void DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            // is_BtypeId takes the value of whichever selector raised the event. is_Xtypeid is
            // left unchanged, and the base handler does the rest.
            PageParams["is_BtypeId"] = (sender as XWSelectorEdit).Value;
            base.DoSelectorSelected(sender, e);
        }

        /// <summary>
        /// 按照是否有备注来设置行的背景色
        /// </summary>
        internal void OnSelfRowRendering(object sender, DataGridRowRenderingEventArgs e)
        {
            // A row whose comment is missing or empty is painted DBE8EE. A row with any comment
            // text stays white, and so does row data that is not an IHashObject.
            var row = e.RowData as Carpa.Collections.IHashObject;
            if (row == null)
                e.BackColor = "white";
            else
                e.BackColor = string.IsNullOrEmpty(row.GetValue<string>("comment", string.Empty)) ? "DBE8EE" : "white";
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            this.Form.Close();
        }

        /// <summary>
        /// 刷新
        /// </summary>
        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            this.RefreshGridData();
        }

        public CustomerMutilColBalanceAction(CustomerMutilColBalanceForm form)
            : base(form)
        {
        }

        public CustomerMutilColBalanceAction()
            : base()
        {
        }

        protected override CustomerMutilColBalanceForm CreateForm()
        {
            // Builds the form from its GAML markup file.
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<CustomerMutilColBalanceForm>(
                "FAManage/Report/AssReport/CustomerReport/CustomerMutilColBalance.gaml");
        }
    }
}
