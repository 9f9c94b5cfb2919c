/*
 * Serves the bill that initialises store goods stock on top of the shared bill service. An opened
 * bill exposes its list rows as details. LoadBuildData puts three things into one RetBillData for
 * building a follow-on bill from a source bill: index data, detail rows from a build procedure,
 * and the source bill's serial numbers that no generated DlyIniFact line has taken yet.
 * Previous/next navigation is then narrowed to the bills generated from this one.
 */
using System.Data;
using System.Text.RegularExpressions;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using ServerCommonLibrary;

using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.StockManage.Bills {
    /// <summary>
    /// 初期化(商场)商品库存
    /// </summary>
    public class BillIniGoodsStockService : CommonServer.Bills.BillParentService{
        public override void Initialize() {
            base.Initialize();
        }

        protected override RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams) {
            var result = base.LoadBillData(dbHelper, FBillLoadParams);
            // Select with an always-true filter returns every row of listData as a DataRow array;
            // details is filled only for an opened bill, otherwise it keeps what the base
            // returned.
            if (result.openBill) result.details = result.listData.Select("1 = 1");
            return result;
        }

        [WebMethod]
        public RetBillData LoadBuildData(int sourcevchvode, int sourcevchtype, int dvchtype) {
            using (var dbHelper = AppUtils.CreateDBHelper()) {
             
            var tmpData = new RetBillData();

            tmpData.ndxData = BillProcFactory.LoadBuildNdxData(sourcevchvode, sourcevchtype);

            var dtGoods = new DataTable();

            // Detail rows come from the build procedure, keyed only by the source bill code; the
            // always-true Select below turns them into the DataRow array that details holds.
            dtGoods = BillProcFactory.P_BuildBill_IniGoodsStockToIniFactStock(sourcevchvode); 

            tmpData.details = dtGoods.Select(" 1 = 1 "); 

            // Keeps the serials of source bill VchType 201 with this code. It drops each serial
            // whose detail row is already the source of a DlyIniFact line that carries the same SN
            // in DlyStockSN, so only serials not yet carried over remain.
            var sql = @"Select SN, Comment, DlyOrder From DlySN d Where VchType = 201 and VchCode = @VchCode and
                        	    not exists(Select 1 From DlyIniFact detail Where SourceVchType = d.VchType and SourceDlyOrder = d.DlyOrder and
                                       exists(Select 1 From DlyStockSN Where VchType = detail.VchType and VchCode = detail.VchCode and DlyOrder = detail.DlyOrder and SN = d.SN))";

            dbHelper.AddParameter("@VchCode", sourcevchvode);
            tmpData.serialdata = dbHelper.ExecuteSQL(sql).Select("1 = 1");

            return tmpData;
            }
        }

        protected override void LoadPrevNextBillDetail(DbHelper dbHelper, int vchcode, 
            int vchtype, ref CommonServer.Bills.RetViewBill retViewBill) {
                base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);

                //添加指定条件
                var sql = @"Select Vchcode, Vchtype, Number, BillType From (
                        Select Vchcode, Vchtype, Number, 0 as BillType
                        From DlyNdxIniFact Where exists(Select 1 From DlyIniFact Where SourceVchcode = @Vchcode and SourceVchtype = @Vchtype and Vchcode = DlyNdxIniFact.Vchcode)
                    ) as a
                    Group By Vchcode, Vchtype, Number, BillType
                    Order By Vchtype, Number";

            // Clears any parameters left on the shared command by the base call before binding
            // this query's own two.
            dbHelper.Command.Parameters.Clear();
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            // NextBill is replaced by the DlyNdxIniFact bills whose detail lines cite this bill as
            // source. Group By leaves one row per bill even when several lines match, the rows are
            // ordered by type then number, and BillType is always 0.
            retViewBill.NextBill = dbHelper.ExecuteSQL(sql);
        }
    }
}
