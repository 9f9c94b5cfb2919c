/*
 * Backs an online registration page. Initialize loads industry options and the stored registration
 * into the context. SubmitRegister sends the form data to OnlineVerifier's update or
 * new-registration call, chosen by isUpdate, and GetRegisterInfo rereads the stored registration.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.OnlineVerify;

namespace CommonServer.OnlineVerify
{
    public class OnlineRegService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            this.Context["IndustryData"] = OnlineVerifier.GetIndustryInfo();
            this.Context["FormData"] = OnlineVerifier.GetRegisterInfo();
        }

        [WebMethod]
        public IHashObject SubmitRegister(IHashObject data, bool isUpdate)
        {
            if (isUpdate)
                return OnlineVerifier.UpdateRegister(data);
            else
                return OnlineVerifier.NewRegister(data);
        }

        /// <summary>
        /// 获取注册的信息过程
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public IHashObject GetRegisterInfo()
        {
            return OnlineVerifier.GetRegisterInfo();
        }
    }
}
