/*
 * Opens a commission price change bill. Only rows with usedtype 1 become its details. When rows
 * are carried over from another bill, the comma-separated line numbers are first reduced to plain
 * integers and used to filter those details.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using CommonServer.Bills;

namespace IndustryTradeServer.SaleManage.Bills
{
    public class BillCommissionChangePriceService : BillParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {
            RetBillData retData = base.LoadBillData(dbHelper, FBillLoadParams);
            // Only opened bills get details; otherwise details stays as the base left it.
            if (retData.openBill) retData.details = retData.listData.Select("usedtype = 1");
            return retData;
        }

        [WebMethod]
        public override RetBillData LoadOtherBill(int vchcode, int vchtype, int billtype, string dlyorders)
        {
            string orderList = string.IsNullOrEmpty(dlyorders) ? string.Empty : ToNumberList(dlyorders);
            // An empty dlyorders is passed through unchanged; otherwise the base receives the
            // integer-only list.
            RetBillData retData = base.LoadOtherBill(vchcode, vchtype, billtype, string.IsNullOrEmpty(dlyorders) ? dlyorders : orderList);
            // Details are set only when the caller gave line numbers and at least one parsed.
            // Example: "'a','b'" yields an empty list, so details becomes null.
            if (retData.openBill && !string.IsNullOrEmpty(dlyorders) && !string.IsNullOrEmpty(orderList))
                retData.details = retData.listData.Select("usedtype = 1 and DlyOrder in (" + orderList + ")");
            else
                retData.details = null;
            return retData;
        }

        /// <summary>
        /// Splits on commas, trims spaces and single quotes, and keeps each piece that parses as a
        /// long. Example: "'12', 7,x" gives "12,7". Input with no numbers gives an empty string.
        /// </summary>
        private static string ToNumberList(string values)
        {
            List<string> items = new List<string>();
            foreach (string item in values.Split(','))
            {
                long number;
                if (long.TryParse(item.Trim().Trim('\''), out number))
                    items.Add(number.ToString());
            }
            return string.Join(",", items.ToArray());
        }
    }
}
