/*
 * Condition page for customer analysis by account. Initialize adds a customer tree to the context,
 * built from the customer rows this user may see.
 */
using System.Data;

using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
namespace IndustryTradeServer.FAManage.Report.AtypeAnalysis
{
    public class AtypeCustomerAnalysisConditionService : AtypeAnalysisConditionParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            // The tree is filtered by the logged-in user's id, so different users can get
            // different trees.
            Context["XtypeTreeData"] = GetCtypeTreeData(CurrentUser.GetCurrentUserId());
        }

        private TreeNodeData GetCtypeTreeData(string operatorId)
        {
            DataTable dtType = DAL.Report.MtypeAnalysisDAL.GetCtypeData(operatorId);

            TreeNodeData root = new TreeNodeData();
            // All customers hang under one root node labelled 客户资料 with key "00000"; LoadChild
            // then fills it from dtType starting at level 0.
            LoadChild(root.AddChild("客户资料", "00000"), dtType, 0);

            return root;
        }
    }
}
