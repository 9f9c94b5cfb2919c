/*
 * Backs the plug-in online registration page: page start-up fills the registration contact fields,
 * and a web method submits a registration. The contact details are held on PlugInOnlineRegManage,
 * which this class both reads and writes. Initialize seeds them from the online verifier when
 * online verification is on and no company name is stored yet, then copies them into the page
 * context. SubmitRegister overwrites them from the client's form and then registers the plug-in.
 */
using System.Web;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.OnlineVerify;
using ServerCommonLibrary.PlugIn;

namespace CommonServer.PlugIn
{
    public class PlugInOnlinePubRegService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // Seeding happens only while the company name is empty. Once a name is stored, whether
            // by this copy or by a submission, later page loads keep the stored values instead of
            // the verifier's.
            if (VersionSystem.OnlineVerify &&
                string.IsNullOrEmpty(PlugInOnlineRegManage.PlugInCompanyName))
            {
                PlugInOnlineRegManage.PlugInCompanyName = OnlineVerifier.Company;
                PlugInOnlineRegManage.PlugInAddress = OnlineVerifier.Address;
                PlugInOnlineRegManage.PlugInContact = OnlineVerifier.Contact;
                PlugInOnlineRegManage.PlugInTelephone = OnlineVerifier.Telephone;
                PlugInOnlineRegManage.PlugInEMail = OnlineVerifier.EMail;
                PlugInOnlineRegManage.PlugInMobile = OnlineVerifier.Cellphone;
            }

            Context["CompanyName"] = PlugInOnlineRegManage.PlugInCompanyName;
            Context["Address"] = PlugInOnlineRegManage.PlugInAddress;
            Context["Contact"] = PlugInOnlineRegManage.PlugInContact;
            Context["Telephone"] = PlugInOnlineRegManage.PlugInTelephone;
            Context["EMail"] = PlugInOnlineRegManage.PlugInEMail;
            Context["Mobile"] = PlugInOnlineRegManage.PlugInMobile;

            // ChargeVisible is decided by the plug-in file named in the page parameters, not by
            // the contact fields.
            Context["ChargeVisible"] = PlugInOnlineRegManage.PlugInForCharge(
                                                    PageParams.GetValue<string>("PlugInFileName"));
        }

        [NeedSyncProxy]
        [WebMethod]
        public IHashObject SubmitRegister(IHashObject data)
        {
            string company = data.GetValue<string>("company");
            string address = data.GetValue<string>("address");
            string contact = data.GetValue<string>("contact");
            string telephone = data.GetValue<string>("telephone");
            string email = data.GetValue<string>("email");
            string cellphone = data.GetValue<string>("cellphone");

            string pluginFileName = data.GetValue<string>("pluginfilename");
            string pluginCaption = data.GetValue<string>("plugincaption");
            string pluginDeveloper = data.GetValue<string>("plugindeveloper");
            // Blank fields are handled in two ways. Company, contact and mobile keep their
            // previous stored value, while address, telephone and email are reset to an empty
            // string. For example, submitting only a company name keeps the old contact but
            // empties the old address.
            PlugInOnlineRegManage.PlugInCompanyName = string.IsNullOrEmpty(company) ?
                            PlugInOnlineRegManage.PlugInCompanyName : company;
            PlugInOnlineRegManage.PlugInAddress = string.IsNullOrEmpty(address) ? "" : address;
            PlugInOnlineRegManage.PlugInContact = string.IsNullOrEmpty(contact) ?
                            PlugInOnlineRegManage.PlugInContact : contact;
            PlugInOnlineRegManage.PlugInTelephone = string.IsNullOrEmpty(telephone) ? "" : telephone;
            PlugInOnlineRegManage.PlugInEMail = string.IsNullOrEmpty(email) ? "" : email;
            PlugInOnlineRegManage.PlugInMobile = string.IsNullOrEmpty(cellphone) ?
                            PlugInOnlineRegManage.PlugInMobile : cellphone;

            // The contact fields are stored before the register call. Its code and message go back
            // to the client under retcode and retmsg.
            PlugInRegisterResult result = PlugInOnlineRegManage.RegisterPlugIn(pluginFileName, pluginCaption, pluginDeveloper);
            IHashObject ret = new HashObject();
            ret["retcode"] = result.retCode;
            ret["retmsg"] = result.retMsg;
            return ret;
        }

        [WebMethod]
        public void AddPlugInInfo(string AFileName, string APlugInCaption, string ADeveloperName)
        {
            // Passes the three values straight through to AddPlugInInfomation, with no
            // registration step.
            PlugInOnlineRegManage.AddPlugInInfomation(AFileName, APlugInCaption, ADeveloperName);
        }
    }

}
