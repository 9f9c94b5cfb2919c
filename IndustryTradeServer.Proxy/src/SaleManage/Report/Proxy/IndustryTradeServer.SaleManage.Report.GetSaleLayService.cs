/*
 * Defines a client-side proxy for a sales report service reached at a fixed .ajax path, adding
 * three remote calls to those inherited from GatherReportParentServiceProxy. Each call comes in
 * two forms. One passes a WebServiceSucceedEventHandler to Invoke and returns nothing. The other
 * returns Invoke's typed result directly. Arguments travel in a HashObject keyed by string names.
 */
using System.Collections;
using System.Collections.Generic;
using Carpa.Net;
using Carpa.Collections;
using CommonServer.Report.Proxy;
namespace IndustryTradeServer.SaleManage.Report.Proxy {
  public class GetSaleLayServiceProxy : GatherReportParentServiceProxy {
    public GetSaleLayServiceProxy() : base ("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.GetSaleLayService.ajax") {
    }

    /// <summary>
    /// Sends groupId under the key "groupId". The request carries this key string, not the C#
    /// parameter name, so renaming the parameter leaves the call unchanged.
    /// </summary>
    public void GetGroups(int groupId, WebServiceSucceedEventHandler<IList> onSuccess) {
      this.Invoke<IList>("GetGroups", new HashObject(new string[] { "groupId" }, new object[] { groupId } ), onSuccess, null);
    }
    public IList GetGroups(int groupId) {
      return this.Invoke<IList>("GetGroups", new HashObject(new string[] { "groupId" }, new object[] { groupId } ));
    }
    /// <summary>
    /// An empty HashObject is still passed because Invoke always takes an argument object, even
    /// when the remote method needs no values.
    /// </summary>
    public void CurrJxcPeriodToEndDate(WebServiceSucceedEventHandler<string> onSuccess) {
      this.Invoke<string>("CurrJxcPeriodToEndDate", new HashObject(), onSuccess, null);
    }
    public string CurrJxcPeriodToEndDate() {
      return this.Invoke<string>("CurrJxcPeriodToEndDate", new HashObject());
    }
    public void CurrJxcPeriodToBeginDate(WebServiceSucceedEventHandler<string> onSuccess) {
      this.Invoke<string>("CurrJxcPeriodToBeginDate", new HashObject(), onSuccess, null);
    }
    public string CurrJxcPeriodToBeginDate() {
      return this.Invoke<string>("CurrJxcPeriodToBeginDate", new HashObject());
    }
  }
}
