/*
 * Client proxy for the document audit-route setup service. It reads the route tree in two parts:
 * master rows through GetAuditNdx and detail rows through GetAuditDetail. It checks which document
 * types already have a route and saves route changes through OperationVchtypeAuditNdx. Each call
 * names a remote method and packs its arguments into a HashObject whose keys pair by position with
 * the values. GetAuditOperation has both a callback form and a returning form; the other methods
 * only report through onSuccess.
 */
using System.Collections;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
    /// <summary>
    /// 单据审核路线设置服务MultiLevelAuditSetService类的代理
    /// </summary>
    public class MultiLevelAuditSetServiceProxy : PageServiceProxy
    {
        /// <summary>
        /// 构造代理
        /// </summary>
        public MultiLevelAuditSetServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.MultiLevelAuditSetService.ajax") { }

        /// <summary>
        /// 检测选中单据类型是否已经被设置了审核路线，已设置的单据类型不在审核路线里显示
        /// </summary>
        /// <param name="avchtype">审核路线类型（cVchCode）</param>
        /// <param name="onSuccess">回调方法</param>
        public void CheckAuditBillIsExists(int avchtype,
             WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // The int avchtype is sent under the key "avchtype", and the IList result goes to
            // onSuccess.
            this.Invoke<IList>("CheckAuditBillIsExists", new HashObject(new string[] { "avchtype" }, new object[]{ avchtype }),
                onSuccess,null);
        }

        /// <summary>
        /// [用于获取单据上的审核权限名称(目前审核只能允许一级审核)]
        /// </summary>
        /// <param name="onSuccess">回调方法</param>
        public void GetAuditOperation(
             WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // Takes no arguments, so an empty HashObject is sent.
            this.Invoke<IList>("GetAuditOperation", new HashObject(),
                onSuccess,null);
        }
        /// <summary>
        /// [用于获取单据上的审核权限名称(目前审核只能允许一级审核)]
        /// </summary>
        public IList GetAuditOperation()
        {
            // Sends the same request as the callback overload and returns the list.
            return this.Invoke<IList>("GetAuditOperation", new HashObject());
        }

        /// <summary>
        /// 树控件数据读取（主表）
        /// </summary>
        /// <param name="avchtype">审核类型（cVchCode）</param>
        /// <param name="cndxmaxlen">审核路线代码最大长度</param>
        /// <param name="onSuccess">回调方法</param>
        public void GetAuditNdx(int avchtype, int cndxmaxlen,
             WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // Two keys, "avchtype" and "cndxmaxlen", pair with the two values in the same order.
            this.Invoke<IList>("GetAuditNdx", new HashObject(new string[] { "avchtype", "cndxmaxlen" }, new object[] { avchtype, cndxmaxlen }),
                onSuccess, null);
        }
        /// <summary>
        /// 树控件数据读取（明细表）
        /// </summary>
        public void GetAuditDetail(int avchtype,int amaxlen,
             WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // The length limit is sent under "amaxlen", not "cndxmaxlen" as in GetAuditNdx,
            // because each key must match the remote parameter name exactly.
            this.Invoke<IList>("GetAuditDetail", new HashObject(new string[] { "avchtype", "amaxlen" }, new object[] { avchtype, amaxlen }),
                onSuccess, null);
        }

        /// <summary>
        /// 单据多级审核路线设置操作(包括单据多级审核路线的新增，修改，以及删除操作)
        /// </summary>
        /// <param name="vchtype">单据类型（cVchCode）</param>
        /// <param name="auditname">审核路线提示（树控件上的Tag）</param>
        /// <param name="fsonleveal">是否启用树控件上的子节点 1为启用，否则取值0</param>
        /// <param name="iaudittype">审核方式(1：明细审核，2：单表审核，3:混合式审核)</param>
        /// <param name="etypeid">审核路线类型(cIAuditWayMemo)</param>
        /// <param name="data">树控件上的数据集合</param>
        /// <param name="onSuccess">回调方法</param>
        public void OperationVchtypeAuditNdx(int vchtype, string auditname, int fsonleveal, int iaudittype, string etypeid,IList data,
             WebServiceSucceedEventHandler<int> onSuccess)
        {
            // Six keys pair by index with six values. For example, "iaudittype" takes the fourth
            // value, iaudittype. Adding or reordering an argument means changing both arrays at
            // the same position. The tree data list is passed as one value, and the int result
            // goes to onSuccess.
            this.Invoke<int>("OperationVchtypeAuditNdx", new HashObject(new string[] { "vchtype", "auditname", "fsonleveal", "iaudittype", "etypeid", "data" }, new object[] { vchtype, auditname, fsonleveal, iaudittype, etypeid, data }),
                onSuccess, null);
        }

    }
}
