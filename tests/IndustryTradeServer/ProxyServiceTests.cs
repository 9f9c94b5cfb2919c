using Galbenia.Web.Handlers;
using Newtonsoft.Json.Linq;
using Tests.GalreLix;
using Xunit;

namespace Tests.IndustryTradeServer
{
    /// <summary>
    /// The services that only the client's proxies named, called through the .ajax handler with
    /// the arguments their proxies send: each web method is found and runs to the account's
    /// database, which no logged-on session gives here.
    /// </summary>
    [Collection("GalreLix site")]
    public class ProxyServiceTests
    {
        private static readonly AjaxHandlerFactory Ajax = new AjaxHandlerFactory();

        [Theory]
        [InlineData("SysMaintainManage.BusinessManage.AccountOptionService", "/SetSysCon", "{\"AConId\":88,\"AStats\":0}")]
        [InlineData("SysMaintainManage.BusinessManage.AccountOptionService", "/SaveCompanyRemark", "{\"condition\":\"POSTCODE\",\"obj\":\"100000\"}")]
        [InlineData("WorkTable.BusinessManage.TaskBill.QueryGetTaskService", "/GetPower", "{\"vchcode\":7}")]
        [InlineData("WorkTable.BusinessManage.TaskBill.QueryGetTaskService", "/GetReadSource", "{\"vchcode\":7}")]
        [InlineData("WAManage.Report.GZEmployeMonthPayStructService", "", "{\"IsDepartment\":true,\"SelectIndex1\":-30}")]
        public void WebMethodRunsToTheAccountDatabase(string service, string method, string body)
        {
            WebRequest call = WebRequest.Run(Ajax, "/IndustryTradeServer/IndustryTradeServer." + service + ".ajax", method, body: body);
            Assert.Equal("没有登录，连接账套失败。", (string)JObject.Parse(call.Text)["error"]["message"]);
        }
    }
}
