/*
 * Opens a vendor analysis report and lets the user change its query conditions. The query button
 * shows a modal condition dialog seeded with a clone of this form's page parameters. When the
 * dialog's Ok fires, the edited parameters are copied back. Level, type SQL, data type, account
 * and start and end time are then read into inherited fields, and SetConditionInfo and
 * MainRun(false) run in that order. Refresh does the same read and rerun from the current
 * parameters without opening the dialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Carpa.Collections;
using Galbenia.Windows.Controls;
using IndustryTradeServer.FAManage.Report.AtypeAnalysis.Proxy;

namespace IndustryTradeClient.FAManage.Report.AtypeAnalysis
{
    public class AtypeVendorAnalysisAction : AtypeAnalysisParentAction<AtypeVendorAnalysisForm, AtypeVendorAnalysisServiceProxy>
    {
        public override void Initialize()
        {
            // Assigned before base.Initialize() so the base initialization already runs with this
            // module name set.
            this.ModuleName = "SAFX";
            base.Initialize();
        }

        internal void btnQueryClick(object sender, EventArgs e)
        {
            var query = new AtypeVendorAnalysisConditionAction();
            // The dialog edits a clone, so its changes reach this form only when the Ok handler
            // copies a fresh clone back.
            query.Form.PageParams = this.Form.PageParams.Clone();


            query.Form.ShowModal();
            query.Form.Ok += (s1, e1) =>
            {
                Form.PageParams = query.Form.PageParams.Clone();
                ii_level = this.PageParams.GetValue<int>("ii_level");
                is_XtypeIDSQL = this.PageParams.GetValue<string>("is_XtypeIDSQL");
                is_DataType = this.PageParams.GetValue<string>("is_DataType");
                ii_Account = this.PageParams.GetValue<int>("ii_Account");
                is_STime = this.PageParams.GetValue<string>("is_STime");
                is_ETime = this.PageParams.GetValue<string>("is_ETime");
                SetConditionInfo();
                MainRun(false);
            };
        }

        /// <summary>
        /// Reruns the report with the parameters already held, using the same keys and call order
        /// as the Ok handler above.
        /// </summary>
        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            ii_level = this.PageParams.GetValue<int>("ii_level");
            is_XtypeIDSQL = this.PageParams.GetValue<string>("is_XtypeIDSQL");
            is_DataType = this.PageParams.GetValue<string>("is_DataType");
            ii_Account = this.PageParams.GetValue<int>("ii_Account");
            is_STime = this.PageParams.GetValue<string>("is_STime");
            is_ETime = this.PageParams.GetValue<string>("is_ETime");

            SetConditionInfo();
            MainRun(false);
        }

        public AtypeVendorAnalysisAction(AtypeVendorAnalysisForm form) : base(form) { }

        public AtypeVendorAnalysisAction() : base() { }
        protected override AtypeVendorAnalysisForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<AtypeVendorAnalysisForm>("FAManage/Report/AtypeAnalysis/AtypeVendorAnalysis.gaml");
        }
    }
}
