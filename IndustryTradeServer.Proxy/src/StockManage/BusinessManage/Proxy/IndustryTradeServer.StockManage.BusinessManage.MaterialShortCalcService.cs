/*
 * Defines a client proxy for a material shortage calculation service at a fixed .ajax path,
 * derived from PageServiceProxy. It exposes four remote calls, each twice. The callback form hands
 * onSuccess to Invoke with null as the final argument. The blocking form returns the IList that
 * Invoke yields. Three calls take the same int id, and one takes a string ptypeid.
 */
using System.Collections;
using System.Collections.Generic;
using Carpa.Net;
using Carpa.Collections;
namespace IndustryTradeServer.StockManage.BusinessManage.Proxy {
  public class MaterialShortCalcServiceProxy : PageServiceProxy {
    public MaterialShortCalcServiceProxy() : base ("IndustryTradeServer/IndustryTradeServer.StockManage.BusinessManage.MaterialShortCalcService.ajax") {
    }

    /// <summary>
    /// The int id is boxed into the HashObject under "id". DoQuery, GetProdureDly and
    /// ProductCAlcQty all send this same single key and differ only in the remote method name.
    /// </summary>
    public void DoQuery(int id, WebServiceSucceedEventHandler<IList> onSuccess) {
      this.Invoke<IList>("DoQuery", new HashObject(new string[] { "id" }, new object[] { id } ), onSuccess, null);
    }
    public IList DoQuery(int id) {
      return this.Invoke<IList>("DoQuery", new HashObject(new string[] { "id" }, new object[] { id } ));
    }
    public void GetProdureDly(int id, WebServiceSucceedEventHandler<IList> onSuccess) {
      this.Invoke<IList>("GetProdureDly", new HashObject(new string[] { "id" }, new object[] { id } ), onSuccess, null);
    }
    public IList GetProdureDly(int id) {
      return this.Invoke<IList>("GetProdureDly", new HashObject(new string[] { "id" }, new object[] { id } ));
    }
    public void ProductCAlcQty(int id, WebServiceSucceedEventHandler<IList> onSuccess) {
      this.Invoke<IList>("ProductCAlcQty", new HashObject(new string[] { "id" }, new object[] { id } ), onSuccess, null);
    }
    public IList ProductCAlcQty(int id) {
      return this.Invoke<IList>("ProductCAlcQty", new HashObject(new string[] { "id" }, new object[] { id } ));
    }
    /// <summary>
    /// Unlike the other calls, the argument is a string, sent under the lowercase key "ptypeid".
    /// </summary>
    public void GetAllTemplate(string ptypeid, WebServiceSucceedEventHandler<IList> onSuccess) {
      this.Invoke<IList>("GetAllTemplate", new HashObject(new string[] { "ptypeid" }, new object[] { ptypeid } ), onSuccess, null);
    }
    public IList GetAllTemplate(string ptypeid) {
      return this.Invoke<IList>("GetAllTemplate", new HashObject(new string[] { "ptypeid" }, new object[] { ptypeid } ));
    }
  }
}
