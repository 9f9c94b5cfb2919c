/*
 * Proxy for a goods-and-stock query report that adds lookup calls to the gather-report base. These
 * lookups return a string from CurrJxcPeriodToStartDate and two bool checks, fetch grid data whole
 * or through a server pager, and build tree nodes for a named dbName. The argument-free lookups
 * have both callback and blocking forms, while the data and tree calls are callback-only.
 */
using Carpa.Net;
using CommonServer.Report.Proxy;
using Carpa.Collections;

namespace IndustryTradeServer.StockManage.Report.Proxy
{
    public class StocksGoodsInfQryServiceProxy : GatherReportParentServiceProxy
    {
        public StocksGoodsInfQryServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.StocksGoodsInfQryService.ajax") { }

        public void CurrJxcPeriodToStartDate( WebServiceSucceedEventHandler<string> onSuccess )
        {
            // Sends an empty HashObject; the string result is handed to onSuccess.
            base.Invoke<string>("CurrJxcPeriodToStartDate", new HashObject(), onSuccess, null);
        }

        public string CurrJxcPeriodToStartDate(  )
        {
            return base.Invoke<string>("CurrJxcPeriodToStartDate", new HashObject());
        }

        public void IsInventoryAccounting( WebServiceSucceedEventHandler<bool> onSuccess )
        {
            // IsInventoryAccounting and CheckFun follow one pattern: no arguments, a bool out.
            base.Invoke<bool>("IsInventoryAccounting", new HashObject(), onSuccess, null);
        }

        public bool IsInventoryAccounting(  )
        {
            return base.Invoke<bool>("IsInventoryAccounting", new HashObject());
        }

        public void GetGridData( IHashObject queryParams, WebServiceSucceedEventHandler<IHashObject> onSuccess )
        {
            // The caller's IHashObject is nested as a single value under "queryParams" rather than
            // sent as the top-level argument map.
            base.Invoke<IHashObject>("GetGridData", new HashObject( new string[]{ "queryParams" },new object[]{ queryParams } ), onSuccess, null);
        }

        public void CheckFun( WebServiceSucceedEventHandler<bool> onSuccess )
        {
            base.Invoke<bool>("CheckFun", new HashObject(), onSuccess, null);
        }

        public bool CheckFun(  )
        {
            return base.Invoke<bool>("CheckFun", new HashObject());
        }

        public void GetGridDataByServerPager( IHashObject queryParams, WebServiceSucceedEventHandler<IHashObject> onSuccess )
        {
            // Uses the same nesting as GetGridData; only the operation name differs.
            base.Invoke<IHashObject>("GetGridDataByServerPager", new HashObject( new string[]{ "queryParams" },new object[]{ queryParams } ), onSuccess, null);
        }

        public void CreateTreeNode( string dbName, WebServiceSucceedEventHandler<IHashObject> onSuccess )
        {
            // dbName is sent as a plain string under "dbName", and the reply reaches onSuccess as
            // an IHashObject.
            base.Invoke<IHashObject>("CreateTreeNode", new HashObject( new string[]{ "dbName" },new object[]{ dbName } ), onSuccess, null);
        }
    }
}
