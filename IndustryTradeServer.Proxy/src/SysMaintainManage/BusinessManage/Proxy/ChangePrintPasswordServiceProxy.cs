/*
 * Sends an old and a new print password as the keys oldPass and newPass and hands the Int32 result
 * to the caller's callback; there is no overload that returns it directly.
 */
using System;
using Carpa.Collections;
namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
    public class ChangePrintPasswordServiceProxy:Carpa.Net.PageServiceProxy
    {
        public ChangePrintPasswordServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.ChangePrintPasswordService.ajax") { }
        public void ChangePassword(String oldPass, String newPass, Carpa.Net.WebServiceSucceedEventHandler<Int32> onSuccess)
        {
            this.Invoke<Int32>("ChangePassword", new Carpa.Collections.HashObject(new string[] {"oldPass", "newPass" }, new object[] {oldPass,newPass}), onSuccess);
        }
    }
}
