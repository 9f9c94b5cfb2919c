/*
 * Forwards bill audit configuration requests to a remote page service, with one method per remote
 * operation. Every method builds a Carpa HashObject whose keys are argument names and whose values
 * are the arguments. It then passes that object, with the operation name, to the inherited Invoke.
 * Some operations also have a second overload that returns the result directly instead of handing
 * it to a WebServiceSucceedEventHandler callback. The class declares no fields; its only fixed
 * data is the service path given to the base constructor.
 */
using System;
using System.Collections;
using Carpa.Collections;
namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
    public class BillAuditConfigServiceProxy:Carpa.Net.PageServiceProxy
    {
        /// <summary>
        /// The base class receives the service path here; no method passes a path of its own, only
        /// the operation name and its arguments.
        /// </summary>
        public BillAuditConfigServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.BillAuditConfigService.ajax") { }
        /// <summary>
        /// The operation takes no arguments, so an empty HashObject is sent; the result arrives as
        /// one IHashObject, not as a list.
        /// </summary>
        public void GetLeftTree(Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            this.Invoke<Carpa.Collections.IHashObject>("GetLeftTree", new Carpa.Collections.HashObject(), onSuccess);
        }
        public void GetGridData(Int32 vchtype, Carpa.Net.WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // Renaming the C# parameter leaves the request unchanged; only the key string
            // "vchtype" decides the name the value is sent under.
            this.Invoke<IList>("GetGridData", new Carpa.Collections.HashObject(new string[] {"vchtype" }, new object[] {vchtype}), onSuccess);
        }
        public void SetBillIsAudit(Int32 vchtype, Int32 isAudit, Carpa.Net.WebServiceSucceedEventHandler<Int32> onSuccess)
        {
            // Both values are paired with keys by position, so vchtype goes out as "vchtype" and
            // isAudit as "isAudit"; the Int32 result reaches the caller only through onSuccess.
            this.Invoke<Int32>("SetBillIsAudit", new Carpa.Collections.HashObject(new string[] {"vchtype", "isAudit" }, new object[] {vchtype,isAudit}), onSuccess);
        }
        /// <summary>
        /// This sends the same request as the callback form above but returns the Int32 itself, so
        /// the two key lists must stay identical for both overloads to send the same names.
        /// </summary>
        public int SetBillIsAudit(Int32 vchtype, Int32 isAudit)
        {
            return this.Invoke<Int32>("SetBillIsAudit", new Carpa.Collections.HashObject(new string[] {"vchtype", "isAudit" }, new object[] {vchtype,isAudit}));
        }
        public void GetTsEtypes(Int32 vchtype, Carpa.Net.WebServiceSucceedEventHandler<IList> onSuccess)
        {
            this.Invoke<IList>("GetTsEtypes", new Carpa.Collections.HashObject(new string[] {"vchtype" }, new object[] {vchtype}), onSuccess);
        }
        public void CheckBillAudited(Int32 vchtype, Carpa.Net.WebServiceSucceedEventHandler<Boolean> onSuccess)
        {
            this.Invoke<Boolean>("CheckBillAudited", new Carpa.Collections.HashObject(new string[] {"vchtype" }, new object[] {vchtype}), onSuccess);
        }
        public bool CheckBillAudited(Int32 vchtype)
        {
            return this.Invoke<Boolean>("CheckBillAudited", new Carpa.Collections.HashObject(new string[] {"vchtype" }, new object[] {vchtype}));
        }
        public void CheckPlugInBillAudited(Int32 vchtype, Carpa.Net.WebServiceSucceedEventHandler<Boolean> onSuccess)
        {
            this.Invoke<Boolean>("CheckPlugInBillAudited", new Carpa.Collections.HashObject(new string[] {"vchtype" }, new object[] {vchtype}), onSuccess);
        }
        public bool CheckPlugInBillAudited(Int32 vchtype)
        {
            return this.Invoke<Boolean>("CheckPlugInBillAudited", new Carpa.Collections.HashObject(new string[] {"vchtype" }, new object[] {vchtype}));
        }
        public void GetPlugInBillName(Int32 vchtype, Carpa.Net.WebServiceSucceedEventHandler<String> onSuccess)
        {
            this.Invoke<String>("GetPlugInBillName", new Carpa.Collections.HashObject(new string[] {"vchtype" }, new object[] {vchtype}), onSuccess);
        }
        public string GetPlugInBillName(Int32 vchtype)
        {
            return this.Invoke<String>("GetPlugInBillName", new Carpa.Collections.HashObject(new string[] {"vchtype" }, new object[] {vchtype}));
        }
        public void DeleteVchtypeLeveal(Int32 vchtype, Int32 leveal, Carpa.Net.WebServiceSucceedEventHandler<Int32> onSuccess)
        {
            // The key string "leveal" is what gets sent, so it has to match the name the receiving
            // operation reads, whatever its spelling.
            this.Invoke<Int32>("DeleteVchtypeLeveal", new Carpa.Collections.HashObject(new string[] {"vchtype", "leveal" }, new object[] {vchtype,leveal}), onSuccess);
        }
        public void GetVchtypeIsAudit(Int32 vchtype, Carpa.Net.WebServiceSucceedEventHandler<Int32> onSuccess)
        {
            this.Invoke<Int32>("GetVchtypeIsAudit", new Carpa.Collections.HashObject(new string[] {"vchtype" }, new object[] {vchtype}), onSuccess);
        }
        public int GetVchtypeIsAudit(Int32 vchtype)
        {
            return this.Invoke<Int32>("GetVchtypeIsAudit", new Carpa.Collections.HashObject(new string[] {"vchtype" }, new object[] {vchtype}));
        }
        public void GetVchtypeAuditDetailCount(Int32 vchtype, Carpa.Net.WebServiceSucceedEventHandler<Int32> onSuccess)
        {
            this.Invoke<Int32>("GetVchtypeAuditDetailCount", new Carpa.Collections.HashObject(new string[] {"vchtype" }, new object[] {vchtype}), onSuccess);
        }
        public int GetVchtypeAuditDetailCount(Int32 vchtype)
        {
            return this.Invoke<Int32>("GetVchtypeAuditDetailCount", new Carpa.Collections.HashObject(new string[] {"vchtype" }, new object[] {vchtype}));
        }
        /// <summary>
        /// The three values are matched to keys by position. For example, sVchtype 5 and dVchtype 7
        /// go out as sVchtype=5 and dVchtype=7. Reordering one array but not the other would send
        /// the source number under the destination name.
        /// </summary>
        public void CopyAudit(Int32 sVchtype, Int32 dVchtype, Int32 CopyTeShen, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            this.Invoke<Carpa.Collections.IHashObject>("CopyAudit", new Carpa.Collections.HashObject(new string[] {"sVchtype", "dVchtype", "CopyTeShen" }, new object[] {sVchtype,dVchtype,CopyTeShen}), onSuccess);
        }
        public void GetVchtypeSonleveal(Int32 vchtype, Carpa.Net.WebServiceSucceedEventHandler<Int32> onSuccess)
        {
            this.Invoke<Int32>("GetVchtypeSonleveal", new Carpa.Collections.HashObject(new string[] {"vchtype" }, new object[] {vchtype}), onSuccess);
        }
        public int GetVchtypeSonleveal(Int32 vchtype)
        {
            return this.Invoke<Int32>("GetVchtypeSonleveal", new Carpa.Collections.HashObject(new string[] {"vchtype" }, new object[] {vchtype}));
        }
        /// <summary>
        /// This uses the non-generic Invoke and handler, so no typed result is read back; the whole
        /// etypes list travels as one value next to vchtype.
        /// </summary>
        public void InsertTsEtypes(Int32 vchtype, IList etypes, Carpa.Net.WebServiceSucceedEventHandler onSuccess)
        {
            this.Invoke("InsertTsEtypes", new Carpa.Collections.HashObject(new string[] {"vchtype", "etypes" }, new object[] {vchtype,etypes}), onSuccess);
        }
    }
}
