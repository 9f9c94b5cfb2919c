/*
 * Client calls for the IniArAp service, built on the gather report proxy. Most remote methods come
 * in pairs that send an identical request: one overload delivers the result through onSuccess and
 * passes null as the last Invoke argument, the other returns the typed result itself. Arguments
 * travel in a HashObject under the literal key strings, so the payload key is "funtcionNo" exactly
 * as spelled.
 */
namespace IndustryTradeServer.CAManage.IniData.Proxy
{
    using Carpa.Collections;
    using Carpa.Net;
    using CommonServer.Report.Proxy;

    public class IniArApServiceProxy : GatherReportParentServiceProxy
    {
        public IniArApServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.CAManage.IniData.IniArApService.ajax")
        {
        }

        /// <summary>
        /// GetDetailLimitString sends the same key and argument but expects a string where this
        /// call expects a bool.
        /// </summary>
        public void GetFuncLimit(int funtcionNo, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            base.Invoke<bool>("GetFuncLimit", new HashObject(new string[] { "funtcionNo" }, new object[] { funtcionNo }), onSuccess, null);
        }

        public bool GetFuncLimit(int funtcionNo)
        {
            return base.Invoke<bool>("GetFuncLimit", new HashObject(new string[] { "funtcionNo" }, new object[] { funtcionNo }));
        }

        /// <summary>
        /// The btypeid string goes under the key "btypeid"; the overload below returns the bool
        /// directly.
        /// </summary>
        public void CheckBtypeExist(string btypeid, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            base.Invoke<bool>("CheckBtypeExist", new HashObject(new string[] { "btypeid" }, new object[] { btypeid }), onSuccess, null);
        }

        public bool CheckBtypeExist(string btypeid)
        {
            return base.Invoke<bool>("CheckBtypeExist", new HashObject(new string[] { "btypeid" }, new object[] { btypeid }));
        }

        public void GetDetailLimitString(int funtcionNo, WebServiceSucceedEventHandler<string> onSuccess)
        {
            base.Invoke<string>("GetDetailLimitString", new HashObject(new string[] { "funtcionNo" }, new object[] { funtcionNo }), onSuccess, null);
        }

        public string GetDetailLimitString(int funtcionNo)
        {
            return base.Invoke<string>("GetDetailLimitString", new HashObject(new string[] { "funtcionNo" }, new object[] { funtcionNo }));
        }

        /// <summary>
        /// ImportTotal has no returning overload, so its int result is reachable only through
        /// onSuccess; cMode is sent under the key "cMode".
        /// </summary>
        public void ImportTotal(string cMode, WebServiceSucceedEventHandler<int> onSuccess)
        {
            base.Invoke<int>("ImportTotal", new HashObject(new string[] { "cMode" }, new object[] { cMode }), onSuccess, null);
        }

        /// <summary>
        /// Fetches the data for one btypeid as an IHashObject; the overload below sends the
        /// identical request and returns the reply.
        /// </summary>
        public void GetBtypeIniDataByTypeID(string btypeid, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("GetBtypeIniDataByTypeID", new HashObject(new string[] { "btypeid" }, new object[] { btypeid }), onSuccess, null);
        }

        public IHashObject GetBtypeIniDataByTypeID(string btypeid)
        {
            return base.Invoke<IHashObject>("GetBtypeIniDataByTypeID", new HashObject(new string[] { "btypeid" }, new object[] { btypeid }));
        }
    }
}
