/*
 * Serves a bill page's ajax calls for stock and product price lookups. Each method except
 * GetCostPtypePrice opens its own DbHelper in a using block, passes it to a shared helper, and
 * disposes it when the method returns. Hash arguments are turned into typed parameter objects, and
 * the results are turned back into hashes.
 */
using System.Data;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Newtonsoft.Json;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Bills;

namespace CommonServer.Bills.BillSelector
{
    public class DataBaseSelectorService : PageService
	{
        #region 生命周期函数

        public override void Initialize()
        {
            base.Initialize();
        }

        #endregion

        #region Ajax方法

        [WebMethod, NeedSyncProxy]
        public DataRow GetKtypeInfo(string ktypeId)
        {

            using(DbHelper db = AppUtils.CreateDBHelper())
            {
                // TypeId is bound as a parameter rather than concatenated into the SQL, and
                // bPosition is aliased to ManagePosition, which is the column name the caller
                // reads.
                string sqlStr = "Select UserCode, FullName, bPosition as ManagePosition From Stock Where TypeId = @TypeId";
                db.AddParameter("@TypeId", ktypeId);
                // Yields only the first row of the query result.
                return CommonFunc.ExecuteFirstRowSQL(db, sqlStr);
            }
        }

        /// <summary>
        /// 通过 业务往来单位  商品ID 查询最新的价格记录
        /// </summary>
        /// <param name="ptypeId"></param>
        /// <param name="btypeId"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public ProductPrice GetProductPriceTrack(string ptypeId, string btypeId, string ktypeId)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Passes ptypeId, btypeId and ktypeId through unchanged, and BillFunc does the
                // price lookup itself.
                return BillFunc.GetPriceTrack(db, ptypeId, btypeId, ktypeId);
            }
        }

        [WebMethod, NeedSyncProxy]
        public double GetCostPtypePrice(string ptypeid,string ktypeid, string blockNo)
        {
            // No DbHelper is opened here, and the arguments go straight to CommonFuncProc.
            return CommonFuncProc.GetCostPtypePrice(ptypeid, ktypeid, blockNo);
        }

        [WebMethod, NeedSyncProxy]
        public IHashObject GetBillPtypePrice(IHashObject ptypePriceParam)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                var param = new TBillPtypePriceParam();
                // FromHash fills the typed parameter from the client's hash, and ToHash below
                // turns the result back into a hash for the reply.
                param.FromHash(ptypePriceParam);
                return BillFunc.GetBillPtypePrice(db,param).ToHash();

            }
        }

        [WebMethod, NeedSyncProxy]
        public IHashObject GetBillFreeDom(IHashObject billFormulaParam)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                var param = new TBillFreeDomParam();
                param.FromHash(billFormulaParam);
                return BillFunc.GetBillFreeDom(db,param).ToHash();
            }
        }

        #endregion
    }
}
