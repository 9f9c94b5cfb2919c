/*
 * Builds the query-condition page for analysis by project and employee. It names the two
 * dimensions before base setup and then sends an employee tree to the client. AtypeByAssisExist
 * asks the DAL about the MtypeEmployee module. The CheckAtypeAssistant web method checks, with one
 * parameterized SQL query, whether an account tracks both projects and employees.
 */
#region

using IndustryTradeServer.FAManage.DAL.Report;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Common;

#endregion

namespace IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition
{	
	public class MtypeEmployeeAnalysisConditionService : MtypeAnalysisConditionParentService
	{
		public override void Initialize()
		{
            // Both names are assigned before base.Initialize so the base setup can use them.
            FirstTypeName = "项目";
            SecondTypeName = "职员";
			base.Initialize();
            Context["XtypeTreeData"] = GetEtypeTreeData();
		}

        /// <summary>
        /// 判断辅助科目是否存在
        /// </summary>
        /// <returns></returns>
        protected override bool AtypeByAssisExist()
        {
            return MtypeAnalysisDAL.GetAssisAtypeIsExist(MtypeAnalysisDAL.ModuleType.MtypeEmployee);
        }

        /// <summary>
        /// 获取职员
        /// </summary>
        /// <returns></returns>
        private TreeNodeData GetEtypeTreeData()
        {
            DataTable dt = MtypeAnalysisDAL.GetEtypeData();
            TreeNodeData treeNodeData = new TreeNodeData();
            // Creates a root node with id "00000" and lets LoadChild fill it from the employee
            // table, passing 0 as its last argument.
            LoadChild(treeNodeData.AddChild("职员资料", "00000"), dt, 0);
            return treeNodeData;
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckAtypeAssistant(string atypeId)
        {
            using (var dbHelper = ServerCommonLibrary.Common.AppUtils.CreateDBHelper())
            {
                // Yields 1 only when a row exists for this TypeId with both CheckMtype and
                // CheckEtype equal to 1. An unknown id or a single flag set gives 0, so the method
                // returns false.
                string sql = @"if exists(Select 1 From AtypeCw Where TypeId = @TypeId and CheckMtype = 1 and CheckEtype = 1)
                                    Select 1
                                Else
                                    Select 0";
                dbHelper.AddParameter("@TypeId", atypeId);
                return dbHelper.ExecuteIntSQL(sql) == 1;
            }
        }
	}
}
