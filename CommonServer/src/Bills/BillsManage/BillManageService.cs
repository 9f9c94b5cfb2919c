/*
 * Abstract base for bill-management page services. It exposes five web methods, for load, delete,
 * audit, save and check, and each base body returns null, so a derived service does the real work
 * by overriding the ones it needs. Every method takes the client's parameter bag as an
 * IHashObject, and the attributes mark each one as callable from the client through a synchronous
 * proxy.
 */
using System.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;

namespace CommonServer.Bills.BillsManage
{
    /// <summary>
    /// 基础单据管理公共接口类，作为常用单据管理服务基类
    /// </summary>
    public abstract class BillManageService : PageService
    {        
        /// <summary>
        /// 初始化方法
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 装载单据数据
        /// </summary>
        /// <param name="loadParams">装载参数</param>
        /// <returns>装载单据数据反馈结果</returns>
        [WebMethod, NeedSyncProxy]
        public virtual RetBillData LoadBillData(IHashObject loadParams)
        {
            // A derived class that does not override this hands the client a null result, and the
            // same holds for the other four base methods.
            return null;
        }

        /// <summary>
        /// 删除单据
        /// </summary>
        /// <param name="ABillParams">客户端提交的参数包</param> 
        /// <returns>交易处理反馈数据</returns>
        [WebMethod, NeedSyncProxy]
        public virtual DefaultRetData DeleteBill(IHashObject ABillParams)
        {
            return null;
        }
        /// <summary>
        /// 单据审核\弃审方法
        /// </summary>
        /// <param name="ABillParams">客户端提交的参数包</param> 
        /// <returns>交易处理反馈数据</returns>
        [WebMethod, NeedSyncProxy]
        public virtual DefaultRetData AuditingBill(IHashObject ABillParams)
        {
            return null;
        }
        /// <summary>
        /// 保存单据
        /// </summary>
        /// <param name="ABillParams">客户端提交的参数包</param> 
        /// <returns>交易处理反馈数据</returns>
        [WebMethod, NeedSyncProxy]
        public virtual DefaultRetData SaveBill(IHashObject ABillParams)
        {
            return null;
        }

        /// <summary>
        /// 单据直接验证审核处理方法
        /// </summary>
        /// <param name="ABillParams">客户端提交的参数包</param> 
        /// <returns>交易处理反馈数据</returns> 
        [WebMethod, NeedSyncProxy]
        public virtual IHashObject CheckBill(IHashObject ABillParams)
        {
            // Unlike the other methods, checking returns a plain hash object rather than a
            // DefaultRetData.
            return null;
        }
    }
}
