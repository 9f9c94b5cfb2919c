/*
 * Client proxy for a remote purchase-bill service covering bill numbering, partner-specific
 * product codes, base-data checks, order and plan data, tax rates and quality-check flags. Each
 * method wraps its arguments in a HashObject keyed by literal names and calls the inherited Invoke
 * with the remote method name. The numbering, code lookup, base-data check, tax rate and
 * quality-check calls have both a handler overload and a direct-return overload. The sales-order,
 * want-buy and ask-price data calls exist only in handler form. No state is kept on the instance,
 * so the proxy imposes no call order of its own.
 */
using System.Collections;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.BuyManage.Bills.Proxy
{
    public class PriceMakeBillServiceProxy : Carpa.Net.PageServiceProxy
    {
        public PriceMakeBillServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.BuyManage.Bills.PriceMakeBillService.ajax")
        {
        }

        /// <summary>
        /// 获得Vchcode
        /// </summary>
        /// <param name="vchtype">单据类型</param>
        /// <param name="onSuccess">处理方法(返回申请单编号)</param>
        /// <remarks>
        /// 采购订单9017
        /// </remarks>
        public void GetBillNumber(int vchtype, Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess)
        {
            // vchtype is placed in the value array as an int. The bill number comes back as a
            // string.
            this.Invoke<string>("GetBillNumber", new Carpa.Collections.HashObject(new string[] { "vchtype" }, new object[] { vchtype }), onSuccess, null);
        }
        public string GetBillNumber(int vchtype)
        {
            return this.Invoke<string>("GetBillNumber", new Carpa.Collections.HashObject(new string[] { "vchtype" }, new object[] { vchtype }));
        }

        /// <summary>
        /// 根据单据来源修改单据编号
        /// </summary>
        /// <param name="vchtype">单据类型</param>
        /// <param name="datetime">流人日期</param>
        /// <param name="onSuccess">处理方法</param>
        /// <remarks>
        /// 采购订单9017
        /// </remarks>
        public void IncVchNumber(int vchtype, string datetime, Carpa.Net.WebServiceSucceedEventHandler onSuccess)
        {
            // The date is sent as a string, not a DateTime, so its text format is whatever the
            // caller supplies. The untyped handler receives no result value.
            this.Invoke("IncVchNumber", new Carpa.Collections.HashObject(new string[] { "vchtype", "datetime" }, new object[] { vchtype, datetime }), onSuccess, null);
        }
        public void IncVchNumber(int vchtype, string datetime)
        {
            // This direct form has no return value, so the caller gets nothing back beyond the
            // call completing.
            this.Invoke("IncVchNumber", new Carpa.Collections.HashObject(new string[] { "vchtype", "datetime" }, new object[] { vchtype, datetime }));
        }


        /// <summary>
        /// 根据往来单位编码、商品类别获得往来单位等级商款对应商品编码
        /// </summary>
        /// <param name="btypeid">往来单位编码</param>
        /// <param name="ptypeid">商品类别</param>
        /// <param name="onSuccess">处理方法</param>
        /// <remarks>
        /// 采购订单9017
        /// </remarks>
        public void GetBtypeOtherCode(string btypeid, string ptypeid, Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess)
        {
            // Both strings are forwarded unchanged under "btypeid" and "ptypeid", and a single
            // string comes back.
            this.Invoke<string>("GetBtypeOtherCode", new Carpa.Collections.HashObject(new string[] { "btypeid", "ptypeid" }, new object[] { btypeid, ptypeid }), onSuccess, null);
        }
        public string GetBtypeOtherCode(string btypeid, string ptypeid)
        {
            return this.Invoke<string>("GetBtypeOtherCode", new Carpa.Collections.HashObject(new string[] { "btypeid", "ptypeid" }, new object[] { btypeid, ptypeid }));
        }

        /// <summary>
        /// 检查使用中的部门、职员、往来单位、仓库，商品。是否有使用中或不存在的
        /// </summary>
        /// <param name="xml">要检查的xml</param>
        /// <param name="onSuccess">处理方法</param>
        public void CheckBaseInfo(string xml, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
            // The xml argument is sent as plain text under the key "xml". This proxy does not
            // parse or validate it.
            this.Invoke<System.Collections.IList>("CheckBaseInfo", new Carpa.Collections.HashObject(new string[] { "xml" }, new object[] { xml }), onSuccess, null);
        }
        public System.Collections.IList CheckBaseInfo(string xml)
        {
            return this.Invoke<System.Collections.IList>("CheckBaseInfo", new Carpa.Collections.HashObject(new string[] { "xml" }, new object[] { xml }));
        }

        /// <summary>
        /// 获取绑定销售订单数据
        /// </summary>
        /// <param name="codelist">商品编码，字符间以“，”分割</param>
        /// <param name="orderlist">绑定的销售订单号，字符间以“，”分割</param>
        /// <param name="onSuccess">处理方法</param>
        public void GetSaleOrderBillData(string codelist, string orderlist, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
            // Only a handler form exists. Both comma-separated lists are sent as they are, with no
            // splitting or trimming here.
            this.Invoke<System.Collections.IList>("GetSaleOrderBillData", new Carpa.Collections.HashObject(new string[] { "codelist", "orderlist" }, new object[] { codelist, orderlist }), onSuccess, null);
        }


        /// <summary>
        /// 获取配置采购参考计划(用仓库的收货单和销售订单）
        /// </summary>
        /// <param name="param">条件map(包含的值为sdate(开始日期),edate(结束日期),mark</param>
        /// <param name="onSuccess">处理方法</param>
        public void GetWantBuyBillData(Carpa.Collections.IHashObject param, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
            // The whole condition map is nested as one value under the key "param" rather than
            // spread into separate keys. Whatever entries the caller puts in it travel inside that
            // one value.
            this.Invoke<System.Collections.IList>("GetWantBuyBillData", new Carpa.Collections.HashObject(new string[] { "param" }, new object[] { param }), onSuccess, null);
        }

        /// <summary>
        /// 获取配置采购参考计划(用询价单)
        /// </summary>
        /// <param name="param">条件map(包含的值为sdate(开始日期),edate(结束日期),mark</param>
        /// <param name="onSuccess">处理方法</param>
        public void GetAskPriceBillData(Carpa.Collections.IHashObject param, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
            // Has the same argument shape as GetWantBuyBillData and differs only in the remote
            // method name.
            this.Invoke<System.Collections.IList>("GetAskPriceBillData", 
                new Carpa.Collections.HashObject(new string[] { "param" }, new object[] { param }), onSuccess, null);
        }

        /// <summary>
        /// 获取税率
        /// </summary>
        /// <param name="PtypeId">商品编码</param>
        /// <param name="onSuccess">处理方法</param>
        public void GetPtypeTaxRate(string PtypeId, Carpa.Net.WebServiceSucceedEventHandler<double> onSuccess)
        {
            // The key is "PtypeId" with a capital P and I, and the rate arrives as a double.
            this.Invoke<double>("GetPtypeTaxRate", new Carpa.Collections.HashObject(new string[] { "PtypeId" }, new object[] { PtypeId }), onSuccess, null);
        }

        public double GetPtypeTaxRate(string PtypeId)
        {
            return this.Invoke<double>("GetPtypeTaxRate", new Carpa.Collections.HashObject(new string[] { "PtypeId" }, new object[] { PtypeId }));
        }

        /// <summary>
        /// 判断往来单位是否受质检品控影响，提取品控的参数
        /// </summary>
        /// <param name="btypeId">往来单位编码</param>
        /// <param name="onSuccess">处理方法</param>
        public void IsBtypeNeedQMCheck(string btypeId, Carpa.Net.WebServiceSucceedEventHandler<int> onSuccess)
        {
            // The result is typed int rather than bool despite the Is prefix. Callers compare it
            // against whatever values the server returns.
            this.Invoke<int>("IsBtypeNeedQMCheck", new Carpa.Collections.HashObject(new string[] { "btypeId" }, new object[] { btypeId }), onSuccess, null);
        }

        public int IsBtypeNeedQMCheck(string btypeId)
        {
            return this.Invoke<int>("IsBtypeNeedQMCheck", new Carpa.Collections.HashObject(new string[] { "btypeId" }, new object[] { btypeId }));
        }
    }
}
