/*
 * Loads the detail lines of bills with Vchtype 201 for a comma-separated list of voucher codes.
 * For each line it returns the quantity, the quantity already used by DlyIniFact records with
 * Vchtype 202, and the remainder. The rows are limited to goods and stock locations returned by
 * getuserprights and getuserkrights for the current user, and to lines with a remainder above
 * zero.
 */
using System;
using Galbenia.Web.Ajax;
using System.Collections.Generic;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;

namespace CommonServer.Bills.BillByVchTypeSelecor
{
    [Serializable]
    [DelayQuery]
    public class GetIniGoodsStockDetailDataSource : XWDbPagerDataSource
    {
        public GetIniGoodsStockDetailDataSource(string value, HashObject queryParams2)
            : base(value)
        {
            queryParams = queryParams2;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            string vchCodeList = queryParams.GetValue<string>("vchcodelist");
            // A null, empty or "0" list returns an empty table without touching the database.
            if (string.IsNullOrEmpty(vchCodeList) || vchCodeList == "0")
                return new DataTable();

            List<string> safeCodes = new List<string>();
            // Entries that are not whole numbers are dropped, and the rest are rewritten from the
            // parsed value. For example, " 12, x,007" becomes "12,7", and if nothing parses an
            // empty table is returned.
            foreach (string code in vchCodeList.Split(','))
            {
                long codeValue;
                if (long.TryParse(code.Trim(), out codeValue))
                    safeCodes.Add(codeValue.ToString());
            }
            if (safeCodes.Count == 0)
                return new DataTable();
            vchCodeList = string.Join(",", safeCodes.ToArray());

            // The inner query sums used Qty per source line, and ISNULL treats lines with no usage
            // as 0 used. A line with qty 10 and 4 used shows notusedqty 6, while qty 5 with 5 used
            // is filtered out.
            string query = string.Format(@"SELECT a.Vchcode, a.Dlyorder, b.Number, a.Comment, a.ptypeid, a.qty, ISNULL(c.Qty,0) as usedqty, (a.qty - ISNULL(c.Qty,0))AS notusedqty 
                       , a.UserDefined01 as ftypeid , a.UserDefined02 as stypeid, a.Custom3 as c3typeid, a.Custom4 as c4typeid, a.Prodate, a.Blockno 
                       FROM DlyNdxIni b LEFT JOIN DlyIni a ON b.vchcode = a.vchcode 
                       LEFT JOIN (SELECT c.SourceDlyorder,c.SourceVchcode,c.SourceVchtype,c.Vchtype, SUM(c.Qty) AS Qty FROM DlyIniFact c
                                  GROUP BY c.SourceDlyorder,c.SourceVchcode,c.SourceVchtype,c.Vchtype) c ON c.SourceVchtype = a.Vchtype 
                       AND c.SourceVchcode = a.Vchcode AND c.SourceDlyorder = a.Dlyorder AND c.Vchtype=202 
                       WHERE a.Vchcode  in ({0}) AND 
                       EXISTS(select * from dbo.getuserprights('{1}')t where a.ptypeid = t.ptypeid) and 
                       EXISTS(select * from dbo.getuserkrights('{1}')t where a.ktypeid = t.ktypeid) and
                       (a.qty - ISNULL(c.Qty,0))>0 AND a.Vchtype=201 
                       ORDER BY a.dlyorder ", vchCodeList,CurrentUser.GetCurrentUserId());

            return dbHelper.ExecuteSQL(query);
        }
    }
}
