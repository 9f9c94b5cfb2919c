/*
 * Manages preset reminder time types. Initialize places a PresetTimeTypePagerSource in
 * Context["dataSource"] before base initialization. DelTimeType first runs checkUsed, which stops
 * the call through CommonFunc.CheckError when any T_OA_TimingCall row references the type, and
 * only then deletes through the shared base-type procedure.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using System.Linq;
using System.Data;

namespace IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo
{
    public class PresetTimeTypeService : PageService
    {
        public override void Initialize()
        {
            HashObject param = new HashObject();
            Context["dataSource"] = new PresetTimeTypePagerSource(AppUtils.ConnectionString, param);


            base.Initialize();
        }
        /// <summary>
        /// 该提醒类型是否被使用
        /// </summary>
        public void checkUsed(int id)
        {

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The batch yields a single scalar, 1 when any timing call uses this type and 0
                // otherwise, which suits ExecuteIntSQL.
                string wSql = @"if exists(select ID from T_OA_TimingCall where PresetTimeType = @PresetTimeType)
                                    SELECT 1 
                                ELSE  
                                    SELECT 0";
                dbHelper.AddParameter("@PresetTimeType", id);

                // A result of 1 makes the condition true, and CheckError is given the in-use
                // message.
                CommonFunc.CheckError(dbHelper.ExecuteIntSQL(wSql) == 1, "该提醒类型已被使用，不能删除！");
            }
        }
        /// <summary>
        /// 删除提醒类型
        /// </summary>
        [WebMethod]
        public void DelTimeType(HashObject param)
        {

            // The id is read from the same param object that is later sent to the procedure.
            this.checkUsed(param.GetValue<int>("id"));//再校验

            // Both mode flags are written into the caller's param object, overwriting any values
            // the client sent under these keys.
            param["pMode"] = "T";
            param["cMode"] = "D";
            OASystemProc.P_OA_EditOABaseType(param);
        }
    }
}
