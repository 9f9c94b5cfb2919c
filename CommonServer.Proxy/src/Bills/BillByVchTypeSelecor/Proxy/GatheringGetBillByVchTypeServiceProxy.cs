/*
 * Client proxy for one remote service, derived from WLGetBillByVchTypeParentServiceProxy, with one
 * operation, GetDetailData, offered in two forms. The callback form passes the list result to
 * onSuccess and returns nothing. The other form returns the IList from Invoke directly. Both build
 * the same single-entry HashObject under the key "param", so the two must be changed together.
 */
namespace CommonServer.Bills.BillByVchTypeSelecor.Proxy
{
    using Carpa.Net;
    using Carpa.Collections;

    public class GatheringGetBillByVchTypeServiceProxy : WLGetBillByVchTypeParentServiceProxy
    {

        /// <summary>
        /// 初始化 GatheringGetBillByVchTypeServiceProxy 的新实例。
        /// </summary>
        public GatheringGetBillByVchTypeServiceProxy()
            : base("CommonServer/CommonServer.Bills.BillByVchTypeSelecor.GatheringGetBillByVchTypeService.ajax")
        {
        }

        /// <summary>
        /// 获取子表初始数据
        /// </summary>
        /// <param name="param">附加参数</param>
        public void GetDetailData(IHashObject param, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
            this.Invoke<System.Collections.IList>(
                "GetDetailData"
                , new HashObject(new string[] { "param" }
                    , new object[] { param })
                , onSuccess
                , null);
        }

        /// <summary>
        /// 获取子表初始数据
        /// </summary>
        /// <param name="param">附加参数</param>
        /// <returns>子表数据集</returns>
        public System.Collections.IList GetDetailData(IHashObject param)
        {
            // Unlike the overload above, no callback is given, and the caller gets the list as
            // this method's return value.
            return this.Invoke<System.Collections.IList>(
                "GetDetailData"
                , new HashObject(new string[] { "param" }
                    , new object[] { param }));
        }
    }


 
}
