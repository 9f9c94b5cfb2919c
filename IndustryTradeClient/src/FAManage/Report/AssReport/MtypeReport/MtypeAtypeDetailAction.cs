/*
 * Subject detail ledger for a single project, built on the assisted-report base. Initialize
 * prepares the account mode dropdown and zero-display columns and then runs the base setup. It
 * restricts the project selector to end-level items and seeds it from PageParams["is_Xtypeid"].
 * The grid layout follows the mode text, and the report title repeats that mode.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.FAManage.Report.AssReport;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;
using IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy;

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport
{
    public class MtypeAtypeDetailAction : AssReportParenAction<MtypeAtypeDetailForm, MtypeAtypeDetailServiceProxy>
    {
        public MtypeAtypeDetailAction(MtypeAtypeDetailForm form)
            : base(form)
        {
        }

        public MtypeAtypeDetailAction()
        {
        }

        public override void Initialize()
        {
            // These two calls run before base.Initialize; moving them after it changes what the
            // base setup sees.
            InitialAccountMode(Form.ddeMode);
            AddDisplayZeroClumns();

            base.Initialize();

            Form.unaccount.BackColor = "CFFAD8";
            Form.accounted.BackColor = "#F1F7F8";
            #region 项目FlexComboBox数据

            Form.edtMtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.OnlyEnd };
            // The id comes from the caller's page parameters. Its full name is fetched later on
            // the dispatcher, and an empty id leaves the text blank.
            Form.edtMtype.Value = PageParams["is_Xtypeid"];

            Form.Dispatcher.BeginInvoke(() => Form.edtMtype.Text = string.IsNullOrEmpty(Form.edtMtype.Value.ToString()) ? "" : Service.GetBasicFullName(Form.edtMtype.Value.ToString(), "Mtype", ""));

            #endregion
        }

        protected override void InitGrid(bool isLoadAType = true)
        {
            /*根据账表状态设置明细账列表*/
            InitGeneralDetailGrid(Form.ddeMode.Text);

            // The base grid setup runs after InitGeneralDetailGrid has laid out the grid for the
            // current mode text.
            base.InitGrid();
        }

        internal override void DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            // The chosen project id is written to both keys before the base handler runs, so
            // whatever the base reloads uses the new project.
            PageParams["is_MtypeId"] = (sender as XWSelectorEdit).Value;
            PageParams["is_Xtypeid"] = (sender as XWSelectorEdit).Value;
            base.DoSelectorSelected(sender, e);
        }

        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            // The title carries the mode text, so it changes with the account mode dropdown.
            action.CMReportName = string.Format("项目科目明细账--{0}", Form.ddeMode.Text);
        }

        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            RefreshGridData();
        }

        protected override MtypeAtypeDetailForm CreateForm()
        {
            return GamlReader.LoadForm<MtypeAtypeDetailForm>("FAManage/Report/AssReport/MtypeReport/MtypeAtypeDetail.gaml");
        }
    }
}
