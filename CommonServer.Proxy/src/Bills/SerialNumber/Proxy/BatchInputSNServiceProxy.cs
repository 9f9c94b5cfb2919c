/*
 * Proxy for a serial-number service that builds on a serial-number base proxy and forwards rule,
 * limit, format and batch-generation requests. Every call wraps its arguments in a HashObject
 * under their parameter names and passes it, with the method name, to the inherited Invoke.
 * InitRules and SerialBatchProduce exist only with a success callback, while GetLimit and
 * Getsnformat also have blocking forms.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;

namespace CommonServer.Bills.SerialNumber.Proxy
{
    public class BatchInputSNServiceProxy : SerialNumberParentServiceProxy
    {
        
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public BatchInputSNServiceProxy()
            : base("CommonServer/CommonServer.Bills.SerialNumber.BatchInputSNService.ajax")
        {
        }

        /// <param name="onSuccess">上报成功事件句柄</param>
        public void InitRules(WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
            // InitRules sends an empty argument set and hands the resulting IList to onSuccess.
            Invoke("InitRules", new Carpa.Collections.HashObject(), onSuccess, null);
        }

        /// <param name="onSuccess">上报成功事件句柄</param>
        public void GetLimit(WebServiceSucceedEventHandler<System.Boolean> onSuccess)
        {
            // The Boolean reply arrives through onSuccess.
            Invoke("GetLimit", new Carpa.Collections.HashObject(), onSuccess, null);
        }

        public System.Boolean GetLimit()
        {
            // Blocking form of GetLimit, with the same empty payload.
            return Invoke<System.Boolean>("GetLimit", new Carpa.Collections.HashObject());
        }

        /// <param name="rulesItemValue">System.Int32</param>
        /// <param name="onSuccess">上报成功事件句柄</param>
        public void Getsnformat(System.Int32 rulesItemValue, WebServiceSucceedEventHandler<System.String> onSuccess)
        {
            // The Int32 rule value is boxed into the object array and keyed rulesItemValue.
            Invoke("Getsnformat", new Carpa.Collections.HashObject(new String[] { "rulesItemValue" }, new Object[] { rulesItemValue }), onSuccess, null);
        }

        /// <param name="rulesItemValue">System.Int32</param>
        public System.String Getsnformat(System.Int32 rulesItemValue)
        {
            // Returns the String reply directly.
            return Invoke<System.String>("Getsnformat", new Carpa.Collections.HashObject(new String[] { "rulesItemValue" }, new Object[] { rulesItemValue }));
        }

        /// <param name="rulesItemValue">System.Int32</param>
        /// <param name="qtyText">System.String</param>
        /// <param name="vchtype">System.Int32</param>
        /// <param name="onSuccess">上报成功事件句柄</param>
        public void SerialBatchProduce(System.Int32 rulesItemValue, System.String qtyText, System.Int32 vchtype, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // The quantity is sent as text under qtyText, not as a number, alongside the integer
            // rule value and vchtype. The three keys and the three values are listed in matching
            // order, so each value lines up with its name.
            Invoke("SerialBatchProduce", new Carpa.Collections.HashObject(new String[] { "rulesItemValue", "qtyText", "vchtype" }, new Object[] { rulesItemValue, qtyText, vchtype }), onSuccess, null);
        }
    }

}
