/*
 * Tests two steps of saving a bill. First, TBillProcessParam.FromHash turns request values of
 * mixed kinds (text, integers, DateTime and DBNull) into typed parameters. Second,
 * BillCheckFunc.GetMsg sorts the check procedure's rows into four message lists.
 * BillBaseProcess.HasErrMsg then decides from those lists whether the save stops. CheckTable gives
 * both uses of GetMsg the same columns.
 */
using System;
using System.Collections;
using System.Data;
using Galbenia.Web.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Bills.Process;
using Xunit;

namespace Tests.ServerCommonLibrary
{
    /// <summary>
    /// A bill on its way to the database: the request's values become the bill's parameters, and
    /// the check procedure's rows become the messages that stop the save.
    /// </summary>
    public class BillTests
    {
        [Fact]
        public void RequestValuesBecomeBillParameters()
        {
            var request = new HashObject();
            // The code arrives as text and is expected back as the integer 12.
            request["vchcode"] = "12";
            request["VchType"] = 11;
            // The time of day is dropped: only the date comes back, as "2024-05-06".
            request["date"] = new DateTime(2024, 5, 6, 13, 30, 0);
            request["TotalZero"] = "0.5";
            // DBNull comes back as an empty number rather than a null.
            request["Number"] = DBNull.Value;
            var param = new TBillProcessParam();
            param.FromHash(request);
            Assert.Equal(12, param.VchCode);
            Assert.Equal(11, param.VchType);
            Assert.Equal("2024-05-06", param.Date);
            Assert.Equal(0.5, param.TotalZero);
            Assert.Equal("", param.Number);
        }

        [Fact]
        public void CheckRowsAreSortedIntoMessagesThatStopTheSave()
        {
            DataTable dt = CheckTable();
            // msgtype 0 with qtymsgtype 0 is expected in ErrorMsg.
            dt.Rows.Add(0, 0, "", "", "0", "0", "0", "超出信用额度");
            // msgtype 0 with qtymsgtype 1 is expected in ErrorStock, and its changeqty text
            // "-3.33335" is rounded to four places, away from zero, to -3.3334.
            dt.Rows.Add(0, 1, "P01", "商品", "10", "-3.33335", "13", "库存不足");
            // msgtype 1 with qtymsgtype 1 is expected in ConfirmStock. No row here has msgtype 1
            // with qtymsgtype 0, so ConfirmMsg stays empty.
            dt.Rows.Add(1, 1, "P02", "商品二", "5", "1", "1", "低于最低库存");
            IHashObject msg = BillCheckFunc.GetMsg(dt);

            Assert.Equal("超出信用额度", ((IHashObject)((IList)msg["ErrorMsg"])[0])["errmsg"]);
            IHashObject stock = (IHashObject)((IList)msg["ErrorStock"])[0];
            Assert.Equal("P01", stock["pusercode"]);
            Assert.Equal(-3.3334, stock["changeqty"]);
            Assert.Equal("低于最低库存", ((IHashObject)((IList)msg["ConfirmStock"])[0])["errmsg"]);
            Assert.Empty((IList)msg["ConfirmMsg"]);

            var process = new BillBaseProcess(null, new TBillProcessParam());
            Assert.True(process.HasErrMsg(msg));
            // With no rows, every list is empty and HasErrMsg reports no error.
            Assert.False(process.HasErrMsg(BillCheckFunc.GetMsg(CheckTable())));
        }

        private static DataTable CheckTable()
        {
            var dt = new DataTable();
            dt.Columns.Add("msgtype", typeof(int));
            dt.Columns.Add("qtymsgtype", typeof(int));
            dt.Columns.Add("pusercode");
            dt.Columns.Add("pfullname");
            dt.Columns.Add("stockqty");
            dt.Columns.Add("changeqty");
            dt.Columns.Add("qty");
            dt.Columns.Add("errmsg");
            // Thirteen more text columns, left empty in every row added here.
            foreach (string name in new[] { "pstandard", "ptype", "kfullname", "bfullname", "psfullname", "wfullname", "ct1fullname", "ct2fullname", "ct3fullname", "ct4fullname", "blockno", "prodate", "serialno" })
                dt.Columns.Add(name);
            return dt;
        }
    }
}
