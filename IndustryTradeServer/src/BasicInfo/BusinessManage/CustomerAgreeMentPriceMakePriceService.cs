/*
 * Builds the list of price sources for the customer agreement-price page and stores it in the page
 * context during Initialize. GetPriceSetting reads the visible price columns, then copies them
 * into a new table in a fixed order with constant rows mixed in. Whether the purchase-price and
 * reference-cost rows appear depends on CheckBillDetailLimit, which the client can also call as a
 * web method.
 */
using System;
using Galbenia.Web.Ajax;
using System.Data;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;

namespace IndustryTradeServer.BasicInfo.BusinessManage
{
    public class CustomerAgreeMentPriceMakePriceService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["PriceSetting"] = GetPriceSetting();
        }

        private DataTable GetPriceSetting()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // ShowName falls back to FieldName only when it is an empty string, and rows come
                // back sorted by ColumnOrder.
                DataTable dt = dbHelper.ExecuteSQL("SELECT [DataField], CASE [ShowName] WHEN '' THEN [FieldName] ELSE [ShowName] END AS [ShowName], [ColumnOrder] FROM T_JXC_PtypePriceColumn " 
                    +" WHERE visible = 1 ORDER BY ColumnOrder");

                // Column lookups on dt use lowercase names further down, which works because
                // DataTable column names are matched without regard to case.
                DataTable newDt = new DataTable("PriceSetting");
                newDt.Columns.Add("datafield", Type.GetType("System.String"));
                newDt.Columns.Add("showname", Type.GetType("System.String"));
                newDt.Columns.Add("columnorder", Type.GetType("System.Int32"));
                // The first entry has an empty data field and the label meaning no formula. Every
                // constant row added here carries column order 0.
                newDt.Rows.Add("", "无公式", 0);
                if (CheckBillDetailLimit())
                {
                    newDt.Rows.Add("BuyPrice", "最近采购价", 0);
                    newDt.Rows.Add("RefPrice", "参考成本", 0);
                }
                // Rows 1 and 0 are placed on either side of the SalePrice row, so the query must
                // return at least two rows. For example, columns A, B and C (orders 1, 2 and 3)
                // come out as empty, [BuyPrice, RefPrice], B, SalePrice, A, C.
                newDt.Rows.Add(dt.Rows[1]["datafield"].ToString(), dt.Rows[1]["showname"].ToString(), Convert.ToInt32(dt.Rows[1]["columnorder"]));
                newDt.Rows.Add("SalePrice", "最近售价", 0);
                newDt.Rows.Add(dt.Rows[0]["datafield"].ToString(), dt.Rows[0]["showname"].ToString(), Convert.ToInt32(dt.Rows[0]["columnorder"]));
                for (int i = 2; i < dt.Rows.Count; i++)
                {
                    newDt.Rows.Add(dt.Rows[i]["datafield"].ToString(), dt.Rows[i]["showname"].ToString(), Convert.ToInt32(dt.Rows[i]["columnorder"]));
                }
                return newDt;
            }
        }

        /// <summary>
        /// 检查商品单据明细记录查询权限
        /// </summary>
        /// <returns>有权限返回true，无权限返回false</returns>
        [WebMethod]
        [NeedSyncProxy]
        public bool CheckBillDetailLimit()
        {
            return CommonFunc.GetDetailLimit((int)EnumLimit.PtypeRecord, 71);
        }
    }
}
