/*
 * Defines a client proxy for a stock check report service, layered on BaseReportServiceProxy, that
 * forwards named remote calls to a fixed .ajax endpoint. Each method builds a HashObject from a
 * key array and a value array paired by index, then passes it with the remote method name to
 * Invoke. Calls with results use Invoke<T> typed to int, double, bool, string, IList or
 * IHashObject. SetClientConfig, CheckLimit and IncVchNumber use the untyped Invoke with a plain
 * WebServiceSucceedEventHandler. Most calls have both a callback form and a blocking form. Seven,
 * such as ImportStockQty, AddUpdate and GetPanDianData, are callback-only here.
 */
using System.Collections;
using System.Collections.Generic;
using Carpa.Net;
using Carpa.Collections;
using CommonServer.Report.Proxy;
namespace IndustryTradeServer.StockManage.Report.Proxy {
  public class CheckGoodsQtyNewServiceProxy : BaseReportServiceProxy {
    public CheckGoodsQtyNewServiceProxy() : base ("IndustryTradeServer/IndustryTradeServer.StockManage.Report.CheckGoodsQtyNewService.ajax") {
    }

    /// <summary>
    /// The three strings go under "AItem", "ADefault" and "ASection" in that order. Keys and values
    /// are matched by index, so an edit to one array needs the same edit to the other.
    /// </summary>
    public void GetClientConfig(string AItem, string ADefault, string ASection, WebServiceSucceedEventHandler<string> onSuccess) {
      this.Invoke<string>("GetClientConfig", new HashObject(new string[] { "AItem", "ADefault", "ASection" }, new object[] { AItem, ADefault, ASection } ), onSuccess, null);
    }
    public string GetClientConfig(string AItem, string ADefault, string ASection) {
      return this.Invoke<string>("GetClientConfig", new HashObject(new string[] { "AItem", "ADefault", "ASection" }, new object[] { AItem, ADefault, ASection } ));
    }
    /// <summary>
    /// Uses the non-generic Invoke, so the callback receives no typed result and the blocking
    /// overload returns nothing. The second value is sent under "AValue" rather than "ADefault".
    /// </summary>
    public void SetClientConfig(string AItem, string AValue, string ASection, WebServiceSucceedEventHandler onSuccess) {
      this.Invoke("SetClientConfig", new HashObject(new string[] { "AItem", "AValue", "ASection" }, new object[] { AItem, AValue, ASection } ), onSuccess, null);
    }
    public void SetClientConfig(string AItem, string AValue, string ASection) {
      this.Invoke("SetClientConfig", new HashObject(new string[] { "AItem", "AValue", "ASection" }, new object[] { AItem, AValue, ASection } ));
    }
    /// <summary>
    /// Only ptypeId is sent, and the reply is read as an int.
    /// </summary>
    public void GetPtypeUnitCount(string ptypeId, WebServiceSucceedEventHandler<int> onSuccess) {
      this.Invoke<int>("GetPtypeUnitCount", new HashObject(new string[] { "ptypeId" }, new object[] { ptypeId } ), onSuccess, null);
    }
    public int GetPtypeUnitCount(string ptypeId) {
      return this.Invoke<int>("GetPtypeUnitCount", new HashObject(new string[] { "ptypeId" }, new object[] { ptypeId } ));
    }
    /// <summary>
    /// The int unitType is sent beside ptypeId, and the reply is a whole IHashObject rather than a
    /// single number.
    /// </summary>
    public void GetPtypeUnitPrice(string ptypeId, int unitType, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
      this.Invoke<IHashObject>("GetPtypeUnitPrice", new HashObject(new string[] { "ptypeId", "unitType" }, new object[] { ptypeId, unitType } ), onSuccess, null);
    }
    public IHashObject GetPtypeUnitPrice(string ptypeId, int unitType) {
      return this.Invoke<IHashObject>("GetPtypeUnitPrice", new HashObject(new string[] { "ptypeId", "unitType" }, new object[] { ptypeId, unitType } ));
    }
    /// <summary>
    /// No arguments are sent, yet an empty HashObject is still built so the Invoke call has its
    /// argument object, and the reply is read as a bool.
    /// </summary>
    public void IsShowAssistantQtyTotal(WebServiceSucceedEventHandler<bool> onSuccess) {
      this.Invoke<bool>("IsShowAssistantQtyTotal", new HashObject(), onSuccess, null);
    }
    public bool IsShowAssistantQtyTotal() {
      return this.Invoke<bool>("IsShowAssistantQtyTotal", new HashObject());
    }
    /// <summary>
    /// The whole IHashObject is placed as one value under "obj". Its contents are not inspected
    /// here, and the reply is an IList.
    /// </summary>
    public void ImportStockQty(IHashObject obj, WebServiceSucceedEventHandler<IList> onSuccess) {
      this.Invoke<IList>("ImportStockQty", new HashObject(new string[] { "obj" }, new object[] { obj } ), onSuccess, null);
    }
    /// <summary>
    /// Sends no arguments and expects no result. In the blocking form the caller learns only that
    /// Invoke returned.
    /// </summary>
    public void CheckLimit(WebServiceSucceedEventHandler onSuccess) {
      this.Invoke("CheckLimit", new HashObject(), onSuccess, null);
    }
    public void CheckLimit() {
      this.Invoke("CheckLimit", new HashObject());
    }
    /// <summary>
    /// Sends the lowercase key "ktypeid" and reads the reply as a bool.
    /// </summary>
    public void CheckKtypeIdIsSon(string ktypeid, WebServiceSucceedEventHandler<bool> onSuccess) {
      this.Invoke<bool>("CheckKtypeIdIsSon", new HashObject(new string[] { "ktypeid" }, new object[] { ktypeid } ), onSuccess, null);
    }
    public bool CheckKtypeIdIsSon(string ktypeid) {
      return this.Invoke<bool>("CheckKtypeIdIsSon", new HashObject(new string[] { "ktypeid" }, new object[] { ktypeid } ));
    }
    /// <summary>
    /// GetPtypePrice and GetPtypCostPrice share the key "ptypeid" and a double result. Only the
    /// remote method name sent to Invoke differs between them.
    /// </summary>
    public void GetPtypePrice(string ptypeid, WebServiceSucceedEventHandler<double> onSuccess) {
      this.Invoke<double>("GetPtypePrice", new HashObject(new string[] { "ptypeid" }, new object[] { ptypeid } ), onSuccess, null);
    }
    public double GetPtypePrice(string ptypeid) {
      return this.Invoke<double>("GetPtypePrice", new HashObject(new string[] { "ptypeid" }, new object[] { ptypeid } ));
    }
    /// <summary>
    /// The bool isadd and the IHashObject obj travel as two keys in one request, and the reply is a
    /// bool. This class declares no blocking form.
    /// </summary>
    public void AddUpdate(bool isadd, IHashObject obj, WebServiceSucceedEventHandler<bool> onSuccess) {
      this.Invoke<bool>("AddUpdate", new HashObject(new string[] { "isadd", "obj" }, new object[] { isadd, obj } ), onSuccess, null);
    }
    public void GetPtypCostPrice(string ptypeid, WebServiceSucceedEventHandler<double> onSuccess) {
      this.Invoke<double>("GetPtypCostPrice", new HashObject(new string[] { "ptypeid" }, new object[] { ptypeid } ), onSuccess, null);
    }
    public double GetPtypCostPrice(string ptypeid) {
      return this.Invoke<double>("GetPtypCostPrice", new HashObject(new string[] { "ptypeid" }, new object[] { ptypeid } ));
    }
    /// <summary>
    /// The int goes under the key "vhtype", while IncVchNumber sends its int under "vchtype". Each
    /// key string is exactly what the request carries. datetime is a plain string, so any date
    /// formatting happens before this call.
    /// </summary>
    public void GetNumber(int vhtype, string datetime, WebServiceSucceedEventHandler<string> onSuccess) {
      this.Invoke<string>("GetNumber", new HashObject(new string[] { "vhtype", "datetime" }, new object[] { vhtype, datetime } ), onSuccess, null);
    }
    public string GetNumber(int vhtype, string datetime) {
      return this.Invoke<string>("GetNumber", new HashObject(new string[] { "vhtype", "datetime" }, new object[] { vhtype, datetime } ));
    }
    /// <summary>
    /// Takes the same int and string pair as GetNumber but uses the untyped Invoke, so nothing
    /// comes back to the caller.
    /// </summary>
    public void IncVchNumber(int vchtype, string datetime, WebServiceSucceedEventHandler onSuccess) {
      this.Invoke("IncVchNumber", new HashObject(new string[] { "vchtype", "datetime" }, new object[] { vchtype, datetime } ), onSuccess, null);
    }
    public void IncVchNumber(int vchtype, string datetime) {
      this.Invoke("IncVchNumber", new HashObject(new string[] { "vchtype", "datetime" }, new object[] { vchtype, datetime } ));
    }
    /// <summary>
    /// Takes no arguments and returns one IHashObject rather than separate values.
    /// </summary>
    public void GetDepartmentAndEmployId(WebServiceSucceedEventHandler<IHashObject> onSuccess) {
      this.Invoke<IHashObject>("GetDepartmentAndEmployId", new HashObject(), onSuccess, null);
    }
    public IHashObject GetDepartmentAndEmployId() {
      return this.Invoke<IHashObject>("GetDepartmentAndEmployId", new HashObject());
    }
    /// <summary>
    /// Four values, including the bool onlyInStock, are sent in one request. ptypeXml and date are
    /// passed as strings untouched.
    /// </summary>
    public void GetPtypeListNew(string ptypeXml, string ktypeId, string date, bool onlyInStock, WebServiceSucceedEventHandler<IList> onSuccess) {
      this.Invoke<IList>("GetPtypeListNew", new HashObject(new string[] { "ptypeXml", "ktypeId", "date", "onlyInStock" }, new object[] { ptypeXml, ktypeId, date, onlyInStock } ), onSuccess, null);
    }
    /// <summary>
    /// param is forwarded whole under the key "param", and the reply is an IHashObject.
    /// </summary>
    public void GetFormData(IHashObject param, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
      this.Invoke<IHashObject>("GetFormData", new HashObject(new string[] { "param" }, new object[] { param } ), onSuccess, null);
    }
    /// <summary>
    /// The int rec is the only argument. The key "rec" also appears in GetPtypeOtherData.
    /// </summary>
    public void GetDetailList(int rec, WebServiceSucceedEventHandler<IList> onSuccess) {
      this.Invoke<IList>("GetDetailList", new HashObject(new string[] { "rec" }, new object[] { rec } ), onSuccess, null);
    }
    /// <summary>
    /// Sends kusercode and reads the reply as a bool.
    /// </summary>
    public void CheckKUserCodeExists(string kusercode, WebServiceSucceedEventHandler<bool> onSuccess) {
      this.Invoke<bool>("CheckKUserCodeExists", new HashObject(new string[] { "kusercode" }, new object[] { kusercode } ), onSuccess, null);
    }
    public bool CheckKUserCodeExists(string kusercode) {
      return this.Invoke<bool>("CheckKUserCodeExists", new HashObject(new string[] { "kusercode" }, new object[] { kusercode } ));
    }
    /// <summary>
    /// Sends five strings in one request, keyed "pandianxml", "gridxml", "ktypeid", "OperatorId"
    /// and "szEndDate". The mixed casing of these keys is sent exactly as written.
    /// </summary>
    public void GetPanDianData(string pandianxml, string gridxml, string ktypeid, string OperatorId, string szEndDate, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
      this.Invoke<IHashObject>("GetPanDianData", new HashObject(new string[] { "pandianxml", "gridxml", "ktypeid", "OperatorId", "szEndDate" }, new object[] { pandianxml, gridxml, ktypeid, OperatorId, szEndDate } ), onSuccess, null);
    }
    /// <summary>
    /// The int vchtype is the only argument, and the result is an IHashObject.
    /// </summary>
    public void GetTopOtype(int vchtype, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
      this.Invoke<IHashObject>("GetTopOtype", new HashObject(new string[] { "vchtype" }, new object[] { vchtype } ), onSuccess, null);
    }
    public IHashObject GetTopOtype(int vchtype) {
      return this.Invoke<IHashObject>("GetTopOtype", new HashObject(new string[] { "vchtype" }, new object[] { vchtype } ));
    }
    /// <summary>
    /// A single barcode string is sent, and the reply is an IList rather than one item.
    /// </summary>
    public void GetPtypeByBarCode(string pbarcode, WebServiceSucceedEventHandler<IList> onSuccess) {
      this.Invoke<IList>("GetPtypeByBarCode", new HashObject(new string[] { "pbarcode" }, new object[] { pbarcode } ), onSuccess, null);
    }
    public IList GetPtypeByBarCode(string pbarcode) {
      return this.Invoke<IList>("GetPtypeByBarCode", new HashObject(new string[] { "pbarcode" }, new object[] { pbarcode } ));
    }
    /// <summary>
    /// Sends the pair "ptypeId" and "unit" and reads a single string back.
    /// </summary>
    public void GetBarcodeByPtypeUnit(string ptypeId, int unit, WebServiceSucceedEventHandler<string> onSuccess) {
      this.Invoke<string>("GetBarcodeByPtypeUnit", new HashObject(new string[] { "ptypeId", "unit" }, new object[] { ptypeId, unit } ), onSuccess, null);
    }
    public string GetBarcodeByPtypeUnit(string ptypeId, int unit) {
      return this.Invoke<string>("GetBarcodeByPtypeUnit", new HashObject(new string[] { "ptypeId", "unit" }, new object[] { ptypeId, unit } ));
    }
    /// <summary>
    /// Sends "ktypid", "date" and "rec". This class declares this call only in callback form.
    /// </summary>
    public void GetPtypeOtherData(string ktypid, string date, int rec, WebServiceSucceedEventHandler<IList> onSuccess) {
      this.Invoke<IList>("GetPtypeOtherData", new HashObject(new string[] { "ktypid", "date", "rec" }, new object[] { ktypid, date, rec } ), onSuccess, null);
    }
  }
}
