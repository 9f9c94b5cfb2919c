/*
 * Forwards requests from GZPieceWorkTemplateDetailEditService callers to the remote service of
 * that name. Every operation has two overloads: one hands the typed result to an onSuccess
 * callback, and the other returns it. Both overloads build the same HashObject, keyed by argument
 * name, so their key lists must be kept identical. Templates are looked up by Int32 id, while
 * employee and work-process lookups take string ids.
 */
using System;
using System.Collections;
using Carpa.Collections;
namespace IndustryTradeServer.WAManage.BusinessManage.Setting.Proxy
{
    public class GZPieceWorkTemplateDetailEditServiceProxy:Carpa.Net.PageServiceProxy
    {
        public GZPieceWorkTemplateDetailEditServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.WAManage.BusinessManage.Setting.GZPieceWorkTemplateDetailEditService.ajax") { }
        /// <summary>
        /// The template id is sent as an Int32 under "id"; the employee and work-process methods
        /// below take their ids as strings instead.
        /// </summary>
        public void GetTemplateById(Int32 id, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            this.Invoke<Carpa.Collections.IHashObject>("GetTemplateById", new Carpa.Collections.HashObject(new string[] {"id" }, new object[] {id}), onSuccess);
        }
        public Carpa.Collections.IHashObject GetTemplateById(Int32 id)
        {
            return this.Invoke<Carpa.Collections.IHashObject>("GetTemplateById", new Carpa.Collections.HashObject(new string[] {"id" }, new object[] {id}));
        }
        /// <summary>
        /// This uses the same key "id" as GetTemplateById but a different operation name, so only
        /// the operation string decides which lookup runs.
        /// </summary>
        public void GetTemplateDetailById(Int32 id, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            this.Invoke<Carpa.Collections.IHashObject>("GetTemplateDetailById", new Carpa.Collections.HashObject(new string[] {"id" }, new object[] {id}), onSuccess);
        }
        public Carpa.Collections.IHashObject GetTemplateDetailById(Int32 id)
        {
            return this.Invoke<Carpa.Collections.IHashObject>("GetTemplateDetailById", new Carpa.Collections.HashObject(new string[] {"id" }, new object[] {id}));
        }
        public void CheckEmployee(String etypeid, Carpa.Net.WebServiceSucceedEventHandler<Boolean> onSuccess)
        {
            // The etypeid string is not checked for null or empty before it is sent; the answer is
            // only a Boolean.
            this.Invoke<Boolean>("CheckEmployee", new Carpa.Collections.HashObject(new string[] {"etypeid" }, new object[] {etypeid}), onSuccess);
        }
        public bool CheckEmployee(String etypeid)
        {
            return this.Invoke<Boolean>("CheckEmployee", new Carpa.Collections.HashObject(new string[] {"etypeid" }, new object[] {etypeid}));
        }
        public void CheckWorkProcess(String gxtypeid, Carpa.Net.WebServiceSucceedEventHandler<Boolean> onSuccess)
        {
            // This has the same shape as CheckEmployee, but the key is "gxtypeid", and that is the
            // name the value is sent under.
            this.Invoke<Boolean>("CheckWorkProcess", new Carpa.Collections.HashObject(new string[] {"gxtypeid" }, new object[] {gxtypeid}), onSuccess);
        }
        public bool CheckWorkProcess(String gxtypeid)
        {
            return this.Invoke<Boolean>("CheckWorkProcess", new Carpa.Collections.HashObject(new string[] {"gxtypeid" }, new object[] {gxtypeid}));
        }
        public void ManageTemplateDetail(IList param, Carpa.Net.WebServiceSucceedEventHandler<Int32> onSuccess)
        {
            // The whole IList goes out as one value under "param", and one Int32 comes back for
            // the entire list, not one per entry.
            this.Invoke<Int32>("ManageTemplateDetail", new Carpa.Collections.HashObject(new string[] {"param" }, new object[] {param}), onSuccess);
        }
        public int ManageTemplateDetail(IList param)
        {
            return this.Invoke<Int32>("ManageTemplateDetail", new Carpa.Collections.HashObject(new string[] {"param" }, new object[] {param}));
        }
        public void GetWorkProcessById(String typeid, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // The key here is "typeid", unlike the "gxtypeid" used by CheckWorkProcess; each key
            // string is sent exactly as written.
            this.Invoke<Carpa.Collections.IHashObject>("GetWorkProcessById", new Carpa.Collections.HashObject(new string[] {"typeid" }, new object[] {typeid}), onSuccess);
        }
        public Carpa.Collections.IHashObject GetWorkProcessById(String typeid)
        {
            return this.Invoke<Carpa.Collections.IHashObject>("GetWorkProcessById", new Carpa.Collections.HashObject(new string[] {"typeid" }, new object[] {typeid}));
        }
    }
}
