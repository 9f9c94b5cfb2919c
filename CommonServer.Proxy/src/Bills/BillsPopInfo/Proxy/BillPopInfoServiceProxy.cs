/*
 * Proxy for the pop-up info service. Its single method forwards two ints and a parameter object to
 * the server's "GetPopTipInfo" and delivers a string to the callback.
 */
namespace CommonServer.Bills.BillsPopInfo.Proxy
{
    using Carpa.Net;
    using Carpa.Collections;

    /// <summary>
    /// 单据配置参数ServiceProxy
    /// </summary>
    public class BillPopInfoServiceProxy : PageServiceProxy
    {
        public BillPopInfoServiceProxy()
            : base("CommonServer/CommonServer.Bills.BillsPopInfo.BillPopInfoService.ajax")
        {
        }
        /// <summary>
        /// 获得弹出框信息
        /// </summary>
        /// <param name="posiInfo">当前销售订单处理模式:0：新增 1：编辑 2：查看</param>
        /// <param name="posiType">当前销售订单处理类型:add：增加、update：修改、view：查看</param>
        /// <param name="onSuccess">字符串回调方法</param>
        public void GetPopTipInfo(int posiInfo, int posiType,IHashObject APopInfoParam, WebServiceSucceedEventHandler<string> onSuccess)
        {
            // Keys and values are paired by position in the two arrays, so a new argument must go
            // into both at the same index.
            this.Invoke<string>("GetPopTipInfo", new HashObject(
                   new string[] {"posiInfo", "posiType", "APopInfoParam" },
                   new object[] { posiInfo, posiType, APopInfoParam }),
                   onSuccess);
        }

    }



}
