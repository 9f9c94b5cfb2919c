/*
 * Client-side wrapper for the audit-process service reached through the path passed to the base
 * constructor. Each public method packs its arguments into a new HashObject under fixed key
 * strings and hands the operation name and that object to the inherited Invoke. Every operation
 * has two overloads. One takes a WebServiceSucceedEventHandler, returns nothing and passes null as
 * Invoke's last argument. The other returns Invoke's typed result directly. The class holds no
 * state of its own, so its calls can be made in any order, and no sequence between the checks and
 * Audit is enforced here.
 */
using Carpa.Collections;
using Carpa.Net;

namespace CommonServer.BillAuditProcess.Proxy
{
    public class BillAuditProcessParentServiceProxy : PageServiceProxy
    {
        /// <summary>
        /// The path string decides which service every call in this class reaches, so changing it
        /// redirects all of them at once.
        /// </summary>
        public BillAuditProcessParentServiceProxy()
            : base("CommonServer/CommonServer.BillAuditProcess.BillAuditProcessParentService.ajax")
        {
        }

        /// <summary>
        /// An empty HashObject is sent because the operation takes no arguments, and the string
        /// result arrives only through onSuccess.
        /// </summary>
        public void GetCurrentUserName(WebServiceSucceedEventHandler<string> onSuccess)
        {
            base.Invoke<string>("GetCurrentUserName", new HashObject(), onSuccess, null);
        }

        public string GetCurrentUserName()
        {
            return base.Invoke<string>("GetCurrentUserName", new HashObject());
        }

        /// <summary>
        /// The key "vchtype" is the name the int is packed under, so the key must keep exactly this
        /// spelling for the value to be sent under that name.
        /// </summary>
        public void AuditOrNot(int vchtype, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            base.Invoke<bool>("AuditOrNot", new HashObject(new string[] { "vchtype" }, new object[] { vchtype }), onSuccess, null);
        }

        /// <summary>
        /// Returns the bool from Invoke as it comes, so the caller waits for the call to finish
        /// before it gets an answer.
        /// </summary>
        public bool AuditOrNot(int vchtype)
        {
            return base.Invoke<bool>("AuditOrNot", new HashObject(new string[] { "vchtype" }, new object[] { vchtype }));
        }

        /// <summary>
        /// The two ints travel under the keys "vchtype" and "vchcode", paired by position in the
        /// two arrays, so their order in both arrays must match.
        /// </summary>
        public void BillIsAudit(int vchtype, int vchcode, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            base.Invoke<bool>("BillIsAudit", new HashObject(new string[] { "vchtype", "vchcode" }, new object[] { vchtype, vchcode }), onSuccess, null);
        }

        public bool BillIsAudit(int vchtype, int vchcode)
        {
            return base.Invoke<bool>("BillIsAudit", new HashObject(new string[] { "vchtype", "vchcode" }, new object[] { vchtype, vchcode }));
        }

        public void CheckLevealExistsNull(int vchtype, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            base.Invoke<bool>("CheckLevealExistsNull", new HashObject(new string[] { "vchtype" }, new object[] { vchtype }), onSuccess, null);
        }

        public bool CheckLevealExistsNull(int vchtype)
        {
            return base.Invoke<bool>("CheckLevealExistsNull", new HashObject(new string[] { "vchtype" }, new object[] { vchtype }));
        }

        /// <summary>
        /// Unlike the neighbouring checks, this result is an int that is passed through untouched,
        /// and the proxy gives its values no meaning.
        /// </summary>
        public void CheckAllCondition(int vchtype, int vchcode, WebServiceSucceedEventHandler<int> onSuccess)
        {
            base.Invoke<int>("CheckAllCondition", new HashObject(new string[] { "vchtype", "vchcode" }, new object[] { vchtype, vchcode }), onSuccess, null);
        }

        public int CheckAllCondition(int vchtype, int vchcode)
        {
            return base.Invoke<int>("CheckAllCondition", new HashObject(new string[] { "vchtype", "vchcode" }, new object[] { vchtype, vchcode }));
        }

        /// <summary>
        /// AuditCheck, UnAuditCheck and ReAuditCheck send the same two keys and return an
        /// IHashObject, so only the operation name string tells them apart.
        /// </summary>
        public void AuditCheck(int vchtype, int vchcode, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("AuditCheck", new HashObject(new string[] { "vchtype", "vchcode" }, new object[] { vchtype, vchcode }), onSuccess, null);
        }

        public IHashObject AuditCheck(int vchtype, int vchcode)
        {
            return base.Invoke<IHashObject>("AuditCheck", new HashObject(new string[] { "vchtype", "vchcode" }, new object[] { vchtype, vchcode }));
        }

        public void UnAuditCheck(int vchtype, int vchcode, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("UnAuditCheck", new HashObject(new string[] { "vchtype", "vchcode" }, new object[] { vchtype, vchcode }), onSuccess, null);
        }

        public IHashObject UnAuditCheck(int vchtype, int vchcode)
        {
            return base.Invoke<IHashObject>("UnAuditCheck", new HashObject(new string[] { "vchtype", "vchcode" }, new object[] { vchtype, vchcode }));
        }

        public void ReAuditCheck(int vchtype, int vchcode, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("ReAuditCheck", new HashObject(new string[] { "vchtype", "vchcode" }, new object[] { vchtype, vchcode }), onSuccess, null);
        }

        public IHashObject ReAuditCheck(int vchtype, int vchcode)
        {
            return base.Invoke<IHashObject>("ReAuditCheck", new HashObject(new string[] { "vchtype", "vchcode" }, new object[] { vchtype, vchcode }));
        }

        /// <summary>
        /// acMode and aOpinion are not checked here, so whatever the caller supplies, an empty
        /// string included, is what gets packed next to the two ints.
        /// </summary>
        public void Audit(int vchtype, int vchcode, string acMode, string aOpinion, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("Audit", new HashObject(new string[] { "vchtype", "vchcode", "acMode", "aOpinion" }, new object[] { vchtype, vchcode, acMode, aOpinion }), onSuccess, null);
        }

        /// <summary>
        /// The four keys and four values are matched by position, so adding a parameter means
        /// extending both arrays at the same index.
        /// </summary>
        public IHashObject Audit(int vchtype, int vchcode, string acMode, string aOpinion)
        {
            return base.Invoke<IHashObject>("Audit", new HashObject(new string[] { "vchtype", "vchcode", "acMode", "aOpinion" }, new object[] { vchtype, vchcode, acMode, aOpinion }));
        }

        /// <summary>
        /// Uses the same two-key argument shape as the checks above, but delivers a plain string
        /// rather than an IHashObject.
        /// </summary>
        public void GetAuditor(int vchtype, int vchcode, WebServiceSucceedEventHandler<string> onSuccess)
        {
            base.Invoke<string>("GetAuditor", new HashObject(new string[] { "vchtype", "vchcode" }, new object[] { vchtype, vchcode }), onSuccess, null);
        }

        public string GetAuditor(int vchtype, int vchcode)
        {
            return base.Invoke<string>("GetAuditor", new HashObject(new string[] { "vchtype", "vchcode" }, new object[] { vchtype, vchcode }));
        }

        /// <summary>
        /// Sends the same two keys as BillIsAudit, and only the operation name differs between
        /// them.
        /// </summary>
        public void CheckBillIsCondition(int vchtype, int vchcode, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            base.Invoke<bool>("CheckBillIsCondition", new HashObject(new string[] { "vchtype", "vchcode" }, new object[] { vchtype, vchcode }), onSuccess, null);
        }

        public bool CheckBillIsCondition(int vchtype, int vchcode)
        {
            return base.Invoke<bool>("CheckBillIsCondition", new HashObject(new string[] { "vchtype", "vchcode" }, new object[] { vchtype, vchcode }));
        }
    }
}
