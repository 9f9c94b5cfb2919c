/*
 * Provides the request and response plumbing shared by the phone handlers. TPhonePubParam carries
 * the common fields of each JSON request, and GetPubParam or GetSalaryPubParam fill it from the
 * message. GetRetPubParam turns it back into the members that every reply echoes, and GetConnStr
 * with CreateDBHelper opens a helper on the database the request names. GetPeriod converts period
 * text to a year*100+month integer.
 */
using System;
using System.Data;
using System.Configuration;

using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace PhoneManage.Common
{
    public class TPhonePubParam
    {
        public string Version = ""; //版本
        public string OperatorId = "";  //操作员typeId
        public string FrommDevice = ""; //完全同步
        public string FuncType = "";    //功能说明
        public string DataBaseName = "";        //数据库名称
        public string ClientId = "";        //手机唯一识别 
        public string Mobile = "";      //手机型号
        public string PhoneDate = "";   //当前日期
    }

    public static class PhoneCommon
    {
        /// <summary>
        /// 默认连接
        /// </summary>
        public static string GetConnStr(string ADbName)
        {
            // The configured string must contain exactly "Initial Catalog=Master;" in the same
            // case for the catalog to be replaced; otherwise it is used as configured. The name is
            // wrapped in double quotes with inner quotes doubled, and null becomes an empty name.
            return ConfigurationManager.ConnectionStrings["CarpaDbConn"].ToString().Replace("Initial Catalog=Master;",
                   string.Format("Initial Catalog=\"{0}\";", (ADbName ?? "").Replace("\"", "\"\"")));
        }

        public static DbHelper CreateDBHelper(string ADbName)
        {
            // Callers wrap the returned helper in using so the connection is released when the
            // handler finishes.
            return new DbHelper(GetConnStr(ADbName), true); //默认直接打开数据库；
        }

        public static TPhonePubParam GetPubParam(string AMessage)
        {
            TPhonePubParam FParam = new TPhonePubParam();
            // Each field comes from its own JSON key, and keys differ from field names: userid
            // fills OperatorId and custom fills DataBaseName.
            JObject FMessageObject = (JsonConvert.DeserializeObject(AMessage) as JObject);
            FParam.Version = FMessageObject.GetValue<string>("version");
            FParam.OperatorId = FMessageObject.GetValue<string>("userid");
            FParam.FrommDevice = FMessageObject.GetValue<string>("fromdevice");
            FParam.FuncType = FMessageObject.GetValue<string>("functype");
            FParam.DataBaseName = FMessageObject.GetValue<string>("custom");
            FParam.ClientId = FMessageObject.GetValue<string>("clientid");
            FParam.Mobile = FMessageObject.GetValue<string>("mobile");
            FParam.PhoneDate = FMessageObject.GetValue<string>("date");
            return FParam;
        }

        public static TPhonePubParam GetSalaryPubParam(string AMessage, ref string AServerId)
        {
            TPhonePubParam FParam = new TPhonePubParam();
            JObject FMessageObject = (JsonConvert.DeserializeObject(AMessage) as JObject);
            FParam.Version = FMessageObject.GetValue<string>("version");
            // This salary variant takes the operator id and database from userid2 and custom2, and
            // returns serverid2 through AServerId.
            FParam.OperatorId = FMessageObject.GetValue<string>("userid2");
            FParam.FrommDevice = FMessageObject.GetValue<string>("fromdevice");
            FParam.FuncType = FMessageObject.GetValue<string>("functype");
            FParam.DataBaseName = FMessageObject.GetValue<string>("custom2");
            FParam.ClientId = FMessageObject.GetValue<string>("clientid");
            FParam.Mobile = FMessageObject.GetValue<string>("mobile");
            FParam.PhoneDate = FMessageObject.GetValue<string>("date");
            AServerId = FMessageObject.GetValue<string>("serverid2");
            return FParam;
        }

        public static string GetRetPubParam(TPhonePubParam FParam)
        {
            // functype comes back as backfunctype and the operator id as _typeid; currservertime
            // is local server time to milliseconds, with a space before the milliseconds.
            return string.Format("\"fromdevice\":\"{0}\",\"backfunctype\":\"{1}\",\"_typeid\":\"{2}\",\"currservertime\":\"{3}\"",
                FParam.FrommDevice, FParam.FuncType, FParam.OperatorId, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff"));
        }


        /// <summary>
        /// 获取期间数
        /// </summary>
        /// <param name="APeriod"></param>
        /// <returns></returns>
        public static int GetPeriod(string APeriod)
        {
            // Spaces and the month mark are removed, then the text is split at the year mark, so
            // "Y年 M月" becomes ["Y","M"] and the method returns Y*100+M. Without a year mark, the
            // whole text is taken as the year and the month text stays empty.
            APeriod = APeriod.Replace(" ", "");
            APeriod = APeriod.Replace("月", "");

            string[] FSplitStr = APeriod.Split('年');

            string FStrYear = "";
            string FStrMonth = "";
            if (FSplitStr.Length > 1)
            {
                FStrYear = FSplitStr[0];
                FStrMonth = FSplitStr[1];
            }
            else
                FStrYear = APeriod;

            return (FStrYear.ToInt32() * 100 + FStrMonth.ToInt32());

        }
    }
}
