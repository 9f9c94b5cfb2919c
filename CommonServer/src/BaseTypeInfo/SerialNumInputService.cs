/*
 * Serves the serial-number entry and batch-generation pages for one product. Initialize requires a
 * ptypeid and loads the product's name fields, all serial-number rules and the product's positive
 * stock rows into Context. The client picks a rule (GetSelectedIndex, GetSnRulesById) and fetches
 * the current maximum number (GetMaxNoBySnLex). It then calls BatchGenerateSN, which expands the
 * rule's format through GetSN and GetFMT. SaveGoodsStockSn finally stores the serials and the new
 * year, month and day maxima through a stored procedure.
 */
using System;
using System.Collections;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using System.Data;
using ServerCommonLibrary.Proc;

namespace CommonServer.BaseTypeInfo
{
    /// <summary>
    /// 序列号录入输入和批量生成两个界面上调用的web服务
    /// </summary>
    public class SerialNumInputService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            string ptypeId = PageParams.GetValue<string>("ptypeid", "");
            Context["ptypeid"] = ptypeId;
            // The ptypeid is published to Context before the empty-value check, and the product
            // lookups run after it.
            CommonFunc.CheckError(string.IsNullOrEmpty(ptypeId), "传入的参数有误。");
            Context["HostName"] = GlobalStaticParams.HostName;
            // GetSN later puts this same user name and the host name into serial formats.
            Context["UserId"] = CurrentUser.GetCurrentUserName();
            SetPtypeData(ptypeId);
            SetSnRules();
            SetGoodsStockDataSource(ptypeId);
        }

        /// <summary>
        /// 设置单品数据
        /// </summary>
        /// <param name="ptypeid"></param>
        private void SetPtypeData(string ptypeid)
        {
            string sql = "select fullname,standard,type from ptype where typeid=@TypeId";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@TypeId", ptypeid);
                DataRow dr = dbHelper.ExecuteFirstRowSQL(sql);
                Context["PFullName"] = dr["fullname"];
                Context["PStandard"] = dr["standard"];
                Context["PType"] = dr["type"];
            }
        }

        /// <summary>
        /// 获得序列号规则列表
        /// </summary>
        private void SetSnRules()
        {
            // Code and name are joined into one display column, for example "A1 Daily".
            string sql = "Select ID,[Default],code,fullname as name,(code +' '+FullName) as fullname,[default] From SerialNumRules";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                DataTable dt = dbHelper.ExecuteSQL(sql);
                Context["SnRules"] = dt;
            }      
        }

        /// <summary>
        /// 获得默认的序列号规则序列
        /// </summary>
        /// 如果没有默认的就传回去0
        [WebMethod]
        [NeedSyncProxy]
        public string GetSelectedIndex()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
               
               string retValue = "";
               // When more than one rule is marked default, only the first returned row is used.
               string sql = "SELECT  isnull(a.id,0) as value FROM SerialNumRules a WHERE a.[Default] = 1 ";
               DataRow dr = dbHelper.ExecuteFirstRowSQL(sql);
               // No default rule yields "0".
               if (dr == null)
                    retValue = "0";
               else
                    retValue = dr["value"].ToString();
               return retValue;
            }
        }

        /// <summary>
        /// 获得序列号表
        /// </summary>
        /// <param name="ptypeid"></param>
        private void SetGoodsStockDataSource(string ptypeid)
        {
            // Only stock rows with a positive quantity are loaded. custom1 and custom2 are renamed
            // ftypeid and stypeid for the client.
            string sql = "Select ptypeID,ktypeid,qty,custom1 as ftypeid,custom2 as stypeid,prodate,blockno From GoodsStocks where qty>0 and ptypeid =@TypeId";
            // This query uses the same product filter on FactGoods and adds the position column.
            // Its result is stored separately as FactGoodsStock.
            string sql2 = "Select ptypeID,ktypeid,qty,custom1 as ftypeid,custom2 as stypeid,prodate,blockno,position From FactGoods where qty>0 and ptypeid =@TypeId";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@TypeId", ptypeid);
                DataTable dt = dbHelper.ExecuteSQL(sql);
                Context["GoodsStock"] = dt;
                //库位
                dbHelper.AddParameter("@TypeId", ptypeid);
                DataTable dt2 = dbHelper.ExecuteSQL(sql2);
                Context["FactGoodsStock"] = dt2;
            }
        }

        [NeedSyncProxy]
        [WebMethod]
        public DataRow GetSnRulesById(int id)
        {
            string sql = "SELECT  a.snformat, a.snlex FROM SerialNumRules a WHERE id = " + id;

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                DataRow dr = dbHelper.ExecuteFirstRowSQL(sql);
                return dr;
            }       
        }

        [WebMethod]
        [NeedSyncProxy]
        public int GetMaxNoBySnLex(int snlex)
        {
            string sql = "";
            // snlex 0 counts within the logon year and 1 within the logon month. Any other value
            // falls through to the exact logon date.
            if (snlex == 0)
                sql = "SELECT max(YearMaxNo) as MaxNo FROM SerialMaxNumber WHERE Year(Date) = Year(@LogonDate) group by Year(Date)";
            else if (snlex == 1)
                sql = "SELECT max(MonthMaxNo) as MaxNo FROM SerialMaxNumber WHERE Year(Date) = Year(@LogonDate) and MONTH(Date) = MONTH(@LogonDate) group by MONTH(Date)";
            else
                sql = "SELECT max(DayMaxNo) as MaxNo FROM SerialMaxNumber WHERE Date = @LogonDate";

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@LogonDate", CurrentUser.GetCurrentLogOnDate());
                int MaxNo = dbHelper.ExecuteIntSQL(sql);
                return MaxNo;
            }
        }
        
        /// <summary>
        /// 批量生成序号
        /// </summary>
        /// <param name="maxNo"></param>
        /// <param name="snFormat"></param>
        /// <param name="qty"></param>
        /// <returns></returns>
        [WebMethod]
        public IHashObject BatchGenerateSN(int maxNo, string snFormat, int qty)
        {
            IHashObject retValue = new HashObject();

            ArrayList list = new ArrayList();
            int i = 0;
            // The loop runs qty times. A qty of zero or less returns an empty list and leaves
            // maxno unchanged.
            while (i++ < qty)
            {
                // GetSN adds one to the number it receives, so with maxNo 5 and qty 3 the serials
                // use 6, 7 and 8.
                string sn = GetSN(maxNo, snFormat);
                maxNo++;
                list.Add(sn);
            }
            retValue["sn"] = list;
            // The returned maxno is the last number used (8 in the example above), ready to be
            // saved as the new maximum.
            retValue["maxno"] = maxNo;
            return retValue;
        }

        /// <summary>
        /// 根据maxno，sn格式来获得序列号
        /// </summary>
        /// <param name="maxNo"></param>
        /// <param name="snFormat"></param>
        /// <returns></returns>
        public string GetSN(int maxNo, string snFormat)
        {
            // Carriage returns are dropped before formatting, so multi-line input becomes a single
            // line.
            snFormat = snFormat.Replace("\r", "");
            // Date parts in the format are filled from the current logon date, not the system
            // clock.
            DateTime dt = DateTime.Parse(CurrentUser.GetCurrentLogOnDate());
            DateTimeFormat d = new DateTimeFormat(snFormat, dt);
            snFormat = d.DoFormat();

            //替换机器名，操作员
            snFormat = snFormat.Replace("机器名", GlobalStaticParams.HostName);
            snFormat = snFormat.Replace("操作员", CurrentUser.GetCurrentUserName());

            // A copy of the format is kept so that the text after the closing bracket can be
            // appended after the numbered part is replaced.
            string snBills = snFormat;

            //替换序号
            int begin = snFormat.IndexOf("[");
            int end = snFormat.IndexOf("]");
            // Only the first "[" and the first "]" after it are used. Without a valid pair, maxNo
            // is ignored and every call returns the same text.
            if ((begin >= 0) && (end > begin))
            {
                maxNo = maxNo + 1;
                // For example, "SN[0000]X" with maxNo 5 becomes "SN" plus GetFMT("0000","6"),
                // giving "SN0006". The text after the bracket is then appended, giving "SN0006X".
                snFormat = String.Format("{0}{1}", snFormat.Substring(0, begin), GetFMT(snFormat.Substring(begin + 1, end - begin - 1), maxNo.ToString()));
                if (end + 1 < snBills.Length)
                    snFormat = String.Format("{0}{1}", snFormat, snBills.Substring(end + 1, snBills.Length - end - 1));
            }
            return snFormat;
        }

        /// <summary>
        /// Fills the zeros of a mask from right to left with the digits of nsn, keeping any
        /// characters that follow each zero. An empty mask returns nsn as it is.
        /// </summary>
        private string GetFMT(string szfmt, string nsn)
        {
            if (szfmt.Length == 0)
                return nsn;
            string result = "";
            // For example, mask "0-0" with "12": the first pass takes "2" and the trailing "" and
            // leaves "0-". The second pass takes "1" and "-" and leaves "", so the result is
            // "1-2".
            for (int i = 0; i < nsn.Length; i++)
            {
                int j = szfmt.LastIndexOf("0");
                if (j < 0)
                {
                    // When the mask runs out of zeros, the remaining high digits are dropped. Mask
                    // "0" with "123" gives "3".
                    break;
                }
                result = nsn.Substring(nsn.Length - i - 1, 1) + szfmt.Substring(j + 1, szfmt.Length - j - 1) + result;
                szfmt = szfmt.Substring(0, j);
            }
            // Unused leading zeros stay as padding. Mask "0000" with "6" returns "000" + "6".
            return szfmt + result;
        }

        /// <summary>
        /// 保存序列号
        /// </summary>
        /// <param name="ptypeid"></param>
        /// <param name="xml1"></param>
        /// <param name="xml2"></param>
        /// <param name="yearMaxNo"></param>
        /// <param name="monthMaxNo"></param>
        /// <param name="dayMaxNo"></param>
        /// <returns></returns>
        [WebMethod]
        public IHashObject SaveGoodsStockSn(string ptypeid, string xml1, string xml2, int yearMaxNo, int monthMaxNo, int dayMaxNo)
        {
            // All arguments are passed to P_XiWa_GoodsStockSnInput by name. The two XML strings
            // carry the serial data.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject retValue = new HashObject();

                dbHelper.AddParameter("@ptypeid", ptypeid);
                dbHelper.AddParameter("@SNData1", xml1);
                dbHelper.AddParameter("@SNData2", xml2);
                dbHelper.AddParameter("@YearMaxNo", yearMaxNo);
                dbHelper.AddParameter("@MonthMaxNo", monthMaxNo);
                dbHelper.AddParameter("@DayMaxNo", dayMaxNo);
                dbHelper.AddParameter("@LogonDate", CurrentUser.GetCurrentLogOnDate());
                // @errSn is declared as an output parameter, and output values come back in
                // retValue.
                dbHelper.AddOutputParameter("@errSn", "");
                int res = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_XiWa_GoodsStockSnInput", out retValue);

                // The procedure's return value is added to the output hash under "res".
                retValue["res"] = res;
                return retValue;
            }         
        }
    }
}
