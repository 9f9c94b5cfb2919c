/*
 * Wraps one session with a hardware key (dog). Setting DogProductType pulls the series, product
 * number and password from DogCommon's table. Login passes them to DogClass and stores the key
 * number and user count. FindKey and WriteRegInfo move registration details between the key and
 * the public fields, which callers edit between the two calls. DogCommon.IniDogProductInfo has to
 * have run before DogProductType is set, or the copied values are empty strings.
 */
namespace ServerCommonLibrary.Dog
{
    public class HaspKey
    {
        #region 变量
        private TDogProductType productType;
        private string ProductSeries = "";
        private string ProductNo = "";
        private string PassWord = "";

        /// <summary>
        /// Gate for CheckUpdateValid; it starts true, and while it is true every check goes to
        /// DogClass.
        /// </summary>
        private bool needCheckUpdateValid = true;

        public string DogNo;
        public string Company;
        public string Telephone;
        public string Mobile;
        public string EMail;
        public string Area;
        public string UserCardNo;
        public int RegFlag;
        public string FirstDate;
        public string RegDate;
        /// <summary>
        /// Filled only by FindKey; WriteRegInfo does not send this field back to the key.
        /// </summary>
        public string dVersion;
        public int UseFlag;
        public int IsSubmit;
        public string ProductType;//普通加密锁、网络加密锁
        /// <summary>
        /// Set from the key's UserNumber on a successful Login and stays 0 otherwise.
        /// </summary>
        public int UserCount = 0;//客户数
        #endregion

        #region 方法

        public HaspKey()
        {
            // ClearDogInfo leaves DogNo, ProductType and UserCount alone, so ProductType is set
            // here; DogNo stays null until a successful Login.
            ClearDogInfo();
            ProductType = "";
        }

        public TDogProductType DogProductType
        {
            get 
            {
                return productType;
            }
            set
            {
                // Only the strings are copied out, so later Login calls use the values read at the
                // moment the type was set; an unknown type, or one set before the table is
                // initialised, yields three empty strings.
                productType = value;
                TDogProductInfo dogInfo = DogCommon.GetDogProductInfo(value);
                ProductSeries = dogInfo.ProductSeries;
                ProductNo = dogInfo.ProductNo;
                PassWord = dogInfo.PassWord;
            }
        }

        public bool Login()
        {
            try
            {
                TProductInfo productInfo = default(TProductInfo);
                productInfo.ProductSeries = ProductSeries;
                productInfo.ProductNo = ProductNo;
                // The struct is passed by ref so the key call can fill DogNo, UserNumber and
                // ProductNo; they are copied into this object only when the call returns true.
                if (DogClass.DogLogin(ref productInfo, PassWord))
                {
                    DogNo = productInfo.DogNo;
                    UserCount = productInfo.UserNumber;
                    // ProductType receives the key's product number string, not the enum value.
                    ProductType = productInfo.ProductNo;
                    return true;
                }
                else
                    return false;
            }
            catch
            {
                // Any exception from the key library becomes false, and the earlier DogNo and
                // UserCount stay in place.
                return false;
            }
        }

        public void Logout()
        {
            DogClass.Logout();
        }

        public int CheckUpdateValid(ref int ADay)
        {
            // When the flag is false, 1 is returned and ADay is left untouched; otherwise the key
            // library's code is returned as is and it may write ADay.
            if (needCheckUpdateValid)
            {
                return DogClass.CheckDogUpdateValid(ref ADay);
            }
            else
                return 1;
        }

        public bool FindKey()
        {
            TRegisterData regData = default(TRegisterData);
            int result = DogClass.ReadRegisterData(ref regData);
            // Clearing comes after the read but before the result check, so a failed read (any
            // result other than 1) leaves every registration field empty rather than stale; DogNo
            // and UserCount are not cleared.
            ClearDogInfo();
            if (result == 1)
            {
                Company = regData.CompanyName;
                Telephone = regData.Telephone;
                Mobile = regData.Mobile;
                EMail = regData.EMail;
                Area = regData.Area;
                UserCardNo = regData.UserCardNo;
                RegFlag = regData.RegFlag;
                FirstDate = regData.FirstUseDate;
                RegDate = regData.RegDate;
                dVersion = regData.DVersion;
                UseFlag = regData.UseFlag;
                IsSubmit = regData.IsSubmit;
                return true;
            }
            return false;
        }

        public bool WriteRegInfo()
        {
            try
            {
                // The key receives the current public fields, except DVersion, which is always the
                // constant 180 rather than dVersion.
                TRegisterData regData = new TRegisterData { 
                        CompanyName = this.Company, 
                        Telephone = this.Telephone,
                        Mobile = this.Mobile,
                        EMail = this.EMail,
                        Area = this.Area,
                        UserCardNo = this.UserCardNo,
                        FirstUseDate = this.FirstDate,
                        RegDate = this.RegDate,
                        DVersion = "180",
                        RegFlag = this.RegFlag,
                        UseFlag = this.UseFlag,
                        IsSubmit = this.IsSubmit                       
                };

                // Only a return of exactly 1 counts as written; any other code, or an exception,
                // gives false.
                if (DogClass.WriteRegisterData(regData) == 1)
                    return true;
                else
                    return false;
            }
            catch 
            {
                return false;
            }
        }

        private void ClearDogInfo()
        {
            Company = "";
            Telephone = "";
            Mobile = "";
            EMail = "";
            Area = "";
            UserCardNo = "";
            RegFlag = 0;
            FirstDate = "";
            RegDate = "";
            dVersion = "";
            UseFlag = 0;
            IsSubmit = 0;
        }
        #endregion
    }
}
