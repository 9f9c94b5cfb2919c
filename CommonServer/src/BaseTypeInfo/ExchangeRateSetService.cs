/*
 * Shows one exchange-rate row for editing and saves the changed rate. Initialize takes the row
 * from the DataRow page parameter, turns its numeric period into display text, and publishes the
 * row and a name to Context. UpdateRate reverses that text into a bare number and sends an update
 * through BaseInfoProc.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Selector;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;


namespace CommonServer.BaseTypeInfo
{
    public class ExchangeRateSetService : PageService
    {
        
        public override void Initialize()
        {
            base.Initialize();
            
            IHashObject param = PageParams.GetValue<IHashObject>("DataRow");

            // The period arrives as an int and is replaced in place with its formatted text.
            // UpdateRate later strips 年 and 月 from that text.
            param["period"] = MonthCommon.FormatSimplePeriod(param.GetValue<int>("period"));

            Context["Data"] = param;
            
            Context["Name"] = PageParams.GetValue<string>("Name");
        }

        [WebMethod]
        public bool UpdateRate(IHashObject pram)
        {
            // The leading "U" selects update mode. The period text loses its 年 and 月 characters,
            // so a value like "3月" is sent as "3". The last two arguments are fixed at 0 and an
            // empty string.
            return BaseInfoProc.P_CW_OperatWaiBiRate(new object[] { 
                "U",
                pram["typeid"],
                pram["foreignid"],
                pram["year"],
                pram.GetValue<string>("period").Replace("月","").Replace("年",""),
                pram.GetValue<string>("rate"),
                pram.GetValue<string>("tzrate"),
                0,
                ""});
        }

        OperatorForeignCurrency waibi = new OperatorForeignCurrency();
    }
}
