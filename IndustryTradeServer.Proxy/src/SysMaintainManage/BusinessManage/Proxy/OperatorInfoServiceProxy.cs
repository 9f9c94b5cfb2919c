/*
 * Sends operator data to the operator-info service. One call posts the id, code, name and group
 * XML as four strings and receives an IHashObject. The other sends only the group XML and receives
 * a string. Both calls take their results solely through onSuccess.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
    public class OperatorInfoServiceProxy : PageServiceProxy
    {
        public OperatorInfoServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.OperatorInfoService.ajax")
        { }

        /// <summary>
        /// The operation name string is sent exactly as written, whatever the C# method is called,
        /// so editing that string changes which remote operation is reached.
        /// </summary>
        public void SaveOperaotr(string AOperatorId, string AOperatorCode, string AOperatorName, string AGroupXml, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            this.Invoke<IHashObject>("SaveOperaotr", new HashObject(new string[]{"AOperatorId", "AOperatorCode", "AOperatorName", "AGroupXml"}, new object[]{AOperatorId, AOperatorCode, AOperatorName, AGroupXml}), onSuccess);
        }

        public void GetGroupName(string AGroupXml, WebServiceSucceedEventHandler<string> onSuccess)
        {
            this.Invoke<string>("GetGroupName", new HashObject(new string[]{"AGroupXml"}, new object[]{AGroupXml}), onSuccess);
        }
    }
}
