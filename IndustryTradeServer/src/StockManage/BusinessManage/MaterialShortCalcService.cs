/*
 * Serves web methods for a material-shortage page: a shortage calculation by id, a GetProdureDly
 * lookup by id, and a product's template list. Initialize stores the page's ProduceQty parameter
 * in the shared Context.
 */
using System;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using System.Data;
using Galbenia.Web.Script;
using ServerCommonLibrary.Bills;

namespace IndustryTradeServer.StockManage.BusinessManage
{
    public class MaterialShortCalcService :PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // Read as a double, so Context holds a number.
            base.Context["ProduceQty"] = base.PageParams.GetValue<double>("ProduceQty");
        }

        [WebMethod]
        [NeedSyncProxy]
        public DataTable DoQuery(int id)
        {
            using (AppUtils.CreateDBHelper())
            {
                // The helper is disposed when the using block exits, after the table is returned.
                return BillProcFactory.MaterialShortCalc(id);
            }
        }


        [NeedSyncProxy]
        [WebMethod]
        public DataTable GetProdureDly(int id)
        {
            return BillProcFactory.GetProdureDly(id);
        }

        [NeedSyncProxy]
        [WebMethod]
        public DataTable ProductCAlcQty(int id)
        {
            // Same calculation as DoQuery, but called without a DB helper scope.
            return BillProcFactory.MaterialShortCalc(id);
        }

        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetAllTemplate(string ptypeid)
        {
            using (DbHelper dh = AppUtils.CreateDBHelper())
            {
                // Null becomes empty and single quotes are doubled before the id goes into the
                // SQL; only Type 1 or 3 rows come back, highest ID first.
                return dh.ExecuteSQL(string.Format("Select [ID], FullName From PtypeProdureNdx Where PtypeID = '{0}' And [Type] in (1, 3) Order By [ID] desc", (ptypeid ?? string.Empty).Replace("'", "''")));
            }
        }
    }
}
