/*
 * Asks the system-rebuild service to run one operation. The operation's nine int arguments go out
 * under keys named after the parameters, matched position for position. The caller gets an
 * IHashObject result only through the onSuccess handler.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
    public class CMSystemRebuildServiceProxy : PageServiceProxy
    {
        public CMSystemRebuildServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.CMSystemRebuildService.ajax")
        { }

        public void SystemRebuildProc(int clearStart, int clearDraft, int orderStore, int cash, int app, int tast, int info, int calendar, int priceTrack, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            this.Invoke<IHashObject>("SystemRebuildProc", new HashObject(new string[]{"clearStart", "clearDraft", "orderStore", "cash", "app", "tast", "info", "calendar", "priceTrack"}, new object[]{clearStart, clearDraft, orderStore, cash, app, tast, info, calendar, priceTrack}), onSuccess);
        }
    }
}
