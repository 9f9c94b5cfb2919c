/*
 * Prepares a query condition page: Initialize sets two type captions, runs the inherited setup,
 * then stores a tree built from MtypeAnalysisDAL.GetDtypeData for the current user. The web method
 * CheckAtypeAssistant tests one account row for both CheckMtype and CheckDep.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using IndustryTradeServer.FAManage.DAL.Report;

namespace IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition
{
    /// <summary>
    /// 同列式分析明细账查询条件页业务范例
    /// </summary>
    public class MtypeDepartmentAnalysisConditionService : MtypeAnalysisConditionParentService
    {
        public override void Initialize()
        {
            #region 同列部门分析

            // Set before base.Initialize, so the captions are already in place while it runs.
            FirstTypeName = "项目";
            SecondTypeName = "部门";

            #endregion



            //base.Initialize()使用，说明：1.拿到科目对象xtypeTree显示树菜单；2.设置同列式核算项目对象mtypeTree的可写为false；3.为未知对象赋值

            base.Initialize();
            // Assigned after base.Initialize, so this tree replaces whatever may already be stored
            // under the same key.
            Context["XtypeTreeData"] = GetDtypeTreeData(CurrentUser.GetCurrentUserId());
        }

        protected override bool AtypeByAssisExist()
        {
            return MtypeAnalysisDAL.GetAssisAtypeIsExist(MtypeAnalysisDAL.ModuleType.MtypeDepartment);
        }

        private TreeNodeData GetDtypeTreeData(string operatorId)
        {
            DataTable dataTable = MtypeAnalysisDAL.GetDtypeData(operatorId);

            TreeNodeData tnd = new TreeNodeData();
            // Every loaded row goes under one root node with the fixed id 00000, filled by
            // LoadChild from the table.
            LoadChild(tnd.AddChild("部门资料", "00000"), dataTable, 0);

            return tnd;
        }

        /// <summary>
        /// 判断是否设置了部门项目会计科目
        /// </summary>
        /// <param name="atypeId"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckAtypeAssistant(string atypeId)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string sqlText =
                    @"if exists(Select 1 From AtypeCw Where TypeId = @TypeId and CheckMtype = 1 and CheckDep = 1)
                                    Select 1
                                Else
                                    Select 0";
                db.AddParameter("@TypeId", atypeId);
                // The batch yields 1 or 0; a row with CheckMtype 1 but CheckDep 0 gives 0 and so
                // false, as does an unknown TypeId.
                return (db.ExecuteIntSQL(sqlText) == 1);
            }
        }
    }
}
