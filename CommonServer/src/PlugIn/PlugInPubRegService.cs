/*
 * Plug-in registration page. The key number comes from online verification when
 * VersionSystem.OnlineVerify is set, and from the hardware key cache otherwise. CheckKeyNo accepts
 * a code only if it equals the value PlugInEncrypt computes from key number, mobile and file name.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Des;
using ServerCommonLibrary.Dog;
using ServerCommonLibrary.OnlineVerify;

namespace CommonServer.PlugIn
{
    /// <summary>
    /// 插件注册服务类
    /// </summary>
    public class PlugInPubRegService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["DogNo"] = VersionSystem.OnlineVerify ? OnlineVerifier.DogNo : DogInfo.DogNo;
        }

        /// <summary>
        /// 检验注册码是否正确
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckKeyNo(string ADogNo,string AMobile,string AFileName,string AKeyNo)
        {
            // String.Equals here is ordinal and case-sensitive, so the code must match character
            // for character.
            return PlugInEncrypt.Encrypt(ADogNo, AMobile, AFileName).Equals(AKeyNo);
        }
    }
}
