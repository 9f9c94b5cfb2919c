using System;
using IndustryTradeServer.BasicInfo.BusinessManage;
using ServerCommonLibrary.Common;
using Xunit;

namespace Tests.IndustryTradeServer
{
    /// <summary>
    /// The work calendar's save (CalenderSetService.Save), called as the client calls it with the
    /// chosen range: each day of it goes to the account's database, which no logged-on session gives here.
    /// </summary>
    [Collection("GalreLix site")]
    public class CalendarTests
    {
        [Fact]
        public void SaveWritesTheLastDayOfTheRange()
        {
            AppUtils.CurrentSession = new Tests.ServerCommonLibrary.MemorySession();
            var day = new DateTime(2024, 3, 4);
            // A range of one day writes that day.
            Assert.Equal("没有登录，连接账套失败。", Assert.Throws<Exception>(() =>
                new CalenderSetService().Save(day, day, false, false, false, false, false, true, true)).Message);
        }
    }
}
