/*
 * Binds a dog number after it is checked together with a verification code by the online verifier,
 * then returns the success flag under bRet and the verifier's message under errMsg.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.OnlineVerify;
using ServerCommonLibrary.Proc;

namespace CommonServer.OnlineVerify
{
    /// <summary>
    /// 绑定加密狗
    /// </summary>
    public class BindingDogService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
        /// <summary>
        /// 绑定加密狗
        /// </summary>
        [WebMethod()]
        [NeedSyncProxy]
        public IHashObject BindingDog(string ADogNo, string AVerificaCode)
        {
            IHashObject result = new HashObject();
            // msg starts empty and is passed by ref, so errMsg stays empty unless the verifier
            // writes a message into it.
            string msg = "";
            bool bRet = OnlineVerifier.BindDogNo(ADogNo, AVerificaCode, ref msg);

            result["bRet"] = bRet;
            result["errMsg"] = msg;

            return result;
        }
    }
}
