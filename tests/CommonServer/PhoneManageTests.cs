/*
 * Feeds ManagePhoneMsg requests whose database name cannot be opened, then checks the failure JSON
 * it returns and the reply topic it writes back through the ref argument. GetPeriod is checked on
 * its own against year-and-month text.
 */
using Galbenia.Web.Script;
using Newtonsoft.Json.Linq;
using PhoneManage.Common;
using Xunit;

namespace Tests.CommonServer
{
    /// <summary>
    /// The phone app's requests as CommonServer's MQTT connection hands them on: the reply topic,
    /// the period the salary queries read, and the failure reply when the database can't be had.
    /// </summary>
    public class PhoneManageTests
    {
        [Fact]
        public void SalaryQueryWithoutDatabaseRepliesFailureToTheSalaryServersTopic()
        {
            string topic = "";
            string message = "{\"functype\":\"salarysearch\",\"userid2\":\"E01\",\"custom2\":\"NoSuchDb\",\"clientid\":\"C9\","
                + "\"serverid2\":\"S2\",\"fromdevice\":\"android\",\"salarydate\":\"2024年3月\"}";
            string reply = PhoneMsgManage.ManagePhoneMsg("Server/S1", "salarysearch", "C9", "S1", message, new HashObject(), ref topic);

            // The server part comes from serverid2 in the message, S2, not from the S1 passed in;
            // the client part is the client id C9.
            Assert.Equal("Client/S2/C9", topic);
            JObject json = JObject.Parse(reply);
            Assert.Equal("-1", (string)json["code"]);
            Assert.Equal("查询失败", (string)json["msg"]);
            Assert.Equal("salarysearch", (string)json["backfunctype"]);
            // The reply echoes the request: functype as backfunctype, userid2 as _typeid.
            Assert.Equal("E01", (string)json["_typeid"]);
            Assert.Equal("android", (string)json["fromdevice"]);
        }

        [Fact]
        public void OrderListWithoutDatabaseRepliesFailureAndUnknownRequestsNothing()
        {
            string topic = "";
            string message = "{\"functype\":\"getbills\",\"userid\":\"E02\",\"custom\":\"NoSuchDb\",\"clientid\":\"C1\"}";
            JObject json = JObject.Parse(PhoneMsgManage.ManagePhoneMsg("Server/S1", "getbills", "C1", "S1", message, new HashObject(), ref topic));
            // For this request the server part is the S1 passed as an argument.
            Assert.Equal("Client/S1/C1", topic);
            Assert.Equal("-1", (string)json["code"]);
            Assert.Equal("获取采购订单列表失败", (string)json["msg"]);

            // An unknown functype returns an empty reply, yet the topic is still set, from S3 and
            // C3.
            Assert.Equal("", PhoneMsgManage.ManagePhoneMsg("Server/S1", "nosuchtype", "C3", "S3", "{}", new HashObject(), ref topic));
            Assert.Equal("Client/S3/C3", topic);
        }

        [Fact]
        public void PeriodIsReadFromYearAndMonthText()
        {
            // Year times 100 plus month, with the space before the month ignored: 2024 * 100 + 3 =
            // 202403.
            Assert.Equal(202403, PhoneCommon.GetPeriod("2024年 3月"));
            Assert.Equal(202412, PhoneCommon.GetPeriod("2024年12月"));
            // With no month part the month counts as 0.
            Assert.Equal(202400, PhoneCommon.GetPeriod("2024"));
        }
    }
}
