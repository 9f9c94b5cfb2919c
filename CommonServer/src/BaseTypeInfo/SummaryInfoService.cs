/*
 * Prepares the add and edit page for entries in T_CW_Abstract and saves them. Initialize reads
 * cmode and baseData from the page parameters. In "U" mode it checks that the row with baseData's
 * id still exists; otherwise it checks the parent row named by parid and writes parid into
 * baseData. It then places the detail hash, the list of top-level rows and a title into the
 * context. SType checks the parent again before calling the add procedure.
 */
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;
using Galbenia.Web.Ajax;

namespace CommonServer.BaseTypeInfo
{
    public class SummaryInfoService : BaseSimpleTypeInfoService
    {
        public override void Initialize()
        {
            string cmode = base.PageParams.GetValue<string>("cmode");
            IHashObject baseData = base.PageParams.GetValue<IHashObject>("baseData");
            // baseData is dereferenced without a null check, so the page parameter must be
            // supplied. The id is read in both modes but used only in "U" mode.
            int idValue = baseData.GetValue<int>("id");
            if (cmode == "U")
            {
                CommonFunc.CheckError((!CheckIsDeleteSummary(idValue)), "摘要已被删除，不能修改。");
            }
            else
            {
                int pid = base.PageParams.GetValue<int>("parid");
                // parid is copied into baseData so that it reaches the client inside
                // SummaryDetail.
                baseData["parid"] = pid;
                CommonFunc.CheckError((!CheckIsDeleteSummary(pid)), "摘要类别已被删除，不能新增摘要。");
            }
            base.Context["SummaryDetail"] = baseData;
            base.Context["TypeList"] = BindType();

            if (cmode == "U")
                base.Context["Title"] = "修改摘要";
            else
                base.Context["Title"] = "新增摘要";
        }
        
        /// <summary>
        /// Returns true when a T_CW_Abstract row with this id exists. Callers negate the result, so
        /// the condition handed to CheckError is that the row is gone.
        /// </summary>
        private bool CheckIsDeleteSummary(int id)
        {
            using (var db = AppUtils.CreateDBHelper())
            {
                var IsExistsSql = @"if exists(select 1 from T_CW_Abstract where id = {0})
                                    Select 1
                                Else
                                    Select 0";
                IsExistsSql = string.Format(IsExistsSql, id);
                return db.ExecuteIntSQL(IsExistsSql) == 1;
            }
        }
        
        [WebMethod]
        public bool SType(string typeid, string parid, string szAbstract, string namepy, string usercode, string cMode)
        {
            CommonFunc.CheckError((!CheckIsDeleteSummary(AppUtils.ToInt32(parid))), "摘要类别已被删除，请重新选择。");
            // Arguments are passed by position in this order. A procedure result of 0 or more
            // counts as success; a negative result returns false.
            return BaseInfoProc.P_CW_AddAbstractItem(new object[] { typeid, parid, szAbstract, namepy, usercode, cMode }) >= 0;
        }

        [WebMethod]
        private DataTable BindType()
        {
            // Lists only rows with ParId 0 and exposes id as parid, the same key that Initialize
            // writes into baseData.
            string sql = "SELECT [id] as parid,abstract FROM T_CW_Abstract WHERE ParId=0 ORDER BY id";

            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                return db.ExecuteSQL(sql);
            }
        }
    }
}
