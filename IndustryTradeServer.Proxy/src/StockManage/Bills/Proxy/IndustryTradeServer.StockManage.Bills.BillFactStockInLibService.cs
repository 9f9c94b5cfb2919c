/*
 * Defines a client proxy for a stock-in bill service that extends BillParentServiceProxy with
 * remote calls forwarded to a fixed .ajax endpoint. Every method packs its arguments into a
 * HashObject under fixed key strings and calls Invoke with the remote method name. Where a call
 * has two overloads, one takes a typed success callback and returns nothing, and the other blocks
 * and returns Invoke's typed result. LoadBuildData, LoadOtherBill, LoadSerialInfo and BuildBill
 * are declared here only in callback form.
 */
using System.Collections;
using System.Collections.Generic;
using Carpa.Net;
using Carpa.Collections;
using CommonServer.Bills.Proxy;
namespace IndustryTradeServer.StockManage.Bills.Proxy {
  public class BillFactStockInLibServiceProxy : BillParentServiceProxy {
    public BillFactStockInLibServiceProxy() : base ("IndustryTradeServer/IndustryTradeServer.StockManage.Bills.BillFactStockInLibService.ajax") {
    }

    /// <summary>
    /// The string ktypeId is sent under "ktypeId", and the reply is read as an int.
    /// </summary>
    public void GetStockManagePosition(string ktypeId, WebServiceSucceedEventHandler<int> onSuccess) {
      this.Invoke<int>("GetStockManagePosition", new HashObject(new string[] { "ktypeId" }, new object[] { ktypeId } ), onSuccess, null);
    }
    public int GetStockManagePosition(string ktypeId) {
      return this.Invoke<int>("GetStockManagePosition", new HashObject(new string[] { "ktypeId" }, new object[] { ktypeId } ));
    }
    /// <summary>
    /// The two ints go under the keys "sourcevchvode" and "sourcevchtype". The server sees only
    /// these strings, so editing a key changes what it receives even if the parameter name stays
    /// the same.
    /// </summary>
    public void LoadBuildData(int sourcevchvode, int sourcevchtype, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
      this.Invoke<IHashObject>("LoadBuildData", new HashObject(new string[] { "sourcevchvode", "sourcevchtype" }, new object[] { sourcevchvode, sourcevchtype } ), onSuccess, null);
    }
    /// <summary>
    /// vchcodelist and dlyorders are passed through as strings unchanged, so any joining of several
    /// values is done by the caller before this call.
    /// </summary>
    public void LoadOtherBill(string vchcodelist, string dlyorders, int sourcevchtype, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
      this.Invoke<IHashObject>("LoadOtherBill", new HashObject(new string[] { "vchcodelist", "dlyorders", "sourcevchtype" }, new object[] { vchcodelist, dlyorders, sourcevchtype } ), onSuccess, null);
    }
    public void LoadSerialInfo(int sourcevchcode, int sourcevchtype, WebServiceSucceedEventHandler<IList> onSuccess) {
      this.Invoke<IList>("LoadSerialInfo", new HashObject(new string[] { "sourcevchcode", "sourcevchtype" }, new object[] { sourcevchcode, sourcevchtype } ), onSuccess, null);
    }
    /// <summary>
    /// The key array and the value array are paired by position. Reordering one without the other
    /// would send vchType, srcVchCode, useAuditing and billName under the wrong keys.
    /// </summary>
    public void BuildBill(int vchType, int srcVchCode, bool useAuditing, string billName, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
      this.Invoke<IHashObject>("BuildBill", new HashObject(new string[] { "vchType", "srcVchCode", "useAuditing", "billName" }, new object[] { vchType, srcVchCode, useAuditing, billName } ), onSuccess, null);
    }
    /// <summary>
    /// The key is "BtypeId", and the result comes back as an int, not a bool.
    /// </summary>
    public void GetBtypeIsClient(string BtypeId, WebServiceSucceedEventHandler<int> onSuccess) {
      this.Invoke<int>("GetBtypeIsClient", new HashObject(new string[] { "BtypeId" }, new object[] { BtypeId } ), onSuccess, null);
    }
    public int GetBtypeIsClient(string BtypeId) {
      return this.Invoke<int>("GetBtypeIsClient", new HashObject(new string[] { "BtypeId" }, new object[] { BtypeId } ));
    }
    /// <summary>
    /// The three ints are sent as "vchtype", "vchcode" and "dlyorder" in that order, and the reply
    /// is read as a double.
    /// </summary>
    public void GetToQty(int vchtype, int vchcode, int dlyorder, WebServiceSucceedEventHandler<double> onSuccess) {
      this.Invoke<double>("GetToQty", new HashObject(new string[] { "vchtype", "vchcode", "dlyorder" }, new object[] { vchtype, vchcode, dlyorder } ), onSuccess, null);
    }
    public double GetToQty(int vchtype, int vchcode, int dlyorder) {
      return this.Invoke<double>("GetToQty", new HashObject(new string[] { "vchtype", "vchcode", "dlyorder" }, new object[] { vchtype, vchcode, dlyorder } ));
    }
  }
}
