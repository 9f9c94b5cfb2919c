// Proxy Source File Of AnnouncementTypeListService.ajax

namespace IndustryTradeServer.WorkTable.BusinessManage.Announcement.Proxy {

    using System;
    using Carpa.Collections;
    using Carpa.Net;

    /// <summary>
    /// Derives from BaseAnnouncementProxy and passes its service path up. Every call except
    /// SetSysCon comes in a handler form and a returning form. Both forms send the same name string
    /// and HashObject contents.
    /// </summary>
    public class AnnouncementTypeListServiceProxy : BaseAnnouncementProxy {

        public AnnouncementTypeListServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.Announcement.AnnouncementTypeListService.ajax") {
        }

        /// <summary>
        /// No arguments, so an empty HashObject is sent; the type list goes to onSuccess.
        /// </summary>
        public void GetAnnouncementTypeList(
                WebServiceSucceedEventHandler<System.Collections.IList> onSuccess) {
            base.Invoke<System.Collections.IList>(
                    "GetAnnouncementTypeList",
                    new HashObject(),
                    onSuccess, null);
        }

        /// <summary>
        /// Returns the same list directly.
        /// </summary>
        public System.Collections.IList GetAnnouncementTypeList() {
            return base.Invoke<System.Collections.IList>(
                    "GetAnnouncementTypeList",
                    new HashObject());
        }

        /// <summary>
        /// typeid is the sole int entry, and the name comes back as a string.
        /// </summary>
        public void GetAnnouncementTypeName(
                int typeid,
                WebServiceSucceedEventHandler<System.String> onSuccess) {
            base.Invoke<System.String>(
                    "GetAnnouncementTypeName",
                    new HashObject(new string[] { "typeid" },
                        new object[] { typeid }),
                    onSuccess, null);
        }

        /// <summary>
        /// Same single-entry request, with the string returned directly.
        /// </summary>
        public string GetAnnouncementTypeName(
                int typeid) {
            return base.Invoke<System.String>(
                    "GetAnnouncementTypeName",
                    new HashObject(new string[] { "typeid" },
                        new object[] { typeid }));
        }

        /// <summary>
        /// Sends typeid alone; the announcements for that type arrive as an IList in onSuccess.
        /// </summary>
        public void GetAnnouncementListByType(
                int typeid,
                WebServiceSucceedEventHandler<System.Collections.IList> onSuccess) {
            base.Invoke<System.Collections.IList>(
                    "GetAnnouncementListByType",
                    new HashObject(new string[] { "typeid" },
                        new object[] { typeid }),
                    onSuccess, null);
        }

        /// <summary>
        /// Returns that IList directly instead of through a handler.
        /// </summary>
        public System.Collections.IList GetAnnouncementListByType(
                int typeid) {
            return base.Invoke<System.Collections.IList>(
                    "GetAnnouncementListByType",
                    new HashObject(new string[] { "typeid" },
                        new object[] { typeid }));
        }

        /// <summary>
        /// typeid and count are sent as two entries, in that order in both arrays; the resulting
        /// list goes to onSuccess.
        /// </summary>
        public void GetAnnouncementList(
                int typeid,
                int count,
                WebServiceSucceedEventHandler<System.Collections.IList> onSuccess) {
            base.Invoke<System.Collections.IList>(
                    "GetAnnouncementList",
                    new HashObject(new string[] { "typeid", "count" },
                        new object[] { typeid, count }),
                    onSuccess, null);
        }

        /// <summary>
        /// Same two-entry request, with the list returned directly.
        /// </summary>
        public System.Collections.IList GetAnnouncementList(
                int typeid,
                int count) {
            return base.Invoke<System.Collections.IList>(
                    "GetAnnouncementList",
                    new HashObject(new string[] { "typeid", "count" },
                        new object[] { typeid, count }));
        }

        /// <summary>
        /// The caller's param hash is nested under the single key "param", not merged into the
        /// outer HashObject.
        /// </summary>
        public void QueryAnnouncement(
                IHashObject param,
                WebServiceSucceedEventHandler<System.Collections.IList> onSuccess) {
            base.Invoke<System.Collections.IList>(
                    "QueryAnnouncement",
                    new HashObject(new string[] { "param" },
                        new object[] { param }),
                    onSuccess, null);
        }

        /// <summary>
        /// Returns the query's IList directly, sending the same nested param entry.
        /// </summary>
        public System.Collections.IList QueryAnnouncement(
                IHashObject param) {
            return base.Invoke<System.Collections.IList>(
                    "QueryAnnouncement",
                    new HashObject(new string[] { "param" },
                        new object[] { param }));
        }

        /// <summary>
        /// Built like QueryAnnouncement, but the call name string is "QueryBBSList".
        /// </summary>
        public void QueryBBSList(
                IHashObject param,
                WebServiceSucceedEventHandler<System.Collections.IList> onSuccess) {
            base.Invoke<System.Collections.IList>(
                    "QueryBBSList",
                    new HashObject(new string[] { "param" },
                        new object[] { param }),
                    onSuccess, null);
        }

        /// <summary>
        /// Same request as the overload above, returning the IList directly.
        /// </summary>
        public System.Collections.IList QueryBBSList(
                IHashObject param) {
            return base.Invoke<System.Collections.IList>(
                    "QueryBBSList",
                    new HashObject(new string[] { "param" },
                        new object[] { param }));
        }

        /// <summary>
        /// Sends the Boolean under the key "stats". The non-generic handler reports completion
        /// without a result value, and no returning overload is declared for this call.
        /// </summary>
        public void SetSysCon(
                bool stats,
                WebServiceSucceedEventHandler onSuccess) {
            base.Invoke(
                    "SetSysCon",
                    new HashObject(new string[] { "stats" },
                        new object[] { stats }),
                    onSuccess, null);
        }

    }
}
