/*
 * Preview page for making a draft bill from stocktake selections. Initialize puts footer flags,
 * the login date, and the rows that P_Jxc_GetPandianPtypeMakeDraft builds from the SelectedXml
 * page parameter into the page context. The web methods supply what the draft needs: the user's
 * department, a product's newest buy price, a bill number and its conditional increment, and the
 * first DifAtype row for a voucher type.
 */
using System.Data;
using Galbenia.Web.Script;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;
using Galbenia.Web.Ajax;

namespace IndustryTradeServer.StockManage.Report
{
    public class CheckGoodsMakeDraftPreviewService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["AllowQtySummary"] = CommonFunc.IsShowQtyFooter();
            // The assistant quantity footer is shown only when the quantity footer and the
            // assistant quantity footer settings are both on.
            Context["AllowAssQtySummary"] = (CommonFunc.IsShowQtyFooter() && CommonFunc.IsShowAssistantQtyFooter());
            Context["LogInDate"] = CurrentUser.GetCurrentLogOnDate();
            // A missing SelectedXml value is passed as an empty string.
            Context["dataSource"] = GetSelectedData(PageParams.GetValue<string>("SelectedXml", ""));
        }

        /// <summary>
        /// 是否显示辅数合计行
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool IsShowAssistantQtyTotal()
        {
            return CommonFunc.IsShowAssistantQtyFooter();
        }

        [NeedSyncProxy, WebMethod]
        public IHashObject GetDepartmentAndEmployId()
        {
            IHashObject paramsData = new HashObject();
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The current user's id is used both as the department's EtypeID and as the
                // argument to GetUserDrights. The query finds a department tied to the user on
                // which the user also has rights.
                string sqlStr = @"Select d.typeId 
                            from DepartMent d 
                            Where d.EtypeID = @TypeId and 
                            exists(Select 1 From GetUserDrights(@TypeId) Where DtypeId = d.TypeId)";
                dbHelper.AddParameter("@TypeId", CurrentUser.GetCurrentUserId());
                object department = dbHelper.ExecuteScalerSQL(sqlStr);
                // A null scalar becomes an empty string. etypeid is always returned empty.
                paramsData["department"] = department == null ? "" : department.ToString();
                paramsData["etypeid"] = "";
            }
            return paramsData;
        }

        [NeedSyncProxy, WebMethod]
        public double GetPtypePrice(string ptypeid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Uses the same helper instance for the newest buy price lookup, with a third
                // argument of 1.
                return BillFunc.GetPtypeNewestBuyPrice(dbHelper, ptypeid, 1);
            }
        }

        /// <summary>
        /// 获取单据号
        /// </summary>
        /// <param name="vhtype"></param>
        /// <param name="datetime"></param>
        /// <returns></returns>
        [NeedSyncProxy, WebMethod]
        public string GetNumber(int vhtype, string datetime)
        {
            // The bill number is requested with an empty third argument. The number is not
            // incremented here; IncVchNumber does that separately.
            return BillFunc.GetBillNumber(vhtype, datetime, "");
        }

        [NeedSyncProxy, WebMethod]
        public void IncVchNumber(int vchtype, string datetime)
        {
            // The number is advanced only when system conditions 13 and 72 both hold and SNLex2
            // equals "0". Otherwise the call does nothing.
            if (GlobalStaticParams.CheckSysCon(13) && GlobalStaticParams.CheckSysCon(72) && CommonFunc.GetSysValue("SNLex2") == "0")
                BillFunc.SetBillNumber(vchtype, datetime);
        }

        [WebMethod]
        public DataTable GetSelectedData(string recstring)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@PandianXML", recstring);
                return dbHelper.ExecuteProcedure("P_Jxc_GetPandianPtypeMakeDraft");
            }
        }

        [NeedSyncProxy, WebMethod]
        public IHashObject GetTopOtype(int vchtype)
        {
            IHashObject retObj = new HashObject();
            using (DbHelper Db = AppUtils.CreateDBHelper())
            {
                Db.AddParameter("@vchtype", vchtype);
                // Takes the row with the lowest rec for the voucher type. When there are no rows,
                // an empty object without "rec" or "atypeid" keys is returned.
                DataTable dt = Db.ExecuteSQL("select top 1 Rec, Atype from dbo.DifAtype where VchType = @vchtype order by rec");
                if (dt.Rows.Count > 0)
                {
                    retObj["rec"] = dt.Rows[0][0];
                    retObj["atypeid"] = dt.Rows[0][1];
                }

            }
            return retObj;
        }
    }
}
