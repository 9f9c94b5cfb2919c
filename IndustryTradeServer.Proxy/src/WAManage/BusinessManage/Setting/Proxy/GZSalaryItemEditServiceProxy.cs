/*
 * Client proxy for the GZSalaryItemEditService path on the page base proxy. Each request packs its
 * arguments into a HashObject under the given key strings and passes it, with a fixed method name,
 * to the inherited Invoke. Most requests exist both with a typed callback and as a method
 * returning Invoke's result directly. Lookups yield strings or an IList, checks yield bool, and
 * the salary-item update yields an int.
 */
using System;
using System.Collections.Generic;
using Carpa.Net;
using Carpa.Collections;
using System.Collections;


namespace IndustryTradeServer.WAManage.BusinessManage.Setting.Proxy
{
    public class GZSalaryItemEditServiceProxy : PageServiceProxy
    {
        public GZSalaryItemEditServiceProxy() : base ("IndustryTradeServer/IndustryTradeServer.WAManage.BusinessManage.Setting.GZSalaryItemEditService.ajax") {}

        /// <summary>
        /// projectName is sent under its own key, and a string result goes to onSuccess.
        /// </summary>
        public void GetSubject(string projectName, WebServiceSucceedEventHandler<string> onSuccess)
        {
            Invoke<string>("GetSubject", new Carpa.Collections.HashObject(new String[] {"projectName" }, new object[] { projectName }), onSuccess);
        }

        public string GetSubject(string projectName)
        {
            return Invoke<string>("GetSubject", new Carpa.Collections.HashObject(new String[] {"projectName" }, new object[] { projectName }));
        }

        public void GetFullNameByTypeId(string typeId, WebServiceSucceedEventHandler<string> onSuccess)
        {
            Invoke<string>("GetFullNameByTypeId", new Carpa.Collections.HashObject(new String[] {"typeId" }, new object[] { typeId }), onSuccess);
        }

        public string GetFullNameByTypeId(string typeId)
        {
            return Invoke<string>("GetFullNameByTypeId", new Carpa.Collections.HashObject(new String[] {"typeId" }, new object[] { typeId }));
        }

        /// <summary>
        /// Check has only a callback form. CheckSalaryItemData below takes the same id key under a
        /// different method name and also offers a returning overload.
        /// </summary>
        public void Check(int id, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke<bool>("Check", new Carpa.Collections.HashObject(new String[] {"id" }, new object[] { id }), onSuccess);
        }

        public void CheckSalaryItemData(int id, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke<bool>("CheckSalaryItemData", new Carpa.Collections.HashObject(new String[] {"id" }, new object[] { id }), onSuccess);
        }

        public bool CheckSalaryItemData(int id)
        {
            return Invoke<bool>("CheckSalaryItemData", new Carpa.Collections.HashObject(new String[] {"id" }, new object[] { id }));
        }

        /// <summary>
        /// The id is boxed as an int, and the result comes back as an IList rather than a single
        /// object.
        /// </summary>
        public void GetSalaryItemByID(int id, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            Invoke<IList>("GetSalaryItemByID", new Carpa.Collections.HashObject(new String[] {"id" }, new object[] { id }), onSuccess);
        }

        public IList GetSalaryItemByID(int id)
        {
            return Invoke<IList>("GetSalaryItemByID", new Carpa.Collections.HashObject(new String[] {"id" }, new object[] { id }));
        }

        /// <summary>
        /// The caller's hash object goes in nested under the key param, and the int result goes to
        /// onSuccess.
        /// </summary>
        public void GZManageSalaryItem(IHashObject param, WebServiceSucceedEventHandler<int> onSuccess)
        {
            Invoke<int>("GZManageSalaryItem", new Carpa.Collections.HashObject(new String[] {"param" }, new object[] { param }), onSuccess);
        }

        public int GZManageSalaryItem(IHashObject param)
        {
            return Invoke<int>("GZManageSalaryItem", new Carpa.Collections.HashObject(new String[] {"param" }, new object[] { param }));
        }
        
    }
}
