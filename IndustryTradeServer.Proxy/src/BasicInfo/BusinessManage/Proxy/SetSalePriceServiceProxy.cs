/*
 * Client-side stubs for a sale-price service. They read price columns and system values, save
 * edited, formula-based and imported prices, export a price list, and run checks such as the
 * order-detail limit. Each method builds a HashObject from a key array and a value array and
 * passes it, with the remote method name, to Invoke. Several calls come in pairs: one takes an
 * onSuccess handler and returns nothing, and the other takes no handler. IsDBToPager and
 * CheckBillDetailLimit return their result directly, while the second SaveFormulaPrice returns
 * nothing.
 */
using System.Collections;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.BasicInfo.BusinessManage.Proxy
{
    public class SetSalePriceServiceProxy : PageServiceProxy
    {
        public SetSalePriceServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BasicInfo.BusinessManage.SetSalePriceService.ajax") { }

        #region 1.APP_PRICE_COLUMN表中提取价格类型、值判断值返回
        /// <summary>
        /// 1.APP_PRICE_COLUMN表中提取价格类型、值判断值返回
        /// </summary>
        public void GetPtypePriceColumn(WebServiceSucceedEventHandler<IList> onSuccess)
        {
            Invoke("GetPtypePriceColumn", new HashObject(), onSuccess, null);
        }
        #endregion

        #region 判断目标数据是否为专业索引器
        /// <summary>
        /// 判断目标数据是否为专业索引器
        /// </summary>
        public void IsDBToPager( WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke<bool>("IsDBToPager", new HashObject(), onSuccess);
        }
        /// <summary>
        /// Sends the same request as the overload above, but the bool answer is returned to the
        /// caller instead of being passed to a handler.
        /// </summary>
        public bool IsDBToPager()
        {
            return Invoke<bool>("IsDBToPager", new HashObject());
        }
        #endregion

        #region 保存修改过后的商品价格
        /// <summary>
        /// 保存修改过后的商品价格
        /// </summary>
        public void UpdateSalePrice(string XML, WebServiceSucceedEventHandler<string> onSuccess)
        {
            string st = "UpdateSalePrice";
            string[] sn = { "XML" };
            object[] sv = { XML };
            // All the price changes travel as one XML string under the key XML, and the service's
            // string reply is handed to onSuccess.
            Invoke<string>(st, new HashObject(sn, sv), onSuccess);
        }
        #endregion

        #region 获取商品设置中所有的出库单价的系统参数值，供初始值的参照 GetAllSysValue
        /// <summary>
        /// The PriceSubNames list is sent whole as a single value, and the reply arrives as an
        /// IHashObject given to onSuccess.
        /// </summary>
        public void GetAllSysValue(IList PriceSubNames, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            string st = "GetAllSysValue";
            string[] sn = { "PriceSubNames" };
            object[] sv = { PriceSubNames };
            Invoke<IHashObject>(st, new HashObject(sn, sv), onSuccess);
        }
        #endregion

        #region 查看自动处理售价的商品GetAutoSalePrice
        public void GetAutoSalePrice(WebServiceSucceedEventHandler<IList> onSuccess)
        {
            Invoke("GetAutoSalePrice", new HashObject(), onSuccess);
        }
        #endregion

        #region 售价公式设置SaveFormulaPrice
        public void SaveFormulaPrice(string pTypeID, int nMode, int nUnit, string nPrice, string nOperat, string nVaule, WebServiceSucceedEventHandler onSuccess)
        {
            string st = "SaveFormulaPrice";
            // The six keys, including the spelling nVaule, sit at the same positions as their
            // values. The two int arguments are boxed into the object array.
            string[] sn = { "pTypeID", "nMode", "nUnit", "nPrice", "nOperat", "nVaule" };
            object[] sv = { pTypeID, nMode, nUnit, nPrice, nOperat, nVaule };
            Invoke(st, new HashObject(sn, sv), onSuccess);
        }
        /// <summary>
        /// Sends the same six keys and values as the overload above but registers no handler and
        /// returns void, so the caller gets nothing back from this call.
        /// </summary>
        public void SaveFormulaPrice(string pTypeID, int nMode, int nUnit, string nPrice, string nOperat, string nVaule)
        {
            string st = "SaveFormulaPrice";
            string[] sn = { "pTypeID", "nMode", "nUnit", "nPrice", "nOperat", "nVaule" };
            object[] sv = { pTypeID, nMode, nUnit, nPrice, nOperat, nVaule };
            Invoke(st, new HashObject(sn, sv));
        }
        #endregion

        #region 保存导入的xml数据

        /// <summary>
        /// Sends the whole dataSource list under one key and hands the string reply to onSuccess.
        /// </summary>
        public void ExportPtypeSalePrice(IList dataSource, WebServiceSucceedEventHandler<string> onSuccess)
        {
            string st = "ExportPtypeSalePrice";
            string[] sn = { "dataSource" };
            object[] sv = { dataSource };
            Invoke<string>(st, new HashObject(sn, sv), onSuccess);
        }

        public void SaveImportSalePrice(string importXml, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            string st = "SaveImportSalePrice";
            string[] sn = { "importXml" };
            object[] sv = { importXml };
            Invoke<IHashObject>(st, new HashObject(sn, sv), onSuccess);
        }

        #endregion

        #region 销售订单下单数量限制

        public void CheckBillDetailLimit(WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke("CheckBillDetailLimit", new HashObject(), onSuccess);
        }

        public bool CheckBillDetailLimit()
        {
            return Invoke<bool>("CheckBillDetailLimit", new HashObject());
        }

        #endregion
    }
}
