/*
 * Gathers company settings, session values from DogInfo, bill and login-user counts, product data
 * and a GUID into an AutoValidInfo. It then decides whether validation is due: by bill count when
 * the stored sign is 2, otherwise by date. Only when validation is due does it hand the info to
 * AutoValidClass.AutoValid. Results come back through the OnValided event, which writes the new
 * limit into the database of the account named at construction. The same GUID is kept in both a
 * system table and an account table, and any exception in Valid ends it silently.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Management;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;


namespace ServerCommonLibrary.Dog
{
    public class AutoValid    //自动验证类
    {
        /// <summary>
        /// Created once per instance in the constructor, which also subscribes ValidEvent to its
        /// OnValided event.
        /// </summary>
        private AutoValidClass FAutoValidClass;

        /// <summary>
        /// Catalog name that ValidEvent substitutes into the connection string.
        /// </summary>
        private string AccountName = "";

        public AutoValid(string accountName)
        {
            AccountName = accountName;
            FAutoValidClass = new AutoValidClass();
            FAutoValidClass.OnValided += (FValidEventInfo) => { this.ValidEvent(FValidEventInfo); };
        }

        private void ValidEvent(ValidEventInfo FValidEventInfo)
        {
            // String Replace is case-sensitive and exact: if the configured string lacks the
            // literal "Initial Catalog=Master;", it is left unchanged and ValidEvent writes to
            // whatever catalog it names.
            string FConfigConnString = System.Configuration.ConfigurationManager.ConnectionStrings["CarpaDbConn"].ToString().Replace("Initial Catalog=Master;",
                string.Format("Initial Catalog={0};", AccountName));
            using (Galbenia.Web.Script.DbHelper FDbHelper = new DbHelper(FConfigConnString, true))
            {
                AccountSecInfo FAccountSecInfo = new AccountSecInfo(FDbHelper);
                // Sign 2 means the limit is a bill count, so only ValidBillCount is stored; any
                // other sign stores ValidDate instead.
                if (FValidEventInfo.ValidSign == 2) FAccountSecInfo.ValidBillCount = FValidEventInfo.ValidBillCount;
                else FAccountSecInfo.ValidDate = FValidEventInfo.ValidDate;
            }
        }

        public void Valid()
        {
            // Valid reads through the default helper from AppUtils, not through the
            // account-specific connection that ValidEvent builds.
            using (Galbenia.Web.Script.DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The empty catch swallows every exception, so a failure at any step stops the
                // check without validating or updating the GUID.
                try
                {
                    string sqlText;
                    AccountSecInfo FAccountSecInfo = new AccountSecInfo(dbHelper);
                    Int32 FValidSign = FAccountSecInfo.ValidSign;
                    string FStoreDate = FAccountSecInfo.ValidDate;
                    Int32 FValidCount = FAccountSecInfo.ValidBillCount;
                    //初始化
                    if (FValidSign != 2)
                    {
                        // Any sign other than 2 is normalized to 1, meaning date mode. A missing
                        // date takes the first valid date from AutoValidClass, and a stored date
                        // has its slashes turned into dashes, so yyyy/MM/dd becomes yyyy-MM-dd.
                        FValidSign = 1;
                        if (string.IsNullOrEmpty(FStoreDate))
                            FStoreDate = FAutoValidClass.GetFristValidDate;
                        else FStoreDate = FStoreDate.Replace("/", "-");
                    }
                    sqlText = @"select subname, subvalue from t_gbl_sysdatacw where subname in
                                ('address', 'companyfullname', 'PostCode', 'tel', 'LegalMan')";
                    DataTable FConfigSet = dbHelper.ExecuteSQL(sqlText);
                    AutoValidInfo FAutoValidInfo = new AutoValidInfo();
                    FAutoValidInfo.Address = CommonFunc.GetSubValue(FConfigSet, "address");
                    FAutoValidInfo.CompanyName = CommonFunc.GetSubValue(FConfigSet, "companyfullname");
                    FAutoValidInfo.PostCode = CommonFunc.GetSubValue(FConfigSet, "postcode");
                    FAutoValidInfo.TelePhone = CommonFunc.GetSubValue(FConfigSet, "tel");
                    FAutoValidInfo.LinkMan = CommonFunc.GetSubValue(FConfigSet, "legalman");
                    FAutoValidInfo.DogNumber = ServerCommonLibrary.Dog.DogInfo.DogNo;
                    FAutoValidInfo.CardNumber = ServerCommonLibrary.Dog.DogInfo.UserCardNo;
                    FAutoValidInfo.CertNo = GetCertNo();
                    FAutoValidInfo.UserCount = DogInfo.UserCount;
                    // The account count is always sent as 0.
                    FAutoValidInfo.AccountCount = 0;
                    FAutoValidInfo.DogCompanyName = DogInfo.Company;
                    FAutoValidInfo.Region = DogInfo.Area;
                    // Only non-draft bills are counted; rows whose Draft is NULL also drop out,
                    // because SQL's <> comparison is not true for NULL.
                    sqlText = @"Select Count(*) From DlyNdx Where Draft <> 1";
                    FAutoValidInfo.BillCount = dbHelper.ExecuteIntSQL(sqlText);
                    // Counts login users, excluding the one with ETypeId '00000'.
                    sqlText = @"Select Count(*) From T_Gbl_LoginUser Where ETypeId <> '00000'";
                    FAutoValidInfo.LoginUserCount = dbHelper.ExecuteIntSQL(sqlText);
                    TDogProductInfo FProductInfo =
                        DogCommon.GetDogProductInfo(SysDef.GetDogProductType());
                    FAutoValidInfo.ProductTypeCode = FProductInfo.ProductSeries;
                    FAutoValidInfo.ProductCode = FProductInfo.ProductNo;
                    FAutoValidInfo.ProductName = "《管家婆》财贸双全.Net";
                    FAutoValidInfo.ProductVersion = " V18.5";
                    // The GUID is looked up in the system database first. If that is empty, it
                    // falls back to the account table and copies the value to the system table; if
                    // not, the system value overwrites the account table.
                    sqlText = @"Select SubValue From IndustryTradeSystem.dbo.SysConfig Where SubName = 'Guid'";
                    DataRow FSelectRow = CommonFunc.ExecuteFirstRowSQL(dbHelper, sqlText);
                    if (FSelectRow != null) FAutoValidInfo.Uid = FSelectRow["subvalue"].ToString();
                    if (string.IsNullOrEmpty(FAutoValidInfo.Uid))
                    {
                        // 判断账套的guid
                        sqlText = @"Select InfoValue From T_Gbl_AccountInfoCom Where InfoName = 'Guid'";
                        FSelectRow = CommonFunc.ExecuteFirstRowSQL(dbHelper, sqlText);
                        if (FSelectRow != null) FAutoValidInfo.Uid = FSelectRow["infovalue"].ToString();
                        if (!string.IsNullOrEmpty(FAutoValidInfo.Uid))
                        {
                            sqlText = @"Update IndustryTradeSystem.dbo.SysConfig Set SubValue = @SubValue Where SubName = 'Guid'";
                            dbHelper.AddParameter("@SubValue", FAutoValidInfo.Uid);
                            dbHelper.ExecuteNonQuerySQL(sqlText);
                        }
                    }
                    else
                    {
                        sqlText = @"Update T_Gbl_AccountInfoCom Set InfoValue = @InfoValue Where InfoName = 'Guid'";
                        dbHelper.AddParameter("@InfoValue", FAutoValidInfo.Uid);
                        dbHelper.ExecuteNonQuerySQL(sqlText);
                    }
                    if (FValidSign == 2)
                    {
                        // In count mode validation is skipped while bills do not exceed the stored
                        // count: with a stored count of 500, 480 or 500 bills return here and 501
                        // proceeds.
                        if (FAutoValidInfo.BillCount <= FValidCount) return;
                    }
                    else FAutoValidInfo.ValidDate = FStoreDate;
                    // In date mode, the normalized date is written back and the method stops while
                    // the current time is not past the stored date.
                    if (FValidSign != 2 && DateTime.Now <= AppUtils.ToDateTime(FStoreDate))
                    {
                        FAccountSecInfo.ValidDate = FStoreDate;
                        return;
                    }
                    // FUid keeps the GUID from before AutoValid runs; if it was empty, whatever
                    // Uid holds after the call is written to both tables in one batch.
                    string FUid = FAutoValidInfo.Uid;
                    FAutoValidClass.AutoValidInfo = FAutoValidInfo;
                    FAutoValidClass.AutoValid();
                    if (string.IsNullOrEmpty(FUid))
                    {
                        sqlText = @"Update IndustryTradeSystem.dbo.SysConfig Set SubValue = @GuidValue Where SubName = 'Guid'

                                Update T_Gbl_AccountInfoCom Set InfoValue = @GuidValue Where InfoName = 'Guid'";
                        dbHelper.AddParameter("@GuidValue", FAutoValidInfo.Uid);
                        dbHelper.ExecuteNonQuerySQL(sqlText);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Returns the cert code, preferring fresh network data. If the network test fails, both
        /// strings stay empty and the type stays 0, so the condition below is false and the
        /// database copy is loaded. Saving happens only when the type is 0 and at least one value
        /// is non-blank; a non-zero type from the network also loads from the database, overwriting
        /// both values.
        /// </summary>
        private string GetCertNo()
        {
            string FCertCode = "";
            string FPugDogNo = "";
            Int32 FPugDogType = 0;
            string FPostMessage = "";
            if (DogClass.TestNetWork()) DogClass.GetCertInfo(ref FCertCode, ref FPugDogNo, ref FPugDogType,
                ref FPostMessage);
            using (Galbenia.Web.Script.DbHelper FDbHelper = AppUtils.CreateDBHelper())
            {
                if (FPugDogType == 0 && (!string.IsNullOrEmpty(FCertCode.Trim()) || !string.IsNullOrEmpty(FPugDogNo.Trim())))
                    CommonFunc.SaveCertInfo(FDbHelper, FCertCode, FPugDogNo);
                else CommonFunc.LoadDbCertInfo(FDbHelper, ref FCertCode, ref FPugDogNo);
            }
            return FCertCode;
        }
    }

}
