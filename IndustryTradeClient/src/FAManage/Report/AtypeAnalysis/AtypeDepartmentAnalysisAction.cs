/*
 * Runs an account analysis by department. The query button opens a condition dialog seeded with a
 * clone of the page parameters. On Ok, the result is copied back, six query fields are reloaded
 * from it and the analysis reruns. Refresh repeats the reload and rerun from the parameters
 * already held.
 */
#region

using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.Report.AtypeAnalysis.Proxy;
using ClientCommonLibrary.Common;
using IndustryTradeServer.FAManage.Report.Proxy;
using System.Windows;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls;
using CommonClient;

#endregion

namespace IndustryTradeClient.FAManage.Report.AtypeAnalysis
{
    public class AtypeDepartmentAnalysisAction :
        AtypeAnalysisParentAction<AtypeDepartmentAnalysisForm, AtypeDepartmentAnalysisServiceProxy>
    {
        public override void Initialize()
        {
            // The module code is set before base.Initialize so the shared setup runs with it.
            ModuleName = "DAFX";
            base.Initialize();
        }

        internal void btnQueryClick(object sender, EventArgs e)
        {
            AtypeDepartmentAnalysisConditionAction query = new AtypeDepartmentAnalysisConditionAction();
            // The dialog starts from a clone of this form's parameters, so it opens showing the
            // current conditions.
            query.Form.PageParams = Form.PageParams.Clone();
            query.Form.ShowModal();

            query.Form.Ok += (s1, e1) =>
                             {
                                 // On Ok the dialog's parameters replace this form's. Then
                                 // ii_level, is_XtypeIDSQL, is_DataType, ii_Account, is_STime and
                                 // is_ETime are read back, the condition display is updated, and
                                 // MainRun(false) recomputes.
                                 Form.PageParams = query.Form.PageParams.Clone();
                                 ii_level = PageParams.GetValue<int>("ii_level");
                                 is_XtypeIDSQL = PageParams.GetValue<string>("is_XtypeIDSQL");
                                 is_DataType = PageParams.GetValue<string>("is_DataType");
                                 ii_Account = PageParams.GetValue<int>("ii_Account");
                                 is_STime = PageParams.GetValue<string>("is_STime");
                                 is_ETime = PageParams.GetValue<string>("is_ETime");
                                 SetConditionInfo();
                                 MainRun(false);
                             };

        }

        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            // Reads the same six fields as the Ok handler, but from the current parameters and
            // without the dialog, so a refresh repeats the last accepted query.
            ii_level = PageParams.GetValue<int>("ii_level");
            is_XtypeIDSQL = PageParams.GetValue<string>("is_XtypeIDSQL");
            is_DataType = PageParams.GetValue<string>("is_DataType");
            ii_Account = PageParams.GetValue<int>("ii_Account");
            is_STime = PageParams.GetValue<string>("is_STime");
            is_ETime = PageParams.GetValue<string>("is_ETime");
            SetConditionInfo();
            MainRun(false);
        }



        public AtypeDepartmentAnalysisAction(AtypeDepartmentAnalysisForm form) : base(form)
        {
        }

        public AtypeDepartmentAnalysisAction()
        {
            
        }

        protected override AtypeDepartmentAnalysisForm CreateForm()
        {
            return GamlReader.LoadForm<AtypeDepartmentAnalysisForm>("FAManage/Report/AtypeAnalysis/AtypeDepartmentAnalysis.gaml");
        }
    }
}
