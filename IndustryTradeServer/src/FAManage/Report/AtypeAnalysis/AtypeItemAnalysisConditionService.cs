/*
 * Item analysis condition page. Initialize adds the base context plus an item tree under
 * XtypeTreeData. Its GetMtypeTreeData hides the base web method and wraps the rows under the
 * "00000" root whatever parTypeId is, before LoadChild fills them in.
 */
namespace IndustryTradeServer.FAManage.Report.AtypeAnalysis
{
    using Galbenia.Web;
    using Galbenia.Web.Ajax;
    using Galbenia.Web.Script;
    using IndustryTradeServer.FAManage.DAL.Report;
    using System.Data;

    public class AtypeItemAnalysisConditionService : AtypeAnalysisConditionParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            base.Context["XtypeTreeData"] = this.GetMtypeTreeData("");
        }

        public TreeNodeData GetMtypeTreeData(string parTypeId)
        {
            DataTable data = MtypeAnalysisDAL.GetMtypeData(parTypeId);
            TreeNodeData node = new TreeNodeData();
            this.LoadChild(node.AddChild("项目资料", "00000"), data, 0);
            return node;
        }
    }
}
