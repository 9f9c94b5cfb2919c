/*
 * Fetches price rows through a configurable stored procedure. DoQuery reads the first procedure
 * name marked IsUse = 1 in T_Inf_GetPtypePrice, binds seventeen values taken from queryParams, and
 * runs that procedure on the pager's helper. If no procedure is marked in use, the result is null
 * instead of a table. The parameter names sent are fixed, so any procedure registered in that
 * table is called with exactly these names.
 */
using System;
using Galbenia.Web.Script;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;

namespace CommonServer.Selector
{
    [Serializable]
    public class SelectPrice2DataSource : XWDbPagerDataSource
    {
        public SelectPrice2DataSource(string value, Galbenia.Web.Script.HashObject queryParams)
            : base(value)
        {
            // queryParams is stored on the instance because DoQuery reads it later, not in the
            // constructor.
            this.queryParams = queryParams;
        }
        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            int VchType = queryParams.GetValue<int>("Vchtype");
            string BillDate = queryParams.GetValue<string>("BillDate");
            string BtypeId = queryParams.GetValue<string>("BtypeId");
            string PTypeId = queryParams.GetValue<string>("PTypeId");
            string KTypeId = queryParams.GetValue<string>("KTypeId");
            string Custom1 = queryParams.GetValue<string>("Custom1");
            string Custom2 = queryParams.GetValue<string>("Custom2");
            string Custom3 = queryParams.GetValue<string>("Custom3");
            string Custom4 = queryParams.GetValue<string>("Custom4");
            string BlockNo = queryParams.GetValue<string>("BlockNo");
            string ProDate = queryParams.GetValue<string>("ProDate");
            double Qty = queryParams.GetValue<double>("Qty");
            double Discount = queryParams.GetValue<double>("Discount");
            double TaxRate = queryParams.GetValue<double>("TaxRate");
            int Unit = queryParams.GetValue<int>("Unit");
            int IsCalc = queryParams.GetValue<int>("IsCalc");
            int PriceCol = queryParams.GetValue<int>("PriceCol");

            // TaxRate is divided by 100 before binding, so 13 becomes 0.13.
            TaxRate = TaxRate / 100;

            string sql = "Select ProcName From T_Inf_GetPtypePrice Where IsUse = 1";
            DataTable dt = dbHelper.ExecuteSQL(sql);
            if (dt != null && dt.Rows.Count > 0)
            {
                // When several rows are marked in use, the first row returned wins; the query has
                // no ORDER BY, so the database decides which one that is.
                string procName = dt.Rows[0]["procname"].ToString();

                // Parameters are added only after the lookup query has run. Some are sent under
                // names that differ from their variables, such as Unit as @nUnit and Discount as
                // @DisCount.
                dbHelper.AddParameter("@VchType", VchType);
                dbHelper.AddParameter("@BillDate", BillDate);
                dbHelper.AddParameter("@BtypeId", BtypeId);
                dbHelper.AddParameter("@KtypeId", KTypeId);
                dbHelper.AddParameter("@PtypeId", PTypeId);
                dbHelper.AddParameter("@Custom1", Custom1);
                dbHelper.AddParameter("@Custom2", Custom2);
                dbHelper.AddParameter("@Custom3", Custom3);
                dbHelper.AddParameter("@Custom4", Custom4);
                dbHelper.AddParameter("@BlockNo", BlockNo);
                dbHelper.AddParameter("@ProDate", ProDate);
                dbHelper.AddParameter("@Qty", Qty);
                dbHelper.AddParameter("@DisCount", Discount);
                dbHelper.AddParameter("@TaxRate", TaxRate);
                dbHelper.AddParameter("@nUnit", Unit);
                dbHelper.AddParameter("@IsCalc", IsCalc);
                dbHelper.AddParameter("@PriceCol", PriceCol);

                return dbHelper.ExecuteProcedure(procName);
            }
            else
            {
                // Callers get null, not an empty table, when no price procedure is configured.
                return null;
            }
        }
    }
}
