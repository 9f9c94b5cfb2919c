/*
 * Sets up the customer analysis condition form on top of AtypeAnalysisConditionParentAction. The
 * module name and the level combo default are set before base.Initialize runs. The account
 * assistant filter string is built after it, from the Mtype and Dtype entries.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;
using IndustryTradeServer.FAManage.Report.AtypeAnalysis.Proxy;
using IndustryTradeClient.FAManage.Common;
using Carpa.Collections;

namespace IndustryTradeClient.FAManage.Report.AtypeAnalysis
{
    public class AtypeCustomerAnalysisConditionAction : AtypeAnalysisConditionParentAction<AtypeCustomerAnalysisConditionForm, AtypeCustomerAnalysisConditionServiceProxy>
    {
        public override void Initialize()
        {
            
            // ModuleName and DefaultSelIndex0 are assigned before base.Initialize, so they are
            // already set when the base initialization runs.
            ModuleName = "CAFX";
            Form.cmbLevel.DefaultSelIndex0 = true;
            base.Initialize();
            atypeAssisStr = GetAtypeAssisFilter(new List<AtypeAssis>() { AtypeAssis.Mtype, AtypeAssis.Dtype });//往来档案的单位类别和客户类别
        }
        public AtypeCustomerAnalysisConditionAction(AtypeCustomerAnalysisConditionForm form): base(form)
        {
        }
        public AtypeCustomerAnalysisConditionAction()
        { 
        }
        protected override AtypeCustomerAnalysisConditionForm CreateForm()
        {
            // The form and its layout come from this GAML resource path.
            return GamlReader.LoadForm<AtypeCustomerAnalysisConditionForm>("FAManage/Report/AtypeAnalysis/AtypeCustomerAnalysisCondition.gaml");
        }
    }
}
