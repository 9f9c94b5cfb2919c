/*
 * Page service for the common-voucher list. Initialize clones the page parameters and lets
 * GetIniId put in the id of the first voucher the list filters match. It builds the detail source
 * from that copy, while GetDataSource builds the list source from the unmodified PageParams. Web
 * methods check a voucher's account rights, delete a voucher with its lines, list accounts and
 * voucher types, and decide whether to show the AR/AP subject hint.
 */
using CommonServer.Report;
using System;
using System.Data;
using System.Web;
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.FAManage.BusinessManage
{
    public class GetOftenVoucherService : BaseReportService
    {
        public override void Initialize()
        {
            base.Initialize();
            this.Context["Title"] = "常用凭证";

            // Cloning keeps the added id out of PageParams, which GetDataSource still uses.
            IHashObject param = PageParams.Clone();
            GetIniId(ref param);       
            this.Context["DetailData"] = new GetOftenVoucherDetailDataSource(AppUtils.ConnectionString, param as HashObject);
            // Function 2138 is checked through the GetLimit override, which forwards to
            // CommonFunc.GetLimit.
            this.Context["IsVisible"] = GetLimit(2138);                        
        }
        [WebMethod, NeedSyncProxy]
        public override bool GetLimit(int nFunction)
        {
            return CommonFunc.GetLimit(nFunction);
        }
        [WebMethod, NeedSyncProxy]
        public bool CheckOftenVoucherRights(int Id)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The SQL yields 1 when any line of the voucher uses an account returned by
                // GetUserNotARights for the operator.
                string sql = @"if exists(Select 1 From T_CW_OftenVouchers t Inner Join dbo.GetUserNotARights(@OperatorId) ar On t.AtypeId = ar.AtypeId Where t.Id = @Id)
                                    Select 1
                                Else
                                    Select 0";
                dbHelper.AddParameter("@Id", Id);
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                // So the method returns true only when no such line exists.
                return dbHelper.ExecuteIntSQL(sql) == 0;
            }
        }
        [WebMethod, NeedSyncProxy]
        public void Delete(int id)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Line rows in T_CW_OftenVouchers are deleted before the header in
                // T_CW_OftenVoucher, in one batch on the same id.
                string sql = @"Delete From T_CW_OftenVouchers Where Id = @Id
                                Delete From T_CW_OftenVoucher Where Id = @Id";
                dbHelper.AddParameter("@Id", id);
                dbHelper.ExecuteNonQuerySQL(sql);
            }
        }
        [WebMethod, NeedSyncProxy]
        public DataTable GetPtypeID(int id)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Returns the distinct T_GoodsProp PAtypeId values that also appear as AtypeId on
                // this voucher's lines, with their AtypeCw FullName. FullName is null when no
                // account matches.
                string sql = @"Select t.PAtypeId, a.FullName
                                From T_GoodsProp t 
	                                Left Join AtypeCw a On t.PAtypeId = a.TypeId
	                                Inner Join T_CW_OftenVouchers ofv On t.PatypeId = ofv.AtypeId
                                Where ofv.Id = @Id
                                Group By t.PAtypeId, a.FullName";
                dbHelper.AddParameter("@Id", id);                
                return dbHelper.ExecuteSQL(sql);
            }
        }
        public override void GetDataSource()
        {
            // Uses PageParams directly, without the id GetIniId added to the clone.
            this.Context["dataSource"] = new GetOftenVoucherNdxDataSource(AppUtils.ConnectionString, PageParams as HashObject);
        }
        [WebMethod, NeedSyncProxy]
        public DataTable InitVoucherType()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Rows come back as value/text pairs, limited to the configured vtGroupNo.
                string sql = "Select a.vtid as value, a.vtName as text from T_GBL_VoucherType a where a.GroupNo = @GroupNo";
                dbHelper.AddParameter("@GroupNo", CommonFunc.GetSysValue("vtGroupNo"));
                return dbHelper.ExecuteSQL(sql);
            }
        }
        [WebMethod, NeedSyncProxy]
        public String GetVoucherType(int vouchertypeid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "Select a.vtName as text from T_GBL_VoucherType a where a.GroupNo = @GroupNo and a.vtid = @VtId";
                dbHelper.AddParameter("@GroupNo", CommonFunc.GetSysValue("vtGroupNo"));
                dbHelper.AddParameter("@VtId", vouchertypeid);
                // Returns the text column of the row matched by group and vtid.
                return dbHelper.ExecuteSingleRowSQL(sql)["text"].ToString();
            }
        }

        [WebMethod, NeedSyncProxy]
        public bool ShowRARPSubjectHint(int Id)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                String showhint = CommonFunc.GetSysValue(dbHelper, "PZSubjectRPHint");
                // The hint is off unless the system value PZSubjectRPHint is exactly "1".
                if ("1" != showhint)
                    return false;

                String arstatus = CommonFunc.GetContrastAtypeId(dbHelper, "AR_ID");
                String apstatus = CommonFunc.GetContrastAtypeId(dbHelper, "AP_ID");

                // Yields 1 when any line uses the AR_ID or AP_ID contrast account, so the method
                // is true only in that case.
                String sql = @"if exists(Select 1 From T_CW_OftenVouchers Where Id = @Id and (AtypeId = @ArTypeId or AtypeId = @ApTypeId)) 
                                    Select 1 
                                Else 
                                    Select 0";
                dbHelper.AddParameter("@Id", Id);
                dbHelper.AddParameter("@ArTypeId", arstatus);
                dbHelper.AddParameter("@ApTypeId", apstatus);
                return dbHelper.ExecuteIntSQL(sql) == 1;
            }
        }

        /// <summary>
        /// Same escaping as in GetOftenVoucherNdxDataSource. For example, "a'b%" becomes
        /// "a&amp;apos;b[%]".
        /// </summary>
        private string SpacialReplace(string AStr)
        {
            AStr = AStr.Replace("&", "&amp;");
            AStr = AStr.Replace("<", "&lt;");
            AStr = AStr.Replace("'", "&apos;");
            AStr = AStr.Replace("\"", "&quot;");
            AStr = AStr.Replace("[", "[[]");
            AStr = AStr.Replace("%", "[%]");
            return AStr;
        }

        private void GetIniId(ref IHashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Same SelectIndex rule as the list source: empty means 0, so no type filter.
                int selctIndex = string.IsNullOrEmpty(param.GetValue<string>("SelectIndex")) ? 0 : param.GetValue<int>("SelectIndex");
                // The list query limited to top 1 by ascending id, so it picks the voucher the
                // list shows first.
                string sql = @"SELECT top 1 a.id, a.number, a.explain, a.accessoryqty, a.vtid, b.vtName 
                                 FROM T_CW_OftenVoucher AS a LEFT JOIN T_GBL_VoucherType AS b ON a.vtid = b.vtid 
                                WHERE b.GroupNo = @GroupNo and 
                                      NOT EXISTS (SELECT 1 FROM dbo.T_CW_OftenVouchers AS t LEFT JOIN dbo.GetUserARights(@OperatorId) AS t1 ON t.atypeid = t1.ATypeID 
                                                   WHERE t.id = a.id AND t1.ATypeID IS NULL) and 
                                      (@Summary = '' or a.number like dbo.DisposeCommonStringForSQLQuery(@Summary)) and 
                                      (@VtId = 0 or a.vtid = @VtId) and 
                                      (@Explain='' or a.explain like dbo.DisposeCommonStringForSQLQuery(@Explain)) 
                               ORDER BY a.id";
                dbHelper.AddParameter("@GroupNo", CommonFunc.GetSysValue("vtGroupNo"));
                dbHelper.AddParameter("@OperatorId", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@Summary", param.GetValue<string>("Summary", ""));
                dbHelper.AddParameter("@VtId", selctIndex);
                dbHelper.AddParameter("@Explain", param.GetValue<string>("Comment", ""));
                DataTable result = dbHelper.ExecuteSQL(sql);

                // With no result or no rows, id becomes 0, and the detail source then passes it as
                // @id.
                param["id"] = result != null && result.Rows.Count > 0 ? result.Rows[0]["id"] : 0;
            }
        }
    }
}
