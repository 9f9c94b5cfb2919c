/*
 * Gathers registration and licence details for the About page. GetDogInfo takes them from
 * OnlineVerifier when VersionSystem.OnlineVerify is set and from DogInfo otherwise, copying
 * company, area, lock number, user count, card number and dates into one hash object. The
 * certificate and safety codes are filled in only for a non-trial administrator; other users get
 * "*****" and trial installs get empty strings. The online branch also keeps the codes in the
 * session. The lock branch fetches them over the network when possible and then either saves them
 * to the database or loads the stored ones.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Dog;
using ServerCommonLibrary.OnlineVerify;

namespace IndustryTradeServer.SystemInfo
{
    public class AboutService : PageService 
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 获取锁信息
        /// 返回锁信息
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public IHashObject GetDogInfo()
        {
            IHashObject result = new HashObject();


            //如果是online校验时
            if (VersionSystem.OnlineVerify)
            {
                //调用在线校验获取注册信息
                OnlineVerifier.GetRegisterInfo();

                result["companyname"] = OnlineVerifier.Company; //公司名称
                result["area"] = OnlineVerifier.Area; //地区
                result["firstdate"] = OnlineVerifier.FirstDate; //初始化时间
                // regdate and registerdate both carry OnlineVerifier.RegisterDate; the lock branch
                // sets only regdate and adds no expireddate, registerdate or verificacode keys.
                result["regdate"] = OnlineVerifier.RegisterDate; ; //注册时间
                result["regtype"] = OnlineVerifier.RegisterType; ; //注册类型
                result["expireddate"] = OnlineVerifier.ExpiredDate; ; //过期时间
                result["registerdate"] = OnlineVerifier.RegisterDate; ; //注册时间

                result["dogno"] = OnlineVerifier.DogNo; //加密锁号
                result["usercount"] = OnlineVerifier.UserCount;//得到用户数

                result["cardno"] = OnlineVerifier.UserCardNo; //特殊用户卡号
                result["verificacode"] = OnlineVerifier.VerificaCode; //校验码

                //判断是否管理员
                if (!SysDef.IsTrial)
                {
                    // An admin flag of exactly 1 reveals the codes, and GetCertInfo is called only
                    // on this path.
                    if (CurrentUser.GetCurrentIsAdmin() == 1)
                    {

                        //调用在线校验获取证书信息
                        OnlineVerifier.GetCertInfo();

                        result["certcode"] = OnlineVerifier.CertCode; //软件证书
                        result["safecode"] = OnlineVerifier.SafeCode; //安全码

                        // The online codes are also stored in the session under CertCode and
                        // SafeCode.
                        AppUtils.CurrentSession["CertCode"] = OnlineVerifier.CertCode;
                        AppUtils.CurrentSession["SafeCode"] = OnlineVerifier.SafeCode;
                        
                    }
                    else
                    {
                        result["certcode"] = "*****"; //软件证书
                        result["safecode"] = "*****"; //安全码
                    }
                }
                else
                {
                    //返回空串
                    result["certcode"] = ""; //软件证书
                    result["safecode"] = ""; //安全码
                }
            }
            else//如果是加密锁校验时
            {
                result["companyname"] = DogInfo.Company; //公司名称
                result["area"] = DogInfo.Area; //地区
                result["dogno"] = DogInfo.DogNo; //加密锁号
                result["usercount"] = DogInfo.UserCount;//得到用户数
                result["cardno"] = DogInfo.UserCardNo; //特殊用户卡号
                result["firstdate"] = DogInfo.FirstDate; //初始化时间
                result["regdate"] = DogInfo.RegDate; //注册时间

                //判断是否管理员
                if (!AppUtils.ToBoolean(AppUtils.CurrentSession["isTrial"]))
                {
                    // Trial status here comes from the session's isTrial value, not SysDef.IsTrial
                    // as in the online branch.
                    if (CurrentUser.GetCurrentIsAdmin() == 1)
                    {
                        string certStr = "";
                        string safeStr = "";
                        int result1 = 0;
                        string msg1 = "";

                        // If TestNetWork fails, certStr and safeStr stay empty and result1 stays
                        // 0, so the stored codes are loaded below.
                        if (DogClass.TestNetWork()) //上网验证密钥
                            DogClass.GetCertInfo(ref certStr, ref safeStr, ref result1, ref msg1);

                        using (DbHelper dbHelper = AppUtils.CreateDBHelper())
                        {
                            // Fetched codes are saved only when result1 is 0 and at least one is
                            // non-blank; otherwise the stored codes are loaded into certStr and
                            // safeStr. Example: offline, result1 is 0 but both strings are empty,
                            // so LoadDbCertInfo runs.
                            if (result1 == 0 && (!string.IsNullOrEmpty(certStr.Trim()) || !string.IsNullOrEmpty(safeStr.Trim())))
                                CommonFunc.SaveCertInfo(dbHelper, certStr, safeStr);
                            else
                                CommonFunc.LoadDbCertInfo(dbHelper, ref certStr, ref safeStr);
                        }

                        // The returned codes are read back from DogCertCode and DogSafeCode after
                        // being set on a new DogInfo.
                        DogInfo dog = new DogInfo();
                        dog.DogCertCode = certStr;
                        dog.DogSafeCode = safeStr;

                        result["certcode"] = dog.DogCertCode; //软件证书
                        result["safecode"] = dog.DogSafeCode; //安全码
                    }
                    else
                    {
                        result["certcode"] = "*****"; //软件证书
                        result["safecode"] = "*****"; //安全码
                    }
                }
                else
                {
                    //返回空串
                    result["certcode"] = ""; //软件证书
                    result["safecode"] = ""; //安全码
                }
            }
            return result;
        }
        
    }
}
