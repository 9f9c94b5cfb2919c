/*
 * Client proxy for the AnnouncementTypeService endpoint. GetAnnouncementTypeList and
 * DeleteAnnouncementType each have a callback form and a returning form. OrderAnnnouncementType,
 * UpAnnnouncementType and DownAnnnouncementType have only a callback form and use the non-generic
 * Invoke, so they yield no typed result. Every call sends exactly one argument.
 */
using Carpa.Net;
using Carpa.Collections;
using System.Collections;

namespace  IndustryTradeServer.WorkTable.BusinessManage.Announcement.Proxy
{
    public class AnnouncementTypeServiceProxy : PageServiceProxy
    {
        public AnnouncementTypeServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.Announcement.AnnouncementTypeService.ajax")
        {
            
        }
        public void GetAnnouncementTypeList(bool isAll, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // isAll is boxed as a bool under "isAll", and the list comes back as an untyped IList.
            Invoke<IList>("GetAnnouncementTypeList", new HashObject(new string[]{"isAll"},new object[]{isAll}),onSuccess);
        }
        public IList GetAnnouncementTypeList(bool isAll)
        {
            return Invoke<IList>("GetAnnouncementTypeList", new HashObject(new string[]{"isAll"},new object[]{isAll}));
        }
        public void DeleteAnnouncementType(int id, WebServiceSucceedEventHandler<int> onSuccess)
        {
            // The int reply goes to the callback, and the returning overload sends the same "id"
            // table.
            Invoke<int>("DeleteAnnouncementType", new HashObject(new string[]{"id"},new object[]{id}),onSuccess);
        }
        public int DeleteAnnouncementType(int id)
        {
            return Invoke<int>("DeleteAnnouncementType", new HashObject(new string[]{"id"},new object[]{id}));
        }
        /// <summary>
        /// These three calls share an identical "id" table and differ only in the remote method
        /// name, which is sent exactly as spelled.
        /// </summary>
        public void OrderAnnnouncementType(int id, WebServiceSucceedEventHandler onSuccess)
        {
            Invoke("OrderAnnnouncementType", new HashObject(new string[]{"id"},new object[]{id}),onSuccess);
        }
        public void UpAnnnouncementType(int id, WebServiceSucceedEventHandler onSuccess)
        {
            Invoke("UpAnnnouncementType", new HashObject(new string[]{"id"},new object[]{id}),onSuccess);
        }
        public void DownAnnnouncementType(int id, WebServiceSucceedEventHandler onSuccess)
        {
            Invoke("DownAnnnouncementType", new HashObject(new string[]{"id"},new object[]{id}),onSuccess);
        }
    }
}
