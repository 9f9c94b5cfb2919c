/*
 * Two client stubs, BankWaterAcntQueryCondServiceProxy and BankWaterAccountModifyServiceProxy,
 * each bound to its own service path. Every method packs its arguments into a HashObject, names
 * the remote operation as a string and calls Invoke, either passing a callback or returning the
 * reply. Both classes convert a date to a period, but under different operation names:
 * GetDateToPeriod in the first and DateToPeriod in the second. Several calls exist only in
 * callback form, such as GetPeriodDates, GetRPBalance, GetRPStartDate and ModifyData.
 */
using System;
using System.Collections;
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.GeneralManage.Report.Proxy {

    public class BankWaterAcntQueryCondServiceProxy : PageServiceProxy {

        public BankWaterAcntQueryCondServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.GeneralManage.Report.BankWaterAcntQueryCondService.ajax") { }

        /// <summary>
        /// The int period goes under the key "period", and the reply is an IHashObject. There is no
        /// direct-return overload in this class.
        /// </summary>
        public void GetPeriodDates(int period, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
            Invoke<IHashObject>("GetPeriodDates", new HashObject(Carpa.Common.StringUtils.Split("period"), period), onSuccess);
        }

        /// <summary>
        /// Sends an empty HashObject, not null, since the operation takes no arguments.
        /// </summary>
        public void GetInfo(WebServiceSucceedEventHandler<IHashObject> onSuccess) {
            Invoke<IHashObject>("GetInfo", new HashObject(), onSuccess);
        }

        public IHashObject GetInfo() {
            return Invoke<IHashObject>("GetInfo", new HashObject());
        }

        /// <summary>
        /// Yields a double, so the handler must be typed
        /// WebServiceSucceedEventHandler&lt;double&gt; to match the reply.
        /// </summary>
        public void GetRPBalance(IHashObject param, WebServiceSucceedEventHandler<double> onSuccess) {
            Invoke<double>("GetRPBalance", new HashObject(Carpa.Common.StringUtils.Split("param"), param), onSuccess);
        }

        /// <summary>
        /// Sends the date string and yields an int. DateToPeriod in the modify proxy has the same
        /// shape but another operation name and service path.
        /// </summary>
        public void GetDateToPeriod(string date, WebServiceSucceedEventHandler<int> onSuccess) {
            Invoke<int>("GetDateToPeriod", new HashObject(Carpa.Common.StringUtils.Split("date"), date), onSuccess);
        }

        public int GetDateToPeriod(string date) {
            return Invoke<int>("GetDateToPeriod", new HashObject(Carpa.Common.StringUtils.Split("date"), date));
        }

        /// <summary>
        /// No arguments; the reply is a string in both overloads.
        /// </summary>
        public void GetCurrentLogOnDate(WebServiceSucceedEventHandler<string> onSuccess) {
            Invoke<string>("GetCurrentLogOnDate", new HashObject(), onSuccess);
        }

        public string GetCurrentLogOnDate() {
            return Invoke<string>("GetCurrentLogOnDate", new HashObject());
        }
    }

    /// <summary>
    /// A separate stub with its own service path. It declares no fields, so every call carries
    /// everything it needs in its own HashObject.
    /// </summary>
    public class BankWaterAccountModifyServiceProxy : PageServiceProxy {

        public BankWaterAccountModifyServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.GeneralManage.Report.BankWaterAccountModifyService.ajax") { }

        public void GetRPStartDate(WebServiceSucceedEventHandler<IHashObject> onSuccess) {
            Invoke<IHashObject>("GetRPStartDate", new HashObject(), onSuccess);
        }

        /// <summary>
        /// Two values are sent under "type" and "date". The comma-separated key list and the
        /// argument list must stay aligned: swapping only one of them would put the int under
        /// "date" and the string under "type".
        /// </summary>
        public void GetSerialNo(int type, string date, WebServiceSucceedEventHandler<string> onSuccess) {
            Invoke<string>("GetSerialNo", new HashObject(Carpa.Common.StringUtils.Split("type,date"), type, date), onSuccess);
        }

        public string GetSerialNo(int type, string date) {
            return Invoke<string>("GetSerialNo", new HashObject(Carpa.Common.StringUtils.Split("type,date"), type, date));
        }

        /// <summary>
        /// No arguments; yields an IList in both forms.
        /// </summary>
        public void LoadVoucherTypeData(WebServiceSucceedEventHandler<IList> onSuccess) {
            Invoke<IList>("LoadVoucherTypeData", new HashObject(), onSuccess);
        }

        public IList LoadVoucherTypeData() {
            return Invoke<IList>("LoadVoucherTypeData", new HashObject());
        }

        /// <summary>
        /// rowData is nested whole under "rowData", and the IHashObject reply comes only through
        /// onSuccess.
        /// </summary>
        public void ModifyData(IHashObject rowData, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
            Invoke<IHashObject>("ModifyData", new HashObject(Carpa.Common.StringUtils.Split("rowData"), rowData), onSuccess);
        }

        /// <summary>
        /// The int vchcode goes under "vchcode", and the reply is a bool.
        /// </summary>
        public void VoucherIsExists(int vchcode, WebServiceSucceedEventHandler<bool> onSuccess) {
            Invoke<bool>("VoucherIsExists", new HashObject(Carpa.Common.StringUtils.Split("vchcode"), vchcode), onSuccess);
        }

        public bool VoucherIsExists(int vchcode) {
            return Invoke<bool>("VoucherIsExists", new HashObject(Carpa.Common.StringUtils.Split("vchcode"), vchcode));
        }

        /// <summary>
        /// dataParams is nested under one key, and both overloads yield the IHashObject that Invoke
        /// returns.
        /// </summary>
        public void CheckSerialNo(IHashObject dataParams, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
            Invoke<IHashObject>("CheckSerialNo", new HashObject(Carpa.Common.StringUtils.Split("dataParams"), dataParams), onSuccess);
        }

        public IHashObject CheckSerialNo(IHashObject dataParams) {
            return Invoke<IHashObject>("CheckSerialNo", new HashObject(Carpa.Common.StringUtils.Split("dataParams"), dataParams));
        }

        /// <summary>
        /// The key order "vchcode,isCashDaily" matches the argument order, with an int followed by
        /// a bool.
        /// </summary>
        public void GetBillDate(int vchcode, bool isCashDaily, WebServiceSucceedEventHandler<string> onSuccess) {
            Invoke<string>("GetBillDate", new HashObject(Carpa.Common.StringUtils.Split("vchcode,isCashDaily"), vchcode, isCashDaily), onSuccess);
        }

        public string GetBillDate(int vchcode, bool isCashDaily) {
            return Invoke<string>("GetBillDate", new HashObject(Carpa.Common.StringUtils.Split("vchcode,isCashDaily"), vchcode, isCashDaily));
        }

        /// <summary>
        /// No arguments, so an empty HashObject is sent; the reply is a bool.
        /// </summary>
        public void CheckRPIniOver(WebServiceSucceedEventHandler<bool> onSuccess) {
            Invoke<bool>("CheckRPIniOver", new HashObject(), onSuccess);
        }

        public bool CheckRPIniOver() {
            return Invoke<bool>("CheckRPIniOver", new HashObject());
        }

        /// <summary>
        /// Same shape as GetDateToPeriod in the query-condition proxy, but the operation string
        /// here is "DateToPeriod".
        /// </summary>
        public void DateToPeriod(string date, WebServiceSucceedEventHandler<int> onSuccess) {
            Invoke<int>("DateToPeriod", new HashObject(Carpa.Common.StringUtils.Split("date"), date), onSuccess);
        }

        public int DateToPeriod(string date) {
            return Invoke<int>("DateToPeriod", new HashObject(Carpa.Common.StringUtils.Split("date"), date));
        }

        /// <summary>
        /// GetPeriod and GetYearEndDate take no arguments: the first yields an int, the second a
        /// string.
        /// </summary>
        public void GetPeriod(WebServiceSucceedEventHandler<int> onSuccess) {
            Invoke<int>("GetPeriod", new HashObject(), onSuccess);
        }

        public int GetPeriod() {
            return Invoke<int>("GetPeriod", new HashObject());
        }

        public void GetYearEndDate(WebServiceSucceedEventHandler<string> onSuccess) {
            Invoke<string>("GetYearEndDate", new HashObject(), onSuccess);
        }

        public string GetYearEndDate() {
            return Invoke<string>("GetYearEndDate", new HashObject());
        }
    }
}
