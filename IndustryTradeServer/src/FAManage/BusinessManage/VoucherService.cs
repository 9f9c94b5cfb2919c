/*
 * Exposes voucher operations to the client page as web methods: loading voucher headers, rows and
 * frequently used templates, numbering, saving, auditing, cancelling, cash signing, importing, and
 * lookups of accounts, currencies and codes. Most methods pass their arguments straight to
 * VoucherDAL, VoucherCommonDAL, FACommonDAL, BusinessManageDAL or CommonFunc and return the result
 * unchanged. The rest open a DbHelper inside a using block, bind named parameters and run a short
 * query against the voucher index, account or currency tables. Initialize publishes the manager
 * and the detail-row limit into Context. ImportVoucher chains two data-access steps and stops
 * after the first one if it returns a non-zero code.
 */
using Galbenia.Web.Ajax;
using System.Data;
using ServerCommonLibrary.Common;
using IndustryTradeServer.FAManage.Common;
using IndustryTradeServer.FAManage.DAL.BusinessManage;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.FAManage.BusinessManage
{
    /// <summary>
    /// Declares no fields of its own, so state between calls lives only in Context and the
    /// database; each method that queries directly creates and disposes its own DbHelper.
    /// </summary>
    public class VoucherService : FAManageService
    {


        #region Initialize

        /// <summary>
        /// Runs the base setup first, then adds the values the client page reads from Context: the
        /// manager and the upper limit on voucher detail rows.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            Context["Manager"] = CommonFunc.GetManager();
            using (DbHelper query = AppUtils.CreateDBHelper())
            {
                // The limit is read from the settings row named MaxVoucherDetailCount, and only
                // the first matching row is used.
                string sql = "Select SubValue From T_Gbl_SysDataCw Where SubName = 'MaxVoucherDetailCount'";
                DataRow dr = CommonFunc.ExecuteFirstRowSQL(query, sql);
                // 2000 serves both as the fallback when the setting row is missing and as the
                // floor for any configured value.
                int maxDetailCount = 2000;
                if (dr != null)
                {
                    // The column is selected as SubValue but read as subvalue; DataRow column
                    // lookup by name falls back to a case-insensitive match, so the two names
                    // resolve to the same column.
                    maxDetailCount = AppUtils.ToInt32(dr["subvalue"]);
                    // Configured values below 2000 are raised to 2000, so a setting of 1500 yields
                    // 2000, while a setting of 3500 stays 3500.
                    maxDetailCount = (maxDetailCount >= 2000) ? maxDetailCount : 2000;
                }
                Context["VoucherDetailCount"] = maxDetailCount;
            }
        }

        #endregion

        [NeedSyncProxy]
        [WebMethod]
        public bool CheckSetAtype(string atypeId, string propertyId)
        {
            return BaseInfoProc.P_CW_CheckSetAtype(atypeId, propertyId);
        }

        /// <summary>
        /// 加载凭证表头
        /// </summary>
        /// <param name="vchcode">凭证内码</param>
        /// <returns>凭证表头数据</returns>
        [NeedSyncProxy]
        [WebMethod]
        public System.Data.DataTable LoadVoucherData(int vchcode)
        {
            return VoucherDAL.LoadVoucherData(vchcode);
        }


        /// <summary>
        /// 加载凭证表体
        /// </summary>
        /// <param name="vchcode">凭证内码</param>
        /// <returns>凭证表体数据</returns>
        [WebMethod]
        [NeedSyncProxy]
        public System.Data.DataTable LoadVoucherRowsData(int vchcode)
        {
            return VoucherDAL.LoadVoucherRowsData(vchcode);
        }

        /// <summary>
        /// 加载常用凭证数据
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public System.Data.DataTable LoadOftenVoucherData(int id, string date)
        {
            return VoucherDAL.LoadOftenVoucherData(id, date);
        }

        /// <summary>
        /// 加载常用凭证表体数据
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public System.Data.DataTable LoadOftenVoucherRowsData(int id, string date)
        {
            return VoucherDAL.LoadOftenVoucherRowsData(id, date);
        }

        /// <summary>
        /// 检查凭证的会计月份是否变化
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public bool CheckVoucherPeriodIsChange(string ADate, int AVchcode)
        {
            using (DbHelper query = AppUtils.CreateDBHelper())
            {
                // Converts the date string into the period form stored in the index table; the
                // client can call DateToSixPeriod to get the same conversion.
                int iPeriod = MonthCommon.DateToSixPeriod(ADate);
                // Yields 1 when the voucher's index row already holds that period and 0 otherwise,
                // so the whole check comes back as one integer.
                string sql = @"if exists(Select 1 From T_CW_DlyNdx Where Vchcode = @Vchcode and Period = @Period) 
                                    Select 1 
                                Else 
                                    Select 0";
                query.AddParameter("@Vchcode", AVchcode);
                query.AddParameter("@Period", iPeriod);

                // True means no row matches both the code and the period, which signals a changed
                // period. A vchcode with no index row at all also returns true.
                return query.ExecuteIntSQL(sql) == 0;
            }
        }

        /// <summary>
        /// 获取凭证号
        /// </summary>
        /// <param name="work">1:凭证保存 2:常用凭证保存 3:查看当前日期凭证是否为结转凭证，二值返回</param>
        /// <param name="vchtype">凭证类型</param>
        /// <param name="date">日期/账套月份（常用凭证）</param>
        /// <param name="inStr">当前记录内码，新增时为“”（常用凭证）</param>
        [WebMethod]
        [NeedSyncProxy]
        public string GetVoucherNumber(int work, int vchtype, string date, string inStr, int vtid)
        {
            // The data call returns a set of named values. Only the @szNumber entry is used here,
            // and an empty string comes back when that entry is absent.
            IHashObject result = VoucherCommonDAL.GetVoucherNumber(work, vchtype, date, inStr, vtid);
            return result.GetValue<string>("@szNumber", string.Empty);
        }

        /// <summary>
        /// 查询上一次录入凭证的日期
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public IHashObject GetLastInputVchDate(int period, int curVouchNo, int countType)
        {
            // 3:查看当前日期凭证是否为结转凭证，二值返回
            return VoucherCommonDAL.GetVoucherNumber(3, 125, period.ToString("00"), curVouchNo.ToString(), countType);
        }

        /// <summary>
        /// 加载凭证类型数据
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public DataTable LoadVoucherType()
        {
            return VoucherDAL.LoadVoucherType();
        }

        [NeedSyncProxy]
        [WebMethod]
        public bool CheckFunction(string functionName)
        {
            // Checks the function permission for the user of the current request, never for an id
            // supplied by the caller.
            return CommonFunc.CheckFunction(functionName, CurrentUser.GetCurrentUserId());
        }

        [WebMethod]
        [NeedSyncProxy]
        public string GetOperatorName(string typeid)
        {
            // A null or empty id returns an empty string without any lookup; any other id is
            // looked up in the employee records.
            return string.IsNullOrEmpty(typeid) ? string.Empty : CommonFunc.GetBasicFullName(typeid, "employee", string.Empty);
        }

        [WebMethod]
        [NeedSyncProxy]
        public DataRow GetATypeAssistantFlag(string typeid)
        {
            return VoucherDAL.GetATypeAssistantFlag(typeid);
        }

        [NeedSyncProxy]
        [WebMethod]
        public DataTable GetForeignCurrencyInfo(int period, string atypeId)
        {
            return VoucherDAL.GetForeignCurrencyInfo(period, atypeId);
        }

        [WebMethod]
        [NeedSyncProxy]
        public bool DlyHasBaseRights(int vchcode, string operatorId)
        {
            return VoucherDAL.DlyHasBaseRights(vchcode, operatorId);
        }

        [NeedSyncProxy]
        [WebMethod]
        public bool DlyHasBaseDRights(int vchcode, string operatorId)
        {
            return VoucherDAL.DlyHasBaseDRights(vchcode, operatorId);
        }

        [WebMethod]
        [NeedSyncProxy]
        public bool CheckAtypeIsStock(string ptypeid)
        {
            return VoucherDAL.CheckAtypeIsStock(ptypeid);
        }

        /// <summary>
        /// 检查是否进行账套超月限制
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public int CheckDlyLimit(int vchcode)
        {
            return VoucherDAL.CheckDlyLimit(vchcode);
        }


        /// <summary>
        /// 保存传统凭证表头
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public int SaveVoucher(Galbenia.Web.Script.IHashObject voucher)
        {
            // Saves only the header. Rows are sent separately through SaveVoucherRow, one row per
            // call.
            return BusinessManageDAL.P_CW_insertdlyndxcw(voucher);
        }

        /// <summary>
        /// 保存传统凭证表体
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public int SaveVoucherRow(Galbenia.Web.Script.IHashObject voucherRow)
        {
            return BusinessManageDAL.P_CW_insertbakdlycw(voucherRow);
        }


        /// <summary>
        /// 生成标准传统凭证表
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public IHashObject VoucherCreateDly(int vchcode, int modeNo)
        {
            // Passes a fixed third argument of 0; VoucherCreateDlyAgain is the separate path that
            // works from an old and a new voucher code.
            return VoucherDAL.VoucherCreateDly(vchcode, modeNo, 0);
        }

        /// <summary>
        /// 重新生成标准传统表
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public IHashObject VoucherCreateDlyAgain(int oldVchcode, int newVchcode)
        {
            return VoucherDAL.VoucherCreateDlyAgain(oldVchcode, newVchcode);
        }


        /// <summary>
        /// 作废反作废凭证
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public IHashObject VoucherCancel(int vchcode, bool isCancel)
        {
            // The data layer takes the flag first and the voucher code second, the reverse of this
            // method's parameter order.
            return VoucherDAL.VoucherCancel(isCancel, vchcode);
        }


        /// <summary>
        /// 结账核销反核销凭证
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public IHashObject VoucherChargeOff(int vchcode)
        {
            return VoucherDAL.VoucherChargeOff(vchcode);
        }

        /// <summary>
        /// 审核凭证
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public IHashObject VoucherAuditing(int vchcode)
        {
            return VoucherDAL.VoucherAuditing(vchcode);
        }

        /// <summary>
        /// 反审核凭证
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public IHashObject VoucherUnAuditing(int vchcode)
        {
            return VoucherDAL.VoucherUnAuditing(vchcode);
        }

        /// <summary>
        /// 科目需要核算自定义项
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public bool SubjectNeedCustomItems(int vchcode)
        {
            return VoucherDAL.SubjectNeedCustomItems(vchcode);
        }

        /// <summary>
        /// 设置凭证错误
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public Galbenia.Web.Script.IHashObject VoucherSetError(int vchcode, bool isSetError)
        {
            return VoucherDAL.VoucherSetError(vchcode, isSetError);
        }

        /// <summary>
        /// 获取对应科目内码
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public string GetContrastAtypeId(string name)
        {
            return CommonFunc.GetContrastAtypeId(name);
        }

        /// <summary>
        /// 获取科目外币信息
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public DataRow GetAtypeForeignInfo(string atypeId)
        {
            using (DbHelper query = AppUtils.CreateDBHelper())
            {
                // The inner join drops any account whose CheckWaibiId has no row in T_CW_Waibi, so
                // such an account, or an unknown TypeId, produces no row.
                string sql = @"Select t.Name as ForeignName, t.ForeignId
                                From T_CW_Waibi t
	                                Inner Join Atypecw a On t.ForeignId = a.CheckWaibiId
                                Where a.TypeId = @TypeId";
                query.AddParameter("@TypeId", atypeId);

                // Returns the first row as is; callers must handle the case where no row matched
                // and no DataRow comes back.
                return CommonFunc.ExecuteFirstRowSQL(query, sql);
            }
        }


        /// <summary>
        /// 检查科目
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public bool CheckSubject(string atypeId, bool AShowForeign)
        {
            return VoucherDAL.CheckSubject(atypeId, AShowForeign);
        }

        /// <summary>
        /// 检查币种
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public bool CheckForeign2(string atypeId)
        {
            using (DbHelper query = AppUtils.CreateDBHelper())
            {
                string sql = @"";

                // Yields 1 only when the account row has CheckWaibi = 1 and CheckWaibiId <= 0. An
                // unknown TypeId yields 0, which makes the method return false.
                sql = @"if exists(SELECT 1 FROM ATypeCW WHERE TypeID = @TypeId AND 
                                      CheckWaibi = 1 AND CheckWaibiId <= 0)
                                    Select 1
                                Else
                                    Select 0";

                query.AddParameter("@TypeId", atypeId);
                return query.ExecuteIntSQL(sql) == 1;
            }
        }

        /// <summary>
        /// 出纳签字
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public IHashObject VoucherCashSign(int vchcode)
        {
            // Signing and unsigning share one data call: this method passes true and
            // VoucherUnCashSign passes false.
            return VoucherDAL.VoucherCashSign(vchcode, true);
        }

        /// <summary>
        /// 取消出纳签字
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public IHashObject VoucherUnCashSign(int vchcode)
        {
            return VoucherDAL.VoucherCashSign(vchcode, false);
        }


        /// <summary>
        /// 检查会计月份是否已经结账
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public bool CheckPeriodIsCheckOut(int period)
        {
            return FACommonDAL.CheckPeriodIsCheckOut(period);
        }

        /// <summary>
        /// 引入凭证
        /// </summary>
        /// <param name="mode">凭证引入方式 0：按月 1：按报表 2：按初始化  3： 按成本凭证4:按材料5:考核 6:佣金7:税金8:设备费9:收派费 10:返佣</param>
        /// <param name="originVchcode">源凭证内码</param>
        /// <returns>返回结果</returns>
        [NeedSyncProxy]
        [WebMethod]
        public IHashObject ImportVoucher(int mode, int originVchcode, int vchtype)
        {
            // Step one imports the source data. A negative @ErrorCode gets a readable message, and
            // any other code gets an empty message.
            IHashObject result = VoucherDAL.ImportVoucherData(mode, originVchcode, vchtype);
            result["@ErrorMessage"] = result.GetValue<int>("@ErrorCode", 0) < 0 ? string.Format("引入凭证错误，原因：{0}", result.GetValue<string>("ErrorMessage", string.Empty)) : string.Empty;
            // Any non-zero code, positive as well as negative, stops the method here and returns
            // the first step's result, so conversion runs only after an import that returned 0.
            if (result.GetValue<int>("@ErrorCode", 0) != 0) return result;

            // The conversion result overwrites @ErrorCode. For example, if the import gives 0 and
            // the conversion gives -1, the caller sees -1 with the fixed failure message; a result
            // of 0 or above clears the message.
            int errorCode = VoucherDAL.ConvertVoucherData(mode, originVchcode);
            result["@ErrorCode"] = errorCode;
            result["@ErrorMessage"] = errorCode < 0 ? "引入凭证错误，原因：没有成功生成财务凭证。" : string.Empty;

            return result;
        }

        /// <summary>
        /// 科目代码是否存在
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public bool ATypeIsExists(string typeId)
        {
            return FACommonDAL.ATypeIsExists(typeId);
        }


        /// <summary>
        /// 加载存货类型
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public System.Data.DataTable LoadGoodsAType()
        {
            return VoucherDAL.LoadGoodsAType();
        }

        /// <summary>
        /// 获取科目的期初余额和累计发生额
        /// </summary>
        /// <param name="atypeId">科目ID</param>
        /// <param name="vchcode">凭证ID</param>
        /// <param name="param">参数</param>
        /// <returns>科目的期初余额和累计发生额</returns>
        [NeedSyncProxy]
        [WebMethod]
        public System.Data.DataRow GetATypeBalanceByVoucher(string atypeId, int vchcode, IHashObject param)
        {
            return VoucherDAL.GetATypeBalanceByVoucher(atypeId, vchcode, param);
        }

        /// <summary>
        /// 查询凭证类型是否存在
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public bool VoucherTypeIsExists(int voucherType)
        {
            return VoucherDAL.VoucherTypeIsExists(voucherType);
        }

        /// <summary>
        /// 根据科目代码，获取科目文件内码
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public string GetATypeIdByCode(string userCode)
        {
            return VoucherDAL.GetATypeIdByCode(userCode);
        }

        /// <summary>
        /// 根据部门代码，获取部门文件内码
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public string GetDepartmentIdByCode(string userCode)
        {
            return VoucherDAL.GetDepartmentIdByCode(userCode);
        }

        /// <summary>
        /// 根据职员代码，获取职员文件内码
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public string GetEmployeeIdByCode(string userCode)
        {
            return VoucherDAL.GetEmployeeIdByCode(userCode);
        }

        /// <summary>
        /// 根据客商代码，获取客户文件内码
        /// </summary>
        /// <param name="userCode">客商代码</param>
        /// <param name="isClient">是否客户</param>
        /// <returns>客户文件内码</returns>
        [NeedSyncProxy]
        [WebMethod]
        public string GetBTypeIdByCode(string userCode, bool isClient)
        {
            return VoucherDAL.GetBTypeIdByCode(userCode, isClient);
        }

        /// <summary>
        /// 根据结算方式代码，获取结算方式文件内码
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public string GetSettleIdByCode(string userCode)
        {
            return VoucherDAL.GetSettleIdByCode(userCode);
        }

        /// <summary>
        /// 根据物控类别代码，获取物控类别文件内码
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public string GetMTypeIdByCode(string userCode)
        {
            return VoucherDAL.GetMTypeIdByCode(userCode);
        }

        [WebMethod]
        [NeedSyncProxy]
        public DataRow GetATypeInfo(string typeId)
        {
            return VoucherDAL.GetATypeInfo(typeId);
        }

        [NeedSyncProxy]
        [WebMethod]
        public int FixVoucherPeriod(int SourceVchcode, int nPeriod)
        {
            using (DbHelper query = AppUtils.CreateDBHelper())
            {
                // Reads the period from T_GD_DlyNdx, unlike the other queries in this class, which
                // use T_CW_DlyNdx.
                string sql = @"Select Period From T_GD_DlyNdx Where Vchcode = @Vchcode";
                query.AddParameter("@Vchcode", SourceVchcode);
                DataRow drData = CommonFunc.ExecuteFirstRowSQL(query, sql);
                // A found source voucher takes precedence: if its row holds period 5, the result
                // is 5 whatever nPeriod is. Only a missing row falls back to nPeriod.
                if (drData != null) return AppUtils.ToInt32(drData["period"]);

                return nPeriod;
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public int DateToSixPeriod(string ADate)
        {
            // Lets the client use the same date-to-period conversion that
            // CheckVoucherPeriodIsChange applies on the server, so both sides compare matching
            // period values.
            return MonthCommon.DateToSixPeriod(ADate);
        }

        [WebMethod]
        [NeedSyncProxy]
        public IHashObject GetAccountDateEnds()
        {
            // The two dates come back through ref parameters and are repackaged into one named
            // set, because a web method returns a single object.
            IHashObject ho = new HashObject();
            string startDate = "";
            string endDate = "";
            MonthCommon.AccountDateEnds(ref startDate, ref endDate);
            ho["StartDate"] = startDate;
            ho["EndDate"] = endDate;
            return ho;
        }

        [WebMethod]
        [NeedSyncProxy]
        public string GetCheckOutDate()
        {
            // The current period is first converted to an int and then mapped to its start date.
            return MonthCommon.SixPeriodToStartDate(AppUtils.ToInt32(MonthCommon.GetCurrentPeriodSix()));
        }

        /// <summary>
        /// 查询凭证出纳
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public IHashObject VoucherCashed(int Vchcode)
        {
            using (DbHelper query = AppUtils.CreateDBHelper())
            {
                IHashObject ho = new HashObject();
                string sql = @"Select CasherId as TypeId, CasherId as FullName From T_CW_DlyNdx t Where Vchcode = @Vchcode";
                query.AddParameter("@Vchcode", Vchcode);
                DataRow dr = CommonFunc.ExecuteFirstRowSQL(query, sql);
                // When the voucher is missing, both keys are set to empty strings instead of
                // returning null, so the client receives TypeId and FullName in either case.
                if (dr == null)
                {
                    ho["TypeId"] = "";
                    ho["FullName"] = "";
                }
                else
                {
                    // The lowercase names match the TypeId and FullName aliases through the
                    // case-insensitive column lookup; both aliases carry the CasherId value.
                    ho["TypeId"] = dr["typeid"].ToString();
                    ho["FullName"] = dr["fullname"].ToString();
                }
                return ho;
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public bool VoucherExists(int vchcode)
        {
            using (DbHelper query = AppUtils.CreateDBHelper())
            {
                // Decides existence from T_CW_DlyNdx alone.
                string sql = @"if exists(Select 1 From T_CW_DlyNdx Where Vchcode = @Vchcode) Select 1 Else Select 0";

                query.AddParameter("@Vchcode", vchcode);

                return query.ExecuteIntSQL(sql) == 1;
            }
        }

        /// <summary>
        /// 查询凭证是否为过账凭证
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public bool GetVoucherCashOver(int AVchcode)
        {
            using (DbHelper query = AppUtils.CreateDBHelper())
            {
                // True only for a voucher whose CashOver value is 1; a missing voucher gives
                // false.
                string sql = @"if exists(Select 1 From T_CW_DlyNdx Where Vchcode = @Vchcode and CashOver = 1) 
                                    Select 1 
                                Else 
                                    Select 0";
                query.AddParameter("@Vchcode", AVchcode);
                return query.ExecuteIntSQL(sql) == 1;
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public DataRow GetForeignInfo(int AForeignId, int APeriod)
        {
            using (DbHelper query = AppUtils.CreateDBHelper())
            {
                // The left join keeps the currency even when it has no rate for that period, and
                // IsNull then reports a rate of 1. An unknown ForeignId returns no row.
                string sql = @"Select IsNull(r.Rate, 1) as Rate, w.Name, w.Flat, w.MaxError
                                 From T_CW_Waibi w
                                   Left Join T_CW_WaibiRate r On w.ForeignId = r.ForeignId and r.Period = @Period
                                 Where w.ForeignId = @ForeignId";

                query.AddParameter("@Period", APeriod);
                query.AddParameter("@ForeignId", AForeignId);
                return CommonFunc.ExecuteFirstRowSQL(query, sql);
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public bool CheckForeign(int AForeignId)
        {
            using (DbHelper query = AppUtils.CreateDBHelper())
            {
                // A currency whose Deleted value is '1' is treated as absent, so CheckForeign
                // returns false for it.
                string sql = @"if exists(Select 1 From T_CW_Waibi Where Deleted <> '1' and ForeignId  = @ForeignId)
                                    Select 1 
                                Else 
                                    Select 0";

                query.AddParameter("@ForeignId", AForeignId);
                return query.ExecuteIntSQL(sql) == 1;
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public int GetRedVoucherCode(int AVchcode)
        {
            using (DbHelper query = AppUtils.CreateDBHelper())
            {
                // Reads the red-voucher link stored on this voucher; GetLinkVoucherCode below
                // follows the same link in the opposite direction.
                string sql = @"Select Top 1 RedVchcode From T_CW_DlyNdx Where Vchcode = @Vchcode";
                query.AddParameter("@Vchcode", AVchcode);
                return AppUtils.ToInt32(query.ExecuteScalerSQL(sql));
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public int GetLinkVoucherCode(int AVchcode)
        {
            using (DbHelper query = AppUtils.CreateDBHelper())
            {
                // Finds the voucher whose RedVchcode points at the given code. Top 1 keeps at most
                // one result even if several vouchers point at it.
                string sql = @"Select Top 1 Vchcode From T_CW_DlyNdx Where RedVchcode = @Vchcode";
                query.AddParameter("@Vchcode", AVchcode);
                return AppUtils.ToInt32(query.ExecuteScalerSQL(sql));
            }
        }

        /// <summary>
        /// This is the only web method in the class without [NeedSyncProxy]. It returns void, so
        /// the procedure's return value is discarded.
        /// </summary>
        [WebMethod]
        public void SaveOfterVoucher(string number, string explain, int qty, int vtid, int id, string xml)
        {
            using (DbHelper query = AppUtils.CreateDBHelper())
            {
                // Parameters are bound by name, so their order does not matter, but each name must
                // match a parameter of P_CW_OftenVoucherEdit.
                query.AddParameter("@cnumber", number);
                query.AddParameter("@cexplain", explain);
                query.AddParameter("@iaccessoryqty", qty);
                query.AddParameter("@ivtid", vtid);
                query.AddParameter("@id", id);
                query.AddParameter("@xml", xml);
                query.ExecuteReturnValueProcedure("P_CW_OftenVoucherEdit");
            }
        }
    }
}
