/*
 * Checks HashObject, the name-to-value map, and DbHelper's conversions of DataTable rows into
 * HashObject lists. Each test builds its own map or table.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using Xunit;

namespace Tests.Galbenia
{
    /// <summary>The name → value map that carries every service's parameters and results.</summary>
    public class HashObjectTests
    {
        /// <summary>
        /// None is 0 and Audit is 1, so a stored 1 converts to Audit.
        /// </summary>
        enum Mode { None, Audit }

        [Fact]
        public void LookupIgnoresCaseAndKeepsTheOrderOfAdding()
        {
            HashObject hash = new HashObject();
            hash["PtypeId"] = "00001";
            hash["qty"] = 2;
            hash["Total"] = 3.5m;
            // Removal matches the key in any case, so "QTY" removes "qty".
            hash.Remove("QTY");
            hash["price"] = 1;

            Assert.Equal("00001", hash.GetValue<string>("ptypeid"));
            Assert.False(hash.ContainsKey("qty"));
            // Keys keep the case they were added with and the order of adding; a removed key
            // leaves no gap.
            Assert.Equal(new[] { "PtypeId", "Total", "price" }, hash.Keys);
            Assert.Equal(new object[] { "00001", 3.5m, 1 }, hash.Values);
        }

        [Fact]
        public void GetValueConvertsToTheAskedType()
        {
            HashObject hash = new HashObject(
                new[] { "count", "flag", "on", "mode", "modeNo", "rate", "empty", "null", "db" },
                new object[] { "12", "1", "true", "Audit", 1, "2.5", "", null, DBNull.Value });

            // Text converts to the asked type: "12" to 12, "1" and "true" to true, "Audit" by name
            // and 1 by value to the enum, and "2.5" to 2.5.
            Assert.Equal(12, hash.GetValue<int>("count"));
            Assert.True(hash.GetValue<bool>("flag"));
            Assert.True(hash.GetValue<bool>("on"));
            Assert.Equal(Mode.Audit, hash.GetValue<Mode>("mode"));
            Assert.Equal(Mode.Audit, hash.GetValue<Mode>("modeNo"));
            Assert.Equal(2.5, hash.GetValue<double>("rate"));
            Assert.Equal("12", hash.GetValue<string>("count"));
        }

        [Fact]
        public void MissingNullAndEmptyValuesGiveTheDefault()
        {
            HashObject hash = new HashObject(new[] { "empty", "null", "db" }, new object[] { "", null, DBNull.Value });

            // Missing, empty, null and DBNull values give the type's default or the default passed
            // in; a nullable type gets null.
            Assert.Equal(0, hash.GetValue<int>("missing"));
            Assert.Equal(7, hash.GetValue<int>("empty", 7));
            Assert.Equal("x", hash.GetValue<string>("null", "x"));
            Assert.Equal(0m, hash.GetValue<decimal>("db"));
            Assert.Null(hash.GetValue<int?>("db"));
            // Text that is not a number throws FormatException instead of giving the default.
            Assert.Throws<FormatException>(() => new HashObject(new[] { "x" }, new object[] { "abc" }).GetValue<int>("x"));
        }

        [Fact]
        public void DataRowsBecomeHashObjectsWithNullForDbNull()
        {
            DataTable table = new DataTable();
            table.Columns.Add("typeId", typeof(string));
            table.Columns.Add("qty", typeof(decimal));
            table.Rows.Add("001", 2m);
            table.Rows.Add("002", DBNull.Value);
            table.Rows.Add("003", 5m);

            // Gives one HashObject per row, with DBNull turned to null and keys looked up in any
            // case.
            IHashObjectList rows = DbHelper.DataTableToObjectList(table);
            // Starting at row index 1 and taking up to 5 rows, the page holds the two rows left,
            // 002 and 003.
            IHashObjectList page = DbHelper.DataTableToItemList(table, 1, 5);

            Assert.Equal(3, rows.Count);
            Assert.Null(rows[1]["qty"]);
            Assert.Equal("001", rows[0].GetValue<string>("TYPEID"));
            Assert.Equal(new[] { "002", "003" }, new[] { page[0]["typeId"], page[1]["typeId"] });
            // Clone copies the columns but no rows, so there is no first row and null comes back.
            Assert.Null(DbHelper.DataTableFirstRowToObject(table.Clone()));
        }
    }
}
