/*
 * Each property get runs one scalar query, and each set runs one upsert through the helper passed
 * in. Nothing is cached, so every access goes to the database. Setting ValidDate or ValidBillCount
 * writes two rows as separate statements: first the value, then its sign.
 */
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.Dog
{
    /// <summary>
    /// 账套安全信息: the automatic validation's limit, kept in the account's T_Gbl_AccountInfoCom
    /// (InfoName, InfoValue) through the given helper. ValidSign tells which limit is in force:
    /// 1 an expiry date (ValidDate), 2 a bill count (ValidBillCount); saving one sets the sign.
    /// </summary>
    public class AccountSecInfo
    {
        private readonly DbHelper FDbHelper;

        public AccountSecInfo(DbHelper ADbHelper)
        {
            FDbHelper = ADbHelper;
        }

        public int ValidSign
        {
            get { return AppUtils.ToInt32(GetInfo("ValidSign")); }
        }

        public string ValidDate
        {
            get { return GetInfo("ValidDate"); }
            set
            {
                SetInfo("ValidDate", value);
                SetInfo("ValidSign", "1");
            }
        }

        public int ValidBillCount
        {
            get { return AppUtils.ToInt32(GetInfo("ValidBillCount")); }
            set
            {
                SetInfo("ValidBillCount", value.ToString());
                SetInfo("ValidSign", "2");
            }
        }

        private string GetInfo(string AName)
        {
            FDbHelper.AddParameter("@InfoName", AName);
            object value = FDbHelper.ExecuteScalerSQL("Select InfoValue From T_Gbl_AccountInfoCom Where InfoName = @InfoName");
            // A name with no row gives "", so ValidDate reads "" until it has been set.
            return value == null ? "" : value.ToString();
        }

        private void SetInfo(string AName, string AValue)
        {
            FDbHelper.AddParameter("@InfoName", AName);
            FDbHelper.AddParameter("@InfoValue", AValue);
            // Updates the row when the name exists and inserts it otherwise, so setting the same
            // name again does not add a second row.
            FDbHelper.ExecuteNonQuerySQL(@"if exists(Select 1 From T_Gbl_AccountInfoCom Where InfoName = @InfoName)
                                            Update T_Gbl_AccountInfoCom Set InfoValue = @InfoValue Where InfoName = @InfoName
                                          else
                                            Insert Into T_Gbl_AccountInfoCom(InfoName, InfoValue) Values(@InfoName, @InfoValue)");
        }
    }
}
