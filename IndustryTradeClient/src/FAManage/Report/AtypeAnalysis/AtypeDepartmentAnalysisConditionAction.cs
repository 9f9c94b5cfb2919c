/*
 * Sets up the department analysis condition screen. Initialize sets the module code and makes the
 * level dropdown default to its first entry, then runs base initialization. It then builds the
 * account assist filter from the Mtype and Dtype values. CreateForm loads the form from its gaml
 * layout.
 */
using System.Collections.Generic;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using IndustryTradeServer.FAManage.Report.AtypeAnalysis.Proxy;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
namespace IndustryTradeClient.FAManage.Report.AtypeAnalysis
{
    public class AtypeDepartmentAnalysisConditionAction : AtypeAnalysisConditionParentAction<AtypeDepartmentAnalysisConditionForm, AtypeDepartmentAnalysisConditionServiceProxy>
    {
        public override void Initialize()
        {
            ModuleName = "DAFX";
            // This is set before base.Initialize, so the first-entry default is already in place
            // while base setup runs.
            Form.cmbLevel.DefaultSelIndex0 = true;
            base.Initialize();
            atypeAssisStr = GetAtypeAssisFilter(new List<AtypeAssis> { AtypeAssis.Mtype, AtypeAssis.Dtype });
        }

        public AtypeDepartmentAnalysisConditionAction(AtypeDepartmentAnalysisConditionForm form) : base(form) { }

        public AtypeDepartmentAnalysisConditionAction() { }

        protected override AtypeDepartmentAnalysisConditionForm CreateForm()
        {
            return GamlReader.LoadForm<AtypeDepartmentAnalysisConditionForm>("FAManage/Report/AtypeAnalysis/AtypeDepartmentAnalysisCondition.gaml");
        }
    }
}
