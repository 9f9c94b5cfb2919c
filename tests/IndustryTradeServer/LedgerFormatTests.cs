/*
 * Builds a two-row balance book in memory and runs it through AccountDataSetFormater, set up by
 * calls to its setters and then DoFormat, which fills ResultDataSet. The test checks closing
 * balances, the debit or credit side of each balance, and the grand-total row appended after the
 * data rows. It runs once for each format type in the theory's data.
 */
using System.Data;
using IndustryTradeServer.FAManage.Common;
using Xunit;

namespace Tests.IndustryTradeServer
{
    /// <summary>
    /// The balance books of the auxiliary accounts (AssReportParentService.GeneralAssBalanceDataSource):
    /// the query's rows go through AccountDataSetFormater, set up as that service sets it up.
    /// </summary>
    public class LedgerFormatTests
    {
        private static DataTable BookRows()
        {
            var t = new DataTable();
            // The formatter sets this flag to true on the total row it adds, so every data row
            // starts with it false.
            t.Columns.Add(new DataColumn("isHeji", typeof(bool)) { DefaultValue = false });
            // Text columns default to "", so Row needs to set only the ones it uses.
            foreach (string c in new[] { "typeid", "usercode", "fullname", "direction", "qcdirection", "defaultdirection" })
                t.Columns.Add(new DataColumn(c, typeof(string)) { DefaultValue = "" });
            // Amount columns default to 0m, so the quantity and foreign-money columns that no row
            // sets still take part in the formulas as zero.
            foreach (string c in new[] { "qctotal", "qcqty", "qcoutmoney", "ndebitttl", "nlendttl", "ndebitqty", "nlendqty", "wndebitttl", "wnlendttl", "endtotal", "endqty", "endoutmoney" })
                t.Columns.Add(new DataColumn(c, typeof(decimal)) { DefaultValue = 0m });
            // Row A has a debit opening: 100 + 40 - 25 gives a closing of 115 on the debit side.
            t.Rows.Add(Row(t, "01", "A", 100m, 40m, 25m));
            // A negative opening stands for a credit balance: -50 + 10 - 0 = -40, which the test
            // expects shown as 40 on the credit side.
            t.Rows.Add(Row(t, "02", "B", -50m, 10m, 0m));
            return t;
        }

        private static DataRow Row(DataTable t, string code, string name, decimal opening, decimal debit, decimal credit)
        {
            DataRow r = t.NewRow();
            // The default direction "借" is the side that a positive balance is shown on.
            r["typeid"] = code; r["usercode"] = code; r["fullname"] = name; r["defaultdirection"] = "借";
            r["qctotal"] = opening; r["ndebitttl"] = debit; r["nlendttl"] = credit;
            return r;
        }

        [Theory]
        [InlineData(DataSetFormatType.AssBalance)]
        [InlineData(DataSetFormatType.ItemClassBalance)]   // the item-class ("KX") book
        public void ClosingIsOpeningPlusDebitMinusCreditWithItsDirectionAndAGrandTotal(DataSetFormatType type)
        {
            DataTable tmp = BookRows();
            var f = new AccountDataSetFormater(tmp, type);
            f.SetGroupFields("usercode");
            f.SetHejiPosition("fullname");
            f.SetDefaultDirectionField("defaultdirection");
            f.SetDirectionField("direction", "qcdirection");
            f.SetIniBalanceFields(new string[] { "qctotal", "qcqty", "qcoutmoney" });
            // Each closing field is paired by position with the formula after it, so endtotal
            // takes "qctotal + ndebitttl - nlendttl".
            f.SetBalanceFields(new string[] { "endtotal", "endqty", "endoutmoney" },
                new string[] { "qctotal + ndebitttl - nlendttl", "qcqty + ndebitqty - nlendqty", "qcoutmoney + wndebitttl - wnlendttl" });
            f.SetNeedCalcField("ndebitttl", "nlendttl");
            f.SetSortFields("usercode");
            // DoFormat comes after every setter, since it reads the settings made above.
            f.DoFormat();

            DataRowCollection rows = f.ResultDataSet.Rows;
            // Two data rows plus the one grand-total row.
            Assert.Equal(3, rows.Count);
            // 100 + 40 - 25: a debit balance.
            Assert.Equal(115m, rows[0]["endtotal"]);
            Assert.Equal("借", rows[0]["direction"]);
            // A credit opening of 50 plus a debit of 10 leaves 40 on the credit side; both show unsigned.
            Assert.Equal(50m, rows[1]["qctotal"]);
            Assert.Equal("贷", rows[1]["qcdirection"]);
            Assert.Equal(40m, rows[1]["endtotal"]);
            Assert.Equal("贷", rows[1]["direction"]);
            // The grand total nets the openings (100 - 50) and sums the movements.
            Assert.Equal("合计", rows[2]["fullname"]);
            Assert.Equal(true, rows[2]["isHeji"]);
            // Openings net as signed values (100 + -50 = 50), debits sum to 40 + 10 = 50 and
            // credits to 25 + 0 = 25, so the closing is 50 + 50 - 25 = 75 on the debit side.
            Assert.Equal(50m, rows[2]["qctotal"]);
            Assert.Equal(50m, rows[2]["ndebitttl"]);
            Assert.Equal(25m, rows[2]["nlendttl"]);
            Assert.Equal(75m, rows[2]["endtotal"]);
            Assert.Equal("借", rows[2]["direction"]);
        }
    }
}
