using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using Xunit;

namespace Tests.ServerCommonLibrary
{
    /// <summary>
    /// The encryption of plug-in registrations (DES, whose keys are the vendor's) and of the online
    /// verification's messages (AES).
    /// </summary>
    public class DesTests
    {
        [Fact]
        public void VerificationMessagesRoundTripAndPlainAnswersPassThrough()
        {
            var info = new HashObject();
            info["dogno"] = "D 1&2";
            string param = AESCommon.HashObjectToUrlParam(info);
            Assert.Equal("dogno=D+1%262", param);
            string sent = AESCommon.EncryptByAES(param);
            Assert.NotEqual(param, sent);
            Assert.Equal(param, AESCommon.DecryptByAES(sent));
            Assert.Equal("{\"result\":6}", AESCommon.DecryptByAES("{\"result\":6}"));
        }
    }
}
