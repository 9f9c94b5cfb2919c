/*
 * Wraps calls to one fixed service path for loading grid rows by business type, checking whether a
 * unit or goods id exists, reading a unit's record value, reading permission flags and saving
 * edited data. Each method packs its arguments into a new HashObject under fixed key strings and
 * passes them, with an operation name, to the inherited Invoke. Most operations come in two
 * overloads that send the same request: one hands the result to an onSuccess callback, the other
 * returns it to the caller. The class holds no fields of its own, so its methods may be called in
 * any order.
 */
using System.Collections.Generic;
using Carpa.Net;
using System.Collections;
using Carpa.Collections;

namespace CommonServer.BaseTypeInfo.Proxy
{
    public class BtypeOtherCodeInfoServiceProxy: PageServiceProxy
    {
        /// <summary>
        /// Passes this class's fixed service path to PageServiceProxy; every Invoke below is sent
        /// to that path.
        /// </summary>
        public BtypeOtherCodeInfoServiceProxy()
            : base("CommonServer/CommonServer.BaseTypeInfo.BtypeOtherCodeInfoService.ajax")
        {
        }

        /// <summary>
        /// 加载明细表格数据
        /// </summary>
        /// <param name="rec">业务类型：接收为客户，发生为供应商</param>
        /// <param name="onSuccess"></param>
        public void GetGridData(int rec, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // The value travels under the key string "rec", not under the C# parameter name, so
            // renaming the parameter changes nothing on the wire while editing the key string
            // changes what the service receives.
            this.Invoke<IList>("GetGridData", new HashObject(new string[] { "rec" }, new object[] { rec }), onSuccess, null);
        }


        /// <summary>
        /// 判断在送货单中是否存在该单位的明细
        /// </summary>
        /// <param name="btypeid"></param>
        /// <param name="onSuccess"></param>
        public void CheckBtypeExists(string btypeid, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            this.Invoke<bool>("CheckBtypeExists", new HashObject(new string[] { "btypeid" }, new object[] { btypeid }), onSuccess, null);
        }

        /// <summary>
        /// Same request as the callback overload above, but the bool comes back as the return value
        /// of Invoke instead of through onSuccess.
        /// </summary>
        public bool CheckBtypeExists(string btypeid)
        {
            return this.Invoke<bool>("CheckBtypeExists", new HashObject(new string[] { "btypeid" }, new object[] { btypeid }));
        }

        /// <summary>
        /// 判断在商品表中是否存在该商品编码的明细
        /// </summary>
        /// <param name="ptypeid"></param>
        /// <param name="onSuccess"></param>
        public void CheckPtypeExists(string ptypeid, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            this.Invoke<bool>("CheckPtypeExists", new HashObject(new string[] { "ptypeid" }, new object[] { ptypeid }), onSuccess, null);
        }

        public bool CheckPtypeExists(string ptypeid)
        {
            return this.Invoke<bool>("CheckPtypeExists", new HashObject(new string[] { "ptypeid" }, new object[] { ptypeid }));
        }
        /// <summary>
        /// 查看该客户代码是否已建档
        /// </summary>
        /// <param name="btypeid"></param>
        public void GetBtypeOtherCodeRec(string btypeid, WebServiceSucceedEventHandler<int> onSuccess)
        {
            this.Invoke<int>("GetBtypeOtherCodeRec", new HashObject(new string[] { "btypeid" }, new object[] { btypeid }), onSuccess, null);
        }

        /// <summary>
        /// Sends the same "btypeid" request as the callback overload and returns the int from
        /// Invoke directly.
        /// </summary>
        public int GetBtypeOtherCodeRec(string btypeid)
        {
            return this.Invoke<int>("GetBtypeOtherCodeRec", new HashObject(new string[] { "btypeid" }, new object[] { btypeid }));
        }

        /// <summary>
        /// 获取功能对应的权限标识
        /// </summary>
        /// <param name="functionno">功能号</param>     
        public void GetLimit(int functionno, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            this.Invoke<bool>("GetLimit", new HashObject(new string[] { "functionno" }, new object[] { functionno }), onSuccess, null);
        }

        public bool GetLimit(int functionno)
        {
            return this.Invoke<bool>("GetLimit", new HashObject(new string[] { "functionno" }, new object[] { functionno }));
        }

        /// <summary>
        /// This operation takes no arguments, so an empty HashObject is sent as the argument set in
        /// both overloads.
        /// </summary>
        public void GetModifyLimit(WebServiceSucceedEventHandler<bool> onSuccess)
        {
            this.Invoke<bool>("GetModifyLimit", new HashObject(), onSuccess, null);
        }

        public bool GetModifyLimit()
        {
            return this.Invoke<bool>("GetModifyLimit", new HashObject());
        }

        /// <summary>
        /// 修改数据
        /// </summary>
        /// <param name="rec">业务类型：接收为客户，发生为供应商</param>
        /// <param name="ndxxml">往来对象字符串(BtypeID|BtypeName|Namepy|Fax|LinkMan|Telephone|MobilePhone|Address|Remark)</param>
        /// <param name="detailxml">表格数据字符串</param>
        public void SaveData(int rec, string ndxxml, string detailxml, WebServiceSucceedEventHandler<int> onSuccess)
        {
            // Keys and values are paired by position, so "ndxxml" goes with ndxxml and "detailxml"
            // with detailxml; reordering one array without the other sends mismatched data.
            // SaveData has only a callback form in this class.
            this.Invoke<int>("SaveData", new HashObject(new string[] { "rec", "ndxxml", "detailxml" }, new object[] { rec, ndxxml, detailxml }), onSuccess, null);
        }
    }
}
