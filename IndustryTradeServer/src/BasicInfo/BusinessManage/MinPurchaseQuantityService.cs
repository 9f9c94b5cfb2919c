/*
 * Loads and saves the list of minimum purchase quantities set per product and business unit.
 * LoadData runs a fixed query that joins each stored row with its product, brand and unit details
 * and returns the rows in their saved order. SaveData passes the whole edited list as one XML
 * string to a stored procedure, which does the actual write and returns a table. Each call opens
 * its own database helper inside a using block, so the connection is released when the call
 * returns.
 */
using System;
using System.Text;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;

using CommonServer.Common;

namespace IndustryTradeServer.BasicInfo.BusinessManage
{
    public class MinPurchaseQuantityService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [WebMethod, NeedSyncProxy]
        public DataTable SaveData(string detail)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The full set of detail rows goes in a single parameter, so the client sends all
                // rows together rather than one call per row.
                dbHelper.AddParameter("@DetailXml", detail);
                return dbHelper.ExecuteProcedure("P_Jxc_SaveMinPurchaseQuantity");
            }
        }

        [WebMethod]
        public DataTable LoadData()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                StringBuilder sqlBuilder = new StringBuilder();

                // BtypeId is returned under the alias BVtypeId, so the client sees that name
                // instead of the column name.
                sqlBuilder.Append("Select d.Id, d.BtypeId as BVtypeId, d.PtypeId, d.Qty, ");
                sqlBuilder.Append("       p.UserCode as PUserCode, p.FullName as PFullName, p.Type, p.Standard, p.BarCode, p.Area as pArea, p.Unit1, p.UnitRate1, p.UnitRate2, ");
                sqlBuilder.Append("       p.Name as PName, p.NamePy as PNamePy, p.Comment1, p.Comment2, p.Comment3, p.Comment4, p.Comment5, p.Comment6, p.Comment7, p.Comment8,");
                // Cost-mode codes become text: 0 moving average, 1 first-in first-out, 3 specific
                // identification, 4 full-month average. Any other code, such as 2, gives an empty
                // name.
                sqlBuilder.Append("       CASE p.costmode WHEN 0 THEN '移动平均法' WHEN 1 THEN '先进先出法' WHEN 3 THEN '个别计价法' WHEN 4 THEN '全月平均法' ELSE '' END AS pCostModeName,");
                // The brand name is wrapped in IsNull, so a product without a brand gives ''
                // instead of null.
                sqlBuilder.Append("       p.SafeDayCount as pSafeDayCount, p.Comment as pComment, p.UnitOther as pUnitOther, p.UnitFZ, p.Unit2, p.Unit3, IsNull(brand.FullName, '') as pbrandtypename,");
                sqlBuilder.Append("       b.UserCode as bUserCode, b.FullName as bFullName, b.Name as bName, b.Namepy as bNamePy, b.TelandAddress as bTelAndAddress, b.area as bMophone,");
                sqlBuilder.Append("       b.Fax as bFax, b.EMail as bEmail, b.PostCode as bPostCode, b.bankandacount as bBankandaccount, b.bankacount as bBankaccounts, b.Person as bPerson,");
                sqlBuilder.Append("       b.TaxNumber as bTaxNumber, b.Comment as bComment, b.Attnid as bAttnid, b.TaxRegnum as bTaxRegnum");
                sqlBuilder.Append(" From T_Jxc_MinPurchaseQuantity d");
                // Left joins keep every quantity row even when its product, brand or unit record
                // is missing; the joined columns are then null, except the brand name.
                sqlBuilder.Append("     Left Join Ptype p On d.PtypeId = p.TypeId");
                sqlBuilder.Append("     Left Join BrandType brand On p.BrandTypeId = brand.TypeId");
                sqlBuilder.Append("     Left Join Btype b On d.BtypeId = b.TypeId");
                // Sorting by RowNo returns the rows in their stored order.
                sqlBuilder.Append(" Order By d.RowNo");

                return dbHelper.ExecuteSQL(sqlBuilder.ToString());
            }
        }
    }
}
