/*
 * Builds a plain-text performance report on request and sends it as a UTF-8 attachment. The report
 * has a title line, the generation time and the product version. Next come up to four server lines
 * from T_GBL_HardWareInfo. Last comes one comma-separated line per row of
 * T_GBL_LongTimeQueryLog_BS, slowest first. Everything is built in a StringBuilder inside one
 * DbHelper scope and written in a single buffer.
 */
using System;
using System.Text;
using System.Data;
using System.Web;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace GalreLix
{
    /// <summary>
    /// 类名：PerformanceViewDownload
    /// 功能：测试报告生成及下载
    /// 创建时间：2011年12月29日
    /// </summary>
    public class PerformanceViewDownload : FileContent
    {
        /// <summary>
        /// 函数：Initialize
        /// 功能：测试报告生成及下载
        /// 参数：无
        /// 返回：无
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            using (DbHelper oHelper = AppUtils.CreateDBHelper())
            {
                System.Text.StringBuilder oStringBuilder = new System.Text.StringBuilder();
                
                oStringBuilder.AppendLine("/**********管家婆财贸事业部产品性能测试报告**********/");

                // "h" is the 12-hour hour and no AM/PM marker is written. Example: 14:05:09 prints
                // as 2时5分9秒.
                oStringBuilder.AppendLine("报告生成时间" + DateTime.Now.ToString("yyyy年M月d日h时m分s秒", System.Globalization.DateTimeFormatInfo.InvariantInfo)); 
                
                oStringBuilder.AppendLine("产品名称：" + AppUtils.GetVersionString());

                DataTable dt = oHelper.ExecuteSQL(
                @"Select * From T_GBL_HardWareInfo Where InfoName In ('CPU', 'MemorySize', 'OSVersion', 'SQLServerVersion')");

                // Rows are matched by exact infoname and any other name is skipped. The lines
                // follow the order the rows come back in.
                foreach (DataRow oDataRow in dt.Rows)
                {
                    if (oDataRow["infoname"].ToString() == "CPU")
                        oStringBuilder.AppendLine("服务器CPU型号：" + oDataRow["infovalue"].ToString());
                    else if (oDataRow["infoname"].ToString() == "MemorySize")
                        oStringBuilder.AppendLine("服务器内存大小：" + oDataRow["infovalue"].ToString());
                    else if (oDataRow["infoname"].ToString() == "OSVersion")
                        oStringBuilder.AppendLine("服务器操作系统：" + oDataRow["infovalue"].ToString());
                    else if (oDataRow["infoname"].ToString() == "SQLServerVersion")
                        oStringBuilder.AppendLine("数据库版本：" + oDataRow["infovalue"].ToString());
                }

                dt = oHelper.ExecuteSQL(@"SELECT * FROM T_GBL_LongTimeQueryLog_BS ORDER BY MaxTime DESC");

                oStringBuilder.AppendLine("性能记录数据：");

                // The header lists the seven fields in the order they are joined below. Values are
                // not quoted, so a row keeps seven fields only while no value contains a comma.
                oStringBuilder.AppendLine("最长时间,平均时间,模块名称,内部名称,存储过程名称,次数,行数");

                foreach (DataRow oDataRow in dt.Rows)
                {
                    oStringBuilder.AppendLine(
                        oDataRow["maxtime"].ToString() + "," +
                        oDataRow["averagetime"].ToString() + "," +
                        oDataRow["modulename"].ToString() + "," +
                        oDataRow["classname"].ToString() + "," +
                        oDataRow["procedurename"].ToString() + "," +
                        oDataRow["querycount"].ToString() + "," +
                        oDataRow["maxtimerowcount"].ToString());
                }

                // The charset matches the UTF-8 bytes produced below.
                base.Response.ContentType = "text/html;charset=utf-8";

                // Example: a time of 15:30:07 ends the name in "_3_30_7.txt", again on the 12-hour
                // clock.
                string FileName = "性能测试报告_" + DateTime.Now.ToString("yyyy_M_d_h_m_s", System.Globalization.DateTimeFormatInfo.InvariantInfo) + ".txt";

                // The non-ASCII characters become %-escaped UTF-8. The name has no spaces, so no
                // "+" appears.
                FileName = HttpUtility.UrlEncode(FileName);
                base.Response.AddHeader("Content-Disposition", string.Format("attachment; filename=\"{0}\";", FileName));

                byte[] bytes = Encoding.UTF8.GetBytes(oStringBuilder.ToString());

                base.Response.OutputStream.Write(bytes, 0, bytes.Length);

                base.Response.Flush();

                base.End();
            }
        }
    }
}
