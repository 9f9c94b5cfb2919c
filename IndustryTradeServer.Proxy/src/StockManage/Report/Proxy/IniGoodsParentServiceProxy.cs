/*
 * Abstract proxy base that adds one remote call, CreateTreeNode, to BaseReportServiceProxy.
 * Subclasses supply only a service path through the protected constructor, and the inherited
 * CreateTreeNode sends its request there.
 */
namespace IndustryTradeServer.StockManage.Report.Proxy
{
    using CommonServer.Report.Proxy;
    using System.Windows;
    using System.Windows.Controls;
    using Carpa.Collections;
    using Carpa.Net;

    /// <summary>
    /// 类名：IniGoodsParentServiceProxy
    /// </summary>
    public abstract class IniGoodsParentServiceProxy : BaseReportServiceProxy
    {
        /// <summary>
        /// Protected, so only subclasses such as IniGoodsStocksFactGroupServiceProxy create
        /// instances, each forwarding its own literal path unchanged.
        /// </summary>
        protected IniGoodsParentServiceProxy(string servicePath) 
            : base(servicePath)
        {
        }

        #region Process Methods
        /// <summary>
        /// 方法：CreateTreeNode
        /// 功能描述：记录该节点展开状态
        /// </summary>
        /// <param name="dbName"></param>
        /// <param name="onSuccess"></param>
        public void CreateTreeNode(string dbName, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // dbName is the only entry, sent under the key "dbName"; the IHashObject reply is
            // handed to onSuccess rather than returned.
            var hashObject = new HashObject(
                new string[] { 
				  "dbName"
                }, 
                new object[] { 
				  dbName				}
            );
            
			Invoke<IHashObject>(
                "CreateTreeNode",
	            hashObject,
                onSuccess
            );
        }
        #endregion
    }
}
