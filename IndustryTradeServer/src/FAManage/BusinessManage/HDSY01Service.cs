/*
 * Web methods behind the exchange gain/loss page. Initialize puts the current accounting period
 * into the page context. LoadGridData reads the period from system values and adds computed gain
 * columns to the DAL rows. The other methods save a currency's account, check opening and posting
 * state, return period dates and account assistant flags, and pass hash objects to the DAL
 * routines that write the staging and backup tables and generate the gain/loss voucher. Every
 * method opens its own database helper or delegates, so no state is kept between calls.
 */
using System.Data;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

using IndustryTradeServer.FAManage.Common;
using IndustryTradeServer.FAManage.DAL.BusinessManage;

namespace IndustryTradeServer.FAManage.BusinessManage
{
    public class HDSY01Service : FAManageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // The client reads curPeriod at load time, while CurrPeriod lets it fetch a fresh
            // value later.
            Context["curPeriod"] = CommonFunc.GetPeriod();
        }
        /// <summary>
        /// 当前会计期间
        /// </summary>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public int CurrPeriod()
        {
            return CommonFunc.GetPeriod();
        }

        /// <summary>
        /// 加载界面数据
        /// </summary>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public DataTable LoadGridData()
        {
            // The period is read from the @szReturn output of P_Gbl_GetSysValue, not from
            // CommonFunc.GetPeriod.
            var dr = ReceiveAndPayOutProc.P_Gbl_GetSysValue("Period");
            DataTable table = BusinessManageDAL.HDSYLoadGridData(dr.GetValue<int>("@szReturn"));
            // An expression column, recomputed from the row values. For example, jzrate 7.1 and
            // wbttl 100 give total 710.
            table.Columns.Add("total", typeof(decimal), "jzrate*wbttl");
            // Builds on the total column above. For example, total 710 minus bbttl 700 gives
            // sytotal 10.
            table.Columns.Add("sytotal", typeof(decimal), "total-bbttl");
            // Marks the loaded rows as unchanged, so the returned table reports no pending row
            // changes.
            table.AcceptChanges();
            table.EndLoadData();
            return table;
        }

        [NeedSyncProxy]
        [WebMethod]
        public bool UpdateWaibiAtype(string atypeID, int foreignID)
        {
            using (var db = AppUtils.CreateDBHelper())
            {
                // A parameterised update that sets the account id for every Waibi row with this
                // foreign currency id.
                string sql = "Update T_CW_Waibi set Hatypeid = @HaTypeId Where Foreignid = @ForeignId";
                db.AddParameter("@HaTypeId", atypeID);
                db.AddParameter("@ForeignId", foreignID);
                db.ExecuteNonQuerySQL(sql);
                // Returns true once ExecuteNonQuerySQL returns, without looking at how many rows
                // changed.
                return true;
            }
        }

        /// <summary>
        /// 判断期初是否已经结账
        /// </summary>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public bool GetIsInit()
        {
            // True means the iniover system value is anything other than "1", that is, the opening
            // balances are not yet closed.
            return (CommonFunc.GetSysValue("iniover") != "1");
        }

        /// <summary>
        /// 根据IHashObject插入暂存表(汇兑损益)
        /// </summary>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public int P_CW_insertdlyndxcw(IHashObject obj)
        {
            // Thin web wrapper; the DAL call fills the exchange gain/loss staging table from obj
            // and returns its int result.
            return BusinessManageDAL.P_CW_insertdlyndxcw(obj);
        }

        /// <summary>
        /// 根据IHashObject插入备份表(汇兑损益)
        /// </summary>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public int P_CW_insertbakdlycw(IHashObject obj)
        {
            // Same pattern as the staging insert, but for the backup table.
            return BusinessManageDAL.P_CW_insertbakdlycw(obj);
        }
        /// <summary>
        /// 生成汇兑损益
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public IHashObject P_CW_CreateDlytwo(IHashObject obj)
        {
            // Passes obj to the DAL, which generates the gain/loss data and returns an IHashObject
            // result.
            return BusinessManageDAL.P_CW_CreateDlytwo(obj);

        }


        /// <summary>
        /// 判断是否有凭证未记账
        /// </summary>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public bool CheckVoucherNotBook()
        {
            // Delegates to the shared FA DAL; true means at least one voucher is not yet posted,
            // going by the method's summary.
            return DAL.BusinessManage.FACommonDAL.CheckVoucherNotBook();
        }

        /// <summary>
        /// 获取期间开始结束日期
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public IHashObject AccountDateEnds()
        {
            string startDate = "";
            string endDate = "";
            IHashObject param = new HashObject();
            // Both strings start empty and are filled by reference; the result keys are StartDate
            // and EndDate.
            MonthCommon.AccountDateEnds(ref startDate, ref endDate);
            param["StartDate"] = startDate;
            param["EndDate"] = endDate;
            return param;
        }

        /// <summary>
        /// 保存调整记录
        /// </summary>
        /// <param name="ARecordXml"></param>
        /// <param name="APeriod"></param>
        [NeedSyncProxy]
        [WebMethod]
        public void SaveAdjustmentRecord(string ARecordXml,int APeriod)
        {
            using (var db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@Period", APeriod);
                db.AddParameter("@RecordXml", ARecordXml);
                db.AddParameter("@OperatorId",CurrentUser.GetCurrentUserId()  );
                // The stored procedure receives the period, the record XML and the id of the
                // calling user, and returns nothing to the client.
                db.ExecuteNonQueryProcedure("P_CW_SaveAdjustmentRecord");
            }
        }

        /// <summary>
        /// 获取科目辅助账信息
        /// </summary>
        /// <param name="AtypeId"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public DataRow GetAtypeAssistant(string AtypeId)
        {
            using (var db = AppUtils.CreateDBHelper())
            {
                // Each Check flag is cast to int so the client gets numbers. Rows with Deleted = 1
                // are left out.
                string sql= @"Select Cast(CheckBtype as Int) as CheckBtype, Cast(CheckClient as Int) as CheckClient, Cast(CheckDep as Int) as CheckDep, 
	                                Cast(CheckEtype as Int) as CheckEtype, Cast(CheckMtype as Int) as CheckMtype
                                From AtypeCw
                                Where Deleted <> 1 and TypeId = @TypeId";
                db.AddParameter("@TypeId", AtypeId);
                // The result is whatever first row ExecuteFirstRowSQL returns for the given
                // account id.
                return CommonFunc.ExecuteFirstRowSQL(db, sql);
            }
        }

    }
}
