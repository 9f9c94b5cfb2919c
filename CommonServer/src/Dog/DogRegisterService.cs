/*
 * Reads and writes registration data on the hardware key and reports it to the client. GetHaspKey
 * logs in to the key and copies its fields into a DogInfo. It may also check upgrade validity,
 * stamps a first-use date on a key not yet used, and returns a status hash. SaveRegInfo needs
 * CheckHaspKey to match the key's number against DogInfo.DogNo. It then writes company, area, card
 * number and registration date to the key and saves the posted contact fields to an INI file
 * through WriteRegInfoText. GetCertInfo, GetRegResult, VerifySerialCode and UpdateValid pass
 * through to DogClass and reshape its results.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web;
using Galbenia.Web.Script;

using CommonServer;
using ServerCommonLibrary.Common;

using ServerCommonLibrary.Dog;




namespace CommonServer.Dog
{
    public class DogRegisterService : PageService
    {
        /// <summary>
        /// ReadOrWriteOrder and OrderName are parallel arrays. Entry i of the first is the posted
        /// parameter name, and entry i of the second is the INI key it is written under.
        /// WriteRegInfoText loops exactly five times, so both arrays must keep that length and
        /// order.
        /// </summary>
        private string[] ReadOrWriteOrder = new string[5] { "Company", "Area", "Telephone", "Mobile", "EMail" };
        private string[] OrderName = new string[5] { "公司名称", "地区", "公司电话", "手机号码", "EMail" };
        public override void Initialize()
        {
            base.Initialize();

        }

        #region WebMethod
        [NeedSyncProxy, WebMethod]
        public IHashObject GetHaspKey(bool needUpValid)
        {
            // These defaults reach the caller when no key is found or an exception is thrown:
            // checkRet -1, hasDog and hasReg false, ADay 0.
            IHashObject hash = new HashObject();
            hash["checkRet"] = -1;
            hash["hasDog"] = false;
            hash["hasReg"] = false;
            hash["ADay"] = 0;



            DogInfo dogInfo = new DogInfo();
            // Cleared before the key is probed, so a failed login leaves DogInfo in its cleared
            // state and puts no DogInfo in the hash.
            dogInfo.ClearDogInfo();



            //默认为体验版
            SysDef.IsTrial = true;
            if (!VersionSystem.OnlineVerify)
                AppUtils.CurrentSession["isTrial"] = true;
            try
            {
                HaspKey haspKey = new HaspKey();
                haspKey.DogProductType = SysDef.GetDogProductType();    //判断功能模块
                if (haspKey.Login() && haspKey.FindKey())
                {

                    SysDef.IsTrial = false;
                    if (!VersionSystem.OnlineVerify)
                        AppUtils.CurrentSession["isTrial"] = false;
                    dogInfo.PugDogNo = haspKey.DogNo;
                    dogInfo.DogCompany = haspKey.Company;
                    dogInfo.DogTelephone = haspKey.Telephone;
                    dogInfo.DogMobile = haspKey.Mobile;
                    dogInfo.DogEMail = haspKey.EMail;
                    dogInfo.DogArea = DogArea.GetArea(haspKey.Area, false);
                    dogInfo.DogUserCardNo = haspKey.UserCardNo;
                    dogInfo.DogRegFlag = haspKey.RegFlag;
                    dogInfo.DogFirstDate = haspKey.FirstDate;
                    dogInfo.DogRegDate = haspKey.RegDate;
                    dogInfo.DogUseFlag = haspKey.UseFlag;
                    dogInfo.DogUserCount = haspKey.UserCount;
                    
                    hash["DogInfo"] = dogInfo;

                    // The upgrade check runs only when the caller asks for it and RegFlag is 1.
                    // Any result other than updateValidRetOK returns early with hasDog true,
                    // hasReg false, and the day count and code from the check, so the first-use
                    // stamp below is skipped.
                    if (needUpValid && haspKey.RegFlag == 1)
                    {
                        //检查升级有效期
                        int nDay = 0;
                        int nUpdateValidRet = haspKey.CheckUpdateValid(ref nDay);
                        if (nUpdateValidRet != (int)UpdateValidState.updateValidRetOK)
                        {
                            hash["hasDog"] = true;
                            hash["ADay"] = nDay;
                            hash["checkRet"] = nUpdateValidRet;
                            return hash;
                        }
                    }
                    // A key whose UseFlag is not 1 gets today's date as FirstDate and UseFlag 1,
                    // so later calls leave FirstDate as it is. The DogInfo filled above still
                    // holds the values read before this write.
                    if (haspKey.UseFlag != 1)
                    {
                        haspKey.FirstDate = DateTime.Now.ToString("yyyy-MM-dd");
                        haspKey.UseFlag = 1;
                        haspKey.WriteRegInfo();
                    }
                    // checkRet 1 marks success; hasReg is true only for RegFlag 1.
                    hash["hasDog"] = true;
                    hash["hasReg"] = haspKey.RegFlag == 1;
                    hash["checkRet"] = 1;
                }
                return hash;
            }
            catch
            {
                // Any exception returns the hash as filled so far: the defaults if it came early,
                // or hasDog false with DogInfo set if it came after the copy.
                return hash;
            }
        }

        [NeedSyncProxy, WebMethod]
        public IHashObject GetCertInfo()
        {
            string CertCode = "";
            string SafeCode = "";
            int ErrCode = -1;

            string ErrMsg = "";

            // The ref arguments start at -1 and empty strings, so those values reach the client
            // for any field DogClass does not assign.
            DogClass.GetCertInfo(ref CertCode, ref SafeCode, ref ErrCode, ref ErrMsg);

            IHashObject result = new HashObject();
            result["CertCode"] = CertCode;
            result["SafeCode"] = SafeCode;
            result["ErrCode"] = ErrCode;
            result["ErrMsg"] = ErrMsg;
            return result;
        }

        [WebMethod, NeedSyncProxy]
        public bool TestOnline()
        {
            return DogClass.TestNetWork();
        }

        [WebMethod, NeedSyncProxy]
        public HashObject GetRegResult()
        {
            TRegisterResult registerResult = new TRegisterResult();    //公共注册信息返回
            DogClass.GetLastRegisterResult(ref registerResult);
            HashObject hs = new HashObject();
            // Card, company, area, serial and dog numbers are added, trimmed, only when errorCode
            // is 0. errorMsg and errorCode are returned in every case.
            if (registerResult.errorCode == 0)
            {
                hs["CardNo"] = registerResult.cardNumber.Trim();        //客户卡号
                hs["CompanyName"] = registerResult.companyName.Trim();  //公司名称
                hs["Area"] = registerResult.areaName.Trim();            //地区
                hs["RegKey"] = registerResult.serialCode.Trim();        //系列号
                hs["DogNo"] = registerResult.dogNumber.Trim();          //设备号
            }

            hs["errorMsg"] = registerResult.errorMsg;
            hs["errorCode"] = registerResult.errorCode;

            return hs;

        }

        [NeedSyncProxy, WebMethod]
        public bool VerifySerialCode(IHashObject param)
        {

            return DogClass.VerifySerialCode(param.GetValue<string>("CompanyName"), param.GetValue<string>("Area"), param.GetValue<string>("DogNo"), param.GetValue<string>("CardNo"), param.GetValue<string>("RegKey"));
        }

        [NeedSyncProxy, WebMethod]
        public bool SaveRegInfo(IHashObject param)
        {
            // The number of the key present is compared with DogInfo.DogNo before anything is
            // written to it.
            CommonFunc.CheckError(!CheckHaspKey(), "请插入正确的加密狗!");

            //保存到加密狗
            HaspKey haspKey = new HaspKey();
            haspKey.DogProductType = SysDef.GetDogProductType();    //判断功能模块
            haspKey.Login();
            haspKey.FindKey();
            haspKey.Company = param.GetValue<string>("CompanyName");
            haspKey.Area = DogArea.GetArea(param.GetValue<string>("Area"), true);
            haspKey.UserCardNo = param.GetValue<string>("CardNo");
            haspKey.RegDate = DateTime.Now.ToString("yyyy-MM-dd");
            // RegFlag 1 is the value GetHaspKey reads back as registered.
            haspKey.RegFlag = 1;
            bool result = haspKey.WriteRegInfo();

            //保存到加密狗DogInfo中
            DogInfo dogInfo = new DogInfo();
            dogInfo.ClearDogInfo();
            dogInfo.PugDogNo = haspKey.DogNo;
            dogInfo.DogCompany = haspKey.Company;
            dogInfo.DogTelephone = haspKey.Telephone;
            dogInfo.DogMobile = haspKey.Mobile;
            dogInfo.DogEMail = haspKey.EMail;
            dogInfo.DogArea = DogArea.GetArea(haspKey.Area, false);
            dogInfo.DogUserCardNo = haspKey.UserCardNo;
            dogInfo.DogRegFlag = haspKey.RegFlag;
            dogInfo.DogFirstDate = haspKey.FirstDate;
            dogInfo.DogRegDate = haspKey.RegDate;
            dogInfo.DogUseFlag = haspKey.UseFlag;
            dogInfo.DogUserCount = haspKey.UserCount;

            // The method's result is the result of WriteRegInfoText.
            return WriteRegInfoText(param);
        }
        [WebMethod, NeedSyncProxy]
        public bool CheckHaspKey()
        {

            HaspKey haspKey = new HaspKey();
            haspKey.DogProductType = SysDef.GetDogProductType();    //判断功能模块

            if (haspKey.Login())
            {
                // An empty DogNo, or one that differs from DogInfo.DogNo under Equals, counts as
                // the wrong key. Only Login is called here, not FindKey.
                if (string.IsNullOrEmpty(haspKey.DogNo) || !haspKey.DogNo.Equals(DogInfo.DogNo))
                {
                    return false;
                }
                else
                    return true; ;
            }
            else
                return false;
        }



        private bool WriteRegInfoText(IHashObject param)
        {
            try
            {
                // The file is Bin\RegData\RegInfoBack.ini under the system directory. Its section
                // is the posted DogNo, and each of the five posted fields goes under its OrderName
                // key, e.g. Company under 公司名称.
                IniHelper iniHelper = new IniHelper(CommonFunc.GetSystemDirectory() + @"Bin\RegData\RegInfoBack.ini");
                string Section = param.GetValue<string>("DogNo");
                for (int i = 0; i < 5; i++)
                {
                    iniHelper.WriteString(Section, OrderName[i], param.GetValue<string>(ReadOrWriteOrder[i]));
                }
                iniHelper.UpdateFile();

            }
            catch
            {
                // Any failure while opening, writing or saving the file returns false instead of
                // throwing.
                return false;
            }

            return true;
        }

        /// <summary>
        /// 根据当前加密狗中的产品类型检验升级的有效性
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject UpdateValid()
        {
            int ADay = 0;

            IHashObject hs = new HashObject();
            // CheckDogUpdateValid fills ADay by ref. It is returned as nDay beside the result code
            // in nValidRet.
            hs["nValidRet"] = DogClass.CheckDogUpdateValid(ref ADay);

            hs["nDay"] = ADay;
            return hs;
        }


        #endregion
    }
}
