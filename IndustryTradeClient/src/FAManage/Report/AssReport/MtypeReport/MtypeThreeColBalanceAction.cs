/*
 * Drives the project three-column balance screen, with PageParams as the shared state for its
 * handlers. Initialize first prepares the mode dropdown and the zero columns and runs the base
 * setup. It then fills the project and account editors from PageParams and queues their
 * display-name lookups on the form's dispatcher. The query dialog copies its parameters into
 * PageParams, and the selector handlers write the chosen ids back into it before they delegate to
 * the base handler. The Detail button hands a clone of PageParams to the detail report.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeClient.FAManage.Report.AssReport;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;
using IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary;

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport
{
    public class MtypeThreeColBalanceAction : AssReportParenAction<MtypeThreeColBalanceForm, MtypeThreeColBalanceServiceProxy>
    {
        public MtypeThreeColBalanceAction(MtypeThreeColBalanceForm form)
            : base(form)
        {
        }

        public MtypeThreeColBalanceAction()
        {
        }

        protected override MtypeThreeColBalanceForm CreateForm()
        {
            return GamlReader.LoadForm<MtypeThreeColBalanceForm>("FAManage/Report/AssReport/MtypeReport/MtypeThreeColBalance.gaml");
        }

        #region Initialize

        public override void Initialize()
        {
            base.InitialAccountMode(Form.ddeMode);
            this.AddDisplayZeroClumns();

            base.Initialize();
            Form.edtMtype.Value = PageParams["is_Xtypeid"];

            var atypeSelectOptions = new List<BaseSelectOption> { AtypeSelectOption.Asset };
            var mtypeSelectOptions = new List<BaseSelectOption> { MtypeSelectOption.Project };
            Form.edtAtype.SelectorPageParams["SelectOption"] = atypeSelectOptions;
            Form.edtMtype.SelectorPageParams["SelectOption"] = mtypeSelectOptions;

            // BeginInvoke queues the name lookup to run later on the form's dispatcher, after
            // Initialize has returned.
            Form.Dispatcher.BeginInvoke(() =>
            {
                // An empty is_Xtypeid leaves the text blank and makes no service call. Otherwise
                // the full name is fetched for the editor's value.
                Form.edtMtype.Text = string.IsNullOrEmpty(PageParams["is_Xtypeid"].ToString()) ? "" : Service.GetBasicFullName(Form.edtMtype.Value.ToString(), "Mtype", "");
                // levelid narrows the project selector to the checkMtypeId that is held in
                // PageParams.
                Form.edtMtype.SelectorPageParams["levelid"] = PageParams.GetValue<string>("checkMtypeId");
            });

            // This is a fixed filter code passed to the account selector.
            Form.edtAtype.SelectorPageParams["CheckAssis"] = "0000100000";
            Form.edtAtype.Value = PageParams["is_AtypeId"];
            Form.Dispatcher.BeginInvoke(() =>
            {
                // Unlike the project name, the account name is always looked up, even when the
                // value is empty.
                Form.edtAtype.Text = Service.GetBasicFullName(Form.edtAtype.Value.ToString(), "AtypeCW", "");
            });
        }

        #endregion Initialize

        #region Event

        internal void DoBtnQueryClick(object sender, EventArgs e)
        {
            var form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/AssReport/MtypeReport/MtypeThreeColBalanceQuery.gaml", "IndustryTrade"));
            // This handler runs only when the dialog is confirmed. The dialog's parameters
            // overwrite the matching entries in this page's PageParams.
            form.Ok += (sender1, e1) =>
            {
                form.PageParams.CopyTo(PageParams);
                Form.edtMtype.SelectorPageParams["levelid"] = PageParams.GetValue<string>("checkMtypeId");
                Form.edtMtype.Value = PageParams["is_Xtypeid"];
                Form.edtMtype.Text = string.IsNullOrEmpty(PageParams["is_Xtypeid"].ToString()) ? "" : Service.GetBasicFullName(Form.edtMtype.Value.ToString(), "Mtype", "");
                Form.edtAtype.Value = PageParams["is_AtypeId"];
                Form.edtAtype.Text = Service.GetBasicFullName(Form.edtAtype.Value.ToString(), "AtypeCW", "");
                // is_MtypeId takes the chosen project id. is_Xtypeid is then re-read from the
                // editor, which was just set from that same id.
                PageParams["is_MtypeId"] = PageParams["is_Xtypeid"];
                PageParams["is_Xtypeid"] = Form.edtMtype.Value;
                // The grid is rebuilt for the current mode and its numeric column events are
                // attached before the data is reloaded.
                InitGrid(true);
                SetNumberColumnsEvent();
                RefreshGridData();
            };
        }

        /// <summary>
        /// 明细按钮点击后跳转至明细账报表界面的执行方法
        /// </summary>
        internal void DoBtnDetailClick(object sender, EventArgs e)
        {
            var action = new MtypeThreeColDetailAction();
            // The detail report gets a clone, so its edits do not leak back into this page.
            // DisplayMode carries the current mode text.
            action.PageParams = this.PageParams.Clone();
            action.PageParams["DisplayMode"] = Form.ddeMode.Text;
            action.ExecuteMDI();
        }

        #endregion Event

        #region Common

        protected override void InitGrid(bool isLoadAType = true)
        {
            // The isLoadAType argument is ignored. The grid is always laid out for the current
            // mode, and then the base is called with true.
            this.InitGeneralDetailGrid3(Form.ddeMode.Text);
            base.InitGrid(true);
        }

        internal void Atype_DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            var retRecords = e.Form.FindControl<HiddenField>("retRecords");
            // Only the first selected record is used. The list must hold at least one record, and
            // that record must be an Atype for CheckMtypeID to be read.
            var account = ((List<BaseInfo>)retRecords.Value)[0] as Atype;
            // The project selector is limited to the chosen account's project level, and that
            // level is stored for later queries.
            Form.edtMtype.SelectorPageParams["levelid"] = account.CheckMtypeID;
            PageParams["checkMtypeId"] = account.CheckMtypeID;
            PageParams["is_MtypeId"] = Form.edtMtype.Value;
            PageParams["is_AtypeId"] = Form.edtAtype.Value;
            base.DoSelectorSelected(sender, e);
        }

        internal void Mtype_DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            // Choosing a project updates both is_Xtypeid and is_MtypeId, so the query and detail
            // see the same id.
            PageParams["is_Xtypeid"] = Form.edtMtype.Value;
            PageParams["is_MtypeId"] = Form.edtMtype.Value;
            PageParams["is_AtypeId"] = Form.edtAtype.Value;
            base.DoSelectorSelected(sender, e);
        }

        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            // The mode text is appended to the title. For example, the mode "X" gives "项目三栏总账--X".
            action.CMReportName = string.Format("项目三栏总账--{0}", Form.ddeMode.Text);
        }

        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            this.Form.Close();
        }

        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            // This reloads the data into the existing grid without rebuilding its columns.
            RefreshGridData();
        }

        #endregion Common
    }
}
