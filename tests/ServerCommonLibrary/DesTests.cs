using ServerCommonLibrary.Common;
using ServerCommonLibrary.Des;
using Galbenia.Web.Script;
using Xunit;

namespace Tests.ServerCommonLibrary
{
    /// <summary>
    /// The encryption of plug-in registrations (DES, one key per kind of value) and of the online
    /// verification's messages (AES).
    /// </summary>
    public class DesTests
    {
        [Fact]
        public void RegistrationValuesComeBackFromTheirOwnKind()
        {
            Assert.Equal("D0001139000011112024-05-06", PlugInDecrypt.Decrypt(PlugInEncrypt.Encrypt(" D0001 ", "13900001111", "2024-05-06")));
            Assert.Equal("D0001", PlugInDecrypt.DecryptDogNo(PlugInEncrypt.EncryptDogNo("D0001")));
            Assert.Equal("插件.dll", PlugInDecrypt.DecryptFileName(PlugInEncrypt.EncryptFileName("插件.dll")));
            Assert.Equal("2024-05-06", PlugInDecrypt.DecryptDay(PlugInEncrypt.EncryptDay("2024-05-06")));
            Assert.Equal("13900001111", PlugInDecrypt.DecryptMobile(PlugInEncrypt.EncryptMobile("13900001111")));
        }

        [Fact]
        public void StoredValuesAreFoundByTheirEncryptedForm()
        {
            // Lookups compare encrypted columns, so one text always gives one cipher text, and
            // each kind of value has its own.
            Assert.Equal(PlugInEncrypt.EncryptMobile("13900001111"), PlugInEncrypt.EncryptMobile("13900001111"));
            Assert.NotEqual(PlugInEncrypt.EncryptMobile("13900001111"), PlugInEncrypt.EncryptDogNo("13900001111"));
            Assert.NotEqual("13900001111", PlugInEncrypt.EncryptMobile("13900001111"));
            Assert.ThrowsAny<System.Exception>(() => PlugInDecrypt.DecryptMobile(PlugInEncrypt.EncryptDogNo("13900001111")));
        }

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
