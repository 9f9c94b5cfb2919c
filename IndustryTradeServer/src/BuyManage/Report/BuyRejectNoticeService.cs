/*
 * Serves a reject-notice bill page through web methods that each open their own DbHelper, bind
 * parameters and run one SQL text or stored procedure. Initialize puts a delete-permission flag
 * and the logged-on date into the page context. The header is read straight from DlyNdxReject with
 * joined names. Detail, rights, validation, deletion and saving go through P_Bill_* procedures.
 * DelRejectNotice repeats the permission check from Initialize and also calls CheckBillHasRights
 * before deleting, and the only per-call input besides the arguments is the current user id.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Galbenia.Web;
using System.Data;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;


namespace IndustryTradeServer.BuyManage.Report
{
    /// <summary>
    /// 采购拒检单服务客户端代理
    /// </summary>
    public class BuyRejectNoticeService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // CanDel comes from the same CommonFunc.CheckDetailLimit(2233, 5) call that
            // DelRejectNotice repeats, so this flag only shapes the page and deletion is still
            // checked again.
            Context["CanDel"] = CommonFunc.CheckDetailLimit(2233, 5);
            // billDate gives the page the logged-on date rather than the machine clock.
            Context["billDate"] = CurrentUser.GetCurrentLogOnDate();
        }


        #region 取拒检单头信息
        [WebMethod]
        public DataTable GetDlyNdxReject(Int32 VchCode)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {


                db.AddParameter("@VchCode", VchCode);


                // The LEFT JOINs keep the header row when the partner, employee or department id
                // has no match, leaving that name column null. Pubufts is cast to int as FPubufts
                // so the client can pass it back as the FPubufts argument of CheckRejectNotice. An
                // unknown VchCode yields an empty table, not an error.
                DataTable dtnew = db.ExecuteSQL(@"SELECT Cast(r.Pubufts as int) as FPubufts, 
	                                       r.Date, r.Number,
	                                       r.BtypeId, b.FullName AS BFullName,
	                                       r.EtypeID, e.FullName AS EFullName,
	                                       r.projectid, d.FullName AS DFullName,
	                                       r.summary
                                    FROM DlyNdxReject r
                                    LEFT JOIN dbo.Btype b ON r.BtypeId = b.typeId
                                    LEFT JOIN dbo.Employee e ON r.EtypeID = e.typeId
                                    LEFT JOIN dbo.Department d ON r.projectid = d.typeid
                                    WHERE r.VchCode = @VchCode");
                return dtnew;

            }

        }
        #endregion

        #region 取拒检单明细
        [WebMethod]
        public DataTable GetDlyRejectDetail(Int32 VchCode)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@VchCode", VchCode);
                db.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                // The detail rows depend on the operator as well as the bill, because the
                // procedure also receives OperatorId.
                DataTable rtdt = db.ExecuteProcedure("P_Bill_LoadRejectNoticeDetail");
                return rtdt;
            }
        }
        #endregion

        #region 检查单据合法性
        /// <summary>
        /// 检查单据有效性
        /// </summary>
        /// <param name="VchCode"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckBillIsExits(Int32 VchCode)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@VchCode", VchCode);
                // The IF EXISTS form returns a single 1 or 0, so the result is true only when a
                // header row with this VchCode exists.
                return (db.ExecuteIntSQL(" IF EXISTS(SELECT 1 FROM DlyNdxReject WHERE VchCode = @VchCode) SELECT 1 ELSE SELECT 0  ")) == 1;
            }
        }
       #endregion

        #region 检查权限
        /// <summary>
        /// 检查当前操作员对该拒检单是否有权限
        /// </summary>
        /// <param name="VchCode"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckBillHasRights(Int32 VchCode)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@VchCode", VchCode);
                db.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                // Rights are read from the procedure's return value, not a result set, and any
                // value other than 1 counts as no rights.
                return (db.ExecuteReturnValueProcedure("P_Bill_CheckRejectNoticeRights") == 1);
            }
        }
       #endregion

        #region 检查拒检单
        [WebMethod, NeedSyncProxy]
        public DataTable CheckRejectNotice(Int32 VchCode, Int32 FPubufts, string TitleXml, string DetailXml)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@VchCode", VchCode);
                db.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                // The header timestamp that GetDlyNdxReject returned as FPubufts is handed to the
                // procedure as @TimeStamp.
                db.AddParameter("@TimeStamp", FPubufts);
                db.AddParameter("@TitleXml", TitleXml);
                db.AddParameter("@DetailXml", DetailXml);

                // The procedure's result table is returned as is, and this method interprets none
                // of it.
                return db.ExecuteProcedure("P_Bill_CheckRejectNotice");
            }
        }
        #endregion


        #region 删除拒检单
        [WebMethod]
        public void DelRejectNotice(Int32 Vchcode)
        {
            // Both checks must pass, and the short-circuit skips the rights query when the
            // permission limit already fails. A failure throws before the delete opens its
            // connection.
            if (!CommonFunc.CheckDetailLimit(2233, 5) || !CheckBillHasRights(Vchcode))
                throw new InvalidOperationException("无权删除该拒检单");
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@VchCode", Vchcode);
                db.ExecuteNonQueryProcedure("P_Bill_DelRejectNotice");
            }
        }
        #endregion


        [WebMethod]
        public int SaveData(Int32 FVchCode, string BillDate, string TitleXml, string DetailXml)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@VchCode", FVchCode);
                // BillDate is passed on as the raw string, so any conversion happens inside the
                // procedure.
                db.AddParameter("@Date", BillDate);
                db.AddParameter("@TitleXml", TitleXml);
                db.AddParameter("@DetailXml", DetailXml);
                // The procedure's return value becomes the method's result.
                return db.ExecuteReturnValueProcedure("P_Bill_SaveRejectNotice");
            }
        }

        /// <summary>
        /// 根据职员取默认部门
        /// </summary>
        /// <param name="etypeId"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetDefaultDepartMent(string etypeId)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                IHashObject result = new HashObject();

                db.AddParameter("@EtypeId", etypeId);
                db.AddParameter("@UserId", CurrentUser.GetCurrentUserId());

                // The inner join on IsNull(e.DepartMent, '') drops employees without a department.
                // The EXISTS filter keeps the department only if GetUserDrights lists it for the
                // current user.
                string strSQL = @"Select d.typeId, d.userCode, d.FullName 
                                from DepartMent d inner join Employee e On d.TypeId = IsNull(e.DepartMent, '')
                                Where e.TypeId = @EtypeId and
                                    exists(Select 1 From GetUserDrights(@UserId) Where DtypeId = d.TypeId)";

                DataRow drvData = CommonFunc.ExecuteFirstRowSQL(db, strSQL);

                // When no row qualifies, the three keys are still set to empty strings, so callers
                // find dtypeid, dusercode and dfullname in both cases.
                if (drvData != null)
                {
                    result["dtypeid"] = drvData["typeid"].ToString();
                    result["dusercode"] = drvData["usercode"].ToString();
                    result["dfullname"] = drvData["fullname"].ToString();
                }
                else
                {
                    result["dtypeid"] = "";
                    result["dusercode"] = "";
                    result["dfullname"] = "";
                }


                return result;
            }
        }





    }

}
