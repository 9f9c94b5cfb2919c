/*
 * Defines two analysis-condition pages, one for vendors and one for employees, which differ only
 * in form, service proxy, gaml path and ModuleName. Each sets its module name and the level
 * combo's default before the shared base setup. It then builds the account filter string from the
 * Mtype and Dtype auxiliary kinds.
 */
using System.Collections.Generic;

using Grasp.IndustryTrade.Controls.CMControls;

using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.Report.AtypeAnalysis.Proxy;

namespace IndustryTradeClient.FAManage.Report.AtypeAnalysis
{
    public class AtypeVendorAnalysisConditionAction : AtypeAnalysisConditionParentAction<AtypeVendorAnalysisConditionForm, AtypeVendorAnalysisConditionServiceProxy>
    {
        public override void Initialize()
        {
            // ModuleName and the level default are set before base.Initialize runs; atypeAssisStr
            // is assigned after it, so that value is the one left in place.
            ModuleName = "SAFX";
            Form.cmbLevel.DefaultSelIndex0 = true;
            base.Initialize();
            atypeAssisStr = GetAtypeAssisFilter(new List<AtypeAssis> { AtypeAssis.Mtype, AtypeAssis.Dtype });
        }

        public AtypeVendorAnalysisConditionAction(AtypeVendorAnalysisConditionForm form)
            : base(form)
        {
        }

        public AtypeVendorAnalysisConditionAction()
        {
        }

        protected override AtypeVendorAnalysisConditionForm CreateForm()
        {
            return GamlReader.LoadForm<AtypeVendorAnalysisConditionForm>(
                "FAManage/Report/AtypeAnalysis/AtypeVendorAnalysisCondition.gaml");
        }
    }

    public class AtypeEmployeeAnalysisConditionAction : AtypeAnalysisConditionParentAction<AtypeEmployeeAnalysisConditionForm, AtypeEmployeeAnalysisConditionServiceProxy>
    {
        public override void Initialize()
        {
            // Same sequence as the vendor page; only the module name differs.
            ModuleName = "EAFX";
            Form.cmbLevel.DefaultSelIndex0 = true;
            base.Initialize();
            atypeAssisStr = GetAtypeAssisFilter(new List<AtypeAssis> { AtypeAssis.Mtype, AtypeAssis.Dtype });
        }

        public AtypeEmployeeAnalysisConditionAction(AtypeEmployeeAnalysisConditionForm form)
            : base(form)
        {
        }

        public AtypeEmployeeAnalysisConditionAction()
        {
        }

        protected override AtypeEmployeeAnalysisConditionForm CreateForm()
        {
            return GamlReader.LoadForm<AtypeEmployeeAnalysisConditionForm>(
                "FAManage/Report/AtypeAnalysis/AtypeEmployeeAnalysisCondition.gaml");
        }
    }
}
