/*
 * Condition page for customer-and-project analysis. It names its two dimensions before the
 * inherited setup runs and reports whether any subject tracks this pairing. It also lets the
 * client check whether a single subject has both flags set.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.DAL.Report;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition
{
    public class CustomerMtypeAnalysisConditionService : MtypeAnalysisConditionParentService
    {
        public override void Initialize()
        {
            // Assigned before base.Initialize so both names are already set while it runs.
            FirstTypeName = "客户";
            SecondTypeName = "项目";
            base.Initialize();
        }

        protected override bool AtypeByAssisExist()
        {
            return MtypeAnalysisDAL.GetAssisAtypeIsExist(MtypeAnalysisDAL.ModuleType.CustomerMtype);
        }

        /// <summary>
        /// 检查科目是否核算了客户和项目
        /// </summary>
        /// <param name="atypeId"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckAtypeAssistant(string atypeId)
        {
            using (Galbenia.Web.Script.DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Returns 1 only when the same subject row has both CheckMtype and CheckClient
                // set. A subject with only one of them yields false.
                string sql = @"if exists(Select 1 From AtypeCw Where TypeId = @TypeId and CheckMtype = 1 and CheckClient = 1)
                                    Select 1
                                Else
                                    Select 0";
                dbHelper.AddParameter("@TypeId", atypeId);

                return dbHelper.ExecuteIntSQL(sql) == 1;
            }
        }
    }
}
