/*
 * Client proxy for editing frequently used voucher templates. Each public method packs its
 * arguments into a HashObject, pairing the key array and the value array by position. It then
 * passes that object, with a server method name, to the inherited Invoke. Each operation comes as
 * a pair: one overload takes an onSuccess handler, and one takes no handler. The checks
 * VoucherExistWhenIn, ExistJudge and AtypeIsExist carry values that SaveData also sends. Nothing
 * in this class enforces an order between the checks and the save.
 */
using System.Collections.Generic;

using Carpa.Collections;
using Carpa.Net;


namespace IndustryTradeServer.FAManage.BusinessManage.OftenVoucherEditService.Proxy
{
    public class OftenVoucherEditServiceProxy:PageServiceProxy
    {
        public OftenVoucherEditServiceProxy() :
            base("IndustryTradeServer/IndustryTradeServer.FAManage.BusinessManage.OftenVoucherEditService.OftenVoucherEditService.ajax")
        { }


        public void GetSelectedIndex(int id, WebServiceSucceedEventHandler<string> onSuccess)
        {
            // The integer id is sent under the key "id", so id 5 becomes id = 5, and the string
            // reply goes to onSuccess.
            this.Invoke<string>("GetSelectedIndex", new HashObject(new string[] { "id" }, new object[] { id }), onSuccess);
        }

        public string GetSelectedIndex(int id)
        {
            return this.Invoke<string>("GetSelectedIndex", new HashObject(new string[] { "id" }, new object[] { id }));
        }

        public void SaveData(string number,string explain,int qty,int vtid,int id,string xml,WebServiceSucceedEventHandler<int> onSuccess)
        {
            // Six values map to six keys in the same order: number, explain, qty, vtid, id, xml.
            // Adding or reordering a parameter needs the same change in both arrays; otherwise a
            // value is sent under the wrong key, such as qty under "explain".
            this.Invoke<int>("SaveData",new HashObject(new string[] { "number","explain","qty","vtid","id","xml" },new object[]{number,explain,qty,vtid,id,xml}),onSuccess);
        }

        public int SaveData(string number, string explain, int qty, int vtid, int id, string xml)
        {
            // Same six-key request as the callback overload, but the int result is returned
            // directly.
            return this.Invoke<int>("SaveData", new HashObject(new string[] { "number", "explain", "qty", "vtid", "id", "xml" }, new object[] { number, explain, qty, vtid, id, xml }));
        }
        /// <summary>
        /// 检查在某常用凭证下分录是否存在
        /// </summary>
        /// <param name="edit">true：对常用凭证模板进行修改，false：对常用凭证模板进行增加操作</param>
        /// <param name="id">当edit=false的时候，需要用到id查询该id常用凭证下是否已经录入过分录信息</param>
        /// <param name="onSuccess">成功回调函数</param>
        public void VoucherExistWhenIn(bool edit,int id,WebServiceSucceedEventHandler onSuccess)
        {
            // The handler here is the non-generic form, unlike the typed handlers used by
            // GetSelectedIndex, SaveData and AtypeIsExist.
            this.Invoke("VoucherExistWhenIn", new HashObject(new string[] { "edit", "id" }, new object[] { edit, id }), onSuccess);
        }
        public void VoucherExistWhenIn(bool edit, int id)
        {
            // Builds the same two-key request without a handler and returns nothing to its caller.
            this.Invoke("VoucherExistWhenIn", new HashObject(new string[] { "edit", "id" }, new object[] { edit, id }));
        }
        /// <summary>
        /// 检查常用凭证模板是否已经存在了，
        /// </summary>
        /// <param name="edit">编辑、新增</param>
        /// <param name="number">当然编辑或是新增的编号</param>
        /// <param name="id">当在许编辑时使用</param>
        /// <param name="onSuccess">成功回调函数</param>
        public void ExistJudge(bool edit,string number,int id,WebServiceSucceedEventHandler onSuccess)
        {
            // id is part of the request in both edit and add mode, so callers pass some int for it
            // either way.
            this.Invoke("ExistJudge", new HashObject(new string[] { "edit", "number","id" }, new object[] { edit, number,id }), onSuccess);
        }
        public void ExistJudge(bool edit, string number,int id    )
        {
            // Same three keys in the same order as the callback overload; keep the two arrays
            // aligned when changing either method.
            this.Invoke("ExistJudge", new HashObject(new string[] { "edit", "number","id" }, new object[] { edit, number ,id}));
        }

        /// <summary>
        /// 判断分录中指定的科目是否存在,并且该科目是不是非末级或辅助核算为空。
        /// </summary>
        /// <param name="xml"></param>
        /// <param name="onSuccess"></param>
        public void AtypeIsExist(string xml, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
            // The xml string is sent unchanged under the key "xml". The reply is an untyped IList,
            // so callers cast its elements themselves.
            this.Invoke<System.Collections.IList>("AtypeIsExist", new HashObject(new string[] { "xml" }, new object[] { xml }), onSuccess);
        }

        public System.Collections.IList AtypeIsExist(string xml)
        {
            // Returning form of the same request, handing back the IList directly.
            return this.Invoke<System.Collections.IList>("AtypeIsExist", new HashObject(new string[] { "xml" }, new object[] { xml }));
        }
    }
}
