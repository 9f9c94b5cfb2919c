/*
 * Stores and reads the logged-in user's identity and the current account set (database name,
 * display name, order, expiry flag and login identifier) as string-keyed entries in
 * AppUtils.CurrentSession, so every value belongs to the session and not to a CurrentUser
 * instance. The instance properties and the static Get methods read the same session keys, so any
 * CurrentUser instance and the static API see one shared state. UserHashObject moves the whole set
 * at once: its setter copies ten hash entries into their session keys, and its getter rebuilds an
 * equivalent hash from those keys through the static getters.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Security.Cryptography;
using Galbenia.XiWa;
using Galbenia.Web.Script;

namespace ServerCommonLibrary.Common
{
    /// <summary>
    ///<para>用户属性类。</para>
    ///</summary>
    public class CurrentUser
    { 
        /// <summary>
        ///<para>用户ID。</para>
        ///</summary> 
        public string TypeId
        {
            get
            {
                // ToString is called directly on the stored value, so if an entry was never set
                // and the lookup yields null this throws NullReferenceException instead of
                // returning an empty string; the same holds for every other string getter here
                // except GetCurrentHostName.
                return AppUtils.CurrentSession["CurrentUserId"].ToString();
            }
            set
            { 
                // Writes straight into the session, so the value is seen by every CurrentUser
                // instance and by the static getters for the rest of the session.
                AppUtils.CurrentSession["CurrentUserId"] = value;
            }
        } 

        /// <summary>
        ///<para>用户姓名。</para>
        ///</summary> 
        public string FullName
        {
            get
            {
                return AppUtils.CurrentSession["CurrentUserName"].ToString();
            }
            set
            {
                AppUtils.CurrentSession["CurrentUserName"] = value;
            }
        } 

        /// <summary>
        ///<para>用户编号。</para>
        ///</summary> 
        public string UserCode
        {
            get
            {
                return AppUtils.CurrentSession["CurrentUserCode"].ToString();
            }
            set
            {
                AppUtils.CurrentSession["CurrentUserCode"] = value;
            }
        } 

        /// <summary>
        ///<para>是否是管理员。0:否，1:是。</para>
        ///</summary> 
        public int IsAdmin
        {
            get
            {
                // The stored value is turned into text and then parsed, so whatever was stored
                // must print as integer text; 1 stored as int gives "1" and then 1, while a null
                // or non-numeric entry throws.
                return int.Parse(AppUtils.CurrentSession["CurrentIsAdmin"].ToString());
            }
            set
            {
                AppUtils.CurrentSession["CurrentIsAdmin"] = value;
            }
        } 

        /// <summary>
        ///<para>登陆日期。</para>
        ///</summary> 
        public string LogOnDate
        {
            get
            {
                return AppUtils.CurrentSession["CurrentLoginDate"].ToString();
            }
            set
            {
                AppUtils.CurrentSession["CurrentLoginDate"] = value;
            }
        } 

        /// <summary>
        ///<para>当前账套数据库名。</para>
        ///</summary> 
        public string PubDataBaseName
        {
            get
            {
                return AppUtils.CurrentSession["CurrentPubDBName"].ToString();
            }
            set
            {
                AppUtils.CurrentSession["CurrentPubDBName"] = value;
            }
        } 

        /// <summary>
        ///<para>当前账套名称。</para>
        ///</summary> 
        public string PubAccountName
        {
            get
            {
                return AppUtils.CurrentSession["CurrentPubAccountName"].ToString();
            }
            set
            {
                AppUtils.CurrentSession["CurrentPubAccountName"] = value;
            }
        } 

        /// <summary>
        ///<para>当前账套序号。</para>
        ///</summary> 
        public int PubDataBaseOrder
        {
            get
            {
                // Conversion goes through AppUtils.ToInt32 rather than int.Parse, unlike IsAdmin,
                // so how absent or odd values are handled depends on that helper.
                return AppUtils.ToInt32(AppUtils.CurrentSession["CurrentPubDBOrder"]);
            }
            set
            {
                AppUtils.CurrentSession["CurrentPubDBOrder"] = value;
            }
        } 

        /// <summary>
        ///<para>当前账套是否过期。</para>
        ///</summary> 
        public int PubAccountFormally
        {
            get
            {
                return AppUtils.ToInt32(AppUtils.CurrentSession["CurrentPubAccountFormally"]);
            }
            set
            {
                AppUtils.CurrentSession["CurrentPubAccountFormally"] = value;
            }
        }
        /// <summary>
        ///<para>当前账套登录标识。</para>
        ///</summary> 
        public string LogOnGuid
        {
            get
            {
                return AppUtils.CurrentSession["CurrentGuid"].ToString();
            }
            set
            {
                AppUtils.CurrentSession["CurrentGuid"] = value;
            }
        }

        /// <summary>
        ///<para>当前帐套登陆HashObject Json Set属性。</para>
        ///</summary> 
        public IHashObject UserHashObject
        {
            get
            {
                // Delegates to the static builder, so reading this property throws the same "not
                // logged in" exception as GetCurrentUserId when no user id is stored.
                return GetCurrentUserHashObject();
            }
            set 
            {
                // Hash key names differ from the session key names (for example "TypeID" goes to
                // CurrentUserId, "LoginDate" to CurrentLoginDate, "LogOnGuid" to CurrentGuid);
                // these pairs must match those in GetCurrentUserHashObject for a set followed by a
                // get to return the same values. Values are stored as they are, without
                // conversion.
                AppUtils.CurrentSession["CurrentUserId"] = value["TypeID"];
                AppUtils.CurrentSession["CurrentUserName"] = value["FullName"];
                AppUtils.CurrentSession["CurrentUserCode"] = value["UserCode"];
                AppUtils.CurrentSession["CurrentIsAdmin"] = value["IsAdmin"];
                AppUtils.CurrentSession["CurrentLoginDate"] = value["LoginDate"];
                AppUtils.CurrentSession["CurrentPubDBName"] = value["PubDBName"];
                AppUtils.CurrentSession["CurrentPubAccountName"] = value["PubAccountName"];
                AppUtils.CurrentSession["CurrentPubDBOrder"] = value["PubDBOrder"];
                AppUtils.CurrentSession["CurrentPubAccountFormally"] = value["PubAccountFormally"];
                AppUtils.CurrentSession["CurrentGuid"] = value["LogOnGuid"]; 
            }
        }

        #region 静态方法

        #region 当前帐套信息GetMethod
        ///<summary>
        ///<para>获取当前帐套用户ID。</para>
        /// </summary>
        public static string GetCurrentUserId()
        {
            // The direct cast to string means a non-string value stored under this key throws
            // InvalidCastException before the empty check runs.
            string Guid = (string)AppUtils.CurrentSession["CurrentUserId"];
            // Both null and "" count as not logged in, which makes this the only getter that turns
            // a missing user into a descriptive exception.
            if (string.IsNullOrEmpty(Guid))
            {
                throw new Exception("没有登录，连接账套失败。");
            }

            return Guid;
        }
        ///<summary>
        ///<para>获取当前帐套用户姓名。</para>
        /// </summary>
        public static string GetCurrentUserName()
        {
            return AppUtils.CurrentSession["CurrentUserName"].ToString();
        }
        ///<summary>
        ///<para>获取当前帐套用户编码。</para>
        /// </summary>
        public static string GetCurrentUserCode()
        {
            return AppUtils.CurrentSession["CurrentUserCode"].ToString();
        }
        ///<summary>
        ///<para>获取当前帐套用户是否是管理员。</para>
        /// </summary>
        public static int GetCurrentIsAdmin()
        {
            // Same parse rule as the IsAdmin property: the stored value must print as integer
            // text.
            return int.Parse(AppUtils.CurrentSession["CurrentIsAdmin"].ToString());
        }
        ///<summary>
        ///<para>获取当前帐套用户登陆日期。</para>
        /// </summary>
        public static string GetCurrentLogOnDate()
        {
            return AppUtils.CurrentSession["CurrentLoginDate"].ToString();
        }
        ///<summary>
        ///<para>获取当前帐套用户登陆帐套名。</para>
        /// </summary>
        public static string GetCurrentPubDBName()
        {
            return AppUtils.CurrentSession["CurrentPubDBName"].ToString();
        }
        ///<summary>
        ///<para>获取当前用户登陆账套名称。</para>
        /// </summary>
        public static string GetCurrentPubAccountName()
        {
            return AppUtils.CurrentSession["CurrentPubAccountName"].ToString();
        }
        ///<summary>
        ///<para>获取当前用户登陆账套序号。</para>
        /// </summary>
        public static int GetCurrentPubDBOrder()
        {
            return AppUtils.ToInt32(AppUtils.CurrentSession["CurrentPubDBOrder"]);
        }
        ///<summary>
        ///<para>获取当前用户登陆账套是否过期。</para>
        /// </summary>
        public static int GetCurrentPubAccountFormally()
        {
            return AppUtils.ToInt32(AppUtils.CurrentSession["CurrentPubAccountFormally"]);
        }
        ///<summary>
        ///<para>获取当前用户登陆账套唯一标识。</para>
        /// </summary>
        public static string GetCurrentLogOnGuid()
        {
            return AppUtils.CurrentSession["CurrentGuid"].ToString();
        }

        /// <summary>
        /// <para>WEB接口调用结果以HashObject类型返回。</para>
        /// </summary>
        public static IHashObject GetCurrentUserHashObject()
        {
            // Uses the same key names that the UserHashObject setter reads, so the hash can be
            // written back unchanged. GetCurrentUserId runs first, so an unlogged session throws
            // before any other entry is read. IsAdmin, PubDBOrder and PubAccountFormally are
            // stored in the hash as ints, not strings.
            HashObject ho = new HashObject();
            ho["TypeID"] = GetCurrentUserId();
            ho["FullName"] = GetCurrentUserName();
            ho["UserCode"] = GetCurrentUserCode();
            ho["IsAdmin"] = GetCurrentIsAdmin();
            ho["LoginDate"] = GetCurrentLogOnDate();
            ho["PubDBName"] = GetCurrentPubDBName();
            ho["PubAccountName"] = GetCurrentPubAccountName();
            ho["PubDBOrder"] = GetCurrentPubDBOrder();
            ho["PubAccountFormally"] = GetCurrentPubAccountFormally();
            ho["LogOnGuid"] = GetCurrentLogOnGuid();
            return ho;
        }
        /// <summary>
        /// 获取当前登录用户主机名
        /// </summary>
        public static string GetCurrentHostName()
        {
            // Unlike the other getters this checks for null first and falls back to an empty
            // string, so it never throws on a missing entry.
            if (AppUtils.CurrentSession["localName"] != null)
                return AppUtils.CurrentSession["localName"].ToString();
            else
                return "";
        }

        #endregion

        #endregion
    }
}
