/*
 * Drives the payroll cost-allocation page for one period. Initialize resolves the period, where 0
 * means the current one, and loads the allocation rows and the open period. The client then loads
 * debit rows and calls SaveData. SaveData writes a voucher header, debit lines from the Debit
 * array, credit lines from the Lend array, a balancing credit and an income-tax debit on the
 * AccruedWages_ID subject. It then posts the voucher, optionally passes it to the finance module
 * and saves the salary ledger, all through one DbHelper. The remaining web methods answer the
 * page's checks: whether a period is saved, counts of salary records by salaryid, whether a
 * subject needs auxiliary checking, and re-running allocation followed by a deduction update.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Proc;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.WAManage.BusinessManage.Pay
{
    public class GZPayAllotService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();

            // The SelectIndex page parameter is used directly as a period number.
            int period = GetPeriodByIndex(PageParams.GetValue<int>("SelectIndex"));
            Context["Period"] = period;
            // The period number is formatted once here for display, while Period keeps the raw
            // number for later web calls.
            Context["lblPeriod"] = MonthCommon.FormatSimplePeriod(period);
            Context["LogDate"] = CurrentUser.GetCurrentLogOnDate();
            // The AccruedWages_ID subject is read once and used both by the page and by
            // GetLendData.
            string gzAtypeID = GZDbHelp.GetSubject("AccruedWages_ID");
            Context["GZAtypeID"] = gzAtypeID;
            // Besides returning rows, GetLendData writes szBeginDate, szEndDate and dSumTotal into
            // Context, so the page receives those values through this call.
            Context["LendDataSource"] = GetLendData(period, gzAtypeID);
            // The OpenPeriod system value is passed to the page as raw text.
            Context["OpenPeriod"] = CommonFunc.GetSysValue("OpenPeriod");
        }

        #region web method
        #region 获取周期
        /// <summary>
        /// 如果输入的周期为0，则表示没有选择周期，那么把本月做为周期返回
        /// </summary>
        /// <param name="nPeriod"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public int GetPeriodByIndex(int nPeriod)
        {
            // A period of 0 means none was chosen, and any other value is returned unchanged.
            if (nPeriod == 0)
                nPeriod = CommonFunc.GetPeriod();
            return nPeriod;
        }
        #endregion

        #region [GetCWPeriod 获得财务月份]
        /// <summary>
        /// [GetCWPeriod 获得财务月份]
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public int GetCWPeriod()
        {
            // Always the current period, with no input.
            return CommonFunc.GetPeriod();
        }
        #endregion

        #region [GetAllotType 获得费用分配提取方式]
        /// <summary>
        /// [GetAllotType 获得费用分配提取方式]
        /// </summary>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public string GetAllotType()
        {
            // Returns the raw PayAllotSetup system value as text.
            return CommonFunc.GetSysValue("PayAllotSetup");
        } 
        #endregion
        #endregion

        #region 保存数据
        /// <summary>
        /// [SaveData 保存工资费用分配数据]
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        [WebMethod]
        public int SaveData(IHashObject obj)
        {
            // efullname is only used to add the employee name to the voucher header's summary.
            string etypeid = obj.GetValue<string>("ETypeId");
            string fullname = obj.GetValue<string>("efullname");
            int vchcode = -1;
            int allVchcode = -1;
            // Month is read as a string and written back under the same key; later it is read as
            // an int for the summary label and for the deduction recalculation.
            string searchMonth = obj.GetValue<string>("Month");//需保存的查询月份
            obj["Month"] = searchMonth;

            #region 根据所属员工取出部门ID
            // One helper serves every write from the voucher header to the salary ledger and is
            // disposed at the end of the block; RecalcDetainTotal runs afterwards with its own
            // helper.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@etypeid", etypeid);
                // The employee's Department becomes DTypeId on obj. When no employee row matches,
                // only the local etypeid is cleared, and DTypeId keeps whatever the client sent.
                DataTable dtEtypeId = dbHelper.ExecuteSQL("Select Department from employee where typeid = @etypeid");

                if (dtEtypeId.Rows.Count > 0)
                    obj["DTypeId"] = dtEtypeId.Rows[0][0].ToString();
                else
                    etypeid = string.Empty;  //找不到部门ID则将所属员工设为空

                #endregion

                #region 得到工资科目与个人所得税科目
                string subjectID = GZDbHelp.GetSubject("AccruedWages_ID");
                // The income-tax subject is the AtypeId of the salary item named 个人所得税. When no
                // such item exists, itaxID is empty, and since lines without a subject are
                // skipped, no credit line is then treated as tax.
                string sql = "Select AtypeId From T_GZ_SalaryItem Where Name = '个人所得税'";
                DataRow Item = CommonFunc.ExecuteFirstRowSQL(sql);
                string itaxID = (Item == null) ? "" : Item["atypeid"].ToString();
                // subjectTotal sums the debit amounts; later the non-tax credit total is
                // subtracted from it to size the balancing line.
                double subjectTotal = 0;
                #endregion

                // The summary is the period label followed by 工资费用分配. Only the header adds the
                // employee name in 【】; every line uses the plain summary.
                string summary = MonthCommon.FormatSimplePeriod(obj.GetValue<int>("Month")) + "工资费用分配";
                obj["summary"] = summary + "【" + fullname + "】";

                #region 保存凭证数据
                // The header is written first because every line needs its vchcode; a negative
                // code is passed to CheckError with a save-failure message.
                vchcode = GZDbHelp.P_GZ_InsertDlyNdx(dbHelper, obj);
                CommonFunc.CheckError(vchcode < 0, "保存数据失败，请检查网络是否正确连接。");

                #region 保存凭证借方分录
                #region + 保存凭证借方分录
                // Debit must be an object array whose items are hash objects or null; null items
                // are skipped.
                object[] obDitcharr = (object[])obj.GetValue<object>("Debit");

                for (int i = 0; i < obDitcharr.Length; i++)
                {
                    IHashObject obDich = (IHashObject)obDitcharr[i];
                    if (obDich == null)
                        continue;

                    #region 赋值
                    // A debit line is written only when it has a subject and a non-zero total.
                    if (!string.IsNullOrEmpty(obDich.GetValue<string>("atypeid")) && obDich.GetValue<double>("total", 0) != 0)
                    {
                        obDich["vchcode"] = vchcode;
                        obDich["Date"] = obj["Date"];
                        obDich["ATypeId"] = obDich.GetValue<string>("atypeid");
                        // The client keys etype, projectid and mtypeid are copied to the ETypeId,
                        // DTypeId and MTypeId keys that the insert reads; missing keys become
                        // empty strings.
                        obDich["ETypeId"] = obDich.GetValue<string>("etype", "");
                        obDich["DTypeId"] = obDich.GetValue<string>("projectid", ""); //往来部门赋值
                        obDich["MTypeId"] = obDich.GetValue<string>("mtypeid", "");
                        // Both quantity columns merge into Debitqty, because this is a debit line.
                        // For example, debitqty 2 and lendqty 3 give Debitqty 5 with Lendqty 0.
                        obDich["Debitqty"] = obDich.GetValue<double>("debitqty", 0) + obDich.GetValue<double>("lendqty", 0);
                        obDich["Lendqty"] = 0;
                        obDich["comment"] = summary;
                        obDich["Date"] = obj["Date"];
                        obDich["LTotal"] = 0;
                        // The line amount goes to DTotal with LTotal 0, and the same amount is
                        // added to subjectTotal.
                        obDich["DTotal"] = obDich["total"];
                        subjectTotal += obDich.GetValue<double>("total");
                        obDich["Month"] = obj["Month"];

                        //添加
                        int result = GZDbHelp.P_GZ_InsertbBakDly(dbHelper, obDich);
                        CommonFunc.CheckError(result < 0, "保存数据失败，请检查网络是否正确连接。");
                    }
                    #endregion
                }
                #endregion

                #region +保存凭证贷方分录
                #region 令借贷方为0，再重赋全局值
                //生成一分录
                obj["comment"] = summary;  //摘要
                // From here obj itself serves as the template for every credit line, so this
                // comment and the cleared DTypeId apply to all of them. The vchcode, ATypeId,
                // DTotal and LTotal keys are set again before each insert.
                obj["DTypeId"] = string.Empty; //往来部门
                #endregion

                #region 保存凭证贷方分录，包括个人所得税
                double lendTotal = 0;
                double totaltax = 0;
                // Lend must be present as an object array. Null items, items without a subject or
                // with a zero total, and items on the wages subject are skipped.
                object[] Lendarr = obj.GetValue<object[]>("Lend");

                for (int i = 0; i < Lendarr.Length; i++)
                {
                    IHashObject obLend = (IHashObject)Lendarr[i];
                    if (obLend == null)
                        continue;
                    string atypeid = obLend.GetValue<string>("atypeid");
                    double total = obLend.GetValue<double>("total");

                    if (string.IsNullOrEmpty(atypeid) || total == 0)    //没有科目或金额为0的跳过
                        continue;
                    if (subjectID == atypeid)  //工资科目跳过
                        continue;

                    // Tax lines are still written as credits, but their amounts are kept apart in
                    // totaltax rather than lendTotal, so they do not reduce the balancing line.
                    if (itaxID == atypeid)
                        totaltax += total;
                    else
                        lendTotal += total;

                    obj["vchcode"] = vchcode;
                    obj["ATypeId"] = atypeid;
                    obj["DTotal"] = 0;
                    obj["LTotal"] = total;

                    // Each credit insert also carries the header keys still on obj, such as Date,
                    // Month and ETypeId.
                    int result = GZDbHelp.P_GZ_InsertbBakDly(dbHelper, obj);
                    CommonFunc.CheckError(result < 0, "保存数据失败，请检查网络是否正确连接。");
                }
                #endregion

                #region 用借方金额减掉除工资合计科目与个税的科目总和
                //用借方金额减掉除工资合计科目与个税的科目总和
                obj["comment"] = summary;  //摘要
                obj["DTypeId"] = string.Empty; //往来部门
                // Example: debits of 10000, credits of 1500 on other subjects and 300 of tax give
                // lendTotal 1500, so a credit of 8500 is written on the wages subject. Tax is not
                // subtracted here.
                subjectTotal -= lendTotal;

                // No balancing line is written when the credits already equal the debits; a
                // negative difference is written as a negative credit.
                if (subjectTotal != 0)
                {
                    obj["vchcode"] = vchcode;
                    obj["ATypeId"] = subjectID;
                    obj["DTotal"] = 0;
                    obj["LTotal"] = subjectTotal;

                    int result = GZDbHelp.P_GZ_InsertbBakDly(dbHelper, obj);
                    CommonFunc.CheckError(result < 0, "保存数据失败，请检查网络是否正确连接。");
                }
                #endregion

                #region 保存个人所得税
                obj["comment"] = summary;  //摘要
                obj["DTypeId"] = string.Empty; //往来部门

                // The tax total is booked as a debit on the wages subject. In the example, both
                // sides then total 10300 and the wages subject nets a credit of 8200.
                if (totaltax != 0)
                {
                    obj["vchcode"] = vchcode;
                    obj["ATypeId"] = subjectID;
                    obj["DTotal"] = totaltax; //个人所得税因其性质而为借方
                    obj["LTotal"] = 0;
                    int result = GZDbHelp.P_GZ_InsertbBakDly(dbHelper, obj);
                    CommonFunc.CheckError(result < 0, "保存数据失败，请检查网络是否正确连接。");
                }
                #endregion

                #region 生成账套 
                // Posting receives only the voucher code and runs after every line has been
                // inserted.
                IHashObject param = new HashObject();
                param["vchcode"] = vchcode;
                GZDbHelp.P_GZ_CreateDly(dbHelper, param);
                #endregion
                #endregion
                #endregion

                #region 独立核算
                // When the ProbeCeaseUse condition is set, the voucher is passed to the finance
                // interface. Any exception there is replaced by one fixed message, so the inner
                // error text is not passed on.
                if (GlobalStaticParams.CheckSysCon(GlobalSysCon.ProbeCeaseUse))
                {
                    try
                    {
                        GZDbHelp.P_Cw_IntfVoucher(dbHelper, vchcode);
                    }
                    catch
                    {
                        throw new Exception("执行工资模块到财务模块的接口程序出错。");
                    }
                }
                #endregion
                #endregion

                #region 保存工资表
                //保存工资总账
                obj["DTotal"] = 1; //標記為待結轉狀態
                // The ledger save receives obj with DTotal overwritten to 1 as marked above. A
                // result of -100 is accepted along with non-negative results.
                int resultflag = GZDbHelp.P_GZ_SaveSalaryDly2(dbHelper, obj);
                CommonFunc.CheckError(resultflag < 0 && resultflag != -100, "连接服务器失败，请检查网络是否正确连接。");

                // The finance voucher made from this payroll voucher is found by originvchcode and
                // ModeNo 3. When the condition is off or no row matches, allVchcode stays -1.
                if (GlobalStaticParams.CheckSysCon(GlobalSysCon.ProbeCeaseUse))
                {
                    //返回生成的总账凭证号
                    string getAllVchcodeSql = "Select vchcode from T_CW_DlyNdx where originvchcode = '" + vchcode + "' and ModeNo = 3";
                    object objAllVchcode = (object)dbHelper.ExecuteScalerSQL(getAllVchcodeSql);
                    if (objAllVchcode != null)
                        allVchcode = AppUtils.ToInt32(objAllVchcode.ToString());
                }

                #endregion
            }
            //重算扣款数
            if (allVchcode > 0)
                RecalcDetainTotal(obj.GetValue<int>("Month"));

            // The caller gets the finance voucher code, or -1 when none was found, even though the
            // payroll voucher was saved; deductions are recalculated only for a positive code.
            return allVchcode;
        }

        /// <summary>
        /// 重算扣款数
        /// </summary>
        /// <param name="period"></param>
        private void RecalcDetainTotal(int period)
        {
            // Compares the detainsign stored for the period with the GZDetainZero system value,
            // and runs P_SC_UpdateGZDetainTotal only when they differ, so repeated calls with
            // unchanged values make no update.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@period", period);
                int detainsign = dbHelper.ExecuteIntSQL("select top 1 detainsign from t_gz_detaintotal where period = @period");

                // The system value is converted to an int so it can be compared with the stored
                // sign.
                int p = AppUtils.ToInt32(CommonFunc.GetSysValue("GZDetainZero"));
                if (p != detainsign)
                {
                    dbHelper.AddParameter("@DetainSign", p);
                    dbHelper.AddParameter("@nperiod", period);
                    dbHelper.ExecuteNonQueryProcedure("P_SC_UpdateGZDetainTotal");
                }

            }
        }

        #endregion

        #region 获取实发数
        /// <summary>
        /// [GetSFTotal 获得实发数]
        /// </summary>
        /// <param name="period"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public double GetSFTotal(int period)
        {
            // Builds a fixed query for GetPrintPayBar covering one period and every department
            // (empty DTypeID), with paging off, and returns sftotal from the first row.
            IHashObject obj = new HashObject();
            obj["Type"] = "S";
            obj["Period"] = period;
            obj["DShowType"] = "Y";
            obj["ShowDimission"] = "N";
            obj["cMode"] = "D";
            obj["InheritPeriod"] = period;
            obj["DTypeID"] = "";
            //PageParams中增加分页支持
            obj["IsPaging"] = 0;
            obj["PageSize"] = 0;
            obj["PageIndex"] = 0;
            obj["PageTotal"] = 0;

            DataTable tb = GZDbHelp.GetPrintPayBar(obj);
            CommonFunc.CheckError(tb.Rows.Count == 0, "计算工资数据时错误。");
            // An empty result is first passed to CheckError with a calculation-error message;
            // otherwise only the first row's sftotal is converted and returned.
            if (tb.Rows.Count < 1)
                return 0;
            else
                return Convert.ToDouble(tb.Rows[0]["sftotal"]);
        }
        #endregion

        #region 判断是否已保存，返回总额
        /// <summary>
        /// 判断是否已保存
        /// </summary>
        /// <param name="period"></param>
        [NeedSyncProxy]
        [WebMethod]
        public bool IsSavePayTotal(int period)
        {
            // A period counts as saved when any salary record with salaryid -100 falls between its
            // start and end dates.
            string starttime = CommonFunc.GetPeriodToStartDate(period);
            string endtime = CommonFunc.GetPeriodToEndDate(period);
            DataTable tb = GZDbHelp.GetSalaryDly(-100, starttime, endtime);
            if (tb.Rows.Count > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// [GetSavePayTotal 获得已保存的工资总额]
        /// </summary>
        /// <param name="period"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public double GetSavePayTotal(int period)
        {
            string starttime = CommonFunc.GetPeriodToStartDate(period);
            string endtime = CommonFunc.GetPeriodToEndDate(period);
            // Returns the total of the first -100 record in the period, or 0 when none exists.
            DataTable tb = GZDbHelp.GetSalaryDly(-100, starttime, endtime);
            if (tb.Rows.Count > 0)
                return Convert.ToDouble(tb.Rows[0]["total"]);
            else
                return 0;
        }

        #endregion

        #region [GetLendData 获取分配的借方数据]
        /// <summary>
        /// [GetLendData 获取分配的借方数据]
        /// </summary>
        /// <param name="APeriod"></param>
        /// <param name="AatypeId"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetLendData(int APeriod, string AatypeId)
        {
            // A period of 0 is replaced by the current period, as in GetPeriodByIndex.
            if (APeriod == 0)
                APeriod = CommonFunc.GetPeriod();

            string szBeginDate = CommonFunc.GetPeriodToStartDate(APeriod);
            string szEndDate = CommonFunc.GetPeriodToEndDate(APeriod);
            // These Context writes let GetLendData feed the page during Initialize as well as
            // return rows.
            Context["szBeginDate"] = szBeginDate;
            Context["szEndDate"] = szEndDate;

            IHashObject outobj;
            // dsumTotal from the out object becomes both Context dSumTotal and the Total of the
            // first result row.
            int result = GZDbHelp.GetCalGzTotal(szBeginDate, szEndDate, out outobj);
            CommonFunc.CheckError(result < 0, "计算实际工资总数错误。");
            double sumTotal = outobj.GetValue<double>("dsumTotal");
            Context["dSumTotal"] = sumTotal;

            // The first SELECT gives one row for the given subject, with the overall sum inserted
            // as text through {0}. The UNION ALL part totals type 'D' salary items per subject,
            // for employees with Incumbency 1 within the date range, leaving out the given
            // subject.
            string strsql = @"Select @AatypeId As AtypeID,UserCode as AUserCode,fullname As ATypeName ,'{0}' As Total from atypecw where typeid=@AatypeId
                            UNION ALL
                           Select b.AtypeID as AtypeID,c.UserCode as AUserCode,c.fullname as ATypeName,sum(a.total) as Total from 
                           (select t1.salaryID,sum(t1.total) as total from T_GZ_SalaryDLY t1,employee t2,T_GZ_SalaryItem t3 ";
            // When CheckAllot finds salary records for the range, type 'D' items count whatever
            // their state; otherwise only Enabled items count.
            if (CheckAllot(szBeginDate, szEndDate))
            {
                strsql += " where salaryID in (select id from T_GZ_SalaryItem where type = 'D') ";
            }
            else
            {
                strsql += " where salaryID in (select id from T_GZ_SalaryItem where type = 'D' and state = 'Enabled') ";
            }
            strsql += @" and ([date] >= @beginDate and [date] <= @endDate) and t1.ETypeRec = t2.Rec and t1.salaryID = t3.id 
                    and t2.Incumbency = 1 and t3.ATypeID <> @AatypeId 
                    Group by salaryID) a,T_GZ_SalaryItem b,atypecw c 
                    where a.salaryID = b.id and b.AtypeID = c.typeid 
                    Group by b.AtypeID,c.usercode,c.fullname";

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@AatypeId", AatypeId ?? string.Empty);
                dbHelper.AddParameter("@beginDate", szBeginDate ?? string.Empty);
                dbHelper.AddParameter("@endDate", szEndDate ?? string.Empty);
                // string.Format puts sumTotal's default text form into the query, while the
                // subject and dates go in as parameters, with nulls sent as empty strings.
                return dbHelper.ExecuteSQL(string.Format(strsql, sumTotal));
            }
        }

        #region 获得费用分配信息
        /// <summary>
        /// [CheckAllot 判断查询哪些工资科目是否进行费用分配]
        /// </summary>
        /// <param name="begin"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public bool CheckAllot(string begin, string end)
        {
            // True when GetSalaryDly returns any row for the range.
            DataTable tb = GZDbHelp.GetSalaryDly(begin, end);

            return tb.Rows.Count > 0 ? true : false;
        }
        #endregion
        #endregion

        #region 借方数据
        /// <summary>
        /// [LoadDebitData 载入借方数据]
        /// </summary>
        /// <param name="showType"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public DataTable LoadDebitData(string showType, int period)
        {

            // The rows come from GZDbHelp unchanged for the given show type and period.
            return GZDbHelp.GetGZPayAllot(showType, period);
        }

        [NeedSyncProxy]
        [WebMethod]
        public int GetSalaryDlyCount(int type, string beginDate, string endDate)
        {
            // Counts records of the given salary type in the range, such as the -100 and -400
            // types used elsewhere in this class.
            DataTable tb = GZDbHelp.GetSalaryDly(type, beginDate, endDate);
            return tb.Rows.Count;
        }

        /// <summary>
        /// [GetSalaryDlyVoucherCount 生成时间之后是否有已生成工资凭证]
        /// </summary>
        /// <param name="endDate"></param>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public int GetSalaryDlyVoucherCount(string endDate)
        {
            // Returns 1 when any -400 salary record is dated after endDate, and 0 otherwise.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@endDate", endDate);
                return dbHelper.ExecuteIntSQL(@"IF EXISTS ( SELECT  1
                                                            FROM    t_gz_salarydly
                                                            WHERE   salaryid = -400
                                                                    AND [date] > @endDate ) 
                                                  SELECT  1
                                                ELSE 
                                                  SELECT  0");
            }
        }
        #endregion

        #region 科目是否进行往来核算
        /// <summary>
        /// [IsCheckSubject 科目是否需要进行往来核算]
        /// </summary>
        /// <param name="atypeid"></param>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public bool IsCheckSubject(string atypeid)
        {
            // True when the subject exists and at least one of the listed Check flags is set; a
            // null id is sent as an empty string.
            string strsql = @"SELECT count(typeid) From ATypeCW WHERE TypeID = @atypeid 
                                            AND (CheckDep = 1 OR CheckBType = 1 OR CheckEType = 1 
                                            OR CheckQty = 1 OR CheckClient = 1 OR CheckMType = 1 OR CheckJType = 1)";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@atypeid", atypeid ?? string.Empty);
                return dbHelper.ExecuteIntSQL(strsql) > 0 ? true : false;
            }
        }
        #endregion

        #region 获取日期
        /// <summary>
        /// 获取月份开始日期
        /// </summary>
        /// <param name="period">月份</param>
        /// <returns>开始日期</returns>
        [NeedSyncProxy]
        [WebMethod]
        public string GetPeriodStartDate(int period)
        {
            // Same start date that GetLendData and IsSavePayTotal use for a period.
            return CommonFunc.GetPeriodToStartDate(period);
        }

        /// <summary>
        /// 获取月份结束日期
        /// </summary>
        /// <param name="period">月份</param>
        /// <returns>结束日期</returns>
        [NeedSyncProxy]
        [WebMethod]
        public string GetPeriodEndDate(int period)
        {
            // Same end date that GetLendData and IsSavePayTotal use for a period.
            return CommonFunc.GetPeriodToEndDate(period);
        }
        #endregion

        #region 重新分配
        /// <summary>
        /// 重新分配工资费用
        /// </summary>
        /// <param name="period">月份</param>
        /// <param name="szBeginDate">开始日期</param>
        /// <param name="szEndDate">结束日期</param>
        [WebMethod]
        [NeedSyncProxy]
        public void RePayAllot(int period, string szBeginDate, string szEndDate)
        {
            // Re-runs allocation for the range; a negative prm_AppCode is passed to CheckError
            // together with the procedure's own prm_ErrorMsg.
            IHashObject outobj = GZDbHelp.RePayAllot(szBeginDate, szEndDate, period);
            CommonFunc.CheckError(outobj.GetValue<int>("prm_AppCode") < 0, outobj.GetValue<string>("prm_ErrorMsg"));
            // Uses the same sign comparison as RecalcDetainTotal, but reads the stored sign with
            // distinct and applies the update through UpdateGZData.
            int p = AppUtils.ToInt32(CommonFunc.GetSysValue("GZDetainZero"));
            string sqlcheck = "select distinct(detainsign) from t_gz_detaintotal where period = " + period;
            if (p != CommonFunc.GetIntValueFromSQL(sqlcheck))
            {
                GZDbHelp.UpdateGZData(p, period); //更新本月的扣款数
                // For every period except 12, UpdateKLSFData also runs when deduction rows exist
                // for the period but no -400 salary record falls in the range.
                if (period != 12)//暂时未修改处理12月
                {
                    //检查是否有扣款数据
                    sqlcheck = "select count(*) as cunt from t_gz_detaintotal where period = " + period;
                    int chkCunt = CommonFunc.GetIntValueFromSQL(sqlcheck);
                    if (chkCunt != 0)
                    {
                        //检查是否有工资数据
                        sqlcheck = "select count(*) as cunt from T_GZ_SalaryDly where [date] >= @beginDate and [date] <= @endDate and Salaryid = -400";
                        // The -400 check uses inclusive bounds on both dates, unlike the exclusive
                        // upper bound in GetSalaryDly400.
                        int chkCunt2;
                        using (DbHelper dbHelper = AppUtils.CreateDBHelper())
                        {
                            dbHelper.AddParameter("@beginDate", szBeginDate ?? string.Empty);
                            dbHelper.AddParameter("@endDate", szEndDate ?? string.Empty);
                            chkCunt2 = dbHelper.ExecuteIntSQL(sqlcheck);
                        }
                        if (chkCunt2 == 0)
                        {
                            GZDbHelp.UpdateKLSFData(period);
                        }
                    }
                }
            }
        }
        #endregion

        #region 工资凭证信息
        /// <summary>
        /// 获取工资凭证
        /// </summary>
        /// <param name="beginDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public IHashObject GetGZVoucher(string beginDate, string endDate)
        {
            // Voucher information for the range comes from GZDbHelp unchanged.
            return GZDbHelp.GetGZVch(beginDate, endDate);
        }
        #endregion

        #region 费用分配中员工是否存在
        /// <summary>
        /// 费用分配中员工是否存在
        /// </summary>
        /// <param name="etypeid"></param>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public bool CheckEmployee(string etypeid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // etypeid is trimmed, so a null value raises NullReferenceException; only
                // employees with sonnum 0 count.
                dbHelper.AddParameter("@etypeid", etypeid.Trim());
                return dbHelper.ExecuteIntSQL("select count(*) from employee where sonnum=0 and typeid=@etypeid") > 0 ? true : false;
            }
        }
        #endregion

        #region 获取单据数据
        /// <summary>
        /// 取得工资单据
        /// </summary>
        /// <param name="begindate"></param>
        /// <param name="enddate"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public int GetSalaryDly100(string begindate, string enddate)
        {
            // Counts -100 records with a non-zero total from begindate inclusive to enddate
            // exclusive.
            string strsql = @"select count(*) as cunt from t_gz_salarydly where salaryid = -100 and [date]>=@begindate
                                        and [date]< @enddate and total <> 0 ";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@begindate", begindate ?? string.Empty);
                dbHelper.AddParameter("@enddate", enddate ?? string.Empty);
                return dbHelper.ExecuteIntSQL(strsql);
            }
        }

        /// <summary>
        ///  取得实发工资单据
        /// </summary>
        /// <param name="begindate"></param>
        /// <param name="enddate"></param>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public int GetSalaryDly400(string begindate, string enddate)
        {
            // Same count for -400 records, with the same exclusive upper bound and the same
            // non-zero total test.
            string strsql = @"select count(*) as cunt from t_gz_salarydly where salaryid = -400 and [date]>=@begindate
                                        and [date]< @enddate and total <> 0 ";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@begindate", begindate ?? string.Empty);
                dbHelper.AddParameter("@enddate", enddate ?? string.Empty);
                return dbHelper.ExecuteIntSQL(strsql);
            }
        }
        #endregion
    }
}
