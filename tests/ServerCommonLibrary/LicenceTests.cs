/*
 * Calls each licence path on a machine with no dongle attached and expects a refusal every time.
 * The refusal is a false result, emptied outputs or a COM exception, never licence data.
 */
using System;
using System.Runtime.InteropServices;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Dog;
using Xunit;

namespace Tests.ServerCommonLibrary
{
    /// <summary>
    /// The licence checks on a machine without the dongle: the start's key login, the key's
    /// registration data, the certificate and the serial code are all refused.
    /// </summary>
    public class LicenceTests
    {
        [Fact]
        public void DongleLoginAsTheStartDoesItIsRefused()
        {
            // The product information is set up first, as the start does, before the key's product
            // type is read from SysDef.
            DogCommon.IniDogProductInfo();
            var hasp = new HaspKey { DogProductType = SysDef.GetDogProductType() };
            Assert.False(hasp.Login());
            Assert.Equal(0, hasp.UserCount);
            Assert.False(hasp.FindKey());
            Assert.Equal("", hasp.Company);
        }

        [Fact]
        public void CertificateAndSerialCodeAreRefused()
        {
            // The ref values start as "old" so the test can show that a refusal clears them to "".
            string certCode = "old", safeCode = "old", errMsg = "";
            int errCode = 0;
            Assert.False(DogClass.GetCertInfo(ref certCode, ref safeCode, ref errCode, ref errMsg));
            Assert.Equal("", certCode);
            Assert.Equal("", safeCode);
            Assert.NotEqual(0, errCode);
            Assert.False(DogClass.TestNetWork());
            Assert.False(DogClass.VerifySerialCode("Company", "Area", "D001", "C001", "REG-0001"));
        }

        [Fact]
        public void AutomaticValidationGetsNoAction()
        {
            // With no validation component available, creating its action throws a COM exception.
            Assert.ThrowsAny<COMException>(() => SecClientLib.CreateAction(0));
            Assert.ThrowsAny<COMException>(() => new AutoValidClass().GetFristValidDate);
        }
    }
}
