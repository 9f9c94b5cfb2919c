using System;
using Galbenia.Web.Handlers;
using IndustryTradeServer.SysMaintainManage.BusinessManage;
using Newtonsoft.Json.Linq;
using Tests.GalreLix;
using Xunit;

namespace Tests.IndustryTradeServer
{
    /// <summary>
    /// The formula checks that run before a formula is saved: the quote formula of a product's
    /// price (QuoteFormulaService, called as the client calls it, through the .ajax handler) and
    /// the date formula of a bill's free item (DateFormulaService).
    /// </summary>
    [Collection("GalreLix site")]
    public class FormulaTests
    {
        private static readonly AjaxHandlerFactory Ajax = new AjaxHandlerFactory();

        private static JObject VerifyQuoteFormula(string formula, bool showError)
        {
            string body = new JObject(
                new JProperty("formulaText", formula),
                new JProperty("showError", showError),
                new JProperty("priceColumn", new JArray(
                    new JObject(new JProperty("fieldname", "零售价")),
                    new JObject(new JProperty("fieldname", "预设售价1"))))).ToString();
            WebRequest call = WebRequest.Run(Ajax, "/IndustryTradeServer/IndustryTradeServer.SaleManage.BusinessManage.QuoteFormulaService.ajax", "/VerifyFormula", body: body);
            return JObject.Parse(call.Text);
        }

        [Fact]
        public void QuoteFormulaNamesOnlyPriceColumnsAndMustCalculate()
        {
            Assert.Equal("", (string)VerifyQuoteFormula(" 零售价 * 0.9 + ( 预设售价1 - 2 ) ", false)["result"]["error"]);
            Assert.Equal("公式中的变量【进价】设置错误，请不要手工录入单据中没有的变量。",
                (string)VerifyQuoteFormula(" 进价 * 2 ", false)["result"]["error"]);
            Assert.Equal("公式错误，请检查公式。", (string)VerifyQuoteFormula(" 零售价 * / 2 ", false)["result"]["error"]);
            // With showError the message comes back as the call's error; an empty formula always does.
            Assert.Equal("公式错误，请检查公式。", (string)VerifyQuoteFormula(" 零售价 * / 2 ", true)["error"]["message"]);
            Assert.Equal("公式内容为空。", (string)VerifyQuoteFormula("  ", false)["error"]["message"]);
        }

        [Fact]
        public void DateFormulaIsOneFreeItemPlusOrMinusAtMost9999Days()
        {
            var service = new DateFormulaService();
            Assert.Equal("公式错误，请检查公式。",
                Assert.Throws<Exception>(() => service.VerifyFormula(11, 111, 1, " 自由项11 * 2 ", false)).Message);
            Assert.Equal("计算结果超过系统允许的围范。",
                Assert.Throws<Exception>(() => service.VerifyFormula(11, 111, 1, " 自由项11 + 9999 + 1 ", false)).Message);
            // Column 112 is free item 12 itself.
            Assert.Equal("公式错误，请检查公式。",
                Assert.Throws<Exception>(() => service.VerifyFormula(11, 112, 1, " 自由项12 + 3 ", false)).Message);
        }
    }
}
