/*
 * Keeps dongle and registration values in the current session under fixed string keys, so every
 * DogInfo instance and the static getters see the same per-session data. The instance properties
 * read and write the values. Their getters call ToString or ToInt32 with no null check, whereas
 * the static read-only getters return "" or 0 when the session value is null. ClearDogInfo resets
 * all fourteen keys, so afterwards the instance string getters find empty strings instead of null.
 * AutoValid reads several of the static values when it builds its validation data.
 */
using System;
using System.Management;

namespace ServerCommonLibrary.Dog
{
    public class DogInfo
    {
        /// <summary>
        /// The session key is "PugDogNo", while its static reader below is named DogNo.
        /// </summary>
        public string PugDogNo
        {
            get { return Common.AppUtils.CurrentSession["PugDogNo"].ToString(); }
            set { Common.AppUtils.CurrentSession["PugDogNo"] = value; }
        }

        public string DogCompany
        {
            get { return Common.AppUtils.CurrentSession["DogCompany"].ToString(); }
            set { Common.AppUtils.CurrentSession["DogCompany"] = value; }
        }

        public string DogTelephone
        {
            get { return Common.AppUtils.CurrentSession["DogTelephone"].ToString(); }
            set { Common.AppUtils.CurrentSession["DogTelephone"] = value; }
        }

        public string DogMobile
        {
            get { return Common.AppUtils.CurrentSession["DogMobile"].ToString(); }
            set { Common.AppUtils.CurrentSession["DogMobile"] = value; }
        }

        public string DogEMail
        {
            get { return Common.AppUtils.CurrentSession["DogEMail"].ToString(); }
            set { Common.AppUtils.CurrentSession["DogEMail"] = value; }
        }

        public string DogArea
        {
            get { return Common.AppUtils.CurrentSession["DogArea"].ToString(); }
            set { Common.AppUtils.CurrentSession["DogArea"] = value; }
        }

        public string DogUserCardNo
        {
            get { return Common.AppUtils.CurrentSession["DogUserCardNo"].ToString(); }
            set { Common.AppUtils.CurrentSession["DogUserCardNo"] = value; }
        }

        /// <summary>
        /// Stored as whatever value is assigned and converted back through AppUtils.ToInt32 on
        /// read; DogUseFlag and DogUserCount work the same way.
        /// </summary>
        public Int32 DogRegFlag
        {
            get { return Common.AppUtils.ToInt32(Common.AppUtils.CurrentSession["DogRegFlag"]); }
            set { Common.AppUtils.CurrentSession["DogRegFlag"] = value; }
        }

        public string DogFirstDate
        {
            get { return Common.AppUtils.CurrentSession["DogFirstDate"].ToString(); }
            set { Common.AppUtils.CurrentSession["DogFirstDate"] = value; }
        }

        public string DogRegDate
        {
            get { return Common.AppUtils.CurrentSession["DogRegDate"].ToString(); }
            set { Common.AppUtils.CurrentSession["DogRegDate"] = value; }
        }

        public Int32 DogUseFlag
        {
            get { return Common.AppUtils.ToInt32(Common.AppUtils.CurrentSession["DogUseFlag"]); }
            set { Common.AppUtils.CurrentSession["DogUseFlag"] = value; }
        }

        public Int32 DogUserCount
        {
            get { return Common.AppUtils.ToInt32(Common.AppUtils.CurrentSession["DogUserCount"]); }
            set { Common.AppUtils.CurrentSession["DogUserCount"] = value; }
        }

        public string DogCertCode
        {
            get { return Common.AppUtils.CurrentSession["DogCertCode"].ToString(); }
            set { Common.AppUtils.CurrentSession["DogCertCode"] = value; }
        }

        public string DogSafeCode
        {
            get { return Common.AppUtils.CurrentSession["DogSafeCode"].ToString(); }
            set { Common.AppUtils.CurrentSession["DogSafeCode"] = value; }
        }

        /// <summary>
        /// String keys are reset to "" and the three integer keys to 0. Any new property added to
        /// this class needs a matching line here, or it keeps its old value after a clear.
        /// </summary>
        public void ClearDogInfo()
        {
            Common.AppUtils.CurrentSession["PugDogNo"] = "";
            Common.AppUtils.CurrentSession["DogCompany"] = "";
            Common.AppUtils.CurrentSession["DogTelephone"] = "";
            Common.AppUtils.CurrentSession["DogMobile"] = "";
            Common.AppUtils.CurrentSession["DogEMail"] = "";
            Common.AppUtils.CurrentSession["DogArea"] = "";
            Common.AppUtils.CurrentSession["DogUserCardNo"] = "";
            Common.AppUtils.CurrentSession["DogRegFlag"] = 0;
            Common.AppUtils.CurrentSession["DogFirstDate"] = "";
            Common.AppUtils.CurrentSession["DogRegDate"] = "";
            Common.AppUtils.CurrentSession["DogUseFlag"] = 0;
            Common.AppUtils.CurrentSession["DogUserCount"] = 0;
            Common.AppUtils.CurrentSession["DogCertCode"] = "";
            Common.AppUtils.CurrentSession["DogSafeCode"] = "";
        }

        /// <summary>
        /// Static counterparts use the same keys without the instance's null risk. The null test
        /// indexes the session a second time before converting, and a cleared value reads as "".
        /// </summary>
        public static string DogNo
        { get { return (Common.AppUtils.CurrentSession["PugDogNo"] == null) ? "" : Common.AppUtils.CurrentSession["PugDogNo"].ToString(); } }

        public static string Company
        { get { return (Common.AppUtils.CurrentSession["DogCompany"] == null) ? "" : Common.AppUtils.CurrentSession["DogCompany"].ToString(); } }

        public static string Telephone
        { get { return (Common.AppUtils.CurrentSession["DogTelephone"] == null) ? "" : Common.AppUtils.CurrentSession["DogTelephone"].ToString(); } }

        public static string Mobile
        { get { return (Common.AppUtils.CurrentSession["DogMobile"] == null) ? "" : Common.AppUtils.CurrentSession["DogMobile"].ToString(); } }

        public static string EMail
        { get { return (Common.AppUtils.CurrentSession["DogEMail"] == null) ? "" : Common.AppUtils.CurrentSession["DogEMail"].ToString(); } }

        public static string Area
        { get { return (Common.AppUtils.CurrentSession["DogArea"] == null) ? "" : Common.AppUtils.CurrentSession["DogArea"].ToString(); } }

        public static string UserCardNo
        { get { return (Common.AppUtils.CurrentSession["DogUserCardNo"] == null) ? "" : Common.AppUtils.CurrentSession["DogUserCardNo"].ToString(); } }

        /// <summary>
        /// Integer statics return 0 both for a null value and after ClearDogInfo, so the two states
        /// look the same to callers.
        /// </summary>
        public static Int32 RegFlag
        { get { return (Common.AppUtils.CurrentSession["DogRegFlag"] == null) ? 0 : Common.AppUtils.ToInt32(Common.AppUtils.CurrentSession["DogRegFlag"]); } }

        public static string FirstDate
        { get { return (Common.AppUtils.CurrentSession["DogFirstDate"] == null) ? "" : Common.AppUtils.CurrentSession["DogFirstDate"].ToString(); } }

        public static string RegDate
        { get { return (Common.AppUtils.CurrentSession["DogRegDate"] == null) ? "" : Common.AppUtils.CurrentSession["DogRegDate"].ToString(); } }

        public static Int32 UseFlag
        { get { return (Common.AppUtils.CurrentSession["DogUseFlag"] == null) ? 0 : Common.AppUtils.ToInt32(Common.AppUtils.CurrentSession["DogUseFlag"]); } }

        /// <summary>
        /// AutoValid copies this value into its UserCount; it is 0 when the session has no value.
        /// </summary>
        public static Int32 UserCount
        { get { return (Common.AppUtils.CurrentSession["DogUserCount"] == null) ? 0 : Common.AppUtils.ToInt32(Common.AppUtils.CurrentSession["DogUserCount"]); } }

        public static string CertCode
        { get { return (Common.AppUtils.CurrentSession["DogCertCode"] == null) ? "" : Common.AppUtils.CurrentSession["DogCertCode"].ToString(); } }

        /// <summary>
        /// Last of the fourteen static readers, mirroring the DogSafeCode instance property.
        /// </summary>
        public static string SafeCode
        { get { return (Common.AppUtils.CurrentSession["DogSafeCode"] == null) ? "" : Common.AppUtils.CurrentSession["DogSafeCode"].ToString(); } }
    }
}
