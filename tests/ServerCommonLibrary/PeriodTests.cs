/*
 * Checks MonthCommon.FormatSimplePeriod, which turns a yyyymm integer into year-and-month text.
 * Also checks BillFunc.GetVchSN, which fills a number format from the bill's date, the prefix, the
 * session's user name, GlobalStaticParams.HostName and the last number plus one. The session and
 * host name are static, so each test sets them before calling.
 */
using System;
using System.Collections.Generic;
using ServerCommonLibrary.Common;
using Xunit;

namespace Tests.ServerCommonLibrary
{
    /// <summary>
    /// Periods as the reports show them, and bill numbers made from the bill type's number format
    /// with the bill's date, the machine, the operator and the last number given.
    /// </summary>
    public class PeriodTests
    {
        [Fact]
        public void PeriodsAreShownAsYearAndMonth()
        {
            Assert.Equal("2023年05月", MonthCommon.FormatSimplePeriod(202305));
            Assert.Equal("2024年12月", MonthCommon.FormatSimplePeriod(202412));
            Assert.Equal("", MonthCommon.FormatSimplePeriod(0));
        }

        [Fact]
        public void BillNumbersFollowTheirFormat()
        {
            var session = new Tests.ServerCommonLibrary.MemorySession();
            session["CurrentUserName"] = "张三";
            AppUtils.CurrentSession = session;
            GlobalStaticParams.HostName = "PC01";
            var billDate = new DateTime(2024, 5, 6, 9, 30, 0);

            // 41 + 1 = 42, padded to four digits by [0000].
            Assert.Equal("XS-20240506-0042", BillFunc.GetVchSN("单据前缀-yyyymmdd-[0000]", billDate, "XS", 41));
            // 12344 + 1 = 12345, and [000] keeps only its last three digits, 345.
            Assert.Equal("PC01张三-345", BillFunc.GetVchSN("机器名操作员-[000]", billDate, "XS", 12344));
            // Empty brackets give the next number unpadded: 6 + 1 = 7.
            Assert.Equal("#7#", BillFunc.GetVchSN("#[]#", billDate, "", 6));
            Assert.Equal("", BillFunc.GetVchSN("", billDate, "XS", 1));
        }

        [Fact]
        public void BillNumbersTakeTwoMinuteDigitsAfterTheHour()
        {
            var session = new Tests.ServerCommonLibrary.MemorySession();
            session["CurrentUserName"] = "张三";
            AppUtils.CurrentSession = session;

            // After hh the letters mm are read as minutes, giving 0930 for 9:30; in yyyymmdd the
            // same letters are the month.
            Assert.Equal("XS0930-0042", BillFunc.GetVchSN("单据前缀hhmm-[0000]", new DateTime(2024, 5, 6, 9, 30, 0), "XS", 41));
        }
    }
}
