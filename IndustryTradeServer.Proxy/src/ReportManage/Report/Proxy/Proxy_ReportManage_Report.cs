/*
 * Two client-side proxies forward report calls to server services, each bound to the fixed ajax
 * path given to its base constructor. TimingWaterAccountServiceProxy offers each server method in
 * two overloads. Both overloads put parameter names and values into a HashObject and pass it, with
 * the server method name, to the inherited Invoke. The type argument of Invoke decides how the
 * result is read. Apart from what the base classes keep, neither class holds state, and the shown
 * methods need no particular call order. BillCircsQueryServiceProxy only sets its address.
 */
using Carpa.Net;
using Carpa.Collections;
using System.Collections;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.ReportManage.Report.Proxy
{
    /// <summary>
    /// Proxy for the timed voucher journal report; mostly pairs of callback and synchronous checks
    /// that run before actions on a voucher.
    /// </summary>
    public class TimingWaterAccountServiceProxy : DetailReportParentServiceProxy
    {
        /// <summary>
        /// The path passed to the base names the server-side service, and every method name sent by
        /// Invoke below is looked up on that service.
        /// </summary>
        public TimingWaterAccountServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.ReportManage.Report.TimingWaterAccountService.ajax")
        {
        }
        /// <summary>
        /// Each check comes in two forms: a callback version that does not block the UI, and a
        /// synchronous version that waits for the result.
        /// </summary>
        public void GetVchTypes(WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // The server method takes no parameters, so an empty HashObject is sent. Every
            // callback overload in this class passes null as the last argument of Invoke.
            Invoke<IList>("GetVchTypes", new HashObject(), onSuccess, null);
        }

        /// <summary>
        /// Makes the same server call as the overload above, but returns the list to the caller
        /// instead of handing it to onSuccess.
        /// </summary>
        public IList GetVchTypes()
        {
            return Invoke<IList>("GetVchTypes", new HashObject());
        }

        public void IsEndstate(WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // Like GetVchTypes, this sends no arguments. Only the result type differs: here it is
            // read as a bool.
            Invoke<bool>("IsEndstate", new HashObject(), onSuccess, null);
        }

        public bool IsEndstate()
        {
            return Invoke<bool>("IsEndstate", new HashObject());
        }

        public void RedOrNot(string condition, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // The condition string is sent unchanged under the key "condition". The result is a
            // hash object, so the server can return several named values at once.
            Invoke<IHashObject>("RedOrNot", new HashObject(new string[] { "condition" }, new object[] { condition }), onSuccess, null);
        }

        public IHashObject RedOrNot(string condition)
        {
            return Invoke<IHashObject>("RedOrNot", new HashObject(new string[] { "condition" }, new object[] { condition }));
        }

        /// <summary>
        /// vchcode is a string here but an int in EndOrNotXJ and ExistOrNot; the server parameter
        /// types decide which one each method uses.
        /// </summary>
        public void DeleteOrNot(string vchcode, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // The names array and the values array are paired by position. For example,
            // DeleteOrNot("42") sends one entry, vchcode = "42".
            Invoke<IList>("DeleteOrNot", new HashObject(new string[] { "vchcode" }, new object[] { vchcode }), onSuccess, null);
        }

        public IList DeleteOrNot(string vchcode)
        {
            return Invoke<IList>("DeleteOrNot", new HashObject(new string[] { "vchcode" }, new object[] { vchcode }));
        }

        public void TicketOrNot(string vchcode, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // Same shape as DeleteOrNot, but it targets the server method TicketOrNot. Only the
            // method name string tells these calls apart.
            Invoke<IList>("TicketOrNot", new HashObject(new string[] { "vchcode" }, new object[] { vchcode }), onSuccess, null);
        }

        public IList TicketOrNot(string vchcode)
        {
            return Invoke<IList>("TicketOrNot", new HashObject(new string[] { "vchcode" }, new object[] { vchcode }));
        }

        public void EndOrNot(string vchcode, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // Also sends the string key "vchcode" and reads an IList. Compare it with EndOrNotXJ,
            // which sends an int and reads a bool.
            Invoke<IList>("EndOrNot", new HashObject(new string[] { "vchcode" }, new object[] { vchcode }), onSuccess, null);
        }

        public IList EndOrNot(string vchcode)
        {
            return Invoke<IList>("EndOrNot", new HashObject(new string[] { "vchcode" }, new object[] { vchcode }));
        }

        /// <summary>
        /// Sends the key "vchcode" like EndOrNot, but as an int and to a different server method.
        /// </summary>
        public void EndOrNotXJ(int vchcode, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // The int is boxed into the values array. Because of this, the server receives a
            // number under "vchcode", not text.
            Invoke<bool>("EndOrNotXJ", new HashObject(new string[] { "vchcode" }, new object[] { vchcode }), onSuccess, null);
        }

        public bool EndOrNotXJ(int vchcode)
        {
            return Invoke<bool>("EndOrNotXJ", new HashObject(new string[] { "vchcode" }, new object[] { vchcode }));
        }

        public void ExistOrNot(int vchcode, int vchtype, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // The values are matched to the keys by position. ExistOrNot(15, 11) sends vchcode =
            // 15 and vchtype = 11, so swapping the arguments would swap the meaning.
            Invoke<bool>("ExistOrNot", new HashObject(new string[] { "vchcode", "vchtype" }, new object[] { vchcode, vchtype }), onSuccess, null);
        }

        public bool ExistOrNot(int vchcode, int vchtype)
        {
            return Invoke<bool>("ExistOrNot", new HashObject(new string[] { "vchcode", "vchtype" }, new object[] { vchcode, vchtype }));
        }

        public void SelectOrNot(string vchcode, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            Invoke<IList>("SelectOrNot", new HashObject(new string[] { "vchcode" }, new object[] { vchcode }), onSuccess, null);
        }

        public IList SelectOrNot(string vchcode)
        {
            return Invoke<IList>("SelectOrNot", new HashObject(new string[] { "vchcode" }, new object[] { vchcode }));
        }

        public void CheckBill(int vchtype, int relation, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // Sends two ints, under the keys "vchtype" and "relation". The bool result comes
            // straight from the server's answer.
            Invoke<bool>("CheckBill", new HashObject(new string[] { "vchtype", "relation" }, new object[] { vchtype, relation }), onSuccess, null);
        }

        public bool CheckBill(int vchtype, int relation)
        {
            return Invoke<bool>("CheckBill", new HashObject(new string[] { "vchtype", "relation" }, new object[] { vchtype, relation }));
        }

        /// <summary>
        /// The result is a string, not a bool, so the server can return a message.
        /// </summary>
        public void CheckVchtypeCanDelete(int vchtype, string sNumber, WebServiceSucceedEventHandler<string> onSuccess)
        {
            // The key here is spelled "sNumber", while Copytodraft uses "szNumber". Each spelling
            // must match its own server method.
            Invoke<string>("CheckVchtypeCanDelete", new HashObject(new string[] { "vchtype", "sNumber" }, new object[] { vchtype, sNumber }), onSuccess, null);
        }

        public string CheckVchtypeCanDelete(int vchtype, string sNumber)
        {
            return Invoke<string>("CheckVchtypeCanDelete", new HashObject(new string[] { "vchtype", "sNumber" }, new object[] { vchtype, sNumber }));
        }

        /// <summary>
        /// Every argument, including vchtype, is sent as a string; procName is passed through to
        /// the server unchanged.
        /// </summary>
        public void Copytodraft(string vchcode, string vchtype, string szNumber, string procName, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Four string keys are sent, in this order. If the names array and the values array
            // ever differ in length, the pairing breaks.
            Invoke<IHashObject>("Copytodraft", new HashObject(new string[] { "vchcode", "vchtype", "szNumber", "procName" }, new object[] { vchcode, vchtype, szNumber, procName }), onSuccess, null);
        }

        public IHashObject Copytodraft(string vchcode, string vchtype, string szNumber, string procName)
        {
            return Invoke<IHashObject>("Copytodraft", new HashObject(new string[] { "vchcode", "vchtype", "szNumber", "procName" }, new object[] { vchcode, vchtype, szNumber, procName }));
        }

        /// <summary>
        /// Returns an int rather than a bool, so the server can report more than two states.
        /// </summary>
        public void IsBatchOrder(string iVchCode, string nVchtype, WebServiceSucceedEventHandler<int> onSuccess)
        {
            // The keys use the casing "iVchCode" and "nVchtype". These differ from the "iVchType"
            // used by IsBillUpGridNull, so copy each one exactly.
            Invoke<int>("IsBatchOrder", new HashObject(new string[] { "iVchCode", "nVchtype" }, new object[] { iVchCode, nVchtype }), onSuccess, null);
        }

        public int IsBatchOrder(string iVchCode, string nVchtype)
        {
            return Invoke<int>("IsBatchOrder", new HashObject(new string[] { "iVchCode", "nVchtype" }, new object[] { iVchCode, nVchtype }));
        }

        public void IsBuySelectedOrder(string iVchCode, WebServiceSucceedEventHandler<int> onSuccess)
        {
            // IsBuySelectedOrder and IsSellSelectedOrder send the same single key, "iVchCode".
            // They differ only in the server method they name.
            Invoke<int>("IsBuySelectedOrder", new HashObject(new string[] { "iVchCode" }, new object[] { iVchCode }), onSuccess, null);
        }

        public int IsBuySelectedOrder(string iVchCode)
        {
            return Invoke<int>("IsBuySelectedOrder", new HashObject(new string[] { "iVchCode" }, new object[] { iVchCode }));
        }

        public void IsSellSelectedOrder(string iVchCode, WebServiceSucceedEventHandler<int> onSuccess)
        {
            // Same payload as IsBuySelectedOrder. The int result is passed through without
            // interpretation.
            Invoke<int>("IsSellSelectedOrder", new HashObject(new string[] { "iVchCode" }, new object[] { iVchCode }), onSuccess, null);
        }

        public int IsSellSelectedOrder(string iVchCode)
        {
            return Invoke<int>("IsSellSelectedOrder", new HashObject(new string[] { "iVchCode" }, new object[] { iVchCode }));
        }

        public void IsBillUpGridNull(string iVchCode, string iVchType, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // Sends the voucher code and type as strings under "iVchCode" and "iVchType", and
            // reads a bool.
            Invoke<bool>("IsBillUpGridNull", new HashObject(new string[] { "iVchCode", "iVchType" }, new object[] { iVchCode, iVchType }), onSuccess, null);
        }

        public bool IsBillUpGridNull(string iVchCode, string iVchType)
        {
            return Invoke<bool>("IsBillUpGridNull", new HashObject(new string[] { "iVchCode", "iVchType" }, new object[] { iVchCode, iVchType }));
        }

        public void IsBillAllotOutStockRight(string iVchCode, string iVchType, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // Same keys and result type as IsBillUpGridNull, but it targets the server method
            // IsBillAllotOutStockRight.
            Invoke<bool>("IsBillAllotOutStockRight", new HashObject(new string[] { "iVchCode", "iVchType" }, new object[] { iVchCode, iVchType }), onSuccess, null);
        }

        public bool IsBillAllotOutStockRight(string iVchCode, string iVchType)
        {
            return Invoke<bool>("IsBillAllotOutStockRight", new HashObject(new string[] { "iVchCode", "iVchType" }, new object[] { iVchCode, iVchType }));
        }

        /// <summary>
        /// functionNo identifies the function whose permission is checked; true is read as
        /// permission granted.
        /// </summary>
        public void GetLimit(int functionNo, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // The number is sent as an int under the key "functionNo". No check is made here on
            // whether the value is in range.
            Invoke<bool>("GetLimit", new HashObject(new string[] { "functionNo" }, new object[] { functionNo }), onSuccess, null);
        }

        public bool GetLimit(int functionNo)
        {
            return Invoke<bool>("GetLimit", new HashObject(new string[] { "functionNo" }, new object[] { functionNo }));
        }

    }

    /// <summary>
    /// Report proxy with no methods of its own; it only fixes the service address.
    /// </summary>
    public class BillCircsQueryServiceProxy : BaseReportServiceProxy
    {
        /// <summary>
        /// Unlike the journal proxy, this class derives from BaseReportServiceProxy rather than
        /// DetailReportParentServiceProxy. It gets only the queries that BaseReportServiceProxy
        /// provides.
        /// </summary>
        public BillCircsQueryServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.ReportManage.Report.BillCircsQueryService.ajax")
        {
        }
    }
}
