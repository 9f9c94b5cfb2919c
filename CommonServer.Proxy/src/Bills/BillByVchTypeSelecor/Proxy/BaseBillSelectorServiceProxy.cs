/*
 * Base for proxies of bill selector services: a derived class passes its service path to the
 * constructor, and every method packs its arguments into a HashObject under fixed key names and
 * calls the server method of the same name through the inherited Invoke. Methods come in pairs,
 * one taking an onSuccess handler and returning nothing, the other returning the server result
 * directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.Bills.BillByVchTypeSelecor.Proxy {
    /// <summary>
    /// BaseBillSelectorService的代理类
    /// </summary>
    public abstract class BaseBillSelectorServiceProxy : PageServiceProxy {

        /// <summary>
        /// 构造函数
        /// </summary> 
        protected BaseBillSelectorServiceProxy(string servicePath)
            : base(servicePath) { }


        /// <summary>
        /// Keys and values pair up by position, so "vchtype" carries the int and "value" the bool;
        /// swapping the arguments would send them under the wrong names. The non-generic Invoke and
        /// handler carry no typed result.
        /// </summary>
        public void SaveSelectBillAdditional(int vchtype, bool value, WebServiceSucceedEventHandler onSuccess) { base.Invoke("SaveSelectBillAdditional", new HashObject(new String[] { "vchtype", "value" }, vchtype, value), onSuccess, null); }

        /// <summary>
        /// Blocking form of the same request, with no return value.
        /// </summary>
        public void SaveSelectBillAdditional(int vchtype, bool value) { base.Invoke("SaveSelectBillAdditional", new HashObject(new String[] { "vchtype", "value" }, vchtype, value)); }


        /// <summary>
        /// LoadDetail
        /// </summary>
        /// <param name='param'></param>
        public void LoadDetail(Carpa.Collections.IHashObject param, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess) { base.Invoke<System.Collections.IList>("LoadDetail", new Carpa.Collections.HashObject(new string[] { "param" }, param), onSuccess, null); }

        /// <summary>
        /// LoadDetail
        /// </summary>
        /// <param name='param'></param>
        public System.Collections.IList LoadDetail(Carpa.Collections.IHashObject param) { return base.Invoke<System.Collections.IList>("LoadDetail", new Carpa.Collections.HashObject(new string[] { "param" }, param)); }


        /// <summary>
        /// 检查是否查看成本
        /// </summary>
        /// <param name='vchtype'></param>
        public void CheckViewCost(int vchtype, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess) { base.Invoke<bool>("CheckViewCost", new Carpa.Collections.HashObject(new string[] { "vchtype" }, vchtype), onSuccess, null); }

        /// <summary>
        /// 检查是否查看成本
        /// </summary>
        /// <param name='vchtype'></param>
        public bool CheckViewCost(int vchtype) { return base.Invoke<bool>("CheckViewCost", new Carpa.Collections.HashObject(new string[] { "vchtype" }, vchtype)); }
    }


}
