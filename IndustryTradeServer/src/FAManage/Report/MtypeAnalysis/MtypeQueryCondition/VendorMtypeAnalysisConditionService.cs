/*
 * Supplies query conditions for the vendor analysis report. It names the two dimensions, vendor
 * and project, before the base initialization runs. It answers the base class's check for accounts
 * that carry a vendor assistant, and lets the client ask whether one account checks both vendor
 * and project.
 */
using IndustryTradeServer.FAManage.DAL.Report;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;

using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition
{
    /// <summary>
    ///供应商分析表查询条件服务
    /// </summary>
    public class VendorMtypeAnalysisConditionService : MtypeAnalysisConditionParentService
    {
        public override void Initialize()
        {
            // Set ahead of base.Initialize so the names are already in place when it runs.
            FirstTypeName = "供应商";
            SecondTypeName = "项目";
            base.Initialize();
        }


        /// <summary>
        /// 检查经营科目是否含变量供应商
        /// </summary>
        /// <returns></returns>
        protected override bool AtypeByAssisExist()
        {
            return MtypeAnalysisDAL.GetAssisAtypeIsExist(MtypeAnalysisDAL.ModuleType.VendorMtype);
        }


        /// <summary>
        /// 检查科目是否含供应商或者项目（汇总里表格里大类为一列的情况下需要唯一的检查，供应商、项目都需要选择的）
        /// </summary>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public bool CheckAtypeAssistant(string atypeId)
        {
            using (var db = AppUtils.CreateDBHelper())
            {
                // Yields 1 only when the account has both CheckMtype and CheckBtype equal to 1; an
                // unknown TypeId or an account with only one of them yields 0, so the method
                // returns false.
                string selectSQL = @"if exists(Select 1 From AtypeCw Where TypeId = @TypeId and CheckMtype = 1 and CheckBtype = 1)
                                    Select 1
                                Else
                                    Select 0";

                db.AddParameter("@TypeId", atypeId);
                return db.ExecuteIntSQL(selectSQL) == 1;
            }
        }
    }
}
