/*
 * Proxy for the announcement type editor, whose Save sends one IHashObject under the key param to
 * the inherited Invoke. Both overloads use the non-generic Invoke, so no result value comes back.
 * The callback form only signals completion, and the blocking form returns void.
 */
namespace IndustryTradeServer.WorkTable.BusinessManage.Announcement.Proxy
{
    using Carpa.Collections;
    using Carpa.Net;

    public class AnnouncementTypeEditServiceProxy : PageServiceProxy
    {
        public AnnouncementTypeEditServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.Announcement.AnnouncementTypeEditService.ajax")
        {
        }

        public void Save(IHashObject param, WebServiceSucceedEventHandler onSuccess)
        {
            string methodName = "Save";
            string[] names = new string[] { "param" };
            object[] args = new object[] { param };
            this.Invoke(methodName, new HashObject(names, args), onSuccess, null);
        }

        public void Save(IHashObject param)
        {
            string methodName = "Save";
            string[] names = new string[] { "param" };
            object[] args = new object[] { param };
            this.Invoke(methodName, new HashObject(names, args));
        }
    }
}
