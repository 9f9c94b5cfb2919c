/*
 * Web methods that pass an id to BillProcFactory and return the resulting tables, plus a direct
 * lookup of the process templates for one material. DoQuery and ProductCAlcQty call the same
 * factory method with the same id. DoQuery also opens and disposes a DbHelper, which it does not
 * pass to the factory call.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.StockManage.BusinessManage
{
    public class ProductCAlcQtyService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [NeedSyncProxy]
        [WebMethod]
        public DataTable DoQuery(int id)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                return ServerCommonLibrary.Bills.BillProcFactory.ProductCAlcQty(id);
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetProdureDly(int id)
        {
            return ServerCommonLibrary.Bills.BillProcFactory.GetProdureDly(id);
        }

        [WebMethod]
        [NeedSyncProxy]
        public DataTable ProductCAlcQty(int id)
        {
            return ServerCommonLibrary.Bills.BillProcFactory.ProductCAlcQty(id);
        }

        /// <summary>
        /// 获取工艺模板
        /// </summary>
        /// <param name="ptypeid">物料编码</param>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public DataTable GetAllTemplate(string ptypeid)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // A null ptypeid is sent as an empty string, so the parameter value itself is
                // never null.
                db.AddParameter("@ptypeid", ptypeid ?? "");
                // Only templates whose Type is 1 or 3 are returned, ordered with the highest ID
                // first.
                return db.ExecuteSQL("Select [ID], FullName From PtypeProdureNdx Where PtypeID = @ptypeid And [Type] in (1, 3) Order By [ID] desc");
            }
        }
    }
}
