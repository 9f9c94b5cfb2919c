/*
 * Backs the replenishment-advice report page: Initialize sets the title, and GetDataSource wraps
 * the current query parameters in a BuyAdviceDataSource. That data source calls
 * OperationReportProc.P_Xiwa_Advise with paging turned off and shows the first table it returns.
 * The web methods are the lookups the page calls while building a purchase bill from the advice.
 * They fetch bill numbers, system settings, the login user and department, validity codes for
 * product, unit and stock ids, prices and customer details. Each method that opens its own
 * DbHelper disposes it through a using block.
 */
using System;
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
using ServerCommonLibrary;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using CommonServer.Report;
using System.Data;

namespace IndustryTradeServer.BuyManage.Report
{
    /// <summary>
    /// 智能补货
    /// </summary>
    public class BuyAdviceService : BaseReportService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["title"] = "智能补货";
        }

        public override void GetDataSource()
        {
            // queryParams is cast to HashObject, so it must hold that concrete type when the data
            // source is built, or the cast throws InvalidCastException.
            Context["dataSource"] = new BuyAdviceDataSource(AppUtils.ConnectionString, (HashObject)queryParams);
        }

        [WebMethod, NeedSyncProxy]
        public IHashObject GetUserDefined(string ptypeid)
        {
            return CommonFunc.GetUserDefined(ptypeid);
        }

        [WebMethod, NeedSyncProxy]
        public IHashObject GetSettleBtype(string btypeId)
        {
            return CommonFunc.GetSettleBtype(btypeId);
        }

        [WebMethod, NeedSyncProxy]
        public string GetLogonDate()
        {
            return CurrentUser.GetCurrentLogOnDate();
        }

        [WebMethod, NeedSyncProxy]
        public string GetBtypeOtherCode(string btypeid, string ptypeid)
        {
            return BillFunc.GetBtypeOtherCode(btypeid, ptypeid);
        }

        [WebMethod, NeedSyncProxy]
        public double GetSysValue()
        {
            return Convert.ToDouble(CommonFunc.GetSysValue("allRate"));
        }

        [WebMethod, NeedSyncProxy]
        public string GetBillNumber(int nVchtype, DateTime billDate)
        {
            // The date is passed as text in yyyy-MM-dd form, with an empty string as the third
            // argument.
            return BillFunc.GetBillNumber(nVchtype, billDate.ToString("yyyy-MM-dd"), "");
        }

        [WebMethod, NeedSyncProxy]
        public void IncVchNumber(int vchtype, string datetime)
        {
            // The stored bill number is advanced only when system conditions 13 and 72 both hold
            // and the "SNLex2" setting is exactly "0"; in every other case the call does nothing.
            if (GlobalStaticParams.CheckSysCon(13) && GlobalStaticParams.CheckSysCon(72) &&
                CommonFunc.GetSysValue("SNLex2") == "0")
                BillFunc.SetBillNumber(vchtype, datetime);
        }

        [WebMethod, NeedSyncProxy]
        public string GetCurrentUserId()
        {
            return CurrentUser.GetCurrentUserId();
        }

        [WebMethod, NeedSyncProxy]
        public string GetDepartment()
        {
            // Looks up the employee row whose typeid equals the current user id and returns its
            // department column as a string.
            string selectSQL = "select department from employee where typeid = @TypeId";
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@TypeId", CurrentUser.GetCurrentUserId());
                DataRow dRow = helper.ExecuteFirstRowSQL(selectSQL);
                return dRow["department"].ToString();
            }
        }

        [WebMethod, NeedSyncProxy]
        public int CheckBaseInfoExists(string btypeid, string ptypeid)
        {
            // Result codes, checked in this order: 3 if the product id is missing, 4 if it has
            // children (sonnum>0), 1 if the unit id is missing, 2 if the unit has children, else
            // 0. A bad product is reported before any unit check. An empty unit id skips the unit
            // checks, so a valid leaf product with btypeid "" gives 0.
            string sqlBase = @"if not exists(Select 1 From ptype Where TypeId = @PTypeId)
		                        SELECT 3
                           ELSE if exists(select 1 from ptype where TypeId = @PTypeId and sonnum>0)
	                            Select 4
                           else
                           begin
                               if @BTypeId <> ''
                               begin
                                   if not exists(Select 1 From btype Where TypeId = @BTypeId)
                                        select 1
                                   else if exists(select 1 from btype where TypeId = @BTypeId and sonnum>0)
		                                select 2    
                                   else select 0
                               end
                               else select 0
                           end";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Null ids become "", so a null btypeid takes the SQL branch that skips the unit
                // checks.
                dbHelper.AddParameter("@BTypeId", btypeid ?? "");
                dbHelper.AddParameter("@PTypeId", ptypeid ?? "");
                return dbHelper.ExecuteIntSQL(sqlBase);
            }
        }

        [WebMethod, NeedSyncProxy]
        public int CheckKTypeIdExists(string ktypeid)
        {
            // Result codes: 1 if no stock row has this id, 2 if it has children (sonnum>0), 0 for
            // an existing leaf.
            string sqlBase = @"if not exists(Select 1 From stock Where TypeId = @KTypeId)
		                        SELECT 1
                           ELSE if exists(select 1 from stock where TypeId = @KTypeId and sonnum>0)
	                            Select 2
                           else select 0";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@KTypeId", ktypeid ?? "");
                return dbHelper.ExecuteIntSQL(sqlBase);
            }
        }

        [WebMethod, NeedSyncProxy]
        public DataTable GetAllPrice(string ptypeid, string btypeid)
        {
            string sqlText = @"select p.TypeID,r.BuyPrice as recprice,p.refPrice from ptype p 
	                       left join recprice r on r.PtypeID = p.Typeid 
                           where p.Typeid like @PTypeId and p.btypeid like @BTypeId 
                           AND p.deleted = 0";
            // Ids become LIKE prefixes: "" or "00000" becomes "%" and matches every row, and
            // "00012" becomes "00012%", which matches that id and any id starting with it. A null
            // id also ends up as "%", because null concatenated with "%" is "%".
            if (ptypeid == "" || ptypeid == "00000")
                ptypeid = "%";
            else
                ptypeid += "%";
            if (btypeid == "" || btypeid == "00000")
                btypeid = "%";
            else
                btypeid += "%";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@PTypeId", ptypeid);
                dbHelper.AddParameter("@BTypeId", btypeid);
                // Returns TypeID, recprice (BuyPrice from recprice, DBNull when the left join
                // finds no row) and refPrice, for non-deleted products only.
                return dbHelper.ExecuteSQL(sqlText);
            }
        }

        /// <summary>
        /// 获取客户信息
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public DataTable GetBtypeInfo(string typeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@BtypeId", typeId);
                // Selects at most the row whose typeId matches, under the aliases the page
                // expects; the left join to Employee yields BEFullName '' when no employee matches
                // EtypeID.
                return dbHelper.ExecuteSQL(@"SELECT b.UserCode AS bvbusercode, b.FullName AS bvbfullname, b.Name AS BName, b.Namepy AS BNamePY,
                                                    b.TelAndAddress AS btelandaddress, b.Area AS bmophone, b.fax AS BFax, b.Email AS bemail, b.PostCode AS bpostcode,
                                                    b.BankAndAcount AS bbankandacount, b.BankAcount AS bbankaccounts, b.Person AS bperson, b.TaxNumber AS btaxnumber,
                                                    b.Comment AS bcomment, b.AttnID AS battnid, b.TaxRegNum AS btaxregnum, b.Mobile, ISNULL(e.FullName,'') AS BEFullName,
                                                    b.Comment1, b.Comment2, b.Comment3, b.Comment4, b.Comment5, b.Comment6, b.Comment7, b.Comment8
                                             FROM   dbo.Btype b
                                             LEFT JOIN dbo.Employee e
                                             ON     b.EtypeID = e.typeId
                                             WHERE  b.typeId = @BtypeId");
            }
        }

        [WebMethod, NeedSyncProxy]
        public int IsBtypeNeedQMCheck(string btypeId)
        {
            return BillFunc.IsBtypeNeedQMCheck(btypeId);
        }
    }

    /// <summary>
    /// 智能补货数据源
    /// </summary>
    [Serializable]
    public class BuyAdviceDataSource : XWDbPagerDataSource
    {
        public BuyAdviceDataSource(string value, HashObject queryParams)
            : base(value)
        {
            // DoQuery later reads these parameters.
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            string message = "";
            // All paging inputs are zero and @PageTotal is registered as an output, so the
            // procedure returns its whole result set unpaged. The message it writes is ignored,
            // and only the first returned table is shown.
            dbHelper.AddParameter("@IsPaging", 0);
            dbHelper.AddParameter("@PageSize", 0);
            dbHelper.AddParameter("@PageIndex", 0);
            dbHelper.AddOutputParameter("@PageTotal", 0);
            DataTable[] result = OperationReportProc.P_Xiwa_Advise(dbHelper, queryParams, out message);
            return result[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // The quantity columns get footer totals only when the quantity-footer setting is on;
            // otherwise no summary items are added.
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty");
                items.Add("outqty");
                items.Add("outqtyperday");
                items.Add("safeqty");
                items.Add("inorderqty");
                items.Add("outorderqty");
                items.Add("advicebuyqty");
            }
        }
    }
}
