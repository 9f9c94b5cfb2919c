/*
 * Client proxy for saving and reading per-account auxiliary data. Save calls send a caller-built
 * IHashObject wrapped under one key. Read calls send an account id or nothing. Every call goes
 * through the inherited Invoke with a method name and a HashObject of named arguments, and each
 * operation has a callback overload and one without a handler. The reads yield an IHashObject or a
 * bool; the saves use the non-generic handler and yield no typed value.
 */
using Carpa.Collections;
using Carpa.Net;


namespace IndustryTradeServer.FAManage.BusinessManage.Proxy
{
    public class IniAddAssistantServiceProxy:PageServiceProxy
    {
        public IniAddAssistantServiceProxy() :
            base("IndustryTradeServer/IndustryTradeServer.FAManage.BusinessManage.IniAddAssistantService.ajax")
        { }

        /// <summary>
        /// 保存期初辅助核算数据
        /// </summary>
        /// <param name="param">相关参数:atypeid科目id，atypeCategory科目类别,period会计期间,duan最末级标识,inidebit借方余额,inicredit贷
        /// 方余额,inidebitfor借方原币,inicreditfor贷方原币,end是否合计只,'h_x','h_y','code','flag辅助核算xml相关字段.每次存入一行，行数不定
        /// </param>
        /// <param name="onSuccess">成功回调函数</param>
        public void SaveAssistantData(IHashObject param, WebServiceSucceedEventHandler onSuccess)
        {
            // param is not flattened: the whole IHashObject travels as one value under the key
            // "param", so the fields listed above must be set inside it by the caller before the
            // call.
            this.Invoke("SaveAssistantData", new HashObject(new string[] { "param" }, new object[] { param }), onSuccess);
        }

        public void SaveAssistantData(IHashObject param)
        {
            // Same single-key request as the callback overload, sent without a handler.
            this.Invoke("SaveAssistantData", new HashObject(new string[] { "param" }, new object[] { param }));
        }
        /// <summary>
        /// 获取科目对应辅助核算余额
        /// </summary>
        /// <param name="atypeId">不能为null，科目id</param>
        /// <param name="onSuccess">成功回调函数</param>
        public void GetAtypeAssistantInfo(string atypeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // The id is sent as given under the key "atypeId". GetAtypeForeignInfo spells its key
            // "AtypeId", so keep each key exactly as written when editing either method.
            this.Invoke<IHashObject>("GetAtypeAssistantInfo", new HashObject(new string[] { "atypeId" }, new object[] { atypeId }), onSuccess);
        }

        public IHashObject GetAtypeAssistantInfo(string atypeId)
        {
            return this.Invoke<IHashObject>("GetAtypeAssistantInfo", new HashObject(new string[] { "atypeId" }, new object[] { atypeId }));
        }

        /// <summary>
        /// 保存期初科目所对应的辅助核算数据
        /// </summary>
        /// <param name="para"></param>
        /// <param name="onSuccess"></param>
        public void SaveNotHaveAssistantData(IHashObject para, WebServiceSucceedEventHandler onSuccess)
        {
            // Same wrapping as SaveAssistantData, except that the single key is "para" rather than
            // "param".
            this.Invoke("SaveNotHaveAssistantData", new HashObject(new string[] { "para" }, new object[] { para }), onSuccess);
        }

        public void SaveNotHaveAssistantData(IHashObject para)
        {
            this.Invoke("SaveNotHaveAssistantData", new HashObject(new string[] { "para" }, new object[] { para }));
        }

        public void CheckIniover(WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // Takes no arguments; an empty HashObject is still sent, and the bool result goes to
            // onSuccess.
            this.Invoke<bool>("CheckIniover", new HashObject(), onSuccess);
        }

        public bool CheckIniover()
        {
            // Returning form of the same argument-free request, giving the bool directly.
            return this.Invoke<bool>("CheckIniover", new HashObject());
        }

        public void GetAtypeForeignInfo(string AtypeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Same shape as GetAtypeAssistantInfo: one string id in and one IHashObject out, with
            // the key "AtypeId".
            this.Invoke<IHashObject>("GetAtypeForeignInfo", new HashObject(new string[] { "AtypeId" }, new object[] { AtypeId }), onSuccess);
        }

        public IHashObject GetAtypeForeignInfo(string AtypeId)
        {
            return this.Invoke<IHashObject>("GetAtypeForeignInfo", new HashObject(new string[] { "AtypeId" }, new object[] { AtypeId }));
        }
    }
}
