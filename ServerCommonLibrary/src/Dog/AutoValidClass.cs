/*
 * Passes licence and product details from AutoValidInfo into a SecClientLib action and turns the
 * action's Validate callback into an OnValided event. AutoValid fills four named parameter groups,
 * sets IsServer to 1 in the Computer group, and finally sets ValidateType to "Auto" and Validate
 * to 1. Execute, the IActionCallback method on the same object, accepts only that automatic
 * validation and reports either a next validation date or a bill count. GetFristValidDate reads a
 * day count from a separate action and turns it into a date.
 */
using System.Runtime.InteropServices;
using System;

namespace ServerCommonLibrary.Dog
{
    public class AutoValidInfo
    {
        public string CompanyName = "";//单位名称,用于显示是否授权
        public string TelePhone = "";//联系电话
        public string LinkMan = "";//联系人
        public string Address = "";//地址
        public string PostCode = "";//邮政编码

        public string DogNumber = "";//加密锁号
        public string CardNumber = "";//校验卡号
        public string CertNo = "";//授权序列号
        public int UserCount = 0;//正常用户数
        public int AccountCount = 0;//正常帐套数
        public string DogCompanyName = "";//加密锁机构名称

        public string Region = "";//区域
        public int BillCount = 0;//允许连续开票数
        public int LoginUserCount = 0;//允许登陆人数
        public string ProductTypeCode = "";//产品系列代码
        public string ProductCode = "";//产品代码
        public string ProductName = "";//产品名称
        public string ProductVersion = "";//产品版本
        public string ValidDate = "";//确认终端授权书截止日期
        public string Uid ="";//唯一标示
        public string Md5 = "";
    }

    public class ValidEventInfo
    {
        /// <summary>
        /// 1 means ValidDate holds the next validation date and 2 means ValidBillCount holds a bill
        /// count; Execute fills only the field matching the sign.
        /// </summary>
        public int ValidSign = 0;
        public int ValidBillCount = 0;
        public string ValidDate = "";
    }

    public class AutoValidClass : IActionCallback, IDisposable
    {
        /// <summary>
        /// Starts null and AutoValid reads it throughout, so the AutoValidInfo property must be set
        /// before calling AutoValid.
        /// </summary>
        private AutoValidInfo FAutoValidInfo;
        public ValidEvent OnValided;

        public AutoValidClass()
        {
        }

        public AutoValidInfo AutoValidInfo
        {
            get { return FAutoValidInfo; }
            set { FAutoValidInfo = value; }
        }

        public void AutoValid()
        {
            IAction action = SecClientLib.CreateAction(0);
            try
            {
                action.PC(this); //回调函数

                //加密锁唯一标识串
                if (string.IsNullOrEmpty(FAutoValidInfo.Uid))
                    FAutoValidInfo.Uid = action.GS(3, "GetUid");

                IParam Printinfo = action.CP(1, "PrintInfo");
                IParam UserInfo = action.CP(1, "UserInfo");
                IParam soft = action.CP(1, "SoftWare");
                IParam pc = action.CP(1, "Computer");

                Printinfo.PS("CompanyName", FAutoValidInfo.CompanyName).
                    PS("Tel", FAutoValidInfo.TelePhone).
                    PS("Contactor", FAutoValidInfo.LinkMan).
                    PS("Address", FAutoValidInfo.Address).
                    PS("Postcode", FAutoValidInfo.PostCode);

                // In this group the CompanyName key carries DogCompanyName, not the CompanyName
                // sent in PrintInfo.
                UserInfo.PS("DogNumber", FAutoValidInfo.DogNumber).
                    PS("CardNumber", FAutoValidInfo.CardNumber).
                    PS("CertNo", FAutoValidInfo.CertNo).
                    PL("UserCount", FAutoValidInfo.UserCount).
                    PL("AccountCount", FAutoValidInfo.AccountCount).
                    PS("CompanyName", FAutoValidInfo.DogCompanyName).
                    PS("Region", FAutoValidInfo.Region).
                    PS("Uid", FAutoValidInfo.Uid);

                soft.PL("BillCount", FAutoValidInfo.BillCount).
                    PL("LoginUserCount", FAutoValidInfo.LoginUserCount).
                    PS("ProductTypeCode", FAutoValidInfo.ProductTypeCode).
                    PS("ProductCode", FAutoValidInfo.ProductCode).
                    PS("ProductName", FAutoValidInfo.ProductName).
                    PS("ProductVersion", FAutoValidInfo.ProductVersion).
                    PS("Md5", FAutoValidInfo.Md5);

                pc.PL("IsServer", 1);

                // These two values are set last, after every group is filled; Execute ignores
                // callbacks whose ValidateType is not "Auto".
                action.PS_N(1, "ValidateType", "Auto");
                action.PL_N(1, "Validate", 1);
            }
            finally
            {
                // The COM wrapper is released even when a call above throws.
                Marshal.ReleaseComObject(action);
            }
        }

        public string GetFristValidDate
        {
            get
            {
                IAction action = SecClientLib.CreateAction(0);
                try
                {
                    DateTime d = DateTime.Now;
                    // The returned count is added as days: 30 gives the date thirty days ahead, 0
                    // gives today, and the result is formatted as yyyy-MM-dd.
                    d = d.AddDays(action.GL(1, "FirstValidateDay"));//首次授权赠送时间
                    return d.ToString("yyyy-MM-dd");
                }
                finally
                {
                    Marshal.ReleaseComObject(action);
                }
            }
        }

        public bool Execute([In, MarshalAs(UnmanagedType.Interface)] IAction action,
            [In] int type, [In, MarshalAs(UnmanagedType.BStr)] string name, [In, MarshalAs(UnmanagedType.Interface)] IParam param)
        {
            try
            {
                ValidEventInfo validEventInfo = new ValidEventInfo();

                // Other callback names and validate types return false without raising OnValided.
                if (name != "Validate")
                    return false;

                if (param.GS("ValidateType") != "Auto")
                    return false;

                //提示连续开票数和提示到期时间两种(这两种可以互斥)
                if (1 == param.GL("NextVType"))
                {
                    validEventInfo.ValidDate = param.GS("NextVDate");
                    // Slashes become dashes, matching the dash-separated style GetFristValidDate
                    // produces.
                    validEventInfo.ValidDate = validEventInfo.ValidDate.Replace("/", "-");
                    validEventInfo.ValidSign = 1;
                }
                else if (2 == param.GL("NextVType"))
                {
                    validEventInfo.ValidBillCount = param.GL("NextVBillCount");
                    validEventInfo.ValidSign = 2;
                }
                else
                    return false;

                // Raised only for NextVType 1 or 2; with no handler attached the callback still
                // returns true.
                if (OnValided != null)
                    OnValided(validEventInfo);

                return true;
            }
            finally
            {
                // Releases the passed-in action's COM wrapper on every exit, including the early
                // false returns.
                Marshal.ReleaseComObject(action);
            }
        }

        public void Dispose()
        {
        }
    }
}
