/*
 * Thin wrappers over the cash, bank and finance stored procedures. Each binds values from its
 * arguments, mostly read by key from a HashObject, to named parameters, then returns a table, an
 * array of tables, a return code or a hash of output parameters. Most methods open their own
 * DbHelper from AppUtils.CreateDBHelper and dispose it when the call ends. The methods that take a
 * DbHelper argument only add parameters and execute, leaving creation and disposal to the caller.
 * On any helper, parameters must be added before the Execute call that runs the procedure they
 * belong to.
 */
using Galbenia.Web.Script;
using System.Data;

namespace ServerCommonLibrary.Proc
{
    /// <summary>
    /// Stateless static methods with no fields, so any shared state lives only in a DbHelper a
    /// caller passes in.
    /// </summary>
    public class ReceiveAndPayOutProc
    {
        //1	获取现金银行科目余额
        public static DataTable P_CN_GetCashBankBalance(HashObject hashObject)
        {
            // The hash's Period value is sent as @month, and the procedure's result table is
            // returned.
            using (DbHelper dbHelper = Common.AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@month", hashObject.GetValue<string>("Period"));
                return dbHelper.ExecuteProcedure("P_CN_GetCashBankBalance");
            }
        }

        //2	现金银行科目方向性获得
        public static DataTable P_CN_GetCashBankAtype(HashObject hashObject)
        {
            using (DbHelper dbHelper = Common.AppUtils.CreateDBHelper())
            {
                // PropertyId is read as an int and sent as @PropertyID.
                dbHelper.AddParameter("@PropertyID", hashObject.GetValue<int>("PropertyId"));
                return dbHelper.ExecuteProcedure("P_CN_GetCashBankAtype");
            }
        }

        //3	获得收支其他调整
        public static IHashObject P_CN_GetRPIniBankAdjust(int type, string aTypeId)
        {
            // Type and account id come straight from the arguments rather than from a hash.
            using (DbHelper dbHelper = Common.AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Type", type);
                dbHelper.AddParameter("@ATypeID", aTypeId);
                // Both totals are output parameters seeded with an empty string. Their values come
                // back in the hash filled by the execute call, and that hash is returned instead
                // of the return code.
                dbHelper.AddOutputParameter("@NotRecTotal", "");
                dbHelper.AddOutputParameter("@NotPayTotal", "");
                IHashObject notRecTotal;
                dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_CN_GetRPIniBankAdjust",
                                                                          out notRecTotal);
                return notRecTotal;
            }
        }

        //4	获得期初余额
        public static IHashObject P_CN_GetRPIniBalance(int type, string aTypeId)
        {
            using (DbHelper dbHelper = Common.AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Type", type);
                dbHelper.AddParameter("@ATypeID", aTypeId);
                // Only @Balance is an output here; the caller reads it from the returned hash.
                dbHelper.AddOutputParameter("@Balance", "");
                IHashObject balance;
                dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_CN_GetRPIniBalance",
                                                                          out balance);
                return balance;
            }
        }

        //5	读取财务参数
        public static IHashObject P_Gbl_GetSysValueCW(string paramName)
        {
            using (DbHelper dbHelper = Common.AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@prm_Name", paramName);
                // @prm_Return carries the setting's value back, and paramName picks which
                // financial setting is read. P_Gbl_SetSysValueCW writes one by name.
                dbHelper.AddOutputParameter("@prm_Return", "");
                IHashObject sysValue;
                dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_GBL_GetSysValueCW",
                                                                          out sysValue);
                return sysValue;
            }
        }

        //6	现金银行模块开启判断
        public static int P_CN_RPOpenCheck()
        {
            using (DbHelper dbHelper = Common.AppUtils.CreateDBHelper())
            {
                // The procedure's return value is the whole result; the caller interprets the
                // code.
                return dbHelper.ExecuteReturnValueProcedure("P_CN_RPOpenCheck");
            }
        }

        //7	修改财务参数
        public static void P_Gbl_SetSysValueCW(string paramName,
            string value)
        {
            using (DbHelper dbHelper = Common.AppUtils.CreateDBHelper())
            {
                // The name and value go in as @szName and @szValue, and nothing is read back.
                dbHelper.AddParameter("@szName", paramName);
                dbHelper.AddParameter("@szValue", value);
                dbHelper.ExecuteNonQueryProcedure("p_gbl_SetSysValueCW");
            }
        }

        //8	现金银行台账
        public static DataTable[] P_Xiwa_DailyAccountList(DbHelper dbHelper, HashObject hashObject)
        {
            // The caller owns this helper and disposes it. Sixteen parameters are bound before
            // ExecuteProcedureEx returns an array of tables.
            dbHelper.AddParameter("@Type", hashObject.GetValue<int>("Type"));
            dbHelper.AddParameter("@SubjectID", hashObject.GetValue<string>("SubjectID"));
            dbHelper.AddParameter("@StartDate", hashObject.GetValue<string>("StartDate"));
            dbHelper.AddParameter("@EndDate", hashObject.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@InState", hashObject.GetValue<int>("InState"));
            dbHelper.AddParameter("@RangeType", hashObject.GetValue<int>("RangeType"));
            dbHelper.AddParameter("@RangeStart", hashObject.GetValue<string>("RangeStart"));
            dbHelper.AddParameter("@RangeEnd", hashObject.GetValue<string>("RangeEnd"));
            // The settlement filters and amount range use defaulted reads, so a hash without them
            // sends empty strings and 0. The other keys use the plain GetValue overload.
            dbHelper.AddParameter("@SettlementType", hashObject.GetValue<string>("SettlementType", string.Empty));
            dbHelper.AddParameter("@StartSettlementNO", hashObject.GetValue<string>("StartSettlementNO", string.Empty));
            dbHelper.AddParameter("@EndSettlementNo", hashObject.GetValue<string>("EndSettlementNo", string.Empty));
            dbHelper.AddParameter("@StartTotal", hashObject.GetValue<double>("StartTotal", 0d));
            dbHelper.AddParameter("@EndTotal", hashObject.GetValue<double>("EndTotal", 0d));
            dbHelper.AddParameter("@Direction", hashObject.GetValue<int>("Direction"));
            dbHelper.AddParameter("@iniBalance", hashObject.GetValue<double>("iniBalance"));
            dbHelper.AddParameter("@isInit", hashObject.GetValue<int>("isInit"));
            return dbHelper.ExecuteProcedureEx("P_XIWA_DailyAccountList");
        }

        //9	获得取现金银行单流水号 
        public static int P_CN_GetCurrentSerialNo(int type, string date)
        {
            using (DbHelper dbHelper = Common.AppUtils.CreateDBHelper())
            {
                // Type and the date string pick the serial sequence; the serial number is the
                // procedure's return value.
                dbHelper.AddParameter("@Type", type);
                dbHelper.AddParameter("@szDate", date);
                return dbHelper.ExecuteReturnValueProcedure("P_CN_GetCurrentSerialNo");
            }
        }

        //15	现金银行单修改
        public static IHashObject P_CN_ModifyDailyAccountNew(IHashObject addParams)
        {
            using (DbHelper dbHelper = Common.AppUtils.CreateDBHelper())
            {
                // Reads PascalCase keys such as "KeepAcntDate", whereas P_CN_ModifyDailyAccount
                // reads lower-case keys like "keepacntdate".
                dbHelper.AddParameter("@Type", addParams.GetValue<int>("Type"));
                dbHelper.AddParameter("@UpdateType", addParams.GetValue<int>("UpdateType"));
                dbHelper.AddParameter("@DailyAcntID", addParams.GetValue<int>("DailyAcntID"));
                dbHelper.AddParameter("@Period", addParams.GetValue<int>("Period"));
                dbHelper.AddParameter("@KeepAcntDate", addParams.GetValue<string>("KeepAcntDate"));
                dbHelper.AddParameter("@SerialNo", addParams.GetValue<int>("SerialNo"));
                dbHelper.AddParameter("@VchCode", addParams.GetValue<int>("VchCode"));
                dbHelper.AddParameter("@ATypeID", addParams.GetValue<string>("ATypeID"));
                dbHelper.AddParameter("@OtherATypeID", addParams.GetValue<string>("OtherATypeID"));
                dbHelper.AddParameter("@ETypeID", addParams.GetValue<string>("ETypeID"));
                dbHelper.AddParameter("@Summary", addParams.GetValue<string>("Summary"));
                dbHelper.AddParameter("@DebitTotal", addParams.GetValue<double>("DebitTotal"));
                dbHelper.AddParameter("@LendTotal", addParams.GetValue<double>("LendTotal"));
                dbHelper.AddParameter("@SettlementType", addParams.GetValue<string>("SettlementType"));
                dbHelper.AddParameter("@SettlementNo", addParams.GetValue<string>("SettlementNo"));
                dbHelper.AddParameter("@SettlementDate", addParams.GetValue<string>("SettlementDate"));
                dbHelper.AddParameter("@Comment", addParams.GetValue<string>("Comment"));
                // This variant also passes Comment and IsCreateVoucher, which
                // P_CN_ModifyDailyAccount does not bind.
                dbHelper.AddParameter("@IsCreateVoucher", addParams.GetValue<bool>("IsCreateVoucher"));
                // The row id and serial number come back as outputs in outValue.
                dbHelper.AddOutputParameter("@OutDailyAcntID", "");
                dbHelper.AddOutputParameter("@OutSerialNo", "");
                IHashObject outValue;
                var ret = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_CN_ModifyDailyAccountNew",
       out outValue);
                // The return code is stored under "ret" in the same hash, so the caller gets the
                // outputs and the status together.
                outValue["ret"] = ret;
                return outValue;
            }
        }

        /// <summary>
        /// Same bindings as P_CN_ModifyDailyAccountNew minus Comment and IsCreateVoucher. Only
        /// Type, UpdateType and DailyAcntID are read with PascalCase keys; the rest are lower-case.
        /// The output parameters are filled, but only the return code is returned.
        /// </summary>
        public static int P_CN_ModifyDailyAccount(IHashObject rowData)
        {
            using (DbHelper dbHelper = Common.AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Type", rowData.GetValue<int>("Type"));
                dbHelper.AddParameter("@UpdateType", rowData.GetValue<int>("UpdateType"));
                dbHelper.AddParameter("@DailyAcntID", rowData.GetValue<int>("DailyAcntID"));
                dbHelper.AddParameter("@Period", rowData.GetValue<int>("period"));
                dbHelper.AddParameter("@KeepAcntDate", rowData.GetValue<string>("keepacntdate"));
                dbHelper.AddParameter("@SerialNo", rowData.GetValue<int>("serialno"));
                dbHelper.AddParameter("@VchCode", rowData.GetValue<int>("vchcode"));
                dbHelper.AddParameter("@ATypeID", rowData.GetValue<string>("atypeid"));
                dbHelper.AddParameter("@OtherATypeID", rowData.GetValue<string>("otheratypeid"));
                dbHelper.AddParameter("@ETypeID", rowData.GetValue<string>("etypeid"));
                dbHelper.AddParameter("@Summary", rowData.GetValue<string>("summary"));
                dbHelper.AddParameter("@DebitTotal", rowData.GetValue<double>("debittotal"));
                dbHelper.AddParameter("@LendTotal", rowData.GetValue<double>("lendtotal"));
                dbHelper.AddParameter("@SettlementType", rowData.GetValue<string>("settlementtype"));
                dbHelper.AddParameter("@SettlementNo", rowData.GetValue<string>("settlementno"));
                dbHelper.AddParameter("@SettlementDate", rowData.GetValue<string>("settlementdate"));
                dbHelper.AddOutputParameter("@OutDailyAcntID", "");
                dbHelper.AddOutputParameter("@OutSerialNo", "");
                IHashObject outValue;
                return dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_CN_ModifyDailyAccount",
     out outValue);
            }
        }

        //16	读取现金银行单
        public static IHashObject P_CN_GetDailyAccount(IHashObject rowData)
        {
            using (DbHelper dbHelper = Common.AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Type", rowData.GetValue<int>("Type"));
                dbHelper.AddParameter("@DailyAcntID", rowData.GetValue<int>("DailyAcntID"));
                int number;
                // The return value lands in number. A nonzero value goes to CommonFunc.CheckError
                // with a message that the record was not found and may have been deleted by
                // another user.
                DataTable dtDaily = dbHelper.ExecuteProcedureAndReturnValue("P_CN_GetDailyAccount", out number);
                Common.CommonFunc.CheckError(
                    number != 0,
                    "没有找到该条记录，可能已被其他用户删除。");
                // DataTableFirstRowToObject turns the first row of the result into the returned
                // hash.
                return DbHelper.DataTableFirstRowToObject(dtDaily);
            }
        }

        //18	检测该日期下现金银行单流水号
        public static IHashObject P_CN_CheckDailyAccount(IHashObject rowData)
        {
            using (DbHelper dbHelper = Common.AppUtils.CreateDBHelper())
            {
                // Type, KeepAcntDate, Period and SerialNo map to the v-prefixed parameters;
                // @vMaxValue and @vCount come back in the returned hash.
                dbHelper.AddParameter("@vType", rowData.GetValue<int>("Type"));
                dbHelper.AddParameter("@vAcntDate", rowData.GetValue<string>("KeepAcntDate"));
                dbHelper.AddParameter("@vPeriod", rowData.GetValue<int>("Period"));
                dbHelper.AddParameter("@vSerNo", rowData.GetValue<int>("SerialNo"));
                dbHelper.AddOutputParameter("@vMaxValue", "");
                dbHelper.AddOutputParameter("@vCount", "");
                IHashObject outValue;
                dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_CN_CheckDailyAccount",
     out outValue);
                return outValue;
            }
        }


        //19	获取该日期对应会计期间
        public static IHashObject P_Gbl_GetPeriodOrDate(int lMode, string date)
        {
            using (DbHelper dbHelper = Common.AppUtils.CreateDBHelper())
            {
                // Date-to-period form: the date is the input-output @szBeginDate, @lPeriod and
                // @szEndDate are pure outputs, and lMode is forwarded unchanged.
                dbHelper.AddParameter("@lMode", lMode);
                dbHelper.AddOutputParameter("@lPeriod", "");
                dbHelper.AddInputOutputParameter("@szBeginDate", date);
                dbHelper.AddOutputParameter("@szEndDate", "");
                IHashObject outValue;
                dbHelper.ExecuteOutputParameterProcedureAndReturnValue("p_gbl_GetPeriodOrDate",
     out outValue);
                return outValue;
            }
        }

        //20	获取会计期间对应开始结束日期
        public static IHashObject P_Gbl_GetPeriodOrDate(int lMode, int period)
        {
            using (DbHelper dbHelper = Common.AppUtils.CreateDBHelper())
            {
                // Period-to-dates form of the same procedure: @lPeriod is the input-output value
                // and both dates are outputs, so the overload chosen decides which side is known.
                dbHelper.AddParameter("@lMode", lMode);
                dbHelper.AddInputOutputParameter("@lPeriod", period);
                dbHelper.AddOutputParameter("@szBeginDate", "");
                dbHelper.AddOutputParameter("@szEndDate", "");
                IHashObject outValue;
                dbHelper.ExecuteOutputParameterProcedureAndReturnValue("p_gbl_GetPeriodOrDate",
     out outValue);
                return outValue;
            }
        }

        //24	根据当前日期计算会计期间
        public static int P_GBL_DateToPeriod(string date)
        {
            using (DbHelper dbHelper = Common.AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@szDate", date);
                // @lPeriod is seeded with 0 and read back under the key "@lPeriod", including the
                // @ sign, which is how output values are keyed in the returned hash.
                dbHelper.AddInputOutputParameter("@lPeriod", 0);
                IHashObject result;
                dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_GBL_DateToPeriod", out result);
                return result.GetValue<int>("@lPeriod");
            }
        }

        // 获取余额
        public static IHashObject P_CN_GetRPBalance(HashObject param)
        {
            using (var dbHelper = Common.AppUtils.CreateDBHelper())
            {
                // Balance of one account up to EndDate; the caller reads @Balance from the
                // returned hash.
                dbHelper.AddParameter("@Type", param.GetValue<int>("Type"));
                dbHelper.AddParameter("@ATypeID", param.GetValue<string>("ATypeID"));
                dbHelper.AddParameter("@EndDate", param.GetValue<string>("EndDate"));
                dbHelper.AddOutputParameter("@Balance", "");
                IHashObject outValue;
                dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_CN_GetRPBalance", out outValue);
                return outValue;
            }
        }

        //28	根据字符串取相应科目借贷凭证对应清单
        public static DataTable[] P_CN_GetVoucherList(DbHelper dbHelper, HashObject hashObject)
        {
            // Caller-owned helper; HaveSelected is read as a byte and Period as an int.
            dbHelper.AddParameter("@SubjectID", hashObject.GetValue<string>("SubjectID"));
            dbHelper.AddParameter("@Period", hashObject.GetValue<int>("Period"));
            dbHelper.AddParameter("@HaveSelected", hashObject.GetValue<byte>("HaveSelected"));
            return dbHelper.ExecuteProcedureEx("P_CN_GetVoucherList");
        }

        //30	P_CN_GetOtherSideSub
        public static string P_CN_GetOtherSideSub(HashObject hashObject)
        {
            using (DbHelper dbHelper = Common.AppUtils.CreateDBHelper())
            {
                // SubjectID goes to @szTypeID and the int vchcode to @szVchCode; OperatorId
                // defaults to an empty string when it is absent.
                dbHelper.AddParameter("@szTypeID", hashObject.GetValue<string>("SubjectID"));
                dbHelper.AddParameter("@szVchCode", hashObject.GetValue<int>("vchcode"));
                dbHelper.AddParameter("@OperatorId", hashObject.GetValue<string>("OperatorId", string.Empty));
                // The single scalar result is converted to a string for the caller.
                return dbHelper.ExecuteScalerProcedure("P_CN_GetOtherSideSub").ToString();
            }
        }

        //33	银行对账管理sp
        public static DataTable[] P_Xiwa_CheckManage(DbHelper dbHelper, IHashObject hashObject)
        {
            dbHelper.AddParameter("@szAtypeID", hashObject.GetValue<string>("ATypeId"));
            // LMode is shifted down by one before it becomes @nMode, so LMode 1 sends 0 and LMode
            // 2 sends 1.
            dbHelper.AddParameter("@nMode", hashObject.GetValue<int>("LMode") - 1);
            dbHelper.AddParameter("@szBeginDate", hashObject.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", hashObject.GetValue<string>("EndDate"));
            return dbHelper.ExecuteProcedureEx("p_XIWA_CheckManage");
        }

        //34	添加银行号段开销账
        public static int P_CN_SaveCheck(HashObject hashObject)
        {
            using (var dbHelper = Common.AppUtils.CreateDBHelper())
            {
                // Hash keys and parameter names differ here: startNo fills @buynum, userName fills
                // @buyman and aTypeId fills @bankid. checkType is read as a byte.
                dbHelper.AddParameter("@bankname", hashObject.GetValue<string>("bankname"));
                dbHelper.AddParameter("@buytime", hashObject.GetValue<string>("buytime"));
                dbHelper.AddParameter("@buynum", hashObject.GetValue<string>("startNo"));
                dbHelper.AddParameter("@buyman", hashObject.GetValue<string>("userName"));
                dbHelper.AddParameter("@checktype", hashObject.GetValue<byte>("checkType"));
                dbHelper.AddParameter("@bankid", hashObject.GetValue<string>("aTypeId"));
                return dbHelper.ExecuteReturnValueProcedure("P_CN_SaveCheck");
            }
        }

        //36	获得截止某日期的所有凭证
        public static DataTable[] P_Xiwa_GetTicket(DbHelper dbHelper, IHashObject hashObject)
        {
            // Caller-owned helper. Id becomes @nID, and LMode becomes @nFinish unchanged, unlike
            // P_Xiwa_CheckManage, which subtracts one.
            dbHelper.AddParameter("@CMode", hashObject.GetValue<string>("cMode"));
            dbHelper.AddParameter("@szBtypeID", hashObject.GetValue<string>("BTypeId"));
            dbHelper.AddParameter("@nID", hashObject.GetValue<int>("Id"));
            dbHelper.AddParameter("@nFinish", hashObject.GetValue<int>("LMode"));
            dbHelper.AddParameter("@szToDate", hashObject.GetValue<string>("ToDate"));
            return dbHelper.ExecuteProcedureEx("P_XIWA_GetTicket");
        }

        //37	P_CN_GetTicket
        public static int P_CN_GetTicket(HashObject hashObject)
        {
            using (var dbHelper = Common.AppUtils.CreateDBHelper())
            {
                // Reads lower-case keys except Mode, and passes back the procedure's return value
                // as is.
                dbHelper.AddParameter("@MODE", hashObject.GetValue<string>("Mode"));
                dbHelper.AddParameter("@ID", hashObject.GetValue<int>("id"));
                dbHelper.AddParameter("@TicketNO", hashObject.GetValue<string>("ticketno"));
                dbHelper.AddParameter("@BtypeID", hashObject.GetValue<string>("btypeid"));
                dbHelper.AddParameter("@Total", hashObject.GetValue<double>("total"));
                dbHelper.AddParameter("@ToDate", hashObject.GetValue<string>("todate"));
                dbHelper.AddParameter("@Memo", hashObject.GetValue<string>("memo"));
                dbHelper.AddParameter("@Finish", hashObject.GetValue<int>("finish"));
                return dbHelper.ExecuteReturnValueProcedure("P_CN_GetTicket");
            }
        }

        //38	银行对账明细
        public static DataTable P_Xiwa_GetCheckDetail(HashObject hashObject)
        {
            using (var dbHelper = Common.AppUtils.CreateDBHelper())
            {
                // IsCheck from the hash is sent as @HaveIsCheck, and one result table is returned.
                dbHelper.AddParameter("@Type", hashObject.GetValue<int>("Type"));
                dbHelper.AddParameter("@ATypeID", hashObject.GetValue<string>("atypeid"));
                dbHelper.AddParameter("@HaveIsCheck", hashObject.GetValue<int>("IsCheck"));
                return dbHelper.ExecuteProcedure("P_XIWA_GetCheckDetail");
            }
        }

        //40	保存修改银行号段开销账
        public static int P_CN_BankCheck(HashObject hashObject)
        {
            using (var dbHelper = Common.AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Type", hashObject.GetValue<int>("Type"));
                // The check flags and row id default to 0 when missing; the two dates use the
                // plain read.
                dbHelper.AddParameter("@IsCheck", hashObject.GetValue<int>("ischeck", 0));
                dbHelper.AddParameter("@IsAutoCheck", hashObject.GetValue<int>("isautocheck", 0));
                dbHelper.AddParameter("@DailyAcntID", hashObject.GetValue<int>("dailyacntid", 0));
                dbHelper.AddParameter("@CheckDate", hashObject.GetValue<string>("checkdate"));
                dbHelper.AddParameter("@EndDate", hashObject.GetValue<string>("enddate"));
                return dbHelper.ExecuteReturnValueProcedure("P_CN_BankCheck");
            }
        }

        //41	获得银行对账
        public static DataTable[] P_CN_GetBankBalance(DbHelper dbHelper, HashObject hashObject)
        {
            // Caller-owned helper; atypeid and todate go in as @szATypeID and @szEndDate.
            dbHelper.AddParameter("@szATypeID", hashObject.GetValue<string>("atypeid"));
            dbHelper.AddParameter("@szEndDate", hashObject.GetValue<string>("todate"));
            return dbHelper.ExecuteProcedureEx("P_CN_GetBankBalance");
        }

        //25	收支台账;
        public static DataTable[] P_Xiwa_GetRPCheck(DbHelper dbHelper, HashObject hashObject)
        {
            // SubjectID is sent as @ATypeID and InState as @vMode.
            dbHelper.AddParameter("@ATypeID", hashObject.GetValue<string>("SubjectID"));
            dbHelper.AddParameter("@StartDate", hashObject.GetValue<string>("StartDate"));
            dbHelper.AddParameter("@EndDate", hashObject.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@vMode", hashObject.GetValue<int>("InState"));
            return dbHelper.ExecuteProcedureEx("P_XIWA_GetRPCheck");
        }

        //收支期初数保存
        public static int P_CN_SetRPInit(HashObject hashObject)
        {
            using (var dbHelper = Common.AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Type", hashObject.GetValue<int>("Type"));
                dbHelper.AddParameter("@ATypeID", hashObject.GetValue<string>("SubjectID"));
                // DebitTotal uses the plain read while LendTotal falls back to 0, so a hash
                // carrying only the debit side still binds both amounts.
                dbHelper.AddParameter("@DebitTotal", hashObject.GetValue<double>("DebitTotal"));
                dbHelper.AddParameter("@LendTotal", hashObject.GetValue<double>("LendTotal", 0d));
                return dbHelper.ExecuteReturnValueProcedure("P_CN_SetRPInit");
            }
        }

        //累计和期初数获取
        public static IHashObject P_CW_GetCurrentTotalNew(IHashObject hashObject)
        {
            using (var dbHelper = Common.AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@prm_select", hashObject.GetValue<string>("Select"));
                dbHelper.AddParameter("@prm_atypeid", hashObject.GetValue<string>("ATypeId"));
                dbHelper.AddParameter("@prm_btypeid", hashObject.GetValue<string>("BTypeId"));
                dbHelper.AddParameter("@prm_etypeid", hashObject.GetValue<string>("ETypeId"));
                dbHelper.AddParameter("@prm_dtypeid", hashObject.GetValue<string>("DTypeId"));
                dbHelper.AddParameter("@prm_enddate", hashObject.GetValue<string>("EndDate"));
                // The six quantity and amount totals are input-output parameters seeded with 0.0
                // and come back in outValue, which is returned in place of the return code.
                dbHelper.AddInputOutputParameter("@prm_qicqty", 0.0);
                dbHelper.AddInputOutputParameter("@prm_qicyue", 0.0);
                dbHelper.AddInputOutputParameter("@prm_ljdebitqty", 0.0);
                dbHelper.AddInputOutputParameter("@prm_ljdebit", 0.0);
                dbHelper.AddInputOutputParameter("@prm_ljlendqty", 0.0);
                dbHelper.AddInputOutputParameter("@prm_ljlend", 0.0);
                IHashObject outValue;
                var returnValue = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_CW_GetCurrentTotalNew",
         out outValue);
                return outValue;
            }
        }

        public static IHashObject P_Gbl_GetSysValue(string name)
        {
            using (var dbHelper = Common.AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@szName", name);
                dbHelper.AddInputOutputParameter("@szReturn", "");
                IHashObject outValue;
                var returnValue = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("p_gbl_GetSysValue",
         out outValue);
                return outValue;
            }
        }

        /// <summary>
        /// The account's property is delivered as the procedure's return value, not as a result
        /// row.
        /// </summary>
        public static int P_CW_GetAtypeProperty(string aTypeId)
        {
            using (var dbHelper = Common.AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@AtypeId", aTypeId);
                return dbHelper.ExecuteReturnValueProcedure("P_CW_GetAtypeProperty");
            }
        }

        public static IHashObject P_CW_CreateVoucher(string voucherXml, string operatorId)
        {
            using (var dbHelper = Common.AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@VoucherXML", voucherXml);
                dbHelper.AddParameter("@OperatorId", operatorId);
                dbHelper.AddInputOutputParameter("@ErrorMessage", string.Empty);
                IHashObject outValue;
                var returnValue = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_CW_CreateVoucher",
         out outValue);
                outValue["vchcode"] = returnValue;
                return outValue;
            }
        }

        /// <summary>
        /// 加载凭证类型
        /// </summary>
        /// <returns></returns>
        public static DataTable LoadVoucherTypeData()
        {
            using (var dbHelper = Common.AppUtils.CreateDBHelper())
            {
                // The voucher-type group number comes from the vtGroupNo system value and is
                // converted to an int before it is placed in the query text, so the SQL holds a
                // number there.
                int vtGroupNo = Common.AppUtils.ToInt32(
                    Common.CommonFunc.GetSysValue("vtGroupNo"));
                // Plain SQL rather than a procedure; returns the id, name and short name of each
                // voucher type in that group.
                return dbHelper.ExecuteSQL(string.Format("SELECT vtid, vtName, vtShortName FROM dbo.T_GBL_VoucherType WHERE GroupNo = {0}", vtGroupNo));
            }
        }

    }
}
