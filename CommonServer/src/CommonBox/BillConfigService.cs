/*
 * Exposes two web methods for bill settings: GetConfig reads the settings through one
 * stored-procedure wrapper, and SaveConfig writes a batch of selections inside one database
 * transaction. Each list entry becomes one call of the same procedure with mode "M". The batch
 * commits only when no call returns a negative value; otherwise it rolls back and reports false.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace CommonServer.CommonBox
{
    public class BillConfigService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 加载单据参数
        /// </summary>
        /// <param name="cmode"></param>
        /// <param name="lmode"></param>
        /// <param name="vchtype"></param>
        /// <param name="custom1"></param>
        /// <returns></returns>
        [WebMethod]
        public DataTable GetConfig(string cmode, int lmode, int vchtype, int custom1)
        {
            // The values go in as one positional array, with the current user's id always appended
            // last.
            return OperationReportProc.P_Xiwa_GetBillConfig(new object[]{cmode,lmode,vchtype,
                                                                            custom1,CurrentUser.GetCurrentUserId()});
        }

        /// <summary>
        /// 保存单据参数
        /// </summary>
        /// <param name="list"></param>
        /// <param name="lmode"></param>
        /// <returns></returns>
        [WebMethod]
        public bool SaveConfig(object[] list, int lmode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.BeginTransaction();

                for (int i = 0; i < list.Length; i++)
                {
                    // Each element is cast to IHashObject, so an entry of any other type throws
                    // InvalidCastException; its "vchtype" and "selected" keys supply the row
                    // values.
                    IHashObject hashList = (IHashObject)list[i];
                    dbHelper.AddParameter("@cMode", "M");
                    dbHelper.AddParameter("@lMode", lmode);
                    dbHelper.AddParameter("@VchType", hashList["vchtype"]);
                    dbHelper.AddParameter("@Custom1", hashList["selected"]);
                    dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                    int rowsAffected = dbHelper.ExecuteReturnValueProcedure("P_XIWA_GetBillConfig");
                    // A negative result aborts the whole batch and rolls back the rows already
                    // sent, so either every entry is saved or none is.
                    if (rowsAffected < 0)
                    {
                        dbHelper.RollbackTransaction();
                        return false;
                    }
                }
                dbHelper.CommitTransaction();
                return true;
            }
        }

    }
}
