/*
 * Base service for goods selector pages. Initialize loads one product row, joined to its brand,
 * into FormData. GoodsInfoDataPager runs a quantity list procedure; when the procedure returns a
 * second table, that table feeds the footer totals. The web methods read the footer-display
 * setting, and write or read setting 156.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;

namespace CommonServer.Selector
{ 
	public abstract class GoodsInfoService : PageService
	{ 
         public override void Initialize()
        {
            base.Initialize();
            Context["FormData"] = GetPtypeInfo(  PageParams.GetValue<string>("ptypeid") );
        }

        [NeedSyncProxy]
        [WebMethod]
        public bool IsShowQtyFooter()
        {
            return ServerCommonLibrary.Common.CommonFunc.IsShowQtyFooter() ;
        }

        [NeedSyncProxy]
        [WebMethod]
        public IHashObject GetPtypeInfo(string ptypeid)
        {
            // The query is parameterized on @ptypeid, and only the first matching row is mapped.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@ptypeid", ptypeid);
                DataTable dt = dbHelper.ExecuteSQL(@"select p.typeid as ptypeid, p.usercode, p.fullname,p.name,
                                                            p.brandtypeid, b.fullname as brfullname,p.namepy,
                                                            bBlockNo as manageblockno, bCustom1 as managecustom1,
                                                            bCustom2 as managecustom2, bCustom3 as managecustom3,
                                                            bCustom4 as managecustom4
                                                     from ptype p
                                                     left join BrandType b on p.brandtypeid = b.typeid 
                                                     where p.typeid = @ptypeid");
                // When no product matches, an empty HashObject is returned, so callers and
                // FormData get an object rather than null.
                if (dt.Rows.Count > 0) return DbHelper.DataRowToObject(dt.Rows[0]);
                return new HashObject();
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public void SaveInputQtySysCon(int stats)
        {
            // Stores the client's value in setting 156, which GetInputQtySysCon reads back.
            ServerCommonLibrary.Common.CommonFunc.SetSysCon(156, stats);
        }
         [NeedSyncProxy]
        [WebMethod]
        public bool GetInputQtySysCon()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Reads Stats for ConID 156. The result is true only when the stored value is
                // exactly 1, so 0, 2 and any other value all give false.
                string sql = "SELECT Stats FROM dbo.T_GBL_SysCon Where ConID = 156  " ;
                return ( dbHelper.ExecuteIntSQL(sql) == 1 );
            }
        }
	} 
    
    [Serializable]
    public class GoodsInfoDataPager : CommonServer.Report.BaseReportPagerSource
    {
        public GoodsInfoDataPager(string value, HashObject queryParams)
            : base(value,queryParams)
        {            
        }
        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] tables = ServerCommonLibrary.Proc.OperationReportProc.P_XIWA_PTypeCustomQtyList(dbHelper, (HashObject)this.queryParams);
            // A second result table, when there is one, is kept in doSumTable for the summary
            // footer. The first table is the grid data.
            if (tables.Length > 1) this.doSumTable = tables[1];
            return tables[0];            
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // The sum data is fetched in every case, but the qty and otherqty footer items are
            // added only when IsShowQtyFooter is true.
            IHashObject sumData = GetSumData();
            if (ServerCommonLibrary.Common.CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty", sumData["qty"]);
                items.Add("otherqty", sumData["otherqty"]);
            }
        }
    }
}
