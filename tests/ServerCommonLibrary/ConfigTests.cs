using System;
using System.IO;
using ServerCommonLibrary.Common;
using Xunit;

namespace Tests.ServerCommonLibrary
{
    /// <summary>
    /// The user's settings file (Server\ClientConfig\account\user\ClientConfig.Ini) through ConfigCommon:
    /// a new file starts with its serial-grid width, a setting written twice reads back its last value and
    /// a missing key gives its default.
    /// </summary>
    public class ConfigTests
    {
        [Fact]
        public void SettingIsReadBackAndAMissingKeyGivesItsDefault()
        {
            var session = new MemorySession();
            session["CurrentPubDBName"] = "CM";
            session["CurrentUserId"] = "00001";
            AppUtils.CurrentSession = session;
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Server", "ClientConfig", "CM", "00001");
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);

            ConfigCommon.SetConfig("11", "00002", "BillDefaultOtype");
            ConfigCommon.SetConfig("11", "00005", "BillDefaultOtype");

            Assert.Equal("00005", ConfigCommon.GetConfig("11", "0", "BillDefaultOtype"));
            Assert.Equal("150", ConfigCommon.GetConfig("SerialGridWidth"));
            Assert.Equal("0", ConfigCommon.GetConfig("45", "0", "BillDefaultOtype"));
        }
    }
}
