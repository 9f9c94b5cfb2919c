/*
 * Loads, saves and previews per-account ledger print settings. LoadATypeConfigData and WriteData
 * both call P_CW_AtypePrintConfig with the same eleven parameters: mode "R" returns the saved
 * configuration, and mode "W" stores values from the page, with flags sent as "TRUE"/"FALSE".
 * ReadyATypeConfigData fetches detail rows through P_CW_AtypePrint and, only when that returns 0,
 * has WritePoolGrid turn them into ledger lines. Those lines are an opening-balance line, one line
 * per entry with a running balance, month-total and year-cumulative lines at each period change,
 * and final month and year lines. GetAtypeFullPath joins the account's user code, a separator and
 * its full path.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.Common;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.FAManage.BusinessManage
{
    public class AtypePrintService : FAManageService
    {
        /// <summary>
        /// Uppercase flag text sent to the procedure; it matches what BoolToStr produces for false.
        /// </summary>
        private const string FALSE_STRING = "FALSE";

        private const string TRUE_STRING = "TRUE";

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 读取已经保存的打印配置
        /// </summary>
        [WebMethod]
        public IHashObject LoadATypeConfigData(string atypeid)
        {
            IHashObject result = new HashObject();
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                    // For a read, every flag is sent as FALSE and every count as 0, so the
                    // procedure still gets the full parameter list that the write call uses.
                    dbHelper.AddParameter("@cMode", "R");
                    dbHelper.AddParameter("@ATypeID", atypeid);  //科目代码(不带分割符)必须！！！
                    dbHelper.AddParameter("@PrintNextPage", FALSE_STRING);  //是否“打印结转行”。True或False 
                    dbHelper.AddParameter("@PrintNextTotal", FALSE_STRING); //是否“打印结转金额”。True或False 
                    dbHelper.AddParameter("@PrintBeforePage", FALSE_STRING);    //是否“打印上年结转行”。True或False 
                    dbHelper.AddParameter("@PrintBeforeTotal", FALSE_STRING);   //是否“打印上年结转金额”。True或False 
                    dbHelper.AddParameter("@PrintMonthNewPage", FALSE_STRING);  //是否“月结完后另起一页”。True或False 
                    dbHelper.AddParameter("@PrintAllYear", FALSE_STRING);   //是否“打印全年度的所有数据”。True或False 
                    dbHelper.AddParameter("@PrintPageRowCount", 0); //是否“每页行数”限制
                    dbHelper.AddParameter("@PrintPageCount", 0); //是否“打印页数”。
                    dbHelper.AddParameter("@IsConfigChange", 0); //用户界面是否发生了设置改变？True或False 

                    int ret;
                    // The procedure's return value comes back through ret. The caller receives it
                    // as RetValue next to the rows, converted to an object list under DataTable.
                    var dt = dbHelper.ExecuteProcedureAndReturnValue("P_CW_AtypePrintConfig", out ret);

                    result["RetValue"] = ret;

                    result["DataTable"] = DbHelper.DataTableToObjectList(dt);
            }

            return result;
        }

        /// <summary>
        /// 保存打印配置信息
        /// </summary>
        [WebMethod]
        public int WriteData(IHashObject param)
        {
            // The settings arrive under AtypePrintRecord. Several record keys differ from the
            // parameter names: MonthBeginNewPage, AllYearPrint, HowRowEveryPage and HasPrintPage.
            // IsChange is read from the outer param, not from the record.
            var printRecord = param.GetValue<IHashObject>("AtypePrintRecord");
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                    dbHelper.AddParameter("@cMode", "W");
                    dbHelper.AddParameter("@ATypeID", printRecord.GetValue<string>("ATypeId"));  //科目代码(不带分割符)必须！！！
                    dbHelper.AddParameter("@PrintNextPage", BoolToStr(printRecord.GetValue<bool>("PrintNextPage")));  //是否“打印结转行”。True或False 
                    dbHelper.AddParameter("@PrintNextTotal", BoolToStr(printRecord.GetValue<bool>("PrintNextTotal"))); //是否“打印结转金额”。True或False 
                    dbHelper.AddParameter("@PrintBeforePage", BoolToStr(printRecord.GetValue<bool>("PrintBeforePage")));    //是否“打印上年结转行”。True或False 
                    dbHelper.AddParameter("@PrintBeforeTotal", BoolToStr(printRecord.GetValue<bool>("PrintBeforeTotal")));   //是否“打印上年结转金额”。True或False 
                    dbHelper.AddParameter("@PrintMonthNewPage", BoolToStr(printRecord.GetValue<bool>("MonthBeginNewPage")));  //是否“月结完后另起一页”。True或False 
                    dbHelper.AddParameter("@PrintAllYear", BoolToStr(printRecord.GetValue<bool>("AllYearPrint")));   //是否“打印全年度的所有数据”。True或False 
                    dbHelper.AddParameter("@PrintPageRowCount", printRecord.GetValue<int>("HowRowEveryPage")); //是否“每页行数”限制
                    dbHelper.AddParameter("@PrintPageCount", printRecord.GetValue<int>("HasPrintPage")); //是否“打印页数”。
                    dbHelper.AddParameter("@IsConfigChange", param.GetValue<int>("IsChange")); //用户界面是否发生了设置改变？True或False 

                    // Returns the procedure's return value as the result of the save.
                    return dbHelper.ExecuteReturnValueProcedure("P_CW_AtypePrintConfig");
            }
        }
        /// <summary>
        /// bool.ToString gives "True" or "False"; uppercasing yields "TRUE" or "FALSE", the same
        /// text as the constants.
        /// </summary>
        private string BoolToStr(bool v)
        {
            return v.ToString().ToUpper();
        }
        /// <summary>
        /// 预览时提供数据
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public IHashObject ReadyATypeConfigData(IHashObject param)
        {
            var result = new HashObject();
            string direction = param.GetValue<string>("direction");
            int ret;
            // ret is the procedure's status. PoolGrid starts as an empty list and is filled only
            // when ret is 0, so a failed query still returns a PoolGrid key.
            var memoDataSet = FinanceReportProc.P_CW_AtypePrint(param, out ret);
            result["RetValue"] = ret;
            result["PoolGrid"] = new HashObjectList();
            if (ret == 0)
                result["PoolGrid"] = WritePoolGrid(param, memoDataSet);
            return result;
        }

        /// <summary>
        /// Columns are addressed by index into colFiled: 0 date, 1 number, 2 comment, 3 debit, 4
        /// credit, 5 way, 6 balance, 7 redword. qichu starts as the opening balance and is carried
        /// forward as the running balance.
        /// </summary>
        private IHashObjectList WritePoolGrid(IHashObject param, DataTable MemoDataSet)
        {
            var colFiled = new[]{"date","number","comment","borrow","lend","way","total","redword"};
            var direction = param.GetValue<string>("direction");
            var gridList = new HashObjectList();

            IHashObject atypeRecord = new HashObject();
            atypeRecord["atypeid"] = param.GetValue<string>("atypeid");
            //期初余额此处实际获取的是本期初的余额（qichu)
            atypeRecord["enddate"] = AppUtils.ToDateTime(param.GetValue<string>("BeginDate")).AddDays(-1).ToString("yyyy-MM-dd");
            atypeRecord = FinanceReportProc.P_CW_GetCurrentTotalNew(atypeRecord);

            double qichu = atypeRecord.GetValue<double>("@prm_qicyue");
            double ljbeginjine = 0;
            double ljendjine = 0;
            // Cumulative debit and credit start from the procedure's year-to-date figures only
            // when QueryYear is not after OpenYear; otherwise they start at 0.
            if (param.GetValue<int>("QueryYear") <= param.GetValue<int>("OpenYear"))
            {
                ljbeginjine = atypeRecord.GetValue<double>("@prm_ljdebit");
                ljendjine = atypeRecord.GetValue<double>("@prm_ljlend");
            }

            double yuebegin = 0;
            double yueend = 0;
            int lastYearPeriods = 0;
            int thisPeriods = 0;

            IHashObject record = new HashObject();

            // DEBITTOTAL and LENDTOTAL must be numeric text, because double.Parse throws on
            // anything else, including an empty value. PERIOD is parsed with int.Parse the same
            // way.
            foreach (DataRow row in MemoDataSet.Rows)
            {
                string @date=row["DATE"].ToString();
                string number =row["NUMBER"].ToString();
                string comment=row["COMMENT"].ToString();
                string redword=row["REDWORD"].ToString();
                string period=row["PERIOD"].ToString();
                double borrow=double.Parse(row["DEBITTOTAL"].ToString());
                double lend=double.Parse(row["LENDTOTAL"].ToString());
                // Amounts are added to the month and year accumulators before the period check,
                // which is why the totals lines written on a period change subtract the current
                // row's amounts.
                yuebegin += borrow;
                yueend += lend; 
                ljbeginjine += borrow;
                ljendjine += lend;
                //第一行
                if(gridList.Count==0)
                {
                    record = CreateNewRow(colFiled);
                    lastYearPeriods = int.Parse(period);
                    record[colFiled[2]] = "期初金额";
                    // Way and balance both come from CommonFunc.GetAtypeDirect, mode 0 for way and
                    // mode 1 for the amount. An empty amount is shown as "0.00"; anything else is
                    // parsed and shown with 2 decimals.
                    record[colFiled[5]] = CommonFunc.GetAtypeDirect(direction, 0, qichu, qichu);
                    string total = CommonFunc.GetAtypeDirect(direction, 1, qichu, qichu);
                    if (string.IsNullOrEmpty(total))
                        record[colFiled[6]] = "0.00";
                    else
                        record[colFiled[6]] = BasicFun.FloatToStringBit(BasicFun.StrToFloatDef(total, 0d), 2);
                    record[colFiled[3]] = "0.00";
                    record[colFiled[4]] = "0.00";
                    gridList.Add(record);
                    record = CreateNewRow(colFiled);
                }

                //期间变化时添加本月合计和本年累计
                thisPeriods = int.Parse(period);
                // A change of period closes the previous month using totals without the current
                // row. For example, debits of 100 and 50 in period 1 followed by 30 in period 2
                // give yuebegin 180 here, so the month total is 180 - 30 = 150. The balance shown
                // is qichu before this row, that is, the balance at the end of the previous
                // period.
                if(thisPeriods!=lastYearPeriods)
                {
                    record[colFiled[0]] = "";
                    record[colFiled[1]] = "";
                    record[colFiled[2]] = "本月合计";
                    record[colFiled[7]] = "";
                    record[colFiled[3]] = BasicFun.FloatToStringBit(yuebegin - borrow, 2);
                    record[colFiled[4]] = BasicFun.FloatToStringBit(yueend - lend, 2);
                    record[colFiled[5]] = CommonFunc.GetAtypeDirect(direction, 0, qichu, qichu);
                    string total = CommonFunc.GetAtypeDirect(direction, 1, qichu, qichu);
                    if (string.IsNullOrEmpty(total))
                        record[colFiled[6]] = "0.00";
                    else
                        record[colFiled[6]] = BasicFun.FloatToStringBit(BasicFun.StrToFloatDef(total, 0d), 2);
                    // The new month starts from the current row's amounts, which are already
                    // counted in the accumulators.
                    yuebegin = borrow;
                    yueend = lend;
                    gridList.Add(record);
                    record = CreateNewRow(colFiled);
                    
                    record[colFiled[0]] = "";
                    record[colFiled[1]] = "";
                    record[colFiled[2]] = "本年累计";
                    record[colFiled[7]] = "";
                    // The year line uses the same subtraction, so it covers everything up to the
                    // end of the previous period.
                    record[colFiled[3]] = BasicFun.FloatToStringBit(ljbeginjine - borrow, 2);
                    record[colFiled[4]] = BasicFun.FloatToStringBit(ljendjine - lend, 2);
                    record[colFiled[5]] = CommonFunc.GetAtypeDirect(direction, 0, qichu, qichu);
                    total = CommonFunc.GetAtypeDirect(direction, 1, qichu, qichu);
                    if (string.IsNullOrEmpty(total))
                        record[colFiled[6]] = "0.00";
                    else
                        record[colFiled[6]] = BasicFun.FloatToStringBit(BasicFun.StrToFloatDef(total, 0d), 2);
                    gridList.Add(record);
                    record = CreateNewRow(colFiled);
                    lastYearPeriods = thisPeriods;
                }
                //添加具体的值
                record[colFiled[0]] = @date;
                record[colFiled[1]] = number;
                record[colFiled[2]] = comment;
                record[colFiled[7]] = redword;
                record[colFiled[3]] = BasicFun.FloatToStringBit(borrow, 2);
                record[colFiled[4]] = BasicFun.FloatToStringBit(lend, 2);
                // With direction "D", in any case, debits raise the balance; with any other
                // direction, credits do. For example, qichu 500 with debit 100 and credit 40
                // becomes 560 under "D" and 440 otherwise.
                if (direction.ToUpper() == "D")
                    qichu = qichu + borrow - lend;
                else
                    qichu = qichu - borrow + lend;

                record[colFiled[5]] = CommonFunc.GetAtypeDirect(direction, 0, qichu, qichu);
                string total1 = CommonFunc.GetAtypeDirect(direction, 1, qichu, qichu);
                if (string.IsNullOrEmpty(total1))
                    record[colFiled[6]] = "0.00";
                else
                    record[colFiled[6]] = BasicFun.FloatToStringBit(BasicFun.StrToFloatDef(total1, 0d), 2);
                gridList.Add(record);
                record = CreateNewRow(colFiled);
            }

            // After the last entry, the closing month and year lines use the full accumulators
            // with nothing subtracted. With no entries at all, only these two lines are returned:
            // the month line at 0.00 and the year line at its seeded values.
            record[colFiled[0]] = "";
            record[colFiled[1]] = "";
            record[colFiled[2]] = "本月合计";
            record[colFiled[7]] = "";
            record[colFiled[3]] = BasicFun.FloatToStringBit(yuebegin, 2);
            record[colFiled[4]] = BasicFun.FloatToStringBit(yueend, 2);
            record[colFiled[5]] = CommonFunc.GetAtypeDirect(direction, 0, qichu, qichu);
            string total3 = CommonFunc.GetAtypeDirect(direction, 1, qichu, qichu);
            if (string.IsNullOrEmpty(total3))
                record[colFiled[6]] = "0.00";
            else
                record[colFiled[6]] = BasicFun.FloatToStringBit(BasicFun.StrToFloatDef(total3, 0d), 2);
            gridList.Add(record);
            record = CreateNewRow(colFiled);

            record[colFiled[0]] = "";
            record[colFiled[1]] = "";
            record[colFiled[2]] = "本年累计";
            record[colFiled[7]] = "";
            record[colFiled[3]] = BasicFun.FloatToStringBit(ljbeginjine, 2);
            record[colFiled[4]] = BasicFun.FloatToStringBit(ljendjine, 2);
            record[colFiled[5]] = CommonFunc.GetAtypeDirect(direction, 0, qichu, qichu);
            total3 = CommonFunc.GetAtypeDirect(direction, 1, qichu, qichu);
            if (string.IsNullOrEmpty(total3))
                record[colFiled[6]] = "0.00";
            else
                record[colFiled[6]] = BasicFun.FloatToStringBit(BasicFun.StrToFloatDef(total3, 0d), 2);
            gridList.Add(record);
            return gridList;
        }

        /// <summary>
        /// Gives every column an empty string, so each line has all eight keys even when only some
        /// are filled.
        /// </summary>
        private IHashObject CreateNewRow( string[] colFiled)
        {
            var row = new HashObject();
            for (int i = 0; i < colFiled.Length; i++)
            {
                row[colFiled[i]] = "";
            }
            return row;
        }

        /// <summary>
        /// Returns the account's UserCode, or an empty string when none is found, then ASepator,
        /// which is empty by default, then the full path from FACommonDAL joined with "-&gt;". For
        /// example, UserCode "1002" with separator " " gives "1002 " followed by the path.
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public string GetAtypeFullPath(string AtypeId,string ASepator="")
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "Select UserCode From AtypeCw Where TypeId = @TypeId";
                dbHelper.AddParameter("@TypeId", AtypeId);

                object retValue = dbHelper.ExecuteScalerSQL(sql);
                string UserCode = (retValue != null) ? retValue.ToString() : "";
                return UserCode + ASepator + IndustryTradeServer.FAManage.DAL.BusinessManage.FACommonDAL.GetATypeFullPath(dbHelper, AtypeId,"->");
            }
        }
    }
}
