/*
 * Holds the login parameters for each supported key model in a static dictionary keyed by
 * TDogProductType and hands them out by type. IniDogProductInfo fills the table and must be called
 * before GetDogProductInfo. Until then, and for any type not in the table, GetDogProductInfo
 * returns a fresh object with empty strings. HaspKey's DogProductType setter reads from it.
 */
using System.Collections.Generic;

namespace ServerCommonLibrary.Dog
{
    //专门管理年检加密锁型号

    public class TDogProductInfo
    {
        /// <summary>
        /// Duplicates the dictionary key so each entry can be added under its own ProductType.
        /// </summary>
        public TDogProductType ProductType;
        public string ProductSeries = "";
        public string ProductNo = "";
        public string PassWord = "";
    }

    public static class DogCommon
    {
        /// <summary>
        /// Shared by the whole process and empty until IniDogProductInfo runs.
        /// </summary>
        private static Dictionary<TDogProductType, TDogProductInfo> dogProductInfo = new Dictionary<TDogProductType, TDogProductInfo>();

        //初始化对应类型的年检狗信息
        public static void IniDogProductInfo()
        {
            // Clearing first lets the method be called again, because Dictionary.Add throws on a
            // key that is already present.
            dogProductInfo.Clear();

            TDogProductInfo aProductInfo;

            aProductInfo = new TDogProductInfo();
            aProductInfo.ProductNo = "20";
            // Series 211 is used only by this network model; the other six models share series 212
            // and the same password and differ only in product number (01, 03, 04, 06, 07, 08).
            aProductInfo.ProductSeries = "211";
            aProductInfo.PassWord = "<DOG_PASSWORD_SERIES_211>";
            aProductInfo.ProductType = TDogProductType.HaspCMNet;
            dogProductInfo.Add(aProductInfo.ProductType, aProductInfo);

            aProductInfo = new TDogProductInfo();
            aProductInfo.ProductNo = "01";
            aProductInfo.ProductSeries = "212";
            aProductInfo.PassWord = "<DOG_PASSWORD_SERIES_212>";
            aProductInfo.ProductType = TDogProductType.Hasp4680;
            dogProductInfo.Add(aProductInfo.ProductType, aProductInfo);

            aProductInfo = new TDogProductInfo();
            aProductInfo.ProductNo = "03";
            aProductInfo.ProductSeries = "212";
            aProductInfo.PassWord = "<DOG_PASSWORD_SERIES_212>";
            aProductInfo.ProductType = TDogProductType.Hasp4680Net;
            dogProductInfo.Add(aProductInfo.ProductType, aProductInfo);

            aProductInfo = new TDogProductInfo();
            aProductInfo.ProductNo = "04";
            aProductInfo.ProductSeries = "212";
            aProductInfo.PassWord = "<DOG_PASSWORD_SERIES_212>";
            aProductInfo.ProductType = TDogProductType.Hasp5680;
            dogProductInfo.Add(aProductInfo.ProductType, aProductInfo);

            aProductInfo = new TDogProductInfo();
            aProductInfo.ProductNo = "06";
            aProductInfo.ProductSeries = "212";
            aProductInfo.PassWord = "<DOG_PASSWORD_SERIES_212>";
            aProductInfo.ProductType = TDogProductType.Hasp5680Net;
            dogProductInfo.Add(aProductInfo.ProductType, aProductInfo);

            aProductInfo = new TDogProductInfo();
            aProductInfo.ProductNo = "07";
            aProductInfo.ProductSeries = "212";
            aProductInfo.PassWord = "<DOG_PASSWORD_SERIES_212>";
            aProductInfo.ProductType = TDogProductType.Hasp6680;
            dogProductInfo.Add(aProductInfo.ProductType, aProductInfo);

            aProductInfo = new TDogProductInfo();
            aProductInfo.ProductNo = "08";
            aProductInfo.ProductSeries = "212";
            aProductInfo.PassWord = "<DOG_PASSWORD_SERIES_212>";
            aProductInfo.ProductType = TDogProductType.Hasp6680Net;
            dogProductInfo.Add(aProductInfo.ProductType, aProductInfo);
        }

        public static TDogProductInfo GetDogProductInfo(TDogProductType productType)
        {
            TDogProductInfo aProductInfo;
            // The stored instance itself is returned, so changing its fields changes what later
            // callers get; a missing type returns a new empty object whose ProductType is the
            // enum's default value.
            if (dogProductInfo.TryGetValue(productType, out aProductInfo))
                return aProductInfo;
            else
                return new TDogProductInfo();
        }
    }
}
