/*
 * Reads the accounting-period table T_Gbl_MonthProc and settings rows in T_GBL_SysdataCW, and
 * turns them into lists of years and periods, date ranges, and formatted period labels. Each query
 * method takes a DbHelper so callers can share one connection. Each has a matching overload that
 * opens its own helper through AppUtils.CreateDBHelper and disposes it in a using block. Period
 * values are handled as six-digit year*100+month integers: SixPeriodToDate splits them with /100
 * and %100, and YearPeriodToDate rebuilds them before querying. Methods that set parameters call
 * AddParameter on the helper before the query that uses them.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Galbenia.Web.Script;

namespace ServerCommonLibrary.Common
{
    /// <summary>
    /// 月份常用函数
    /// </summary>
    public static class MonthCommon
    {
        /// <summary>
        /// Returns the distinct years in T_Gbl_MonthProc as strings in ascending order. When
        /// startFromCurrYear is true, the SQL batch first reads the CurrentYear setting and keeps
        /// only years at or after it. An empty table gives an empty list.
        /// </summary>
        public static List<string> GetYearData(DbHelper dbHelper, bool startFromCurrYear = true)
        {
            List<string> lstYears = new List<string>();
            int nYear;
            string strSQL = "";
            // The true branch is a two-statement batch: it declares a variable, loads it from the
            // settings table, then filters on it.
            if (startFromCurrYear)
                strSQL = @"Declare @CurrentYear int Select @CurrentYear = Cast(SubValue As Int) From T_GBL_SysdataCW WHERE subname = 'CurrentYear' 
                        Select Distinct [Year] From T_Gbl_MonthProc Where [Year] >= @CurrentYear Order By Year";
            else
                strSQL = "Select Distinct [Year] From T_Gbl_MonthProc Order By Year";
                 
            DataTable dtData = dbHelper.ExecuteSQL(strSQL);

            for (int i = 0; i < dtData.Rows.Count; i++)
            {
                // Each value goes through an int conversion before ToString, so the strings carry
                // no padding or decimals.
                nYear = AppUtils.ToInt32(dtData.Rows[i]["year"]);
                lstYears.Add(nYear.ToString());
            }
            return lstYears;
        }

        /// <summary>
        /// Same result as the overload above, on a helper created and disposed here.
        /// </summary>
        public static List<string> GetYearData(bool startFromCurrYear = true)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return GetYearData(dbHelper, startFromCurrYear);
            }
        }

        /// <summary>
        /// Unlike GetYearData, this filters on the Period column, not on Year. It compares each
        /// Period with the OpenPeriod setting and returns every year that has at least one period
        /// at or after it.
        /// </summary>
        public static List<string> GetYearDataFromOpenYear(DbHelper dbHelper)
        {
            List<string> lstYears = new List<string>();
            int nYear;
            string strSQL = @"Declare @OpenPeriod int Select @OpenPeriod = Cast(SubValue As Int) From T_GBL_SysdataCW WHERE subname = 'OpenPeriod' 
                        Select Distinct [Year] From T_Gbl_MonthProc Where Period >= @OpenPeriod Order By Year";
            DataTable dtData = dbHelper.ExecuteSQL(strSQL);

            for (int i = 0; i < dtData.Rows.Count; i++)
            {
                nYear = AppUtils.ToInt32(dtData.Rows[i]["year"]);
                lstYears.Add(nYear.ToString());
            }
            return lstYears;
        }

        /// <summary>
        /// Convenience overload that opens and disposes its own helper.
        /// </summary>
        public static List<string> GetYearDataFromOpenYear()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return GetYearDataFromOpenYear(dbHelper);
            }
        }

        /// <summary>
        /// Wraps each year from GetYearDataFromOpenYear in a HashObject whose "text" and "value"
        /// both hold the year string, in a shape suited to a dropdown list. It opens its own helper
        /// and does not take one from the caller.
        /// </summary>
        public static List<IHashObject> GetYearListData()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                List<string> lstYears = GetYearDataFromOpenYear(dbHelper);
                List<IHashObject> lstRetData = new List<IHashObject>();
                IHashObject rowData = new HashObject();

                for (int i = 0; i < lstYears.Count; i++)
                {
                    // A fresh HashObject is needed on each pass, because reusing one object would
                    // make every list entry point at the last year.
                    rowData = new HashObject();
                    rowData["text"] = lstYears[i];
                    rowData["value"] = lstYears[i];
                    lstRetData.Add(rowData);
                }
                return lstRetData;
            }
        }

        /// <summary>
        /// 获取财务月列表
        /// </summary>
        /// <param name="startFromOpenPeriod">是否从T_GBL_SysdataCW中存储的OpenPeriod开始获取</param>
        public static List<string> GetPeriodData(DbHelper dbHelper, bool startFromOpenPeriod = true)
        {
            // The list holds only the Period column; Year is selected only so the rows can be
            // ordered by Year then Period.
            List<string> lstPeriods = new List<string>();
            int nPeriod;
            string strSQL = "";
            // When true, rows whose Period is below the OpenPeriod setting are left out. When
            // false, every row in the table is returned.
            if (startFromOpenPeriod)
                strSQL = @"Declare @openperiod int Select @openperiod=Cast(SubValue As Int) From T_GBL_SysdataCW WHERE subname = 'OpenPeriod' 
                        Select Year, Period From T_Gbl_MonthProc Where Period >= @openperiod Order By Year, Period";
            else
                strSQL = "Select Year, Period From T_Gbl_MonthProc Order By Year, Period";

            DataTable dtData = dbHelper.ExecuteSQL(strSQL);

            for (int i = 0; i < dtData.Rows.Count; i++)
            {
                nPeriod = AppUtils.ToInt32(dtData.Rows[i]["period"]);
                lstPeriods.Add(nPeriod.ToString());
            }
            return lstPeriods;
        }

        /// <summary>
        /// Convenience overload that opens and disposes its own helper.
        /// </summary>
        public static List<string> GetPeriodData(bool startFromOpenPeriod = true)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return GetPeriodData(dbHelper, startFromOpenPeriod);
            }
        }

        /// <summary>
        /// Same periods as GetPeriodData, each wrapped in a HashObject with identical "text" and
        /// "value" strings.
        /// </summary>
        public static List<IHashObject> GetPeriodListData(DbHelper dbHelper, bool startFromOpenPeriod = true)
        {
            List<string> lstPeriods = GetPeriodData(dbHelper, startFromOpenPeriod);
            List<IHashObject> lstRetData = new List<IHashObject>();
            IHashObject rowData = new HashObject();

            for (int i = 0; i < lstPeriods.Count; i++)
            {
                rowData = new HashObject();
                rowData["text"] = lstPeriods[i];
                rowData["value"] = lstPeriods[i];
                lstRetData.Add(rowData);
            }
            return lstRetData;
        }

        /// <summary>
        /// Convenience overload that opens and disposes its own helper.
        /// </summary>
        public static List<IHashObject> GetPeriodListData(bool startFromOpenPeriod = true)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return GetPeriodListData(dbHelper, startFromOpenPeriod);
            }
        }

        /// <summary>
        /// Like GetPeriodListData, but the first entry is a fixed item whose text and value are
        /// both "本月" (this month), followed by the real periods. Even with no periods the list
        /// holds that one entry.
        /// </summary>
        public static List<IHashObject> GetPeriodHashData(DbHelper dbHelper, bool startFromOpenPeriod = true)
        {
            List<string> lstPeriods = GetPeriodData(dbHelper, startFromOpenPeriod);
            List<IHashObject> lstRetData = new List<IHashObject>();
            IHashObject rowData = new HashObject();
            rowData["text"] = "本月";
            rowData["value"] = "本月";
            lstRetData.Add(rowData);
            for (int i = 0; i < lstPeriods.Count; i++)
            {
                rowData = new HashObject();
                rowData["text"] = lstPeriods[i];
                rowData["value"] = lstPeriods[i];
                lstRetData.Add(rowData);
            }
            return lstRetData;
        }

        /// <summary>
        /// Convenience overload that opens and disposes its own helper.
        /// </summary>
        public static List<IHashObject> GetPeriodHashData(bool startFromOpenPeriod = true)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return GetPeriodHashData(dbHelper, startFromOpenPeriod);
            }
        }

        /// <summary>
        /// 计算两个月的间隔
        /// </summary>
        public static List<int> GetBetweenPeriods(int AStartPeriod, int AEndPeriod)
        {
            // Returns the periods from the table that fall within [AStartPeriod, AEndPeriod], both
            // ends included. It reads every row through GetPeriodData(false), which opens its own
            // helper.
            List<int> lstRetData = new List<int>();
            List<string> lstPeriods = GetPeriodData(false);
            // The early return depends on the list being sorted by Year, Period. For example, with
            // rows 202401 to 202406, start 202402 and end 202404, the loop skips 202401, adds
            // 202402, 202403 and 202404, and stops at 202405.
            for (int i = 0; i < lstPeriods.Count; i++)
            {
                int nPeriod = AppUtils.ToInt32(lstPeriods[i]);
                if (nPeriod < AStartPeriod)
                    continue;
                else if (nPeriod > AEndPeriod)
                    return lstRetData;
                else
                    lstRetData.Add(nPeriod);
            }
            return lstRetData;
        }

        /// <summary>
        /// 年月转成日期范围
        /// </summary>
        public static void YearPeriodToDate(DbHelper dbHelper, int AYear, int APeriod, ref String AStartDate, ref String AEndDate)
        {
            // Accepts either a bare month or a full six-digit period. For example, AYear 2024 with
            // APeriod 3 becomes 202403, while APeriod 202403 is left as is.
            if (APeriod<10000)
                APeriod = AYear * 100 + APeriod;
           
            // Both parameters are attached to the helper before ExecuteFirstRowSQL runs the
            // statement that uses them.
            string strSQL = "Select StartDate, EndDate From T_Gbl_MonthProc Where Year = @Year and Period = @Period";
            dbHelper.AddParameter("@Year", AYear);
            dbHelper.AddParameter("@Period", APeriod);
            DataRow drData = CommonFunc.ExecuteFirstRowSQL(dbHelper, strSQL);
            // If no row matches, both outputs fall back to the current user's logon date, so
            // callers always get a non-null single-day range.
            if (drData != null)
            {
                AStartDate = drData["startdate"].ToString();
                AEndDate = drData["enddate"].ToString();
            }
            else
            {
                AStartDate = CurrentUser.GetCurrentLogOnDate();
                AEndDate = CurrentUser.GetCurrentLogOnDate();
            }
                
        }

        /// <summary>
        /// Convenience overload that opens and disposes its own helper.
        /// </summary>
        public static void YearPeriodToDate(int AYear, int APeriod, ref String AStartDate, ref String AEndDate)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                YearPeriodToDate(dbHelper, AYear, APeriod, ref AStartDate, ref AEndDate);
            }
        }

        /// <summary>
        /// 年月转成日期范围
        /// </summary>
        public static void SixPeriodToDate(DbHelper dbHelper, int nPeriod, ref String AStartDate, ref String AEndDate)
        {
            // Splits a six-digit period, for example 202403 into year 2024 and month 3.
            // YearPeriodToDate then rebuilds 202403 for the lookup.
            int nYear = nPeriod / 100;
            int nMonth = nPeriod % 100;
            YearPeriodToDate(dbHelper, nYear, nMonth, ref AStartDate, ref AEndDate);
        }

        /// <summary>
        /// Convenience overload that opens and disposes its own helper.
        /// </summary>
        public static void SixPeriodToDate(int nPeriod, ref String AStartDate, ref String AEndDate)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                SixPeriodToDate(dbHelper, nPeriod, ref AStartDate, ref AEndDate);
            }
        }
       
        /// <summary>
        /// Runs the same lookup as SixPeriodToDate and keeps only the start date. An unknown period
        /// therefore yields the logon date.
        /// </summary>
        public static string SixPeriodToStartDate(DbHelper dbHelper, int nPeriod)
        {
            int nYear = nPeriod / 100;
            int nMonth = nPeriod % 100;
            string strStartDate = "";
            string strEndDate = "";
            YearPeriodToDate(dbHelper, nYear, nMonth, ref strStartDate, ref strEndDate);
            return strStartDate;
        }

        /// <summary>
        /// Convenience overload that opens and disposes its own helper.
        /// </summary>
        public static string SixPeriodToStartDate(int nPeriod)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return SixPeriodToStartDate(dbHelper, nPeriod);
            }
        }


        /// <summary>
        /// Mirror of SixPeriodToStartDate that returns only the end date, with the same logon-date
        /// fallback.
        /// </summary>
        public static string SixPeriodToEndDate(DbHelper dbHelper, int nPeriod)
        {
            int nYear = nPeriod / 100;
            int nMonth = nPeriod % 100;
            string strStartDate = "";
            string strEndDate = "";
            YearPeriodToDate(dbHelper, nYear, nMonth, ref strStartDate, ref strEndDate);
            return strEndDate;
        }

        /// <summary>
        /// Convenience overload that opens and disposes its own helper.
        /// </summary>
        public static string SixPeriodToEndDate(int nPeriod)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return SixPeriodToEndDate(dbHelper, nPeriod);
            }
        }

        /// <summary>
        /// 获取进销存当前账期
        /// </summary>
        public static string GetCurrentJxcPeriodSix(DbHelper dbHelper)
        {
            // Reads the JxcPeriod setting as a trimmed string. A blank value comes back as "", and
            // callers such as CurrPeriodToDate convert it with AppUtils.ToInt32.
            string strSQL = "Select SubValue From T_Gbl_SysDataCw Where SubName = 'JxcPeriod'";
            string strRet = dbHelper.ExecuteScalerSQL(strSQL).ToString().Trim();
            if (!string.IsNullOrEmpty(strRet))
                return strRet;
            else
                return "";
        }

        /// <summary>
        /// Convenience overload that opens and disposes its own helper.
        /// </summary>
        public static string GetCurrentJxcPeriodSix()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return GetCurrentJxcPeriodSix(dbHelper);
            }
        }

        /// <summary>
        /// 获取当账期
        /// </summary>
        public static string GetCurrentPeriodSix(DbHelper dbHelper)
        {
            // Reads the Period setting. CurrPeriodToDate relies on this value to find the current
            // date range.
            string strSQL = "Select SubValue From T_Gbl_SysDataCw Where SubName = 'Period'";
            string strRet = dbHelper.ExecuteScalerSQL(strSQL).ToString().Trim();
            if (!string.IsNullOrEmpty(strRet))
                return strRet;
            else
                return "";
        }

        /// <summary>
        /// Convenience overload that opens and disposes its own helper.
        /// </summary>
        public static string GetCurrentPeriodSix()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return GetCurrentPeriodSix(dbHelper);
            }
        }


        /// <summary>
        /// 获取当前会计账期
        /// </summary>
        public static string GetCurrentOpenPeriodSix(DbHelper dbHelper)
        {
            // Reads the OpenPeriod setting, the same value the SQL in GetPeriodData and
            // GetYearDataFromOpenYear filters on.
            string strSQL = "Select SubValue From T_Gbl_SysDataCw Where SubName = 'OpenPeriod'";
            string strRet = dbHelper.ExecuteScalerSQL(strSQL).ToString().Trim();
            if (!string.IsNullOrEmpty(strRet))
                return strRet;
            else
                return "";
        }

        /// <summary>
        /// Convenience overload that opens and disposes its own helper.
        /// </summary>
        public static string GetCurrentOpenPeriodSix()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return GetCurrentOpenPeriodSix(dbHelper);
            }
        }
        /// <summary>
        /// 获取系统账范围
        /// </summary>
        public static void GetPeriodEnds(DbHelper dbHelper, ref int AStartPeriod, ref int AEndPeriod)
        {
            // Both outputs are reset first, so an empty table leaves them at 0 whatever the caller
            // passed in.
            AStartPeriod = 0;
            AEndPeriod = 0;
            int nPeriod;
            string strSQL = "Select Year, Period From T_Gbl_MonthProc Order By Year, Period";
            DataTable dtData = dbHelper.ExecuteSQL(strSQL);

            // Rows arrive ordered by Year, Period. The first row sets the start, and every row
            // overwrites the end, so the end ends up as the last row.
            for (int i = 0; i < dtData.Rows.Count; i++)
            {
                nPeriod = AppUtils.ToInt32(dtData.Rows[i]["period"]);
                if (AStartPeriod == 0)
                {
                    AStartPeriod = nPeriod;
                }
                    
                AEndPeriod = nPeriod;
            }
        }
        /// <summary>
        /// Convenience overload that opens and disposes its own helper.
        /// </summary>
        public static void GetPeriodEnds(ref int AStartPeriod, ref int AEndPeriod)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                GetPeriodEnds(dbHelper, ref AStartPeriod, ref AEndPeriod);
            }
        }
        /// <summary>
        ///  获取系统账范围
        /// </summary>
        public static int GetStartPeriod(DbHelper dbHelper)
        {
            // Runs the full GetPeriodEnds scan and discards the end value. It returns 0 when the
            // table is empty.
            int AStartPeriod = 0;
            int AEndPeriod = 0;
            GetPeriodEnds(dbHelper, ref AStartPeriod, ref AEndPeriod);
            return AStartPeriod;
        }

        /// <summary>
        /// Convenience overload that opens and disposes its own helper.
        /// </summary>
        public static int GetStartPeriod()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return GetStartPeriod(dbHelper);
            }
        }

        /// <summary>
        ///  获取系统账范围
        /// </summary>
        public static int GetEndPeriod(DbHelper dbHelper)
        {
            // Runs the full GetPeriodEnds scan and discards the start value. It returns 0 when the
            // table is empty.
            int AStartPeriod = 0;
            int AEndPeriod = 0;
            GetPeriodEnds(dbHelper, ref AStartPeriod, ref AEndPeriod);
            return AEndPeriod;
        }

        /// <summary>
        /// Convenience overload that opens and disposes its own helper.
        /// </summary>
        public static int GetEndPeriod()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return GetEndPeriod(dbHelper);
            }
        }

        /// <summary>
        /// 格式化账期
        /// </summary>
        public static string FormatSimplePeriod(int nPeriod)
        {
            // Splits the period into year and a two-digit month. For example, 202403 gives
            // "2024年03月" and 5 gives "0年05月".
            string strRet = (nPeriod / 100).ToString() + "年" + string.Format("{0:D2}",  nPeriod % 100) + "月";
            // An input of 0 produces "0年00月", and that case is turned into an empty string so that
            // an unset period shows as blank.
            if (strRet.Equals("0年00月"))
                return "";
            else
            return strRet;
        }

        /// <summary>
        /// 系统账日期范围
        /// </summary>
        public static void AccountDateEnds(DbHelper dbHelper, ref String AStartDate, ref String AEndDate)
        {
            // MIN and MAX over the whole table give the first start date and the last end date.
            string strSQL = "Select Min(StartDate) as StartDate, Max(EndDate) as EndDate From T_Gbl_MonthProc";
            DataRow drData = CommonFunc.ExecuteFirstRowSQL(dbHelper, strSQL);
            // An aggregate query still returns one row on an empty table, with NULL values.
            // DBNull.ToString gives "", and the checks below then replace it with the logon date.
            if (drData != null)
            {
                AStartDate = drData["startdate"].ToString();
                AEndDate = drData["enddate"].ToString();
            }
            // These checks also run when no row came back. In that case an empty incoming value is
            // replaced, while a non-empty value the caller passed in is kept.
            if (String.IsNullOrEmpty(AStartDate))
                AStartDate = CurrentUser.GetCurrentLogOnDate();
            if (String.IsNullOrEmpty(AEndDate))
                AEndDate = CurrentUser.GetCurrentLogOnDate();
        }

        /// <summary>
        /// Convenience overload that opens and disposes its own helper.
        /// </summary>
        public static void AccountDateEnds(ref String AStartDate, ref String AEndDate)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                AccountDateEnds(dbHelper, ref AStartDate, ref AEndDate);
            }
        }

        /// <summary>
        /// 系统账日期范围, 指定年
        /// </summary>
        public static void AccountYearDateEnds(DbHelper dbHelper, int AYear, ref String AStartDate, ref String AEndDate)
        {
            // Same as AccountDateEnds but limited to the rows of one Year. A year with no rows
            // falls back to the logon date through the NULL aggregates.
            string strSQL = "Select Min(StartDate) as StartDate, Max(EndDate) as EndDate From T_Gbl_MonthProc Where [Year] = @Year";
            dbHelper.AddParameter("@Year", AYear);
            DataRow drData = CommonFunc.ExecuteFirstRowSQL(dbHelper, strSQL);
            if (drData != null)
            {
                AStartDate = drData["startdate"].ToString();
                AEndDate = drData["enddate"].ToString();
            }
            if (String.IsNullOrEmpty(AStartDate))
                AStartDate = CurrentUser.GetCurrentLogOnDate();
            if (String.IsNullOrEmpty(AEndDate))
                AEndDate = CurrentUser.GetCurrentLogOnDate();
        }

        /// <summary>
        /// Convenience overload that opens and disposes its own helper.
        /// </summary>
        public static void AccountYearDateEnds(int AYear, ref String AStartDate, ref String AEndDate)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                AccountYearDateEnds(dbHelper, AYear, ref AStartDate, ref AEndDate);
            }
        }

        /// <summary>
        /// 将日期转成账期
        /// </summary>
        public static int DateToSixPeriod(DbHelper dbHelper, string ADate)
        {
            // Finds the period whose StartDate to EndDate range contains the date, ends included.
            // ExecuteFirstRowSQL uses only the first match.
            string strSQL = "Select Period as Period From T_Gbl_MonthProc Where @Date Between StartDate and EndDate";
            dbHelper.AddParameter("@Date", ADate);
            DataRow drData = CommonFunc.ExecuteFirstRowSQL(dbHelper, strSQL);
            // Returns 0 when no period covers the date; FormatSimplePeriod turns 0 into an empty
            // string.
            if (drData != null)
                return AppUtils.ToInt32(drData["period"]);
            else
                return 0;
        }
        /// <summary>
        /// Convenience overload that opens and disposes its own helper.
        /// </summary>
        public static int DateToSixPeriod(string ADate)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return DateToSixPeriod(dbHelper, ADate);
            }
        }

        /// <summary>
        /// 获取当前账期时间范围
        /// </summary>
        public static void CurrPeriodToDate(DbHelper dbHelper, ref String AStartDate, ref String AEndDate)
        {
            SixPeriodToDate(dbHelper, AppUtils.ToInt32(GetCurrentPeriodSix(dbHelper)), ref AStartDate, ref AEndDate);
        }

        public static void CurrPeriodToDate(ref String AStartDate, ref String AEndDate)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                CurrPeriodToDate(dbHelper, ref AStartDate, ref AEndDate);
            }
        }

        /// <summary>
        /// 获取上个月账期
        /// </summary>
        public static int GetPrePeriod(DbHelper dbHelper, int APeriod)
        {
            // The previous-period calculation is done by the database function fn_GetPrePeriod.
            // Its scalar result is converted with AppUtils.ToInt32.
            string strSQL = "Select dbo.fn_GetPrePeriod(@Period)";
            dbHelper.AddParameter("@Period", APeriod);
            return AppUtils.ToInt32(dbHelper.ExecuteScalerSQL(strSQL));
        }

        /// <summary>
        /// Convenience overload that opens and disposes its own helper.
        /// </summary>
        public static int GetPrePeriod(int APeriod)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return GetPrePeriod(dbHelper, APeriod);
            }
        }

        /// <summary>
        /// 获取下个月账期
        /// </summary>
        public static int GetNextPeriod(DbHelper dbHelper, int APeriod)
        {
            // The next-period calculation is done by the database function fn_GetNextPeriod,
            // mirroring GetPrePeriod.
            string strSQL = "Select dbo.fn_GetNextPeriod(@Period)";
            dbHelper.AddParameter("@Period", APeriod);
            return AppUtils.ToInt32(dbHelper.ExecuteScalerSQL(strSQL));
        }

        /// <summary>
        /// Convenience overload that opens and disposes its own helper.
        /// </summary>
        public static int GetNextPeriod(int APeriod)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return GetNextPeriod(dbHelper, APeriod);
            }
        }

        /// <summary>
        /// 获取日期所在的年份
        /// </summary>
        public static string GetDatesYear(DbHelper dbHelper, string ABeginDate, string AEndDate)
        {
            // Looks only at periods that lie wholly inside the given range; periods that only
            // partly overlap it are ignored.
            string strSQL = "Select Distinct [Year] From T_Gbl_MonthProc Where StartDate >= @StartDate and EndDate <= @EndDate";
            dbHelper.AddParameter("@StartDate", ABeginDate);
            dbHelper.AddParameter("@EndDate", AEndDate);
            DataTable dt = dbHelper.ExecuteSQL(strSQL);
            // A year comes back only when exactly one distinct year matches. No match, or a range
            // that covers periods in two or more years, gives "".
            if (dt.Rows.Count == 1)
                return dt.Rows[0]["year"].ToString();
            else
                return "";

        }

        /// <summary>
        /// Convenience overload that opens and disposes its own helper.
        /// </summary>
        public static string GetDatesYear(string ABeginDate, string AEndDate)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return GetDatesYear(dbHelper, ABeginDate, AEndDate);
            }
        }
    }
}
