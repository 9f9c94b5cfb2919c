/*
 * Sends requests to the outgoing serial-number service through the endpoint set in the
 * constructor. SetGridData and DiffJudge send an XML string plus numeric bill identifiers and
 * receive an IList. SerialPSManaged sends two type ids and gets no result, and GetSerialNum sends
 * one query object. Each call builds a HashObject whose name array and value array line up
 * position by position.
 */
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;
namespace CommonServer.Bills.SerialNumber.Proxy
{
    /// <summary>
    /// 编号管理功能 - 出货序列号
    /// </summary>
    public class OutSerialNumberServiceProxy : SerialNumberParentServiceProxy
    {
        public OutSerialNumberServiceProxy()
            : base("CommonServer/CommonServer.Bills.SerialNumber.OutSerialNumberService.ajax")
        {
        }
        /// <summary>
        /// 获取序列号
        /// </summary>
        /// <param name="xml">数据源xml字符串</param>
        /// <param name="vchtype">单据类型</param>
        public void SetGridData(string xml, int vchtype, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // Two keys, "xml" and "vchtype"; the int is boxed into the object array and sent as a
            // number.
            this.Invoke<IList>("SetGridData", new HashObject(new string[]{"xml", "vchtype"}, new object[]{xml, vchtype}), onSuccess);
        }
        /// <summary>
        /// 获取序列号
        /// </summary>
        /// <param name="xml">数据源xml字符串</param>
        /// <param name="vchtype">单据类型</param>
        public IList SetGridData(string xml, int vchtype)
        {
            return this.Invoke<IList>("SetGridData", new HashObject(new string[]{"xml", "vchtype"}, new object[]{xml, vchtype}));
        }
        /// <summary>
        /// 处理界面行信息传送数据
        /// </summary>
        public void DiffJudge(string xml, int vchcode, int vchtype, int dlyorder, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // Four values are paired by index: "xml" with xml, "vchcode" with vchcode, "vchtype"
            // with vchtype, "dlyorder" with dlyorder. If vchcode and vchtype were swapped in only
            // one array, each number would go under the other's key with no compile error.
            this.Invoke<IList>("DiffJudge", new HashObject(new string[]{"xml", "vchcode", "vchtype", "dlyorder"}, new object[]{xml, vchcode, vchtype, dlyorder}), onSuccess);
        }
        /// <summary>
        /// 处理界面行信息传送数据
        /// </summary>
        public IList DiffJudge(string xml, int vchcode, int vchtype, int dlyorder)
        {
            return this.Invoke<IList>("DiffJudge", new HashObject(new string[]{"xml", "vchcode", "vchtype", "dlyorder"}, new object[]{xml, vchcode, vchtype, dlyorder}));
        }
        /// <summary>
        /// 存货序列号管理决定与进销存单据的关系
        /// </summary>
        public void SerialPSManaged(string ktypeid, string pstypeid, WebServiceSucceedEventHandler onSuccess)
        {
            // Uses the non-generic Invoke, so there is no result type: the callback receives no
            // value and the synchronous overload returns void.
            this.Invoke("SerialPSManaged", new HashObject(new string[]{"ktypeid", "pstypeid"}, new object[]{ktypeid, pstypeid}), onSuccess);
        }
        /// <summary>
        /// 存货序列号管理决定与进销存单据的关系
        /// </summary>
        public void SerialPSManaged(string ktypeid, string pstypeid)
        {
            this.Invoke("SerialPSManaged", new HashObject(new string[]{"ktypeid", "pstypeid"}, new object[]{ktypeid, pstypeid}));
        }
        /// <summary>
        /// 获取序列号
        /// </summary>
        public void GetSerialNum(IHashObject queryParams, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // GetSerialNum exists only in callback form in this proxy, so a caller that needs the
            // list inline has no direct overload.
            this.Invoke<IList>("GetSerialNum", new HashObject(new string[]{"queryParams"}, new object[]{queryParams}), onSuccess);
        }
    }
}
