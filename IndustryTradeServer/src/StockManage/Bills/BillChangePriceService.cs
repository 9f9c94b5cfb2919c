/*
 * Loads price-change bills and keeps only detail rows whose usedtype is 1. LoadBillData filters
 * the base result when a bill was opened. LoadOtherBill also limits the rows to the DlyOrder
 * values passed in. ToDlyOrderList rewrites those values into a comma-separated list of integers
 * for the DataTable filter expression.
 */
using System;
using System.Data;
using System.Globalization;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using CommonServer.Bills;

namespace IndustryTradeServer.StockManage.Bills
{
    public class BillChangePriceService : BillParentService
    {
        public override void Initialize() {
            base.Initialize();
        }

        protected override RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams) {
            RetBillData LoadBillData = base.LoadBillData(dbHelper, FBillLoadParams);
            if (LoadBillData.openBill) {
                // DataTable.Select returns the matching rows as an array; when openBill is false,
                // details keeps whatever the base call set.
                LoadBillData.details = LoadBillData.listData.Select("usedtype = 1");
            }
            return LoadBillData;
        }

        [WebMethod]
        public override RetBillData LoadOtherBill(int vchcode, int vchtype, int billtype, string dlyorders) {
            RetBillData LoadOtherData = base.LoadOtherBill(vchcode, vchtype, billtype, dlyorders);
            if (LoadOtherData.openBill && !string.IsNullOrEmpty(dlyorders))
            {
                LoadOtherData.details = LoadOtherData.listData.Select("usedtype = 1 and DlyOrder in (" + ToDlyOrderList(dlyorders) + ")");
            }
            else
            {
                // Without an opened bill or an order list, details becomes null instead of holding
                // every row.
                LoadOtherData.details = null;
            }
            return LoadOtherData;
        }

        private static string ToDlyOrderList(string dlyorders) {
            string[] parts = dlyorders.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string[] values = new string[parts.Length];
            for (int i = 0; i < parts.Length; i++) {
                // Each entry is parsed as a long, so a non-numeric entry throws FormatException
                // before it reaches the filter; for example, " 12, 7,,3" becomes "12,7,3".
                values[i] = long.Parse(parts[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            }
            return string.Join(",", values);
        }

    }
}
