/*
 * Sends eight Int32 options to the remote SystemRebuildProc operation under the keys clearStart,
 * clearDraft, orderStore, cash, app, tast, info and calendar, paired with the arguments by
 * position; the non-generic handler receives no typed result.
 */
using System;
using Carpa.Collections;
namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
    public class SystemRebuildServiceProxy:Carpa.Net.PageServiceProxy
    {
        public SystemRebuildServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.SystemRebuildService.ajax") { }
        public void SystemRebuildProc(Int32 clearStart, Int32 clearDraft, Int32 orderStore, Int32 cash, Int32 app, Int32 tast, Int32 info, Int32 calendar, Carpa.Net.WebServiceSucceedEventHandler onSuccess)
        {
            this.Invoke("SystemRebuildProc", new Carpa.Collections.HashObject(new string[] {"clearStart", "clearDraft", "orderStore", "cash", "app", "tast", "info", "calendar" }, new object[] {clearStart,clearDraft,orderStore,cash,app,tast,info,calendar}), onSuccess);
        }
    }
}
