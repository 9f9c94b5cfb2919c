/*
 * Prepares the query-condition dialog for the item account analysis. It sets the module code and
 * the level default before the shared condition setup. Afterwards it builds the account assist
 * filter from Mtype and Dtype.
 */
#region

using System.Collections.Generic;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.Report.AtypeAnalysis.Proxy;

#endregion

namespace IndustryTradeClient.FAManage.Report.AtypeAnalysis
{
    public class AtypeItemAnalysisConditionAction :
        AtypeAnalysisConditionParentAction<AtypeItemAnalysisConditionForm, AtypeItemAnalysisConditionServiceProxy>
    {
        public override void Initialize()
        {
            ModuleName = "MAFX";
            // Set before base.Initialize so the level combo's default selection is already in
            // effect when the shared setup runs.
            Form.cmbLevel.DefaultSelIndex0 = true;
            base.Initialize();

            // The filter string is built after base.Initialize, from the two assist kinds Mtype
            // and Dtype.
            atypeAssisStr = GetAtypeAssisFilter(new List<AtypeAssis>{AtypeAssis.Mtype,AtypeAssis.Dtype
            });


        }

        public AtypeItemAnalysisConditionAction(AtypeItemAnalysisConditionForm form) : base(form)
        {
        }


        public AtypeItemAnalysisConditionAction()
        {
            
        }

        protected override AtypeItemAnalysisConditionForm CreateForm()
        {
            return GamlReader.LoadForm<AtypeItemAnalysisConditionForm>("FAManage/Report/AtypeAnalysis/AtypeItemAnalysisCondition.gaml");
        }
    }
}
