/*
 * Turns bill-related requests into named remote operations. Each method builds a HashObject whose
 * keys are literal strings, usually the same as the parameter names, and whose values are the
 * arguments in the same order. It then passes the operation name and that object to the inherited
 * Invoke. Most operations come in two overloads: one takes a WebServiceSucceedEventHandler and
 * returns nothing, the other returns Invoke's result directly. The class declares no fields, so
 * each call depends only on its arguments and on what PageServiceProxy does.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Browser;
using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.Bills.Proxy
{
    /// <summary>
    /// Abstract, so it is only reached through derived proxies. It adds operation wrappers to
    /// PageServiceProxy and declares no overrides.
    /// </summary>
    public abstract class BillParentServiceProxy : PageServiceProxy
    {
        /// <summary>
        /// servicePath is handed unchanged to the PageServiceProxy constructor. Because the
        /// constructor is protected, only a derived proxy can choose the path.
        /// </summary>
        protected BillParentServiceProxy(String servicePath)
            : base(servicePath)
        {
        }

        /// <summary>
        /// Sends four values under the keys vchtype, vchcode, number and billDate. The handler
        /// receives the IHashObject result, and the trailing null is passed to Invoke as-is. Here
        /// vchtype comes before vchcode; LoadPrevNextBill and GetBillTimeStamp take them the other
        /// way round.
        /// </summary>
        public void CheckNumberIsExists(int vchtype, int vchcode, string number, string billDate, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("CheckNumberIsExists", new HashObject(new String[] { "vchtype", "vchcode", "number", "billDate" }, new object[] { vchtype, vchcode, number, billDate }), onSuccess, null);
        }
        /// <summary>
        /// Handler-free counterpart. It uses the same operation name and the same four keys, and
        /// returns Invoke's IHashObject directly.
        /// </summary>
        public IHashObject CheckNumberIsExists(int vchtype, int vchcode, string number, string billDate){ 
            return base.Invoke<IHashObject>("CheckNumberIsExists", new HashObject(new String[] { "vchtype", "vchcode", "number", "billDate" }, new object[] { vchtype, vchcode, number, billDate } ));
        }

        /// <summary>
        /// Same keys as CheckNumberIsExists plus refreshNumber. The bool is boxed into the object
        /// array alongside the other values.
        /// </summary>
        public void CheckDraftNumberIsExists(int vchtype, int vchcode, string number, string billDate, bool refreshNumber, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("CheckDraftNumberIsExists", new HashObject(new String[] { "vchtype", "vchcode", "number", "billDate", "refreshNumber" }, new object[] { vchtype, vchcode, number, billDate, refreshNumber }), onSuccess, null);
        }
        /// <summary>
        /// This overload builds its own HashObject separately from the handler overload above. A
        /// key edited in only one of them would make the two send different payloads, so keep both
        /// key lists identical.
        /// </summary>
        public IHashObject CheckDraftNumberIsExists(int vchtype, int vchcode, string number, string billDate, bool refreshNumber) {
            return base.Invoke<IHashObject>("CheckDraftNumberIsExists", new HashObject(new String[] { "vchtype", "vchcode", "number", "billDate", "refreshNumber" }, new object[] { vchtype, vchcode, number, billDate, refreshNumber } ));
        }

        /// <summary>
        /// Only the operation string travels with the call. Renaming the C# method changes nothing
        /// that is sent, but editing the string does.
        /// </summary>
        public void GetBillGridConifg(int vchtype, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("GetBillGridConifg", new HashObject(new String[] { "vchtype" }, new object[] { vchtype }), onSuccess, null);
        }
        /// <summary>
        /// Sends the single key vchtype and returns the IHashObject from Invoke.
        /// </summary>
        public IHashObject GetBillGridConifg(int vchtype)
        {
            return base.Invoke<IHashObject>("GetBillGridConifg", new HashObject(new String[] { "vchtype" }, new object[] { vchtype }));
        }

        /// <summary>
        /// The key is AVchtype, matching this parameter name exactly. It is not the lowercase
        /// vchtype key used by GetBillGridConifg, so a payload built for one does not fit the
        /// other.
        /// </summary>
        public void GetBillFormulaConfig(int AVchtype, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("GetBillFormulaConfig", new HashObject(new String[] { "AVchtype" }, new object[] { AVchtype }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of the same single-key AVchtype call.
        /// </summary>
        public IHashObject GetBillFormulaConfig(int AVchtype)
        {
            return base.Invoke<IHashObject>("GetBillFormulaConfig", new HashObject(new String[] { "AVchtype" }, new object[] { AVchtype }));
        }

        /// <summary>
        /// Sends two keys in order, for example GetGridFormulaConfig(11, 2, h) builds AVchtype=11
        /// and ADataArea=2 before calling Invoke.
        /// </summary>
        public void GetGridFormulaConfig(int AVchtype, int ADataArea, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("GetGridFormulaConfig", new HashObject(new String[] { "AVchtype", "ADataArea" }, new object[] { AVchtype, ADataArea }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of the same two-key call.
        /// </summary>
        public IHashObject GetGridFormulaConfig(int AVchtype, int ADataArea) {
            return base.Invoke<IHashObject>("GetGridFormulaConfig", new HashObject(new String[] { "AVchtype", "ADataArea" }, new object[] { AVchtype, ADataArea }));
        }

        /// <summary>
        /// Sends vchtype alone; the handler gets an IHashObject.
        /// </summary>
        public void RefreshBillConfig(int vchtype, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("RefreshBillConfig", new HashObject(new String[] { "vchtype" }, new object[] { vchtype }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of RefreshBillConfig.
        /// </summary>
        public IHashObject RefreshBillConfig(int vchtype) {
            return base.Invoke<IHashObject>("RefreshBillConfig", new HashObject(new String[] { "vchtype" }, new object[] { vchtype }));
        }

        /// <summary>
        /// The result type is bool, so the handler is typed on bool and the returning overload
        /// yields bool. The generic argument given to Invoke has to stay in step with those
        /// declared types.
        /// </summary>
        public void CheckViewCost(int vchtype, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            base.Invoke<bool>("CheckViewCost", new HashObject(new String[] { "vchtype" }, new object[] { vchtype }), onSuccess, null);
        }
        /// <summary>
        /// Returning form; the bool comes straight from Invoke.
        /// </summary>
        public bool CheckViewCost(int vchtype) {
            return base.Invoke<bool>("CheckViewCost", new HashObject(new String[] { "vchtype" }, new object[] { vchtype }));
        }

        /// <summary>
        /// billdate is a String, so whatever text the caller supplies is sent without parsing or
        /// formatting here. The operation name keeps its lowercase first letter.
        /// </summary>
        public void isEndPeriod(String billdate, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            base.Invoke<bool>("isEndPeriod", new HashObject(new String[] { "billdate" }, new object[] { billdate }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of isEndPeriod, same single key billdate.
        /// </summary>
        public bool isEndPeriod(String billdate)
        {
            return base.Invoke<bool>("isEndPeriod", new HashObject(new String[] { "billdate" }, new object[] { billdate }));
        }

        /// <summary>
        /// Single string key subName; the result is delivered as a string.
        /// </summary>
        public void GetSysValue(String subName, WebServiceSucceedEventHandler<string> onSuccess)
        {
            base.Invoke<string>("GetSysValue", new HashObject(new String[] { "subName" }, new object[] { subName }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of GetSysValue.
        /// </summary>
        public string GetSysValue(String subName){ 
            return base.Invoke<string>("GetSysValue", new HashObject(new String[] { "subName" }, new object[] { subName }));
        }

        /// <summary>
        /// conId is boxed into the object array; the result is a bool.
        /// </summary>
        public void GetSysCon(int conId, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            base.Invoke<bool>("GetSysCon", new HashObject(new String[] { "conId" }, new object[] { conId }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of GetSysCon.
        /// </summary>
        public bool GetSysCon(int conId)
        {
            return base.Invoke<bool>("GetSysCon", new HashObject(new String[] { "conId" }, new object[] { conId }));
        }

        /// <summary>
        /// With no parameters, an empty HashObject is sent rather than null. GetSerialGridWidth,
        /// GetServerUniqueCode and GetTradePriceSetting follow the same pattern.
        /// </summary>
        public void CheckIniOver(WebServiceSucceedEventHandler<bool> onSuccess)
        {
            base.Invoke<bool>("CheckIniOver", new HashObject(), onSuccess, null);
        }
        /// <summary>
        /// Returning form; passes a fresh empty HashObject as well.
        /// </summary>
        public bool CheckIniOver() {
            return base.Invoke<bool>("CheckIniOver", new HashObject());
        }

        /// <summary>
        /// Uses the non-generic Invoke and handler, so no result value is delivered. SetPopInfo has
        /// no returning overload in this class.
        /// </summary>
        public void SetPopInfo(int vchType, bool isCheck, WebServiceSucceedEventHandler onSuccess)
        {
            base.Invoke("SetPopInfo", new HashObject(new String[] { "vchType", "isCheck" }, new object[] { vchType, isCheck }), onSuccess, null);
        }

        /// <summary>
        /// Takes vchcode first, then vchtype. Keys, not positions, label the values, so swapping
        /// the two ints at a call site sends each under the wrong key with no compile error.
        /// </summary>
        public void LoadPrevNextBill(int vchcode, int vchtype, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("LoadPrevNextBill", new HashObject(new String[] { "vchcode", "vchtype" }, new object[] { vchcode, vchtype }), onSuccess, null);
        }
        /// <summary>
        /// Returning form; key order matches the handler overload, vchcode then vchtype.
        /// </summary>
        public IHashObject LoadPrevNextBill(int vchcode, int vchtype)
        {
            return base.Invoke<IHashObject>("LoadPrevNextBill", new HashObject(new String[] { "vchcode", "vchtype" }, new object[] { vchcode, vchtype }));
        }

        /// <summary>
        /// Four keys vchtype, vchcode, billDate and sNumberIn; the result is a string.
        /// </summary>
        public void GetBillNumber(int vchtype, int vchcode, string billDate, string sNumberIn, WebServiceSucceedEventHandler<string> onSuccess)
        {
            base.Invoke<string>("GetBillNumber", new HashObject(new String[] { "vchtype", "vchcode", "billDate", "sNumberIn" }, new object[] { vchtype, vchcode, billDate, sNumberIn }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of GetBillNumber with the same four keys.
        /// </summary>
        public string GetBillNumber(int vchtype, int vchcode, string billDate, string sNumberIn){
            return base.Invoke<string>("GetBillNumber", new HashObject(new String[] { "vchtype", "vchcode", "billDate", "sNumberIn" }, new object[] { vchtype, vchcode, billDate, sNumberIn }));
        }

        /// <summary>
        /// billDate comes before vchtype here, and both are sent under their parameter names.
        /// </summary>
        public void GetBillData(string billDate, int vchtype, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("GetBillData", new HashObject(new String[] { "billDate", "vchtype" }, new object[] { billDate, vchtype }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of GetBillData.
        /// </summary>
        public IHashObject GetBillData(string billDate, int vchtype){ 
            return base.Invoke<IHashObject>("GetBillData", new HashObject(new String[] { "billDate", "vchtype" }, new object[] { billDate, vchtype }) );
        }

        /// <summary>
        /// billDate string in, int result out.
        /// </summary>
        public void GetDatePeriod(string billDate, WebServiceSucceedEventHandler<int> onSuccess)
        {
            base.Invoke<int>("GetDatePeriod", new HashObject(new String[] { "billDate" }, new object[] { billDate }), onSuccess, null);
        }
        /// <summary>
        /// Returning form; the int comes straight from Invoke.
        /// </summary>
        public int GetDatePeriod(string billDate){
            return base.Invoke<int>("GetDatePeriod", new HashObject(new String[] { "billDate" }, new object[] { billDate }));
        }

        /// <summary>
        /// btypeId is a string key; the result is an IHashObject.
        /// </summary>
        public void GetSettleBtype(string btypeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("GetSettleBtype", new HashObject(new String[] { "btypeId" }, new object[] { btypeId }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of GetSettleBtype.
        /// </summary>
        public IHashObject GetSettleBtype(string btypeId){
            return base.Invoke<IHashObject>("GetSettleBtype", new HashObject(new String[] { "btypeId" }, new object[] { btypeId }));
        }

        /// <summary>
        /// Sends etypeId as the single key.
        /// </summary>
        public void GetDefaultDepartMent(string etypeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("GetDefaultDepartMent", new HashObject(new String[] { "etypeId" }, new object[] { etypeId }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of GetDefaultDepartMent.
        /// </summary>
        public IHashObject GetDefaultDepartMent(string etypeId)
        {
            return base.Invoke<IHashObject>("GetDefaultDepartMent", new HashObject(new String[] { "etypeId" }, new object[] { etypeId }));
        }

        /// <summary>
        /// The single key sent here is btypeId, not the etypeId used by GetDefaultDepartMent.
        /// </summary>
        public void GetDefaultEmployeeDepartMent(string btypeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("GetDefaultEmployeeDepartMent", new HashObject(new String[] { "btypeId" }, new object[] { btypeId }), onSuccess, null);
        }
        /// <summary>
        /// Returning form with the same btypeId key.
        /// </summary>
        public IHashObject GetDefaultEmployeeDepartMent(string btypeId){
            return base.Invoke<IHashObject>("GetDefaultEmployeeDepartMent", new HashObject(new String[] { "btypeId" }, new object[] { btypeId }) );
        }

        /// <summary>
        /// Sends ktypeId as the single key; the result is an IHashObject.
        /// </summary>
        public void GetKtypeInfo(string ktypeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("GetKtypeInfo", new HashObject(new String[] { "ktypeId" }, new object[] { ktypeId }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of GetKtypeInfo.
        /// </summary>
        public IHashObject GetKtypeInfo(string ktypeId){ 
            return base.Invoke<IHashObject>("GetKtypeInfo", new HashObject(new String[] { "ktypeId" }, new object[] { ktypeId }));
        }
      
        /// <summary>
        /// Same single btypeId key as GetSettleBtype, but sent to a different operation name.
        /// </summary>
        public void GetBtypeInfo(string btypeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("GetBtypeInfo", new HashObject(new String[] { "btypeId" }, new object[] { btypeId }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of GetBtypeInfo.
        /// </summary>
        public IHashObject GetBtypeInfo(string btypeId)
        {
            return base.Invoke<IHashObject>("GetBtypeInfo", new HashObject(new String[] { "btypeId" }, new object[] { btypeId }));
        }

        /// <summary>
        /// The result is the non-generic IList, so this signature does not fix the element type.
        /// </summary>
        public void GetSubjectAsstAcntData(int vchcode, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            base.Invoke<IList>("GetSubjectAsstAcntData", new HashObject(new String[] { "vchcode" }, new object[] { vchcode }), onSuccess, null);
        }
        /// <summary>
        /// Returning form; the IList comes back unchanged from Invoke.
        /// </summary>
        public IList GetSubjectAsstAcntData(int vchcode){
            return base.Invoke<IList>("GetSubjectAsstAcntData", new HashObject(new String[] { "vchcode" }, new object[] { vchcode }) );
        }

        /// <summary>
        /// vchtype then vchcode; the result is a bool.
        /// </summary>
        public void CheckPrintPass(int vchtype, int vchcode, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            base.Invoke<bool>("CheckPrintPass", new HashObject(new String[] { "vchtype", "vchcode" }, new object[] { vchtype, vchcode }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of CheckPrintPass.
        /// </summary>
        public bool CheckPrintPass(int vchtype, int vchcode){ 
            return base.Invoke<bool>("CheckPrintPass", new HashObject(new String[] { "vchtype", "vchcode" }, new object[] { vchtype, vchcode }));
        }

        /// <summary>
        /// Non-generic Invoke, so the handler receives no value. The two keys are the same as those
        /// of GetPrintCount.
        /// </summary>
        public void UpdatePrintCount(int vchtype, int vchcode, WebServiceSucceedEventHandler onSuccess){
            base.Invoke("UpdatePrintCount", new HashObject(new String[] { "vchtype", "vchcode" }, new object[] { vchtype, vchcode }), onSuccess, null);
        }
        /// <summary>
        /// Also void, so the caller gets nothing back from UpdatePrintCount.
        /// </summary>
        public void UpdatePrintCount(int vchtype, int vchcode){
            base.Invoke("UpdatePrintCount", new HashObject(new String[] { "vchtype", "vchcode" }, new object[] { vchtype, vchcode }));
        }

        /// <summary>
        /// Same two keys as UpdatePrintCount, but this one reads an int result.
        /// </summary>
        public void GetPrintCount(int vchtype, int vchcode, WebServiceSucceedEventHandler<int> onSuccess)
        {
            base.Invoke<int>("GetPrintCount", new HashObject(new String[] { "vchtype", "vchcode" }, new object[] { vchtype, vchcode }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of GetPrintCount.
        /// </summary>
        public int GetPrintCount(int vchtype, int vchcode){ 
            return base.Invoke<int>("GetPrintCount", new HashObject(new String[] { "vchtype", "vchcode" }, new object[] { vchtype, vchcode }));
        }

        /// <summary>
        /// vchcode alone in, int result out.
        /// </summary>
        public void LoadVoucher(int vchcode, WebServiceSucceedEventHandler<int> onSuccess)
        {
            base.Invoke<int>("LoadVoucher", new HashObject(new String[] { "vchcode" }, new object[] { vchcode }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of LoadVoucher.
        /// </summary>
        public int LoadVoucher(int vchcode)
        {
            return base.Invoke<int>("LoadVoucher", new HashObject(new String[] { "vchcode" }, new object[] { vchcode }));
        }
     
        /// <summary>
        /// The caller's IHashObject becomes the one value under nextVchParam. It is nested, not
        /// merged, so its own keys do not appear at the top level. Only the handler form exists.
        /// </summary>
        public void GetWantVchCode(IHashObject nextVchParam, WebServiceSucceedEventHandler<int> onSuccess)
        {
            base.Invoke<int>("GetWantVchCode", new HashObject(new String[] { "nextVchParam" }, new object[] { nextVchParam }), onSuccess, null);
        }

        /// <summary>
        /// ABillParams is nested as a single value. UnAuditing, ReAuditing, AuditingBill,
        /// SaveDraftBill, SaveBill, SaveAndAudit and ModifyBill wrap their argument the same way.
        /// </summary>
        public void DeleteBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("DeleteBill", new HashObject(new String[] { "ABillParams" }, new object[] { ABillParams }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of DeleteBill; the nesting is the same as in the handler overload.
        /// </summary>
        public IHashObject DeleteBill(IHashObject ABillParams){ 
            return base.Invoke<IHashObject>("DeleteBill", new HashObject(new String[] { "ABillParams" }, new object[] { ABillParams }) );
        }

        /// <summary>
        /// Takes two ints rather than a parameter hash.
        /// </summary>
        public void DeleteDraftBill(int vchtype, int vchcode, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("DeleteDraftBill", new HashObject(new String[] { "vchtype", "vchcode" }, new object[] { vchtype, vchcode }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of DeleteDraftBill.
        /// </summary>
        public IHashObject DeleteDraftBill(int vchtype, int vchcode){
            return base.Invoke<IHashObject>("DeleteDraftBill", new HashObject(new String[] { "vchtype", "vchcode" }, new object[] { vchtype, vchcode }));
        }

        /// <summary>
        /// vchcode first, then vchtype; the result is an int.
        /// </summary>
        public void GetBillTimeStamp(int vchcode, int vchtype, WebServiceSucceedEventHandler<int> onSuccess)
        {
            base.Invoke<int>("GetBillTimeStamp", new HashObject(new String[] { "vchcode", "vchtype" }, new object[] { vchcode, vchtype }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of GetBillTimeStamp.
        /// </summary>
        public int GetBillTimeStamp(int vchcode, int vchtype)
        {
            return base.Invoke<int>("GetBillTimeStamp", new HashObject(new String[] { "vchcode", "vchtype" }, new object[] { vchcode, vchtype }));
        }

        /// <summary>
        /// ABillParams is nested as one value; only the handler form exists.
        /// </summary>
        public void UnAuditing(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("UnAuditing", new HashObject(new String[] { "ABillParams" }, new object[] { ABillParams }), onSuccess, null);
        }

        /// <summary>
        /// Same nesting as UnAuditing, sent to ReAuditing; handler form only.
        /// </summary>
        public void ReAuditing(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("ReAuditing", new HashObject(new String[] { "ABillParams" }, new object[] { ABillParams }), onSuccess, null);
        }

        /// <summary>
        /// Sends three ints, and oldTimeStamp has the same int type that GetBillTimeStamp returns.
        /// The non-generic Invoke means the handler gets no value.
        /// </summary>
        public void CheckBillChange(int vchcode, int vchtype, int oldTimeStamp, WebServiceSucceedEventHandler onSuccess)
        {
            base.Invoke("CheckBillChange", new HashObject(new String[] { "vchcode", "vchtype", "oldTimeStamp" }, new object[] { vchcode, vchtype, oldTimeStamp }), onSuccess, null);
        }
        /// <summary>
        /// The returning form is void as well, so nothing is handed back to the caller.
        /// </summary>
        public void CheckBillChange(int vchcode, int vchtype, int oldTimeStamp){ 
            base.Invoke("CheckBillChange", new HashObject(new String[] { "vchcode", "vchtype", "oldTimeStamp" }, new object[] { vchcode, vchtype, oldTimeStamp }));
        }

        /// <summary>
        /// ABillParams is nested as one value; handler form only.
        /// </summary>
        public void AuditingBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("AuditingBill", new HashObject(new String[] { "ABillParams" }, new object[] { ABillParams }), onSuccess, null);
        }

        /// <summary>
        /// loadParams is nested as one value, and checkRight is boxed alongside it under its own
        /// key. Only the handler form exists.
        /// </summary>
        public void LoadBill(IHashObject loadParams, bool checkRight, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("LoadBill", new HashObject(new String[] { "loadParams", "checkRight" }, new object[] { loadParams, checkRight }), onSuccess, null);
        }

        /// <summary>
        /// dlyorders is forwarded as one string; this code neither splits nor checks it.
        /// </summary>
        public void LoadOtherBill(int vchcode, int vchtype, int billtype, string dlyorders, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("LoadOtherBill", new HashObject(new String[] { "vchcode", "vchtype", "billtype", "dlyorders" }, new object[] { vchcode, vchtype, billtype, dlyorders }), onSuccess, null);
        }

        /// <summary>
        /// Nested ABillParams; handler form only.
        /// </summary>
        public void SaveDraftBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("SaveDraftBill", new HashObject(new String[] { "ABillParams" }, new object[] { ABillParams }), onSuccess, null);
        }

        /// <summary>
        /// Nested ABillParams; handler form only.
        /// </summary>
        public void SaveBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("SaveBill", new HashObject(new String[] { "ABillParams" }, new object[] { ABillParams }), onSuccess, null);
        }

        /// <summary>
        /// Nested ABillParams, the same wrapping as SaveBill, but sent to SaveAndAudit.
        /// </summary>
        public void SaveAndAudit(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("SaveAndAudit", new HashObject(new String[] { "ABillParams" }, new object[] { ABillParams }), onSuccess, null);
        }
        /// <summary>
        /// Besides DeleteBill, this is the only ABillParams operation here that also has a
        /// returning overload.
        /// </summary>
        public IHashObject SaveAndAudit(IHashObject ABillParams){
            return base.Invoke<IHashObject>("SaveAndAudit", new HashObject(new String[] { "ABillParams" }, new object[] { ABillParams }));
        }

        /// <summary>
        /// Nested ABillParams; handler form only.
        /// </summary>
        public void ModifyBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("ModifyBill", new HashObject(new String[] { "ABillParams" }, new object[] { ABillParams }), onSuccess, null);
        }

        /// <summary>
        /// functionNo is an int key; the result is a bool.
        /// </summary>
        public void GetLimit(int functionNo, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            base.Invoke<bool>("GetLimit", new HashObject(new String[] { "functionNo" }, new object[] { functionNo }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of GetLimit.
        /// </summary>
        public bool GetLimit(int functionNo)
        {
            return base.Invoke<bool>("GetLimit", new HashObject(new String[] { "functionNo" }, new object[] { functionNo }));
        }
     
        /// <summary>
        /// Sends functionNo and detailNo; the result is a bool.
        /// </summary>
        public void GetDetailLimit(int functionNo, int detailNo, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            base.Invoke<bool>("GetDetailLimit", new HashObject(new String[] { "functionNo", "detailNo" }, new object[] { functionNo, detailNo }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of GetDetailLimit.
        /// </summary>
        public bool GetDetailLimit(int functionNo, int detailNo){ 
            return base.Invoke<bool>("GetDetailLimit", new HashObject(new String[] { "functionNo", "detailNo" }, new object[] { functionNo, detailNo }));
        }

        /// <summary>
        /// Sends detailNo only, with no functionNo key.
        /// </summary>
        public void CheckDraftRight(int detailNo, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            base.Invoke<bool>("CheckDraftRight", new HashObject(new String[] { "detailNo" }, new object[] { detailNo }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of CheckDraftRight.
        /// </summary>
        public bool CheckDraftRight(int detailNo)
        {
            return base.Invoke<bool>("CheckDraftRight", new HashObject(new String[] { "detailNo" }, new object[] { detailNo }));
        }

        /// <summary>
        /// vchtype in, IHashObject out.
        /// </summary>
        public void GetDefaultOtype(int vchtype, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("GetDefaultOtype", new HashObject(new String[] { "vchtype" }, new object[] { vchtype }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of GetDefaultOtype.
        /// </summary>
        public IHashObject GetDefaultOtype(int vchtype){ 
            return base.Invoke<IHashObject>("GetDefaultOtype", new HashObject(new String[] { "vchtype" }, new object[] { vchtype }) );
        }
      
        /// <summary>
        /// vchtype in; the result is an untyped IList.
        /// </summary>
        public void GetBillCopyMenu(int vchtype, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            base.Invoke<IList>("GetBillCopyMenu", new HashObject(new String[] { "vchtype" }, new object[] { vchtype }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of GetBillCopyMenu.
        /// </summary>
        public IList GetBillCopyMenu(int vchtype){
            return base.Invoke<IList>("GetBillCopyMenu", new HashObject(new String[] { "vchtype" }, new object[] { vchtype }) );
        }

        /// <summary>
        /// The key is Vchtype with a capital V. That differs from both the lowercase vchtype and
        /// the AVchtype keys used elsewhere, so keep it exactly as written.
        /// </summary>
        public void GetBillIntfCommMenu(int Vchtype, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            base.Invoke<IList>("GetBillIntfCommMenu", new HashObject(new String[] { "Vchtype" }, new object[] { Vchtype }), onSuccess, null);
        }
        /// <summary>
        /// Returning form with the same capitalised key.
        /// </summary>
        public IList GetBillIntfCommMenu(int Vchtype) {
            return base.Invoke<IList>("GetBillIntfCommMenu", new HashObject(new String[] { "Vchtype" }, new object[] { Vchtype }));
        }

        /// <summary>
        /// The caller's hash is nested under ptypePriceParam, not spread into the top level.
        /// </summary>
        public void GetBillPtypePrice(IHashObject ptypePriceParam, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("GetBillPtypePrice", new HashObject(new String[] { "ptypePriceParam" }, new object[] { ptypePriceParam }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of GetBillPtypePrice.
        /// </summary>
        public IHashObject GetBillPtypePrice(IHashObject ptypePriceParam){ 
            return base.Invoke<IHashObject>("GetBillPtypePrice", new HashObject(new String[] { "ptypePriceParam" }, new object[] { ptypePriceParam }));
        }

        /// <summary>
        /// The caller's hash is nested under billFormulaParam.
        /// </summary>
        public void GetBillFreeDom(IHashObject billFormulaParam, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("GetBillFreeDom", new HashObject(new String[] { "billFormulaParam" }, new object[] { billFormulaParam }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of GetBillFreeDom.
        /// </summary>
        public IHashObject GetBillFreeDom(IHashObject billFormulaParam){ 
            return base.Invoke<IHashObject>("GetBillFreeDom", new HashObject(new String[] { "billFormulaParam" }, new object[] { billFormulaParam }) );
        }

        /// <summary>
        /// Keys btypeid and ptypeid end in lowercase id, unlike the btypeId key used by
        /// GetSettleBtype and GetBtypeInfo.
        /// </summary>
        public void GetBtypeOtherCode(string btypeid, string ptypeid, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            base.Invoke<IList>("GetBtypeOtherCode", new HashObject(new String[] { "btypeid", "ptypeid" }, new object[] { btypeid, ptypeid }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of GetBtypeOtherCode.
        /// </summary>
        public IList GetBtypeOtherCode(string btypeid, string ptypeid){ 
            return base.Invoke<IList>("GetBtypeOtherCode", new HashObject(new String[] { "btypeid", "ptypeid" }, new object[] { btypeid, ptypeid }));
        }

        /// <summary>
        /// Three string keys: ptypeid, ktypeid and blockNo. The result is a double.
        /// </summary>
        public void GetCostPtypePrice(string ptypeid, string ktypeid, string blockNo, WebServiceSucceedEventHandler<double> onSuccess)
        {
            base.Invoke<double>("GetCostPtypePrice", new HashObject(new String[] { "ptypeid", "ktypeid", "blockNo" }, new object[] { ptypeid, ktypeid, blockNo }), onSuccess, null);
        }
        /// <summary>
        /// Returning form; the double comes straight from Invoke.
        /// </summary>
        public double GetCostPtypePrice(string ptypeid, string ktypeid, string blockNo){ 
            return base.Invoke<double>("GetCostPtypePrice", new HashObject(new String[] { "ptypeid", "ktypeid", "blockNo" }, new object[] { ptypeid, ktypeid, blockNo }) );
        }

        /// <summary>
        /// Key btypeid in lowercase-id form; the result is a bool.
        /// </summary>
        public void CheckUserBRights(string btypeid, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            base.Invoke<bool>("CheckUserBRights", new HashObject(new String[] { "btypeid" }, new object[] { btypeid }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of CheckUserBRights.
        /// </summary>
        public bool CheckUserBRights(string btypeid)
        {
            return base.Invoke<bool>("CheckUserBRights", new HashObject(new String[] { "btypeid" }, new object[] { btypeid }));
        }

        /// <summary>
        /// ptypeid string plus unit int; the result is a string.
        /// </summary>
        public void GetBarCodeByUnit(string ptypeid, int unit, WebServiceSucceedEventHandler<string> onSuccess)
        {
            base.Invoke<string>("GetBarCodeByUnit", new HashObject(new String[] { "ptypeid", "unit" }, new object[] { ptypeid, unit }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of GetBarCodeByUnit.
        /// </summary>
        public string GetBarCodeByUnit(string ptypeid, int unit){ 
            return base.Invoke<string>("GetBarCodeByUnit", new HashObject(new String[] { "ptypeid", "unit" }, new object[] { ptypeid, unit }));
        }

        /// <summary>
        /// Returns a string, not a double like GetCostPtypePrice and GetPtypeTaxRate. This code
        /// does not parse the text.
        /// </summary>
        public void GetRetailPriceByUnit(string ptypeid, int unit, WebServiceSucceedEventHandler<string> onSuccess)
        {
            base.Invoke<string>("GetRetailPriceByUnit", new HashObject(new String[] { "ptypeid", "unit" }, new object[] { ptypeid, unit }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of GetRetailPriceByUnit; the string is passed through untouched.
        /// </summary>
        public string GetRetailPriceByUnit(string ptypeid, int unit){
            return base.Invoke<string>("GetRetailPriceByUnit", new HashObject(new String[] { "ptypeid", "unit" }, new object[] { ptypeid, unit }));
        }

        /// <summary>
        /// The key is PtypeId with a capital P, taken from the parameter name.
        /// </summary>
        public void GetPtypeImage(string PtypeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("GetPtypeImage", new HashObject(new String[] { "PtypeId" }, new object[] { PtypeId }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of GetPtypeImage.
        /// </summary>
        public IHashObject GetPtypeImage(string PtypeId){ 
            return base.Invoke<IHashObject>("GetPtypeImage", new HashObject(new String[] { "PtypeId" }, new object[] { PtypeId } ));
        }

        /// <summary>
        /// Sends three strings: date, btypeid and xml. The xml text is sent as already built by the
        /// caller.
        /// </summary>
        public void GetPriceByQty(string date, string btypeid, string xml, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            base.Invoke<IList>("GetPriceByQty", new HashObject(new String[] { "date", "btypeid", "xml" }, new object[] { date, btypeid, xml }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of GetPriceByQty.
        /// </summary>
        public IList GetPriceByQty(string date, string btypeid, string xml)
        {
            return base.Invoke<IList>("GetPriceByQty", new HashObject(new String[] { "date", "btypeid", "xml" }, new object[] { date, btypeid, xml }));
        }

        /// <summary>
        /// PtypeId key, double result.
        /// </summary>
        public void GetPtypeTaxRate(string PtypeId, WebServiceSucceedEventHandler<double> onSuccess)
        {
            base.Invoke<double>("GetPtypeTaxRate", new HashObject(new String[] { "PtypeId" }, new object[] { PtypeId }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of GetPtypeTaxRate.
        /// </summary>
        public double GetPtypeTaxRate(string PtypeId){ 
            return base.Invoke<double>("GetPtypeTaxRate", new HashObject(new String[] { "PtypeId" }, new object[] { PtypeId }));
        }
     
        /// <summary>
        /// Sends an empty HashObject; the result is a double.
        /// </summary>
        public void GetSerialGridWidth(WebServiceSucceedEventHandler<double> onSuccess)
        {
            base.Invoke<double>("GetSerialGridWidth", new HashObject(), onSuccess, null);
        }
        /// <summary>
        /// Returning form, also with an empty HashObject.
        /// </summary>
        public double GetSerialGridWidth() {
            return base.Invoke<double>("GetSerialGridWidth", new HashObject());
        }
     
        /// <summary>
        /// Sends six values in the order ProcName, BtypeId, PtypeId, nUnit, Qty, BillDate. For
        /// example, (p, b, t, 2, 1.5, d) boxes nUnit=2 and Qty=1.5 next to the four strings.
        /// </summary>
        public void HasPtypeQtyPrice(string ProcName, string BtypeId, string PtypeId, int nUnit, double Qty, string BillDate, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            base.Invoke<bool>("HasPtypeQtyPrice", new HashObject(new String[] { "ProcName", "BtypeId", "PtypeId", "nUnit", "Qty", "BillDate" }, new object[] { ProcName, BtypeId, PtypeId, nUnit, Qty, BillDate }), onSuccess, null);
        }
        /// <summary>
        /// Returning form with the same six keys.
        /// </summary>
        public bool HasPtypeQtyPrice(string ProcName, string BtypeId, string PtypeId, int nUnit, double Qty, string BillDate){ 
            return base.Invoke<bool>("HasPtypeQtyPrice", new HashObject(new String[] { "ProcName", "BtypeId", "PtypeId", "nUnit", "Qty", "BillDate" }, new object[] { ProcName, BtypeId, PtypeId, nUnit, Qty, BillDate }));
        }
     
        /// <summary>
        /// The result type is int, not bool.
        /// </summary>
        public void GetIsClient(string BtypeId, WebServiceSucceedEventHandler<int> onSuccess)
        {
            base.Invoke<int>("GetIsClient", new HashObject(new String[] { "BtypeId" }, new object[] { BtypeId }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of GetIsClient.
        /// </summary>
        public int GetIsClient(string BtypeId) { 
            return base.Invoke<int>("GetIsClient", new HashObject(new String[] { "BtypeId" }, new object[] { BtypeId }) );
        }

        /// <summary>
        /// Sends an empty HashObject; the result is a string.
        /// </summary>
        public void GetServerUniqueCode(WebServiceSucceedEventHandler<string> onSuccess)
        {
            base.Invoke<string>("GetServerUniqueCode", new HashObject(), onSuccess, null);
        }   
        
        /// <summary>
        /// Returning form of GetServerUniqueCode.
        /// </summary>
        public string GetServerUniqueCode() {
            return base.Invoke<string>("GetServerUniqueCode", new HashObject());
        }
                          
        /// <summary>
        /// The byte array goes into the object array by reference, next to filename. Non-generic
        /// Invoke, so no result is delivered.
        /// </summary>
        public void UploadQRCode(Byte[] buffer,String filename, WebServiceSucceedEventHandler onSuccess)
        {
            base.Invoke("UploadQRCode", new HashObject(new String[] { "buffer", "filename" }, new object[] { buffer, filename }), onSuccess, null);
        }
        /// <summary>
        /// The returning form is void too.
        /// </summary>
        public void UploadQRCode(Byte[] buffer, String filename)
        {
            base.Invoke("UploadQRCode", new HashObject(new String[] { "buffer", "filename" }, new object[] { buffer, filename }));
        }
        
        /// <summary>
        /// Handler form only. ptypeids travels as one string with no splitting here.
        /// </summary>
        public void LoadPtypeRefPrice(string ptypeids, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            base.Invoke<IList>("LoadPtypeRefPrice", new HashObject(new String[] { "ptypeids" }, new object[] { ptypeids }), onSuccess, null);
        }  
        
        /// <summary>
        /// Same single ptypeids key as LoadPtypeRefPrice, sent to a different operation name.
        /// </summary>
        public void LoadPtypeRecPrice(string ptypeids, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            base.Invoke<IList>("LoadPtypeRecPrice", new HashObject(new String[] { "ptypeids" }, new object[] { ptypeids }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of LoadPtypeRecPrice.
        /// </summary>
        public IList LoadPtypeRecPrice(string ptypeids) { 
            return base.Invoke<IList>("LoadPtypeRecPrice", new HashObject(new String[] { "ptypeids" }, new object[] { ptypeids }));
        }

        /// <summary>
        /// Key ktypeid in lowercase-id form, unlike the ktypeId used by GetKtypeInfo.
        /// </summary>
        public void HasKtypeRight(string ktypeid, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            base.Invoke<bool>("HasKtypeRight", new HashObject(new String[] { "ktypeid" }, new object[] { ktypeid }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of HasKtypeRight.
        /// </summary>
        public bool HasKtypeRight(string ktypeid) { 
            return base.Invoke<bool>("HasKtypeRight", new HashObject(new String[] { "ktypeid" }, new object[] { ktypeid }) );
         }

        /// <summary>
        /// ptypeid string and nUnit int; the result is an IHashObject.
        /// </summary>
        public void GetRetailAndTradePrice(string ptypeid, int nUnit, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("GetRetailAndTradePrice", new HashObject(new String[] { "ptypeid", "nUnit" }, new object[] { ptypeid, nUnit }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of GetRetailAndTradePrice.
        /// </summary>
        public IHashObject GetRetailAndTradePrice(string ptypeid, int nUnit)
        {
            return base.Invoke<IHashObject>("GetRetailAndTradePrice", new HashObject(new String[] { "ptypeid", "nUnit" }, new object[] { ptypeid, nUnit }));
        }

        /// <summary>
        /// Five string keys in order: gridSign, columnSign, procName, paramsXml and popText. The
        /// result is a string.
        /// </summary>
        public void GetPopTipText(string gridSign, string columnSign, string procName, string paramsXml, string popText, WebServiceSucceedEventHandler<string> onSuccess)
        {
            base.Invoke<string>("GetPopTipText", new HashObject(new String[] { "gridSign", "columnSign", "procName", "paramsXml", "popText" }, new object[] { gridSign, columnSign, procName, paramsXml, popText }), onSuccess, null);
        }

        /// <summary>
        /// Returning form with the same five keys.
        /// </summary>
        public string GetPopTipText(string gridSign, string columnSign, string procName, string paramsXml, string popText) { 
            return base.Invoke<string>("GetPopTipText", new HashObject(new String[] { "gridSign", "columnSign", "procName", "paramsXml", "popText" }, new object[] { gridSign, columnSign, procName, paramsXml, popText } ));
        }

        /// <summary>
        /// vchtype in, bool out.
        /// </summary>
        public void SelectBillUseAdditional(int vchtype, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            base.Invoke<bool>("SelectBillUseAdditional", new HashObject(new String[] { "vchtype" }, new object[] { vchtype }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of SelectBillUseAdditional.
        /// </summary>
        public bool SelectBillUseAdditional(int vchtype)
        {
            return base.Invoke<bool>("SelectBillUseAdditional", new HashObject(new String[] { "vchtype" }, new object[] { vchtype }));
        }

        /// <summary>
        /// Sends vchtype and orec through the non-generic Invoke, so no result is delivered.
        /// </summary>
        public void SaveLastAccountType(int vchtype, int orec, WebServiceSucceedEventHandler onSuccess)
        {
            base.Invoke("SaveLastAccountType", new HashObject(new String[] { "vchtype", "orec" }, new object[] { vchtype, orec }), onSuccess, null);
        }
        /// <summary>
        /// The returning form is void too.
        /// </summary>
        public void SaveLastAccountType(int vchtype, int orec)
        {
            base.Invoke("SaveLastAccountType", new HashObject(new String[] { "vchtype", "orec" }, new object[] { vchtype, orec }));
        }

        /// <summary>
        /// Sends vchtype, btypeId and sql; the sql string is forwarded as given. The result is a
        /// double.
        /// </summary>
        public void GetBtypeCurrentARAP(int vchtype, string btypeId, string sql, WebServiceSucceedEventHandler<double> onSuccess)
        {
            base.Invoke<double>("GetBtypeCurrentARAP", new HashObject(new String[] { "vchtype", "btypeId", "sql" }, new object[] { vchtype, btypeId, sql }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of GetBtypeCurrentARAP.
        /// </summary>
        public double GetBtypeCurrentARAP(int vchtype, string btypeId, string sql){ 
            return base.Invoke<double>("GetBtypeCurrentARAP", new HashObject(new String[] { "vchtype", "btypeId", "sql" }, new object[] { vchtype, btypeId, sql }));
        }

        /// <summary>
        /// Sends an empty HashObject; the result is an IHashObject.
        /// </summary>
        public void GetTradePriceSetting(WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("GetTradePriceSetting", new HashObject(), onSuccess, null);
        }
        /// <summary>
        /// Returning form of GetTradePriceSetting.
        /// </summary>
        public IHashObject GetTradePriceSetting() {
            return base.Invoke<IHashObject>("GetTradePriceSetting", new HashObject());
        }

        /// <summary>
        /// AVchtype key, like GetBillFormulaConfig; the result is an IList.
        /// </summary>
        public void GetPlugDisableButtons(int AVchtype, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            base.Invoke<IList>("GetPlugDisableButtons", new HashObject(new String[] { "AVchtype" }, new object[] { AVchtype }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of GetPlugDisableButtons.
        /// </summary>
        public IList GetPlugDisableButtons(int AVchtype)
        {
            return base.Invoke<IList>("GetPlugDisableButtons", new HashObject(new String[] { "AVchtype" }, new object[] { AVchtype }));
        }

        /// <summary>
        /// The caller's hash is nested under the key param.
        /// </summary>
        public void GetStockBlockNo(IHashObject param, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            base.Invoke<IList>("GetStockBlockNo", new HashObject(new String[] { "param" }, new object[] { param }), onSuccess, null);
        }

        /// <summary>
        /// Returning form of GetStockBlockNo.
        /// </summary>
        public IList GetStockBlockNo(IHashObject param) { 
            return base.Invoke<IList>("GetStockBlockNo", new HashObject(new String[] { "param" }, new object[] { param }) );
        }
    }
}
