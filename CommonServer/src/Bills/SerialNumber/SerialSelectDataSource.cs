/*
 * Pages the distinct serial numbers, with their comments, that a bill line may choose from. The
 * line is identified by item, stock, custom attributes, batch and production date. The constructor
 * stores the query hash, and the pager base calls DoQuery with a helper on which the filters are
 * added as parameters. The voucher type decides which stock and detail tables are read.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;

namespace CommonServer.Bills.SerialNumber
{
    /// <summary>
    /// 可用序列号数据源
    /// </summary>
    [Serializable]
    public class SerialSelectDataSource : XWDbPagerDataSource
    {
        public SerialSelectDataSource(string value, HashObject queryParams2)
            : base(value)
        {
            // DoQuery reads every filter from this hash.
            queryParams = queryParams2;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // A missing key is sent as an empty string, which then has to equal the stored column
            // value exactly. FZtypeId feeds @Custom1, SZtypeId feeds @Custom2, Date feeds @ProDate
            // and PStypeId feeds @Position. The custom3 and custom4 keys are lowercase.
            dbHelper.AddParameter("@PtypeId", queryParams.GetValue<string>("PtypeId") ?? "");
            dbHelper.AddParameter("@KtypeId", queryParams.GetValue<string>("KtypeId") ?? "");
            dbHelper.AddParameter("@Custom1", queryParams.GetValue<string>("FZtypeId") ?? "");
            dbHelper.AddParameter("@Custom2", queryParams.GetValue<string>("SZtypeId") ?? "");
            dbHelper.AddParameter("@BlockNo", queryParams.GetValue<string>("BlockNo") ?? "");
            dbHelper.AddParameter("@ProDate", queryParams.GetValue<string>("Date") ?? "");
            dbHelper.AddParameter("@VchCode", queryParams.GetValue<string>("VchCode") ?? "");
            dbHelper.AddParameter("@VchType", queryParams.GetValue<string>("VchType") ?? "");
            dbHelper.AddParameter("@DlyOrder", queryParams.GetValue<string>("DlyOrder") ?? "");
            dbHelper.AddParameter("@Position", queryParams.GetValue<string>("PStypeId") ?? "");
            dbHelper.AddParameter("@Custom3", queryParams.GetValue<string>("custom3") ?? "");
            dbHelper.AddParameter("@Custom4", queryParams.GetValue<string>("custom4") ?? "");

            // Listed types read GoodsStocksSN plus this line's own DlySN rows (same vchcode,
            // vchtype and dlyorder, draft 4, inout 1), and types 16 and 21 drop the stock filter.
            // Other types read FactGoodsStocksSN and DlyStockSN and also match Position. DISTINCT
            // merges a serial number that appears in both halves of the union all.
            string sql = "IF @VchType IN (34,6,161,11,45,16,140,141,9,14,21,25,30,172,173,174,182,183,184,201,212,213,214) "
                + "SELECT DISTINCT SN, Comment FROM ( "
                + "SELECT a.SN, a.Comment FROM GoodsStocksSN a WHERE a.PtypeId = @PtypeId AND (@VchType = 16 or @VchType = 21 or a.KtypeId = @KtypeId) "
                + "AND a.Custom1 = @Custom1 AND a.Custom2 = @Custom2 AND a.Custom3 = @Custom3 AND a.Custom4 = @Custom4 AND BlockNo = @BlockNo AND ProDate = @ProDate "
                + "union all "
                + "SELECT a.SN, a.Comment FROM DlySN a WHERE  a.PtypeId = @PtypeId AND (@VchType = 16 or @VchType = 21 or a.KtypeId = @KtypeId) "
                + "AND a.Custom1 = @Custom1 AND a.Custom2 = @Custom2 AND a.Custom3 = @Custom3 AND a.Custom4 = @Custom4 AND BlockNo = @BlockNo AND ProDate = @ProDate "
                + "AND a.vchCode = @VchCode  AND a.vchtype = @VchType  AND a.dlyorder = @DlyOrder and a.draft = 4 AND a.inout = 1) xx "
                + "else SELECT DISTINCT SN, Comment FROM ( "
                + "SELECT a.SN, a.Comment FROM FactGoodsStocksSN a WHERE a.PtypeId = @PtypeId AND a.KtypeId = @KtypeId "
                + "AND a.Custom1 = @Custom1 AND a.Custom2 = @Custom2 AND a.Custom3 = @Custom3 AND a.Custom4 = @Custom4 AND BlockNo = @BlockNo AND ProDate = @ProDate and Position = @Position "
                + "union all "
                + "SELECT a.SN, a.Comment FROM DlyStockSN a WHERE  a.PtypeId = @PtypeId AND a.KtypeId = @KtypeId "
                + "AND a.Custom1 = @Custom1 AND a.Custom2 = @Custom2 AND a.Custom3 = @Custom3 AND a.Custom4 = @Custom4 AND BlockNo = @BlockNo AND ProDate = @ProDate and Position = @Position "
                + "AND a.vchCode = @VchCode  AND a.vchtype = @VchType  AND a.dlyorder = @DlyOrder and a.draft = 4 AND a.inout = 1) xx ";
            return dbHelper.ExecuteSQL(sql);
        }
    }
}
