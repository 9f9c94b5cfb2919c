/*
 * Proxy for the MultiLevelSelectorService .ajax path, derived directly from PageServiceProxy
 * rather than the selector base. Its one call, GetOperator, sends VchType and delivers an IList
 * through onSuccess only.
 */
using System.Collections.Generic;
using System.Collections;

using Carpa.Collections;
using Carpa.Net;

namespace CommonServer.Selector.Proxy
{
    public class MultiLevelSelectorServiceProxy : PageServiceProxy
    {
        public MultiLevelSelectorServiceProxy()
            : base("CommonServer/CommonServer.Selector.MultiLevelSelectorService.ajax")
        {

        }

        public void GetOperator(int VchType, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            var ps = new HashObject(new string[] { "VchType" }, new object[] { VchType });
            Invoke("GetOperator", ps, onSuccess);
        }
    }
}
