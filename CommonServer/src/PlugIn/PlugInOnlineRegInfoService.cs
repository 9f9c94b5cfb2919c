/*
 * Shows and updates plug-in registration details held in PlugInOnlineRegManage's six fields. When
 * online verification is on and no company name is stored, Initialize copies the details from
 * OnlineVerifier and saves them if a company name came back. It then puts the six fields into
 * Context. SubmitRegister overwrites the fields from the submitted hash, saves them with
 * UpdatePlugInRegInfo and reports its return code.
 */
using System;
using Galbenia.Web.Ajax;
using System.Data;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.PlugIn;
using Galbenia.Web.Script;

namespace CommonServer.PlugIn
{
    public class PlugInOnlineRegInfoService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            if (VersionSystem.OnlineVerify)
            {
                // The copy runs only while no company name is stored, so details already
                // registered are kept.
                if (string.IsNullOrEmpty(PlugInOnlineRegManage.PlugInCompanyName))
                {
                    PlugInOnlineRegManage.PlugInCompanyName = ServerCommonLibrary.OnlineVerify.OnlineVerifier.Company;
                    PlugInOnlineRegManage.PlugInAddress = ServerCommonLibrary.OnlineVerify.OnlineVerifier.Address;
                    PlugInOnlineRegManage.PlugInContact = ServerCommonLibrary.OnlineVerify.OnlineVerifier.Contact;
                    PlugInOnlineRegManage.PlugInTelephone = ServerCommonLibrary.OnlineVerify.OnlineVerifier.Telephone;
                    PlugInOnlineRegManage.PlugInEMail = ServerCommonLibrary.OnlineVerify.OnlineVerifier.EMail;
                    PlugInOnlineRegManage.PlugInMobile = ServerCommonLibrary.OnlineVerify.OnlineVerifier.Cellphone;
                    // The copied details are saved only if OnlineVerifier gave a non-empty company
                    // name.
                    if (!String.IsNullOrEmpty(PlugInOnlineRegManage.PlugInCompanyName)) PlugInOnlineRegManage.UpdatePlugInRegInfo();
                }          
            }
            // Context is filled even when verification is off, from whatever values the fields
            // hold.
            Context["CompanyName"] = PlugInOnlineRegManage.PlugInCompanyName;
            Context["Address"] = PlugInOnlineRegManage.PlugInAddress;
            Context["Contact"] = PlugInOnlineRegManage.PlugInContact;
            Context["Telephone"] = PlugInOnlineRegManage.PlugInTelephone;
            Context["EMail"] = PlugInOnlineRegManage.PlugInEMail;
            Context["Mobile"] = PlugInOnlineRegManage.PlugInMobile;
        }

        [WebMethod, NeedSyncProxy]
        public IHashObject SubmitRegister(IHashObject data)
        {
            string company = data.GetValue<string>("company");
            string address = data.GetValue<string>("address");
            string contact = data.GetValue<string>("contact");
            string telephone = data.GetValue<string>("telephone");
            string email = data.GetValue<string>("email");
            string cellphone = data.GetValue<string>("cellphone");
            // A blank company, contact or cellphone keeps the previous value. A blank address,
            // telephone or email clears that field to an empty string.
            PlugInOnlineRegManage.PlugInCompanyName = string.IsNullOrEmpty(company) ? PlugInOnlineRegManage.PlugInCompanyName : company;
            PlugInOnlineRegManage.PlugInAddress = string.IsNullOrEmpty(address) ? "" : address;
            PlugInOnlineRegManage.PlugInContact = string.IsNullOrEmpty(contact) ? PlugInOnlineRegManage.PlugInContact : contact;
            PlugInOnlineRegManage.PlugInTelephone = string.IsNullOrEmpty(telephone) ? "" : telephone;
            PlugInOnlineRegManage.PlugInEMail = string.IsNullOrEmpty(email) ? "" : email;
            PlugInOnlineRegManage.PlugInMobile = string.IsNullOrEmpty(cellphone) ? PlugInOnlineRegManage.PlugInMobile : cellphone;
            // The fields are set before this save, so they hold the new values even if the save
            // reports failure.
            PlugInRegisterResult regResult = PlugInOnlineRegManage.UpdatePlugInRegInfo();
            IHashObject result = new HashObject();
            result["retcode"] = regResult.retCode;
            // A negative retCode adds a failure message. Otherwise the result carries only
            // retcode.
            if (regResult.retCode < 0) result["retmsg"] = "提交注册信息失败，请检查后重试。";
            return result;
        }
    }
}
