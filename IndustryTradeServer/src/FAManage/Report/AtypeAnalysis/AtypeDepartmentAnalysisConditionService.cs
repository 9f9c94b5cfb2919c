/*
 * Condition page for department analysis. On initialization it builds a department tree from the
 * current operator's rows and stores it in the page context as XtypeTreeData.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.DAL.Report;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.Report.AtypeAnalysis
{
    public class AtypeDepartmentAnalysisConditionService : AtypeAnalysisConditionParentService
    {
        public override void Initialize()
        {
            base.Initialize();

            Context["XtypeTreeData"] = GetDtypeTreeData(CurrentUser.GetCurrentUserId());
        }

        private TreeNodeData GetDtypeTreeData(string operatorId)
        {
            DataTable dtypeData = MtypeAnalysisDAL.GetDtypeData(operatorId);

            TreeNodeData root = new TreeNodeData();
            // The fixed top node carries "00000" as its data, and filling starts from level 0.
            LoadChild(root.AddChild("部门资料", (object)"00000"), dtypeData, 0);
            return root;
        }
    }
}
