/*
 * Sends two integers, AConId and AStats, to the remote SaveOneCon method of the bill batch message
 * service. It offers a callback form and a direct form, and neither returns a value.
 */
using Carpa.Collections;
using Carpa.Net;
namespace CommonServer.Message.Proxy
{
    public class BillBatchMessageServiceProxy : PageServiceProxy
    {
        public BillBatchMessageServiceProxy()
            : base("CommonServer/CommonServer.Message.BillBatchMessageService.ajax")
        {
        }
        public void SaveOneCon(int AConId, int AStats, WebServiceSucceedEventHandler onSuccess)
        {
            // The two keys and values pair by array position, so their order must stay matched.
            this.Invoke("SaveOneCon", new HashObject(new string[]{"AConId", "AStats"}, new object[]{AConId, AStats}), onSuccess);
        }
        public void SaveOneCon(int AConId, int AStats)
        {
            this.Invoke("SaveOneCon", new HashObject(new string[]{"AConId", "AStats"}, new object[]{AConId, AStats}));
        }
    }
}
