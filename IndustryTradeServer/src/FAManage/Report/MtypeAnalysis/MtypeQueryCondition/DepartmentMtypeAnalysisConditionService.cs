/*
 * Configures the project analysis condition page for the department-by-project case. It names the
 * two analysis types before the parent's Initialize reads them and chooses the department-project
 * module for the parent's existence check. It also offers a web check of whether one subject is
 * accounted by both department and project.
 */
namespace IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition
{
    #region 引用命名空间


    using Galbenia.Web.Ajax;
    using Galbenia.Web.Script;

    using IndustryTradeServer.FAManage.DAL.Report;
    using ServerCommonLibrary.Common;

    #endregion

    /// <summary>
    /// 部门项目分析条件设置
    /// </summary>
    public class DepartmentMtypeAnalysisConditionService : MtypeAnalysisConditionParentService
    {
        #region 重写方法

        /// <summary>
        /// 加载初始化数据
        /// </summary>
        /// <remarks>部门特殊性</remarks>
        public override void Initialize()
        {
            // Both names must be set before base.Initialize, because the parent reads them for its
            // error message and its getters reject empty values.
            FirstTypeName = "部门";

            SecondTypeName = "项目";

            base.Initialize();
        }

        /// <summary>
        /// 判断是否同时核算第一、第二分析类型
        /// </summary>
        /// <returns>返回是否存在</returns>
        protected override bool AtypeByAssisExist()
        {
            // Called from the parent's Initialize; a false result makes the parent pass a failing
            // condition to CheckError, naming department and project.
            return MtypeAnalysisDAL.GetAssisAtypeIsExist(MtypeAnalysisDAL.ModuleType.DepartmentMtype);
        }
        #endregion

        #region 公有方法

        /// <summary>
        /// 科目核算部门项目
        /// </summary>
        /// <param name="atypeId">科目Id</param>
        /// <returns>true-科目核算了部门项目,false-没有核算</returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckAtypeAssistant(string atypeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Yields 1 only when the subject row has both CheckMtype and CheckDep set to 1,
                // otherwise 0, so an unknown id also gives false. The id is bound as a parameter,
                // and the helper is disposed by the using block.
                string strSql = @"if exists(Select 1 From AtypeCw Where TypeId = @TypeId and CheckMtype = 1 and CheckDep = 1)
                                    Select 1
                                Else
                                    Select 0";

                dbHelper.AddParameter("@TypeId", atypeId);

                return dbHelper.ExecuteIntSQL(strSql) == 1;
            }
        }
        #endregion
    }
}
