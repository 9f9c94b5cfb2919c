/*
 * Sets up the employee-and-project variant of a two-dimension analysis query condition page.
 * Initialize stores the two display type names before the base initializer runs. The existence
 * check passes the employee module type to a DAL query, and a web method reports whether an
 * account has both CheckMtype and CheckEtype set to 1.
 */
using System.Web;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;

namespace IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition
{
    public class EmployeeMtypeAnalysisConditionService : IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition.MtypeAnalysisConditionParentService
    {
        public override void Initialize()
        {
            // Both names are assigned before base.Initialize is called, so they are already set
            // while the base initializer runs.
            FirstTypeName = "职员";
            SecondTypeName = "项目";
            base.Initialize();
        }

        protected override bool AtypeByAssisExist()
        {
            return IndustryTradeServer.FAManage.DAL.Report.MtypeAnalysisDAL.GetAssisAtypeIsExist(DAL.Report.MtypeAnalysisDAL.ModuleType.EmployeeMtype);
        }

        [WebMethod,NeedSyncProxy]
        public bool CheckAtypeAssistant(string atypeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The batch returns 1 only when a row with this TypeId has both flags at 1, and
                // returns 0 otherwise, so an unknown atypeId gives false rather than an error.
                string strSql = @"if exists(Select 1 From AtypeCw Where TypeId = @TypeId and CheckMtype = 1 and CheckEtype = 1)
                                    Select 1
                                Else
                                    Select 0";
                dbHelper.AddParameter("@TypeId", atypeId);
                return dbHelper.ExecuteIntSQL(strSql) == 1;
            }
        }
    }
}
