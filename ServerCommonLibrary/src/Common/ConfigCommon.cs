/*
 * Stores client settings in INI files under the system directory, with one file per database and
 * user plus one shared log-on file, and formats a date from a pattern string. ConfigCommon works
 * out a file path on every call, creating the folder and a seeded file when they are missing, then
 * reads or writes through TIniFile, which wraps the Windows private-profile functions.
 * DateTimeFormat keeps its output buffer and write position as instance state. DoFormat resets
 * that state and AppendFormat walks the pattern one character at a time. MainFormat hands each
 * token to a helper, which consumes its run of repeated letters through GetCount and appends text
 * through AppendChars.
 */
using Galbenia.Web.Script;
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace ServerCommonLibrary.Common
{
    public class ConfigCommon
    {
        #region 记忆系统的常用属性

        /// <summary>
        /// Removes each character Windows forbids in file names, so a database name can serve as
        /// one folder level; "a:b/c" becomes "abc". The result may be empty, and then the caller
        /// adds no folder level.
        /// </summary>
        private static string FormatStr(string ASubString)
        {
            ASubString = ASubString.Replace(@"/", "");
            ASubString = ASubString.Replace(@"\", "");
            ASubString = ASubString.Replace(@":", "");
            ASubString = ASubString.Replace(@"*", "");
            ASubString = ASubString.Replace(@"?", "");
            ASubString = ASubString.Replace(@"""", "");
            ASubString = ASubString.Replace(@"<", "");
            ASubString = ASubString.Replace(@">", "");
            ASubString = ASubString.Replace(@"|", "");
            return ASubString;
        }

        //得到客户配置文件ini的完整路径
        private static string GetFileFullPath(string AFileName = "ClientConfig")
        {
            // The path grows as <system dir>Server\ClientConfig\<database>\<user>\<name>.Ini, and
            // each middle level is added only when its value is non-empty. For database "Sales"
            // and user "7" it ends in ClientConfig\Sales\7\ClientConfig.Ini. When both values are
            // empty, this is the same file the log-on methods use.
            string iniFileFullPath = CommonFunc.GetSystemDirectory() + "Server" + @"\ClientConfig\";

            //不同账套会使用不同的配置文件
            string dir = FormatStr(CurrentUser.GetCurrentPubDBName());
            if (!string.IsNullOrEmpty(dir))
                iniFileFullPath = iniFileFullPath + dir + @"\";

            //不同用户用不同的配置文件
            dir = CurrentUser.GetCurrentUserId();
            if (!string.IsNullOrEmpty(dir))
                iniFileFullPath = iniFileFullPath + dir + @"\";

            // CreateDirectory creates every missing level in one call, so the first use for a new
            // database or user needs no setup.
            if (!Directory.Exists(iniFileFullPath))
                Directory.CreateDirectory(iniFileFullPath);

            // A null or empty name falls back to ClientConfig; any other name is trimmed before
            // ".Ini" is added.
            if (string.IsNullOrEmpty(AFileName))
                AFileName = "ClientConfig";
            else
                AFileName = AFileName.Trim();
            string ffilename = iniFileFullPath + AFileName + ".Ini";
            // The file has to exist before anything is written, because IniWriteval_r does nothing
            // for a missing file. Creating an empty file and seeding CLIENT/SerialGridWidth=150
            // makes later SetConfig calls take effect. An existing file is left as it is.
            if (!File.Exists(ffilename))
            {
                StreamWriter f = File.CreateText(ffilename);
                f.Flush();
                f.Close();

                TIniFile.IniWriteval_r(ffilename, "CLIENT", "SerialGridWidth".Trim(), "150");
            }
            return ffilename;
        }

        /// <summary>
        /// Reads one key, and an empty section means CLIENT. Each call works out the path again, so
        /// a read can create the folders and the seeded file. The API returns ADefault when the key
        /// or section is absent.
        /// </summary>
        public static string GetConfig(string AItem, string ADefault = "", string ASection = "CLIENT", string AFileName = "ClientConfig")
        {
            if (string.IsNullOrEmpty(ASection))
                ASection = "CLIENT";

            System.String ConfigValue = "";
            string iniFileFullPath = GetFileFullPath(AFileName);
            ConfigValue = TIniFile.IniReadVal(iniFileFullPath, ASection, AItem, ADefault);

            return ConfigValue;
        }

        /// <summary>
        /// Writes one key as text into the same database- and user-specific file that GetConfig
        /// reads.
        /// </summary>
        public static void SetConfig(string AItem, string AValue, string ASection = "CLIENT", string AFileName = "ClientConfig")
        {
            if (string.IsNullOrEmpty(ASection))
                ASection = "CLIENT";

            string iniFileFullPath = GetFileFullPath(AFileName);
            TIniFile.IniWriteval_r(iniFileFullPath, ASection, AItem, AValue);
        }

        //得到登录界面配置文件ini的完整路径
        private static string GetLogOnFileFullPath(string AFileName = "ClientConfig")
        {
            // Unlike GetFileFullPath, this leaves out the database and user levels, so every user
            // reads and writes one shared file in the ClientConfig root.
            string iniFileFullPath = CommonFunc.GetSystemDirectory() + "Server" + @"\ClientConfig\";

            if (!Directory.Exists(iniFileFullPath))
                Directory.CreateDirectory(iniFileFullPath);

            if (string.IsNullOrEmpty(AFileName))
                AFileName = "ClientConfig";
            else
                AFileName = AFileName.Trim();
            string ffilename = iniFileFullPath + AFileName + ".Ini";
            // On creation the file is seeded with CLIENT/UseQRCodeApp=F, for the same reason as
            // the client file: writes to a missing file are dropped.
            if (!File.Exists(ffilename))
            {
                StreamWriter f = File.CreateText(ffilename);
                f.Flush();
                f.Close();

                TIniFile.IniWriteval_r(ffilename, "CLIENT", "UseQRCodeApp".Trim(), "F");
            }
            return ffilename;
        }

        /// <summary>
        /// Same flow as GetConfig, but reads the shared log-on file, so the value does not depend
        /// on the current database or user.
        /// </summary>
        public static string GetLogOnConfig(string AItem, string ADefault = "", string ASection = "CLIENT", string AFileName = "ClientConfig")
        {
            if (string.IsNullOrEmpty(ASection))
                ASection = "CLIENT";

            System.String ConfigValue = "";
            string iniFileFullPath = GetLogOnFileFullPath(AFileName);
            ConfigValue = TIniFile.IniReadVal(iniFileFullPath, ASection, AItem, ADefault);

            return ConfigValue;
        }

        /// <summary>
        /// Counterpart of GetLogOnConfig; a value written here is seen by every user.
        /// </summary>
        public static void SetLogOnConfig(string AItem, string AValue, string ASection = "CLIENT", string AFileName = "ClientConfig")
        {
            if (string.IsNullOrEmpty(ASection))
                ASection = "CLIENT";

            string iniFileFullPath = GetLogOnFileFullPath(AFileName);
            TIniFile.IniWriteval_r(iniFileFullPath, ASection, AItem, AValue);
        }

        #endregion
    }


    /// <summary>
    /// Static wrapper over the kernel32 private-profile functions. Both methods check that the file
    /// exists first, and neither creates it.
    /// </summary>
    public class TIniFile
    {
        // IniReadVal 等价 GetPrivateProfileString_r
        // IniWriteval_r 等价  WritePrivateProfileString_r
        public string inipath;//file path

        /// <summary>
        /// The write function's return value is never read by IniWriteval_r, so a failed write is
        /// not reported.
        /// </summary>
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section,
            string key, string val, string filePath);
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section,
           string key, string def, StringBuilder retVal,
           int size, string filePath);

        /// <summary>
        /// Does nothing when the file is absent, which is why the ConfigCommon path methods create
        /// the file before they return it.
        /// </summary>
        public static void IniWriteval_r(string AIniFilePath, string Section, string Key, string Val)
        {
            if (File.Exists(AIniFilePath))
            {
                WritePrivateProfileString(Section, Key, Val, AIniFilePath);
            }
        }

        /// <summary>
        /// Returns an empty string, not ADefault, when the file is missing. Otherwise the API
        /// returns the stored value or ADefault. A value longer than the 500-character buffer comes
        /// back truncated, and the character count in i is not used.
        /// </summary>
        public static string IniReadVal(string AIniFilePath, string Section, string Key, string ADefault)
        {
            if (File.Exists(AIniFilePath))
            {
                // 必须定义一个足够大的容器，否则返回不了字符。
                var tempSB = new StringBuilder(500);
                int i = GetPrivateProfileString(Section, Key, ADefault, tempSB, 500, AIniFilePath);
                return tempSB.ToString();
            }
            else
                return "";
        }
        
    }

    /// <summary>
    /// Builds a string for one fixed date from a pattern of letter tokens and literal text. Output
    /// collects in a 256-character buffer, and anything beyond that is dropped. An instance can be
    /// formatted more than once, because DoFormat resets the buffer position.
    /// </summary>
    public class DateTimeFormat
    {
        
        // 记录进度
        private int BufPos = 0;
        /// <summary>
        /// Counts how deeply AppendFormat is nested; a call made at depth 2 or more returns without
        /// writing.
        /// </summary>
        private int AppendLevel = 0;
        private char[] Buffer = new char[256];

        // 记录要转换的串，与转换的日期
        private string m_formatString;
        private DateTime m_dateTime;

        public DateTimeFormat(string format, DateTime date)
        {
            m_formatString = format;
            m_dateTime = date;
        }

        //  真正转换时，调用的代码
        public string DoFormat()
        {
            BufPos = 0;
            AppendLevel = 0;
            // An empty pattern is treated as the single token C.
            if (m_formatString == "") // 默认日期格式
                AppendFormat("C");
            else
                AppendFormat(m_formatString);
            return new string(Buffer, 0, BufPos);
        }

        //  //  //  缓存
        private void AppendChars(string P, int Count)
        {

            int J;
            // Copies the smaller of Count and the space left, so output past 256 characters is cut
            // silently, and Count must not exceed P.Length. With 254 characters used and Count 5,
            // only 2 are copied and BufPos becomes 256.
            int Space = Buffer.Length - BufPos;
            if (Space > Count) Space = Count;
            if (Space != 0)
            {
                for (J = 0; J < Space; J++)
                    Buffer[BufPos + J] = P[J];

            }
            BufPos += Space;
        }

        //  //  //  缓存
        private void AppendString(string S)
        {
            AppendChars(S, S.Length);
        }

        //  格式化数字（转换成整型时调）
        private void AppendNumber(int Number, int Digits)
        {
            // Pads with leading zeros up to Digits but never shortens: 7 with 2 digits gives "07",
            // and 123 with 2 digits stays "123".
            string S = Number.ToString();
            if (S.Length < Digits)
            {
                int I = Digits - S.Length;
                for (int j = 0; j < I; j++)
                    S = "0" + S;
            }
            AppendChars(S, S.Length);

        }

        //  格式化时间串并缓存（开始转时调）
        private void AppendFormat(string Format)
        {
            // Use12HourClock and LastToken are locals, so an AM/PM marker affects only hour tokens
            // that come later in this same pattern.
            if (Format != "" && AppendLevel < 2)
            {

                char C, T;
                char LastToken = ' ';
                bool Use12HourClock = false;
                //AppendLevel++是递归调用时用来标识调用的级次的
                AppendLevel++;
                // Each pass removes one character. Helpers called from MainFormat may remove more,
                // such as a run of repeats, a quoted literal or an AM/PM marker, so the loop ends
                // once the whole pattern is consumed.
                while (Format != "")
                {

                    //  存下第一个//  // 格式符
                    C = Format[0];

                    //  再把第一个//  // 格式符砍掉,下一次循环就传入剩下的描述
                    Format = Format.Substring(1);

                    //  以后T是第一个存下的格式符的大写字母
                    T = char.ToUpper(C);

                    //  判断是否已存了Token
                    GetToken(ref T, ref LastToken);
                    // GetToken runs first so that an M following an H token is handled as minutes.
                    // In "hh:mm" the m becomes N, while in "yyyy-mm" it stays a month.
                    MainFormat(ref Format, C, T, ref Use12HourClock);
                }
                AppendLevel--;
            }
        }

        /// <summary>
        /// Token is the uppercased and possibly remapped character, and Starter is the original.
        /// Helpers that copy literal text use Starter so its case is kept. Several out values are
        /// received here but not used.
        /// </summary>
        private void MainFormat(ref string Format, char Starter, char Token, ref bool Use12HourClock)
        {
            bool BetweenQuotes;
            string P;
            int Count, Value;
            int Hour;

            switch (Token)
            {
                // G consumes its run of letters and writes nothing.
                case 'G':
                    //    //Era designator
                    Count = GetCount(ref Format, Token);
                    break;
                // With one E the year is written without a leading zero, with two E as two digits,
                // and with more E in full.
                case 'E':
                    Count = GetCount(ref Format, Token);
                    AppendString(ConvertYearString(Count));
                    break;
                case 'M':
                    Format = FormatMonth(Format, Token, out Count, out Value);
                    break;
                case 'D':
                    Format = FormatDay(Format, Token, out Count);
                    break;
                //    //  小时
                case 'H':
                    //    //Hours
                    FormatHour(ref Format, Token, ref Use12HourClock, out BetweenQuotes, out P, out Count, out Hour);
                    break;
                case 'N':
                    Count = FormatN(ref Format, Starter);
                    break;
                case 'A':
                    // AM/PM
                    FormatA(ref Format, Starter, ref Use12HourClock, out P, out Hour);
                    break;
                case 'C':
                    //    //  把短日期字符串写入Bufffer
                    Count = GetCount(ref Format, Token);
                    AppendString(m_dateTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    break;    //  当前时间

                case '/':
                    // Only the first character of the current culture's separator is written.
                    AppendChars(DateTimeFormatInfo.CurrentInfo.DateSeparator, 1);
                    break;

                case ':':
                    AppendChars(DateTimeFormatInfo.CurrentInfo.TimeSeparator, 1);
                    break;

                    //    //;这是set the literal//  //
                case '"': case '\'':
                    // Text between matching quotes is copied as it stands, so letters inside
                    // quotes are not read as tokens.
                    P = FormatMark(ref Format, Starter);
                    break;
                case 'Y':
                    //    //Years
                    Format = FormatYear(Format, Token, out Count, out Value);
                    break;
                case 'S':
                    //    //Seconds
                    Count = FormatSecond(ref Format, Token);
                    break;
                //  秒
                case 'T':
                    Count = FormatTime(ref Format, Token);
                    break;
                //    //10:20:5
                case 'Z':
                    Count = FormatZ(ref Format, Token);
                    break;  //  毫秒

                //  没定义的格式符
                default:
                    // Any other character, including digits, spaces and letters with no case here,
                    // is copied unchanged.
                    AppendChars(Starter.ToString(), 1);
                    break;
            }

        }


        /// <summary>
        /// The cap of 3 only limits padding, because AppendNumber never drops digits: z at 123 ms
        /// writes "123", and zz at 7 ms writes "07".
        /// </summary>
        private int FormatZ(ref string Format, char Token)
        {
            int Count;
            // Milliseconds
            // Milliseconds must be 3 digits or less. If there are more than
            // 3 ms digits, the least significant ones are dropped.
            Count = GetCount(ref Format, Token);
            if (Count > 3) Count = 3;
            AppendNumber(m_dateTime.Millisecond, Count);
            return Count;
        }

        /// <summary>
        /// One t gives the culture's short time; tt or more gives the long time.
        /// </summary>
        private int FormatTime(ref string Format, char Token)
        {
            int Count;
            Count = GetCount(ref Format, Token);
            if (Count == 1)
                AppendString(m_dateTime.ToShortTimeString());
            else
                AppendString(m_dateTime.ToLongTimeString());
            return Count;
        }

        /// <summary>
        /// Count is capped at 2, so s pads to one digit and ss or more to two: 5 seconds gives "5"
        /// or "05".
        /// </summary>
        private int FormatSecond(ref string Format, char Token)
        {
            int Count;
            Count = GetCount(ref Format, Token);
            // 秒最大可以带两位小数
            if (Count > 2) Count = 2;
            AppendNumber(m_dateTime.Second, Count);
            return Count;
        }


        /// <summary>
        /// Minutes come either from n directly or from an m remapped after an hour token, and they
        /// are padded the same way as seconds.
        /// </summary>
        private int FormatN(ref string Format, char Token)
        {
            int Count;
            Count = GetCount(ref Format, Token);
            if (Count > 2) Count = 2;
            AppendNumber(m_dateTime.Minute, Count);
            return Count;
        }


        /// <summary>
        /// Only letters update LastToken, so separators and literals between the hour and minute
        /// tokens keep the M-to-N remap; a letter token such as d in between ends it.
        /// </summary>
        private static void GetToken(ref char Token, ref char LastToken)
        {
            if (char.IsLetter(Token))
            {

                if ((Token == 'M') && (LastToken == 'H'))
                    Token = 'N';
                LastToken = Token;
            }
        }


        /// <summary>
        /// Starter is the opening quote, already removed by the caller. This copies characters up
        /// to the next identical quote and drops that quote as well. An unclosed quote turns the
        /// rest of the pattern into literal text. After the first quote of "'at' hh", it writes
        /// "at" and leaves " hh".
        /// </summary>
        private string FormatMark(ref string Format, char Starter)
        {
            string P;
            int I;

            P = Format;
            I = 0;
            while (Format != "" && Format[0] != Starter)
            {
                Format = Format.Substring(1);
                I++;
            }
            AppendChars(P, I);
            if (Format != "")
                Format = Format.Substring(1);
            return P;
        }


        /// <summary>
        /// P is the marker with its first letter restored, and it is matched without regard to
        /// case. Longer markers are tested before their prefixes, AAAA before AAA, so the longest
        /// match applies. For AM/PM the two letters are taken from the pattern itself and keep its
        /// case: am/pm at hour 15 skips three characters and writes "pm". AAA and AAAA both write
        /// the full weekday name, and an unmatched A is copied as a literal.
        /// </summary>
        private void FormatA(ref string Format, char Starter, ref bool Use12HourClock, out string P, out int Hour)
        {

            Hour = m_dateTime.Hour;
            P = Starter + Format;
            if (StrLIComp(P, "AM/PM"))
            {

                if (Hour >= 12)
                    P = P.Substring(3);
                AppendChars(P, 2);
                // Starter has already been removed, so dropping 4 more characters removes the
                // whole five-character marker.
                Format = Format.Substring(4);
                Use12HourClock = true;
            }
            else if (StrLIComp(P, "AMPM"))
            {

                AppendString(m_dateTime.ToString("tt"));
                Format = Format.Substring(3);
                Use12HourClock = true;
            }
            else if (StrLIComp(P, "AAAA"))
            {

                AppendString(m_dateTime.ToString("dddd"));
                Format = Format.Substring(3);
            }
            else if (StrLIComp(P, "A/P"))
            {

                // Writes a single letter taken from the pattern, a or p, in the case the pattern
                // uses.
                if (Hour >= 12)
                    P = P.Substring(2);
                AppendChars(P, 1);
                Format = Format.Substring(2);
                Use12HourClock = true;
            }
            else if (StrLIComp(P, "AAA"))
            {

                AppendString(m_dateTime.ToString("dddd"));
                Format = Format.Substring(2);
            }
            else
                AppendChars(Starter.ToString(), 1);
        }


        /// <summary>
        /// Looks ahead to choose 12-hour output before the marker itself is reached. The scan skips
        /// characters up to the first A/a, quote or H/h, and switches to 12-hour only when that
        /// first stop is an A that begins AM/PM, AMPM or A/P. "h:nn am/pm" at hour 15 writes "3",
        /// while "h 'x' am/pm" stays 24-hour because the quote ends the scan first.
        /// </summary>
        private void FormatHour(ref string Format, char Token, ref bool Use12HourClock, out bool BetweenQuotes, out string P, out int Count, out int Hour)
        {
            Count = GetCount(ref Format, Token);

            BetweenQuotes = false;
            P = Format;

            bool Continue = true;
            while (P != "")
            {
                char C = P[0];
                switch (C)
                {
                    case 'A':
                    case 'a':

                        if (!BetweenQuotes &&
                            ((P.Length >= 5 && (P.Substring(0, 5).ToUpper() == "AM/PM")) ||
                             (P.Length >= 4 && (P.Substring(0, 4).ToUpper() == "AMPM".ToUpper())) ||
                             (P.Length >= 3 && (P.Substring(0, 3).ToUpper() == "A/P"))))
                        {

                            Use12HourClock = true;
                        }
                        Continue = false;
                        break;

                    case '\"':
                    case '\'':

                        BetweenQuotes = !BetweenQuotes;
                        Continue = false;
                        break;

                    case 'H':
                    case 'h':

                        Continue = false;
                        break;
                }

                if (Continue)
                {
                    P = P.Substring(1);
                }
                else
                {
                    break;
                }
            }
            Hour = m_dateTime.Hour;
            // Maps the hour to a 12-hour value: 0 becomes 12, 13 to 23 drop by 12, and 12 stays
            // 12.
            if (Use12HourClock)
            {

                if (Hour == 0)
                {

                    Hour = 12;
                }
                else
                {

                    if (Hour > 12)
                    {

                        Hour = Hour - 12;
                    }
                }
            }
            // Count is capped at 2, so h pads to one digit and hh or more to two.
            if (Count > 2) Count = 2;
            AppendNumber(Hour, Count);
        }


        /// <summary>
        /// The run length picks the form: 1–2 give the day number, 3–4 the full weekday name, 5
        /// yy-MM-dd, 6 yyyy-MM-dd, and 7 or more the culture's long date. Format is passed by
        /// value, and the shortened copy is returned.
        /// </summary>
        private string FormatDay(string Format, char Token, out int Count)
        {
            Count = GetCount(ref Format, Token);
            switch (Count)
            {

                case 1: case 2:

                    AppendNumber(m_dateTime.Day, Count);
                    break;

                case 3: case 4:

                    AppendString(m_dateTime.ToString("dddd"));
                    break;

                case 5:

                    AppendString(m_dateTime.ToString("yy-MM-dd"));
                    break;
                case 6:

                    AppendString(m_dateTime.ToString("yyyy-MM-dd"));
                    break;

                default:

                    AppendString(m_dateTime.ToLongDateString());
                    break;
            }
            return Format;
        }


        /// <summary>
        /// 1–2 give the month number, 3 the culture's abbreviated month name, and 4 or more the
        /// full name.
        /// </summary>
        private string FormatMonth(string Format, char Token, out int Count, out int Month)
        {

            Count = GetCount(ref Format, Token);
            Month = m_dateTime.Month;
            if (Count == 1 || Count == 2)
            {

                AppendNumber(Month, Count);
            }
            else if (Count == 3)
            {

                AppendString(m_dateTime.ToString("MMM"));
            }
            else
            {

                AppendString(m_dateTime.ToString("MMMM"));
            }

            return Format;
        }


        /// <summary>
        /// One or two y give the last two digits, padded, so a year ending in 05 writes "05". Three
        /// or more give at least four digits.
        /// </summary>
        private string FormatYear(string Format, char Token, out int Count, out int Year)
        {

            Count = GetCount(ref Format, Token);
            Year = m_dateTime.Year;
            if (Count <= 2)
            {

                AppendNumber(Year % 100, 2);
            }
            else
            {
                AppendNumber(Year, 4);
            }
            return Format;
        }

        /// <summary>
        /// Counts how many of the following characters repeat Starter, ignoring case, removes them,
        /// and adds one for the Starter the caller already took off. For the remaining pattern
        /// "yyy-MM" with starter y, it returns 4 and leaves "-MM". The result is at least 1.
        /// </summary>
        private int GetCount(ref string Format, char Starter)
        {
            int I = 0;
            for (int j = 0; j < Format.Length; j++)
            {
                if (char.ToUpper(Format[j]) == char.ToUpper(Starter)) I++;
                else
                {
                    break;
                }
            }
            Format = Format.Substring(I);
            return (I + 1);
        }

        /// <summary>
        /// Takes the third and fourth characters of the year's text, so it needs a year of at least
        /// four digits. For a year ending in 05, one E gives "5" because int.Parse drops the zero,
        /// two give "05", and more give all digits.
        /// </summary>
        private string ConvertYearString(int Count)
        {
            int I;
            switch (Count)
            {

                case 1:
                    I = int.Parse(m_dateTime.Year.ToString().Substring(2, 2));
                    return I.ToString();

                case 2:
                    return m_dateTime.Year.ToString().Substring(2, 2);

                default:
                    return m_dateTime.Year.ToString();
            }

        }

        /// <summary>
        /// Prefix test that ignores case: true when str1 starts with str2, and false when str1 is
        /// shorter.
        /// </summary>
        private bool StrLIComp(string str1, string str2)
        {
            if (str2.Length > str1.Length) return false;
            if (str1.Substring(0, str2.Length).ToUpper() == str2.ToUpper()) return true;
            return false;
        }
    }
}
