/*
 * Runs the software registration page tied to a hardware key. Initialize loads the guide text and
 * the current registration details. Verification checks a registration code against company, area,
 * key number and user card. Saving writes the details into the key, refills the locally kept key
 * information, and backs the contact fields up to an INI file whose sections are key numbers. Two
 * parallel arrays decide which hash field maps to which INI entry, and static helpers provide DES
 * string encryption with hyphenated hex text.
 */
using System;
using System.Text;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using System.Web;
using System.IO;
using ServerCommonLibrary.Dog;

namespace CommonServer.Dog
{
    /// <summary>
    /// 公共注册码服务类
    /// </summary>
    public class PublicRegisterService : PageService
    {
        /// <summary>
        /// Hash names of the five contact fields. Position i pairs with OrderName[i], the INI entry
        /// name for the same field, so both arrays must keep the same length and order.
        /// </summary>
        private String[] ReadOrWriteOrder = { "Company", "Area", "Telephone", "Mobile", "EMail" };

        private String[] OrderName = { "公司名称", "地区", "公司电话", "手机号码", "EMail" };

        public override void Initialize()
        {
            base.Initialize();
            // LoadRegInfo also sets Context["title"] as a side effect, depending on the
            // registration flag.
            Context["Memo"] = GetRegAlertText();
            Context["dataSource"] = LoadRegInfo();
            //如果file文件不存在，则创建file文件，用于保存注册信息的备份
            if (!File.Exists(CommonFunc.GetSystemDirectory() + "Bin\\RegData\\RegInfoBack.ini"))
                File.Create(CommonFunc.GetSystemDirectory() + "Bin\\RegData\\RegInfoBack.ini").Close();
        }

        /// <summary>
        /// 生成密钥
        /// </summary>
        /// <returns></returns>
        public static String GenerateKey()
        {
            // Create returns a provider with a freshly generated random 8-byte key. Those bytes
            // are decoded as ASCII to form the returned string.
            System.Security.Cryptography.DESCryptoServiceProvider desCrypto = (System.Security.Cryptography.DESCryptoServiceProvider)System.Security.Cryptography.DESCryptoServiceProvider.Create();
            return System.Text.ASCIIEncoding.ASCII.GetString(desCrypto.Key);
        }

        /// <summary>
        /// 字符串进行DES加密
        /// </summary>
        /// <param name="sInputString"></param>
        /// <returns></returns>
        public static String MD5Encrypt(String sInputString, String sKey)
        {
            // The cipher is DES in the provider's default CBC mode with PKCS7 padding, and the
            // input text is UTF-8 encoded first.
            byte[] inputBytes = System.Text.Encoding.UTF8.GetBytes(sInputString);
            System.Security.Cryptography.DESCryptoServiceProvider provider = new System.Security.Cryptography.DESCryptoServiceProvider();
            // DES requires an 8-byte key, so sKey must be exactly 8 ASCII characters. The same
            // bytes also serve as the IV, so equal inputs under one key always give equal output.
            provider.Key = System.Text.Encoding.ASCII.GetBytes(sKey);
            provider.IV = System.Text.Encoding.ASCII.GetBytes(sKey);
            System.Security.Cryptography.ICryptoTransform transform = provider.CreateEncryptor();
            byte[] outputBytes = transform.TransformFinalBlock(inputBytes, 0, inputBytes.Length);
            // Each byte becomes two uppercase hex digits joined by hyphens. For example, "hello"
            // (5 bytes) pads to one 8-byte block and comes out as 23 characters: 16 digits and 7
            // hyphens.
            return System.BitConverter.ToString(outputBytes);
        }

        /// <summary>
        /// 字符串进行DES解密
        /// </summary>
        /// <param name="sInputString"></param>
        /// <returns></returns>
        public static String MD5Decrypt(String sInputString, String sKey)
        {
            // Reverses that format: "0A-FF" splits into "0A" and "FF", which parse as hex into
            // 0x0A and 0xFF. A different separator or a non-hex piece makes byte.Parse throw.
            String[] sInput = sInputString.Split("-".ToCharArray());
            byte[] data = new byte[sInput.Length];
            for (int i = 0; i < sInput.Length; i++)
            {
                data[i] = byte.Parse(sInput[i], System.Globalization.NumberStyles.HexNumber);
            }
            System.Security.Cryptography.DESCryptoServiceProvider provider = new System.Security.Cryptography.DESCryptoServiceProvider();
            // Key and IV must be the same 8-character string that was used to encrypt. Otherwise
            // decryption throws a padding error or returns different text.
            provider.Key = System.Text.Encoding.ASCII.GetBytes(sKey);
            provider.IV = System.Text.Encoding.ASCII.GetBytes(sKey);
            System.Security.Cryptography.ICryptoTransform transform = provider.CreateDecryptor();
            byte[] outputBytes = transform.TransformFinalBlock(data, 0, data.Length);
            return System.Text.Encoding.UTF8.GetString(outputBytes);
        }

        /// <summary>
        /// 读取/顯示注册信息
        /// </summary>
        /// <returns></returns>
        private HashObject LoadRegInfo()
        {
            HashObject HOBJ = new HashObject();
            // DogNo, UserCardNo, Company and Area are filled from the cached key information
            // first.
            HOBJ["DogNo"] = DogInfo.DogNo;
            HOBJ["UserCardNo"] = DogInfo.UserCardNo;
            HOBJ["Company"] = DogInfo.Company;
            HOBJ["Area"] = DogInfo.Area;

            IniHelper solIniObject = new IniHelper(CommonFunc.GetSystemDirectory() + "Bin\\RegData\\RegInfoBack.ini");
            // When registered, the loop starts at index 2, so Company and Area keep their cached
            // key values and only Telephone, Mobile and EMail come from the backup file. When
            // unregistered, all five are read from the file, replacing those two cached values.
            if (DogInfo.RegFlag == 1)
            {
                Context["title"] = "注册--已注册";
                for (int i = 2; i < OrderName.Length; i++)
                {
                    // The section is the key number and the entry is the field's label. A missing
                    // entry reads as an empty string.
                    HOBJ[ReadOrWriteOrder[i]] = solIniObject.ReadString(DogInfo.DogNo, OrderName[i], "");
                }
            }
            else
            {
                Context["title"] = "注册--未注册";
                for (int i = 0; i < OrderName.Length; i++)
                {
                    HOBJ[ReadOrWriteOrder[i]] = solIniObject.ReadString(DogInfo.DogNo, OrderName[i], "");
                }
            }
            return HOBJ;
        }

        /// <summary>
        /// 获取RegInfo.txt里所有内容，如果没有，返回默认的注册说明
        /// </summary>
        /// <returns></returns>
        private String GetRegAlertText()
        {
            //RegInfo.txt用于写注册方法
            if (File.Exists(CommonFunc.GetSystemDirectory() + "Bin\\RegData\\RegInfo.txt"))
            {
                // When the file exists, its whole text is returned as is. Otherwise the built-in
                // step-by-step instructions are used.
                using (StreamReader reader = new StreamReader(CommonFunc.GetSystemDirectory() + "Bin\\RegData\\RegInfo.txt"))
                {
                    return reader.ReadToEnd();
                }
            }
            else
            {
                return "第一步：提交注册申请\r\n1. 请登录www.vendor.example（厂商官方网站）——产品注册；\r\n2. 填写注册信息（请详细填写以下信息：公司名称、电话、联系人、地址、EMAIL、使用产品名称、软件狗号、正版用户卡号）处提交信息；\r\n3. 厂家给予注册。\r\n第二步：注册码查询：请登录www.vendor.example——产品注册——注册信息查询，查询注册码。\r\n第三步：在软件中注册\r\n把从厂家得到的授权注册码输入到下面的注册码输入框中，点击“注册”按钮即可。\r\n\r\n谢谢合作！";
            }
        }

        /// <summary>
        ///检查软件狗信息  
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckHaspKey()
        {
            HaspKey haspObject = new HaspKey();
            haspObject.DogProductType = SysDef.GetDogProductType();
            // True only when login succeeds and the key reports a non-empty number equal to the
            // cached DogInfo.DogNo, so a different key plugged in gives false.
            if (haspObject.Login())
            {
                if (String.IsNullOrEmpty(haspObject.DogNo) || !haspObject.DogNo.Equals(DogInfo.DogNo))
                    return false;
                else
                    return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 验证注册码是否正确
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool VerifySerialCode(HashObject param)
        {
            // All five values, including the registration code, are read from the hash by name.
            // SaveRegInfo goes through this same method before writing anything.
            return DogClass.VerifySerialCode(param.GetValue<string>("Company"), param.GetValue<string>("Area"), param.GetValue<string>("DogNo"), param.GetValue<string>("UserCardNo"), param.GetValue<string>("RegCodeNo"));
        }

        /// <summary>
        /// 保存注册信息
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public bool SaveRegInfo(HashObject param)
        {
            // A failed verification returns before anything is written to the key or the backup
            // file.
            if (!VerifySerialCode(param))
                return false;
            //写入软件狗尾区
            HaspKey haspObject = new HaspKey();
            haspObject.DogProductType = SysDef.GetDogProductType();
            // Login and FindKey run before the fields are assigned and WriteRegInfo is called.
            haspObject.Login();
            haspObject.FindKey();
            haspObject.Company = param.GetValue<string>("Company");
            haspObject.Telephone = param.GetValue<string>("Telephone");
            haspObject.EMail = param.GetValue<string>("EMail");
            haspObject.Mobile = param.GetValue<string>("Mobile");
            // The area text is converted with GetArea(..., true) for storage in the key. It is
            // converted back with false when copied into the local information below.
            haspObject.Area = DogArea.GetArea(param.GetValue<string>("Area"), true);
            haspObject.UserCardNo = param.GetValue<string>("UserCardNo");
            // The registration date is today in yyyy-MM-dd form. RegFlag 1 is the value that
            // LoadRegInfo and CheckReg treat as registered.
            haspObject.RegDate = DateTime.Now.ToString("yyyy-MM-dd");
            haspObject.RegFlag = 1;
            bool result = haspObject.WriteRegInfo();
            //清除本地保存的软件狗尾区信息
            DogInfo dogObject = new DogInfo();
            // The local copy is cleared and then refilled from the key object. Besides the fields
            // just assigned, it also takes FirstDate, UseFlag and UserCount as the key object
            // holds them.
            dogObject.ClearDogInfo();
            dogObject.PugDogNo = haspObject.DogNo;
            dogObject.DogCompany = haspObject.Company;
            dogObject.DogTelephone = haspObject.Telephone;
            dogObject.DogMobile = haspObject.Mobile;
            dogObject.DogEMail = haspObject.EMail;
            dogObject.DogArea = DogArea.GetArea(haspObject.Area, false);
            dogObject.DogUserCardNo = haspObject.UserCardNo;
            dogObject.DogRegFlag = haspObject.RegFlag;
            dogObject.DogFirstDate = haspObject.FirstDate;
            dogObject.DogRegDate = haspObject.RegDate;
            dogObject.DogUseFlag = haspObject.UseFlag;
            dogObject.DogUserCount = haspObject.UserCount;
            //写入注册信息备份文件
            return WriteRegInfoText(param);
        }

        /// <summary>
        /// 写入注册信息备份文件
        /// </summary>
        /// <returns></returns>
        private bool WriteRegInfoText(HashObject param)
        {
            try
            {
                IniHelper solIniObject = new IniHelper(CommonFunc.GetSystemDirectory() + "Bin\\RegData\\RegInfoBack.ini");
                String sDogNo = param.GetValue<string>("DogNo");
                // Writes the five contact fields under the section named by the DogNo parameter,
                // using the same label entries that LoadRegInfo reads. UpdateFile then persists
                // them to disk.
                for (int i = 0; i < OrderName.Length; i++)
                {
                    solIniObject.WriteString(sDogNo, OrderName[i], param.GetValue<string>(ReadOrWriteOrder[i]));
                }
                solIniObject.UpdateFile();
            }
            catch
            {
                // Any exception while opening, writing or saving the INI file turns into false.
                return false;
            }
            return true;
        }

        /// <summary>
        /// 是否显示注册窗口
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckReg()
        {
            HaspKey haspObject = new HaspKey();
            haspObject.DogProductType = SysDef.GetDogProductType();
            // Only a key that logs in and whose RegFlag, read after FindKey, equals 1 counts as
            // registered. A failed login returns false.
            if (haspObject.Login())
            {
                haspObject.FindKey();
                return haspObject.RegFlag == 1;
            }
            else
                return false;
        }
    }
}
