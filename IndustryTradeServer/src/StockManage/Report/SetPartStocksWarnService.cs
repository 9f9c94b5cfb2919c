/*
 * Drives the per-warehouse stock warning settings page. Initialization puts a warehouse tree into
 * the page context. Three web methods then serve the client: one reads the warning grid from a
 * stored procedure, and two pass an XML string from the client to procedures that save settings or
 * import safe quantities. Each call opens its own DbHelper and disposes it before returning.
 */
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;
namespace IndustryTradeServer.StockManage.Report
{
    /// <summary>
    /// 库存分仓报警设置
    /// </summary>
    public class SetPartStocksWarnService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["FormCaption"] = "库存分仓报警设置";
            LoadStockList();
        }
        /// <summary>
        /// 装载料库树
        /// </summary>
        private void LoadStockList()
        {
            //设置树显示内容
            TreeNodeData td = new TreeNodeData();  //树及结点
            TreeNodeData tdParent = new TreeNodeData(); //结点
            //先添加根结点：所有
            HashObject hoRoot = new HashObject();
            // The root carries only a typeid, while each child carries the TypeID, FullName and
            // UserCode row of one warehouse.
            hoRoot["typeid"] = "00000";
            tdParent = td.AddChild("所有仓库", hoRoot);
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                //仅加载明细仓
                string sqlstock = "select TypeID, FullName, UserCode from stock where sonnum = 0 ORDER BY usercode";
                // Rows arrive ordered by usercode, so children are added under the root in that
                // order. Stocks whose sonnum is not 0 never appear.
                IHashObjectList hoStocks = DbHelper.DataTableToObjectList(dbHelper.ExecuteSQL(sqlstock));
                IHashObject hoStock;
                foreach (IHashObject temp in hoStocks)
                {
                    hoStock = new HashObject();
                    hoStock = temp.Clone();
                    tdParent.AddChild(temp.GetValue<string>("fullname"), hoStock);
                }
            }
            //将料仓树树给前台
            Context["stockList"] = td;
            tdParent = null;
            td = null;
        }
        /// <summary>
        /// 获取分仓报警库存表格数据
        /// </summary>
        [WebMethod]
        public DataTable GetGridData()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                //调用存储过程生成最终数据集
                DataTable dt = OperationReportProc.P_XIWA_KPKuCunWarn(dbHelper);
                return dt;
            }
        }
        /// <summary>
        /// 保存库存分仓报警设置
        /// </summary>
        /// <param name="xml">需要操作的存货以及料仓集合</param>
        /// <returns></returns>
        [WebMethod]
        public DataTable SaveData(string xml)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The XML is passed through unchanged as @PTypeXML, and the method returns
                // whatever table the procedure produces.
                dbHelper.AddParameter("@PTypeXML", xml);
                return dbHelper.ExecuteProcedure("P_JXC_SavePartStocksWarn");
            }
        }
        /// <summary>
        /// 从excel表中导入历史安全库存量
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public DataTable ImportSafeQty(string xml)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // This uses the same @PTypeXML parameter as SaveData but sends it to the import
                // procedure.
                dbHelper.AddParameter("@PTypeXML", xml);
                return dbHelper.ExecuteProcedure("P_JXC_ImportPtypeSaleQty");
            }
        }
    }
}
