/*
 * Serves the salary bank export page. It supplies the left and right salary item lists (modes 'L'
 * and 'R' of P_SC_ExportBankData), saves changes through ExportBankData, and builds the export
 * text for a period. Initialize refuses to run before the opening period is closed. It then puts
 * the period list, the current period and both lists into Context. CreateExportText checks that
 * the period has salary data and loads pay data through GetPrintPayBar. It then writes one header
 * row and one row for each employee who has a bank account.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using IndustryTradeServer.WAManage.BusinessManage;
using ServerCommonLibrary;
using System.Data;

namespace IndustryTradeServer.WAManage.Report
{
    /// <summary>
    /// 导出银行数据
    /// </summary>
    public class GZExportBankService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // The check runs before any data is loaded, so the page fails early when CheckIniOver
            // is false.
            CommonFunc.CheckError(!CommonFunc.CheckIniOver(), "还未期初结账，不能使用该模块。");

            Context["PeriodList"] = MonthCommon.GetPeriodData(true);
            Context["Period"] = CommonFunc.GetPeriod();
            this.SetDataSource();
        }

        /// <summary>
        /// Builds the same left list as GetLeftData, but stores both lists in Context instead of
        /// returning one.
        /// </summary>
        private void SetDataSource()
        {
            DataTable dt, dtreturn;
            dt = GZDbHelp.P_SC_ExportBankData('R', 0, "");
            Context["rightDataSource"] = dt;

            DataTable dtTemp = new DataTable();
            dtTemp.Columns.Add("id", typeof(int));
            dtTemp.Columns.Add("name", typeof(string));

            // Rows of dtTemp whose first column equals the first column of a right-list row are
            // removed. Whatever remains is merged into the left list.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (dtTemp.Rows.Count == 0)
                {
                    break;
                }
                for (int j = 0; j < dtTemp.Rows.Count; j++)
                {
                    if (dt.Rows[i][0].ToString() == dtTemp.Rows[j][0].ToString())
                    {
                        dtTemp.Rows.RemoveAt(j);
                        break;
                    }
                }
            }

            dtreturn = GZDbHelp.P_SC_ExportBankData('L', 0, "");
            if (dtTemp.Rows.Count > 0) dtreturn.Merge(dtTemp);
            Context["leftDataSource"] = dtreturn;

        }
        //获取左边工资列表数据
        [WebMethod, NeedSyncProxy]
        public DataTable GetLeftData()
        {
            DataTable dt, dtreturn;
            dt = GZDbHelp.P_SC_ExportBankData('R', 0, "");

            DataTable dtTemp = new DataTable();
            dtTemp.Columns.Add("id", typeof(int));
            dtTemp.Columns.Add("name", typeof(string));

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (dtTemp.Rows.Count == 0)
                {
                    break;
                }
                for (int j = 0; j < dtTemp.Rows.Count; j++)
                {
                    if (dt.Rows[i][0].ToString() == dtTemp.Rows[j][0].ToString())
                    {
                        dtTemp.Rows.RemoveAt(j);
                        break;
                    }
                }
            }

            dtreturn = GZDbHelp.P_SC_ExportBankData('L', 0, "");
            if (dtTemp.Rows.Count > 0) dtreturn.Merge(dtTemp);
            return dtreturn;
        }

        //获取右边工资列表数据
        [WebMethod, NeedSyncProxy]
        public DataTable GetRightData()
        {
            return GZDbHelp.P_SC_ExportBankData('R', 0, "");  
        }

        [WebMethod, NeedSyncProxy]
        public void ExportBankData(string mode, int id, string name)
        {
            // mode, id and name are passed unchanged to GZDbHelp.ExportBankData.
            GZDbHelp.ExportBankData(mode, id, name);
        }

        [WebMethod, NeedSyncProxy]
        public HashObject CreateExportText(int APeriod, char ASeparate, IList AItems)
        {
            string theStartDate = CommonFunc.GetPeriodToStartDate(APeriod), theEndDate = CommonFunc.GetPeriodToEndDate(APeriod);
            // GetSalaryDly is called with -100 over the start and end dates of the period. If it
            // returns no rows, the export stops with an error that names the period.
            bool isHasSalary = GZDbHelp.GetSalaryDly(-100, theStartDate, theEndDate).Rows.Count > 0;
            string theError = "会计期间【{0}】没有录入工资数据，不能导出。";
            CommonFunc.CheckError(!isHasSalary, theError, MonthCommon.FormatSimplePeriod(APeriod));

            IHashObject hash = new HashObject();
            // Fixed query settings for GetPrintPayBar: the chosen period is used both as the
            // period and as the inherited period, and paging is turned off.
            hash["Type"] = 'E';
            hash["Period"] = APeriod;
            hash["DShowType"] = 'Y';
            hash["ShowDimission"] = 'N';
            hash["cMode"] = 'E';
            hash["InheritPeriod"] = APeriod;
            hash["DTypeID"] = "";
            hash["IsPaging"] = 0;
            hash["PageSize"] = 0;
            hash["PageIndex"] = 0;
            hash["PageTotal"] = 0;

            DataTable dt = GZDbHelp.GetPrintPayBar(hash);

            StringBuilder theText = new StringBuilder();
            // The header row holds employee code, current date and bank account, then the name of
            // each item, all joined by ASeparate.
            theText.AppendFormat("员工编号{0}当前日期{0}银行账号", ASeparate);
            foreach (HashObject theItem in AItems)
            {
                theText.AppendFormat("{0}{1}", ASeparate, theItem.GetValue<string>("name"));
            }
            theText.AppendLine();

            int count = 0;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow theDR = dt.Rows[i];

                // Employees with no bank account are left out of the text but counted. The count
                // is returned so the caller can report them.
                if (string.IsNullOrEmpty(theDR["account"].ToString()))
                {
                    count++;
                    continue;
                }

                // The first three values are quoted and joined by the separator with a space on
                // each side. Item values follow with no spaces, so with ',' a line reads "E1" ,
                // "<date>" , "A1","1200".
                theText.AppendFormat("\"{1}\" {0} \"{2}\" {0} \"{3}\"", ASeparate,
                    theDR["eusercode"],
                    CurrentUser.GetCurrentLogOnDate(),
                    theDR["account"]);

                foreach (HashObject theItem in AItems)
                {
                    double theDB = 0;
                    int theItemID = theItem.GetValue<int>("id");
                    string theName = theItem.GetValue<string>("name");
                    // Negative ids stand for totals: -30 reads sftotal, -20 reads yktotal and -10
                    // reads yftotal. Any other negative id exports 0.
                    if (theItemID < 0)
                    {
                        switch (theItemID)
                        {
                            case -30:
                                theDB = Convert.ToDouble(theDR["sftotal"]);
                                break;
                            case -20:
                                theDB = Convert.ToDouble(theDR["yktotal"]);
                                break;
                            case -10:
                                theDB = Convert.ToDouble(theDR["yftotal"]);
                                break;
                        }
                    }
                    else
                    {
                        if (theDR.Table.Columns.Contains("salaryitem" + theItemID))
                            theDB = AppUtils.ToDoubleDefault(theDR["salaryitem" + theItemID], 0);
                    }

                    theText.AppendFormat("{0}\"{1}\"", ASeparate, theDB);
                }

                theText.AppendLine();
            }

            HashObject theReturn = new HashObject();
            // count is the number of employees left out for having no account, not the number of
            // rows written.
            theReturn["count"] = count;
            theReturn["text"] = theText.ToString();

            return theReturn;
        }

    }
}
