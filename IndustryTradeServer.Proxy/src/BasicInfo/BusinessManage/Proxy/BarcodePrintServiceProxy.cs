/*
 * Client-side wrapper for a remote barcode-print service. Each public method packs its arguments
 * into a HashObject under literal key names and passes that object, with the remote method name,
 * to the inherited Invoke. Most operations come in pairs. One overload hands the typed result to
 * an onSuccess handler, and the other returns it straight to the caller. CheckPtype has only the
 * handler form and yields no typed value. The instance keeps no state beyond the service address
 * given to the base constructor, so the proxy imposes no call order.
 */
using System.Collections;
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.BasicInfo.BusinessManage.Proxy
{
    public class BarcodePrintServiceProxy : Carpa.Net.PageServiceProxy
    {
        /// <summary>
        /// Gives the base class the service address. Every Invoke in this class relies on it, so a
        /// wrong value affects all of the calls at once.
        /// </summary>
        public BarcodePrintServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.BasicInfo.BusinessManage.BarcodePrintService.ajax")
        {
        }

        /// <summary>
        /// 判断商品是否存在
        /// </summary>
        /// <param name="ptypeid">商品编码</param>
        /// <param name="onSuccess">处理方法</param>
        public void Judge(string ptypeid, Carpa.Net.WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // "ptypeid" is the name the value is sent under. It is a string literal, so renaming
            // the C# parameter does not change what the server receives.
            this.Invoke<IList>("Judge", new Carpa.Collections.HashObject(new string[] { "ptypeid" }, new object[] { ptypeid }), onSuccess, null);
        }
        /// <summary>
        /// Sends the same request as the handler overload above, but returns the IList here instead
        /// of passing it to a handler.
        /// </summary>
        public IList Judge(string ptypeid)
        {
            return this.Invoke<IList>("Judge", new Carpa.Collections.HashObject(new string[] { "ptypeid" }, new object[] { ptypeid }));
        }

        /// <summary>
        /// 获取到相对应商品编码的商品信息
        /// </summary>
        /// <param name="ptypeid">商品编码</param>
        /// <param name="onSuccess">处理方法</param>
        public void GetPtype(string ptypeid, Carpa.Net.WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // Builds the same single-key argument as Judge and differs only in the remote method
            // name.
            this.Invoke<IList>("GetPtype", new Carpa.Collections.HashObject(new string[] { "ptypeid" }, new object[] { ptypeid }), onSuccess, null);
        }
        public IList GetPtype(string ptypeid)
        {
            return this.Invoke<IList>("GetPtype", new Carpa.Collections.HashObject(new string[] { "ptypeid" }, new object[] { ptypeid }));
        }

        /// <summary>
        /// 如果录入的商品编码带有停用、分类停用要求确认
        /// </summary>
        /// <param name="list">查询出来的库存列表</param>
        /// <param name="onSuccess">处理方法</param>
        public void CheckPtype(IList list, Carpa.Net.WebServiceSucceedEventHandler onSuccess)
        {
            // Nests the whole list as one value under the key "list". The untyped handler gets no
            // result value, and this call has no direct-return overload.
            this.Invoke("CheckPtype", new Carpa.Collections.HashObject(new string[] { "list" }, new object[] { list }), onSuccess, null);
        }

        /// <summary>
        /// 获取商品GATE信息
        /// </summary>
        /// <param name="parid">商品编码</param>
        /// <param name="onSuccess">处理方法</param>
        public void GetPtypeInfo(string parid, Carpa.Net.WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // The value travels under the key "parid", not "ptypeid", although both carry a
            // product code according to their summaries.
            this.Invoke<IList>("GetPtypeInfo", new Carpa.Collections.HashObject(new string[] { "parid" }, new object[] { parid }), onSuccess, null);
        }
        public IList GetPtypeInfo(string parid)
        {
            return this.Invoke<IList>("GetPtypeInfo", new Carpa.Collections.HashObject(new string[] { "parid" }, new object[] { parid }));
        }

        /// <summary>
        /// 获取使用中的商品列表
        /// </summary>
        /// <param name="ptypeids">商品编码</param>
        /// <param name="onSuccess">处理方法</param>
        public void GetExistsPtypeInfo(string ptypeids, Carpa.Net.WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // The argument is a single string passed through unchanged. This proxy does no
            // splitting or joining of codes.
            this.Invoke<IList>("GetExistsPtypeInfo", new Carpa.Collections.HashObject(new string[] { "ptypeids" }, new object[] { ptypeids }), onSuccess, null);
        }
        public IList GetExistsPtypeInfo(string ptypeids)
        {
            return this.Invoke<IList>("GetExistsPtypeInfo", new Carpa.Collections.HashObject(new string[] { "ptypeids" }, new object[] { ptypeids }));
        }

        /// <summary>
        /// 获取查询出来的商品列表(判断商品是否存在)
        /// </summary>
        /// <param name="ptypeId">商品编码</param>
        /// <param name="onSuccess">处理方法</param>
        public void CheckPtypeExists(string ptypeId, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // The key is "ptypeId" with a capital I, unlike the lowercase "ptypeid" used by Judge
            // and GetPtype. The result is typed as bool.
            this.Invoke<bool>("CheckPtypeExists", new Carpa.Collections.HashObject(new string[] { "ptypeId" }, new object[] { ptypeId }), onSuccess, null);
        }
        public bool CheckPtypeExists(string ptypeId)
        {
            return this.Invoke<bool>("CheckPtypeExists", new Carpa.Collections.HashObject(new string[] { "ptypeId" }, new object[] { ptypeId }));
        }

        /// <summary>
        /// 获得数据源
        /// </summary>
        /// <param name="wsCondition">条件</param>
        /// <param name="onSuccess">处理方法</param>
        public void GetDataSource(string wsCondition, Carpa.Net.WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // wsCondition is forwarded as one opaque string. GetNoBarCode below sends the same key
            // to a different remote method.
            this.Invoke<System.Collections.IList>("GetDataSource", new Carpa.Collections.HashObject(new string[] { "wsCondition" }, new object[] { wsCondition }), onSuccess, null);
        }
        public System.Collections.IList GetDataSource(string wsCondition)
        {
            return this.Invoke<System.Collections.IList>("GetDataSource", new Carpa.Collections.HashObject(new string[] { "wsCondition" }, new object[] { wsCondition }));
        }

        /// <summary>
        /// 获得数据源(检查美文条码的商品是否录入了美文条码)
        /// </summary>
        /// <param name="wsCondition">条件</param>
        /// <param name="onSuccess">处理方法</param>
        public void GetNoBarCode(string wsCondition, Carpa.Net.WebServiceSucceedEventHandler<IList> onSuccess)
        {
            this.Invoke<System.Collections.IList>("GetNoBarCode", new Carpa.Collections.HashObject(new string[] { "wsCondition" }, new object[] { wsCondition }), onSuccess, null);
        }
        public System.Collections.IList GetNoBarCode(string wsCondition)
        {
            return this.Invoke<System.Collections.IList>("GetNoBarCode", new Carpa.Collections.HashObject(new string[] { "wsCondition" }, new object[] { wsCondition }));
        }

        #region 获取商品价格
        /// <summary>
        /// 获取商品价格
        /// </summary>
        /// <param name="ptypeid">商品编码</param>
        /// <param name="nUnit">单位(2大单位或1小单位)</param>
        /// <param name="onSuccess">处理方法</param>
        public void GetPtypePrice(string ptypeid, int nUnit, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // The names array and the values array are paired by position, so "ptypeid" goes with
            // ptypeid and "nUnit" with nUnit. Reordering one array without the other would swap
            // the two values.
            this.Invoke<Carpa.Collections.IHashObject>("GetPtypePrice", new Carpa.Collections.HashObject(new string[] { "ptypeid", "nUnit" }, new object[] { ptypeid, nUnit }), onSuccess, null);
        }
        public Carpa.Collections.IHashObject GetPtypePrice(string ptypeid, int nUnit)
        {
            return this.Invoke<Carpa.Collections.IHashObject>("GetPtypePrice", new Carpa.Collections.HashObject(new string[] { "ptypeid", "nUnit" }, new object[] { ptypeid, nUnit }));
        }
        #endregion

        /// <summary>
        /// 获取商品售价档次
        /// </summary>
        /// <param name="onSuccess">处理方法</param>
        public void GetPtypePriceColumn(Carpa.Net.WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // There are no arguments, but an empty HashObject is still passed, so the request
            // carries no parameters.
            this.Invoke<IList>("GetPtypePriceColumn", new Carpa.Collections.HashObject(), onSuccess, null);
        }

        public IList GetPtypePriceColumn()
        {
            // This direct-return form sends the same empty argument object and returns the list
            // itself.
            return this.Invoke<IList>("GetPtypePriceColumn", new Carpa.Collections.HashObject());
        }
    }
}
