/*
 * Runs an account analysis by employee. The query button gives a condition dialog a clone of the
 * page parameters. When that dialog raises Ok, its parameters become this form's, the six query
 * fields are reloaded and the analysis reruns. Refresh skips the dialog and reruns from the
 * parameters already held.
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
    public class AtypeEmployeeAnalysisAction :
        AtypeAnalysisParentAction<AtypeEmployeeAnalysisForm, AtypeEmployeeAnalysisServiceProxy>
    {
        public override void Initialize()
        {
            // The module code must be in place before base.Initialize so the shared setup uses it.
            ModuleName = "EAFX";
            base.Initialize();
        }

        internal void btnQueryClick(object sender, EventArgs e)
        {
            AtypeEmployeeAnalysisConditionAction query = new AtypeEmployeeAnalysisConditionAction();
            // The condition dialog is seeded with a clone of this form's parameters so it opens on
            // the current query.
            query.Form.PageParams = Form.PageParams.Clone();
            query.Form.ShowModal();

            query.Form.Ok += (s1, e1) =>
                             {
                                 // Accepted conditions replace this form's parameters. The fields
                                 // ii_level, is_XtypeIDSQL, is_DataType, ii_Account, is_STime and
                                 // is_ETime are then reloaded from them before SetConditionInfo
                                 // and MainRun(false).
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
            // Same reload as the Ok handler, taken from the parameters already held, so the
            // analysis reruns with the last accepted conditions.
            ii_level = PageParams.GetValue<int>("ii_level");
            is_XtypeIDSQL = PageParams.GetValue<string>("is_XtypeIDSQL");
            is_DataType = PageParams.GetValue<string>("is_DataType");
            ii_Account = PageParams.GetValue<int>("ii_Account");
            is_STime = PageParams.GetValue<string>("is_STime");
            is_ETime = PageParams.GetValue<string>("is_ETime");
            SetConditionInfo();
            MainRun(false);
        }



        public AtypeEmployeeAnalysisAction(AtypeEmployeeAnalysisForm form) : base(form)
        {
        }

        public AtypeEmployeeAnalysisAction()
        {
            
        }

        protected override AtypeEmployeeAnalysisForm CreateForm()
        {
            return GamlReader.LoadForm<AtypeEmployeeAnalysisForm>("FAManage/Report/AtypeAnalysis/AtypeEmployeeAnalysis.gaml");
        }
    }
}
