// Proxy Source File Of NoReadMessageQueryService.ajax

namespace IndustryTradeServer.WorkTable.BusinessManage.OAMessage.Proxy {

    using System;
    using Carpa.Collections;
    using Carpa.Net;

    /// <summary>
    /// Each call names its server method by string and sends its arguments in a HashObject built
    /// from parallel name and value arrays.
    /// </summary>
    public class NoReadMessageQueryServiceProxy : PageServiceProxy {

        public NoReadMessageQueryServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.OAMessage.NoReadMessageQueryService.ajax") {
        }

        /// <summary>
        /// Sends one int under "id"; onSuccess learns of completion but gets no value.
        /// </summary>
        public void SetMessageRead(
                int id,
                WebServiceSucceedEventHandler onSuccess) {
            base.Invoke(
                    "SetMessageRead",
                    new HashObject(new string[] { "id" },
                        new object[] { id }),
                    onSuccess, null);
        }

        /// <summary>
        /// The whole list is one entry under "dataSource", so all its items travel in a single call
        /// rather than one SetMessageRead per item.
        /// </summary>
        public void SetMessageReadList(
                System.Collections.IList dataSource,
                WebServiceSucceedEventHandler onSuccess) {
            base.Invoke(
                    "SetMessageReadList",
                    new HashObject(new string[] { "dataSource" },
                        new object[] { dataSource }),
                    onSuccess, null);
        }

        /// <summary>
        /// functionNo goes out as the only entry, and the Boolean answer reaches onSuccess; the
        /// overload below returns it directly.
        /// </summary>
        public void CheckFunctionNo(
                int functionNo,
                WebServiceSucceedEventHandler<System.Boolean> onSuccess) {
            base.Invoke<System.Boolean>(
                    "CheckFunctionNo",
                    new HashObject(new string[] { "functionNo" },
                        new object[] { functionNo }),
                    onSuccess, null);
        }

        public bool CheckFunctionNo(
                int functionNo) {
            return base.Invoke<System.Boolean>(
                    "CheckFunctionNo",
                    new HashObject(new string[] { "functionNo" },
                        new object[] { functionNo }));
        }

        /// <summary>
        /// Sends an empty HashObject; the ids arrive as an IList in onSuccess.
        /// </summary>
        public void GetAllNoReadMessageId(
                WebServiceSucceedEventHandler<System.Collections.IList> onSuccess) {
            base.Invoke<System.Collections.IList>(
                    "GetAllNoReadMessageId",
                    new HashObject(),
                    onSuccess, null);
        }

    }
}
