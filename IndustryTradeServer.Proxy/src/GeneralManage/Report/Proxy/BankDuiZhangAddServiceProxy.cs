/*
 * Client calls for the BankDuiZhangAdd service, built on the page proxy. Each call packs its
 * arguments into a HashObject under literal keys and passes it with the remote method name to the
 * inherited Invoke; most calls also have an overload that returns the result instead of taking
 * onSuccess. GetBasicInfo and GetSerialNo are both keyed by an int type.
 */
namespace IndustryTradeServer.GeneralManage.Report.Proxy
{
    using Carpa.Collections;
    using Carpa.Net;

    public class BankDuiZhangAddServiceProxy : PageServiceProxy
    {
        public BankDuiZhangAddServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.GeneralManage.Report.BankDuiZhangAddService.ajax")
        {
        }

        public void GetBasicInfo(int type, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("GetBasicInfo", new HashObject(new string[] { "type" }, new object[] { type }), onSuccess, null);
        }

        public IHashObject GetBasicInfo(int type)
        {
            return base.Invoke<IHashObject>("GetBasicInfo", new HashObject(new string[] { "type" }, new object[] { type }));
        }

        /// <summary>
        /// The date travels as a string under "date", so its format is whatever the caller passes;
        /// both keys are sent together in one payload.
        /// </summary>
        public void GetSerialNo(int type, string date, WebServiceSucceedEventHandler<string> onSuccess)
        {
            base.Invoke<string>("GetSerialNo", new HashObject(new string[] { "type", "date" }, new object[] { type, date }), onSuccess, null);
        }

        public string GetSerialNo(int type, string date)
        {
            return base.Invoke<string>("GetSerialNo", new HashObject(new string[] { "type", "date" }, new object[] { type, date }));
        }

        /// <summary>
        /// AddBill has no returning overload; its IHashObject reply is available only through
        /// onSuccess.
        /// </summary>
        public void AddBill(IHashObject dataParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("AddBill", new HashObject(new string[] { "dataParams" }, new object[] { dataParams }), onSuccess, null);
        }

        /// <summary>
        /// CheckSerialNo takes the same dataParams object as AddBill, under the same key, and
        /// replies with an IHashObject rather than a bool.
        /// </summary>
        public void CheckSerialNo(IHashObject dataParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("CheckSerialNo", new HashObject(new string[] { "dataParams" }, new object[] { dataParams }), onSuccess, null);
        }

        public IHashObject CheckSerialNo(IHashObject dataParams)
        {
            return base.Invoke<IHashObject>("CheckSerialNo", new HashObject(new string[] { "dataParams" }, new object[] { dataParams }));
        }

        /// <summary>
        /// The remaining calls send an empty HashObject and differ only in result type: bool here,
        /// string for GetYearEndDate.
        /// </summary>
        public void CheckRPIniOver(WebServiceSucceedEventHandler<bool> onSuccess)
        {
            base.Invoke<bool>("CheckRPIniOver", new HashObject(), onSuccess, null);
        }

        public bool CheckRPIniOver()
        {
            return base.Invoke<bool>("CheckRPIniOver", new HashObject());
        }

        public void GetYearEndDate(WebServiceSucceedEventHandler<string> onSuccess)
        {
            base.Invoke<string>("GetYearEndDate", new HashObject(), onSuccess, null);
        }

        public string GetYearEndDate()
        {
            return base.Invoke<string>("GetYearEndDate", new HashObject());
        }
    }
}
