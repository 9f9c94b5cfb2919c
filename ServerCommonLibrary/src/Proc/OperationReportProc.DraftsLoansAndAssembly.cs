/*
 * Builds stored-procedure parameter lists from request hashes and runs them, along with a few
 * small parameterised SQL queries, for reports, draft documents, loans, system settings and
 * production assembly. Methods that receive a DbHelper only add parameters and execute, so the
 * caller creates and disposes that helper. Methods without one create a helper with
 * AppUtils.CreateDBHelper and dispose it at the end of a using block. Query methods return the
 * procedure's result tables, while write-style methods return the integer return value, a success
 * flag, or an id read from an output parameter. The assembly methods work in pairs: a header call
 * with @DBName "Ndx" yields a new @NdxId, and detail calls with @DBName "Dly" attach rows to that
 * id, so the header call must come first.
 */
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using System;
using System.Linq;
using System.Data;

namespace ServerCommonLibrary.Proc
{
    public partial class OperationReportProc
    {
        /// <summary>
        /// 会计往来核销表
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static DataTable[] P_Xiwa_GetVchLbk(DbHelper dbHelper, HashObject hashObject)
        {
            // Sends the request filters to p_XIWA_GetVchLbk. ChoiceType is read several times,
            // because it also decides which hash key feeds @szBtypeId below.
            dbHelper.AddParameter("@cMode",hashObject.GetValue<string>("cMode"));
            dbHelper.AddParameter("@lMode",hashObject.GetValue<int>("ChoiceType"));//简单查询用：0:选择供应商;1:选择客户;2;:选择部门;3:选择职员;4:选择项目
            dbHelper.AddParameter("@szAtypeId",hashObject.GetValue<string>("ATypeId"));//单据类别
            dbHelper.AddParameter("@szPtypeId",hashObject.GetValue<string>("PTypeId"));//业务类别
            // Exactly one of the three branches adds @szBtypeId, because together their conditions
            // cover every ChoiceType once. For 34 or 6 the value comes from STypeId, for 11 or 45
            // from CTypeId, and for any other value from BTypeId. For example, ChoiceType 45 sends
            // CTypeId and ignores BTypeId.
            if(hashObject.GetValue<int>("ChoiceType")==34||hashObject.GetValue<int>("ChoiceType")==6)
                dbHelper.AddParameter("@szBtypeId",hashObject.GetValue<string>("STypeId"));
            if(hashObject.GetValue<int>("ChoiceType")==11||hashObject.GetValue<int>("ChoiceType")==45)
                dbHelper.AddParameter("@szBtypeId",hashObject.GetValue<string>("CTypeId"));
            // This fallback must keep excluding every value tested above; a new special case not
            // excluded here would add @szBtypeId twice.
            if(hashObject.GetValue<int>("ChoiceType")!=34&&hashObject.GetValue<int>("ChoiceType")!=6&&
                hashObject.GetValue<int>("ChoiceType")!=11&&hashObject.GetValue<int>("ChoiceType")!=45)
                dbHelper.AddParameter("@szBtypeId",hashObject.GetValue<string>("BTypeId"));//往来单位
            dbHelper.AddParameter("@szEtypeId",hashObject.GetValue<string>("ETypeId"));//职员
            dbHelper.AddParameter("@szKtypeId",hashObject.GetValue<string>("KTypeId"));//仓库
            dbHelper.AddParameter("@szKtypeId2",hashObject.GetValue<string>("KTypeId2"));
            dbHelper.AddParameter("@szDtypeId",hashObject.GetValue<string>("DTypeId"));//部门
            dbHelper.AddParameter("@szSummary",hashObject.GetValue<string>("Summary"));//摘要
            dbHelper.AddParameter("@szbeginDate",hashObject.GetValue<string>("BeginDate"));//开始日期
            dbHelper.AddParameter("@szendDate",hashObject.GetValue<string>("EndDate"));//终止日期
            // The operator id is taken from CurrentUser, not from the hash, so the request cannot
            // choose it.
            dbHelper.AddParameter("@OperatorID",CurrentUser.GetCurrentUserId());//操作人
            return dbHelper.ExecuteProcedureEx("p_XIWA_GetVchLbk");
        }

        /// <summary>
        /// 备忘录
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static DataTable[] P_Xiwa_MemoTmp(DbHelper dbHelper, HashObject hashObject)
        {
            // Uses the same filters and the same @szBtypeId selection as P_Xiwa_GetVchLbk but
            // calls p_XIWA_Memo. Here lMode is read as a string, and ChoiceType is also sent as
            // @Vchtype.
            dbHelper.AddParameter("@cMode",hashObject.GetValue<string>("cMode"));
            dbHelper.AddParameter("@lMode",hashObject.GetValue<string>("lMode"));//是否参加上年
            // ChoiceType is read as an int and converted to text, so 34 is sent as "34".
            dbHelper.AddParameter("@Vchtype",hashObject.GetValue<int>("ChoiceType").ToString());//单据类别
            dbHelper.AddParameter("@szAtypeId",hashObject.GetValue<string>("ATypeId"));//单据类别
            dbHelper.AddParameter("@szPtypeId",hashObject.GetValue<string>("PTypeId"));//业务类别
            // Same exclusive choice of source key for @szBtypeId as in P_Xiwa_GetVchLbk: STypeId
            // for 34 or 6, CTypeId for 11 or 45, BTypeId otherwise.
            if(hashObject.GetValue<int>("ChoiceType")==34||hashObject.GetValue<int>("ChoiceType")==6)
                dbHelper.AddParameter("@szBtypeId",hashObject.GetValue<string>("STypeId"));
            if(hashObject.GetValue<int>("ChoiceType")==11||hashObject.GetValue<int>("ChoiceType")==45)
                dbHelper.AddParameter("@szBtypeId",hashObject.GetValue<string>("CTypeId"));
            if(hashObject.GetValue<int>("ChoiceType")!=34&&hashObject.GetValue<int>("ChoiceType")!=6&&
                hashObject.GetValue<int>("ChoiceType")!=11&&hashObject.GetValue<int>("ChoiceType")!=45)
                dbHelper.AddParameter("@szBtypeId",hashObject.GetValue<string>("BTypeId"));//往来单位
            dbHelper.AddParameter("@szEtypeId",hashObject.GetValue<string>("ETypeId"));//职员
            dbHelper.AddParameter("@szKtypeId",hashObject.GetValue<string>("KTypeId"));//仓库
            dbHelper.AddParameter("@szDtypeId",hashObject.GetValue<string>("DTypeId"));//部门
            dbHelper.AddParameter("@cZTypeID",hashObject.GetValue<string>("ZTypeId"));//账套代号
            // @szPeriod here and @szPinPai below are always sent empty, so callers cannot filter
            // on them through this method.
            dbHelper.AddParameter("@szPeriod","");//会计区间
            dbHelper.AddParameter("@szbeginDate",hashObject.GetValue<string>("BeginDate"));//开始日期
            dbHelper.AddParameter("@szendDate",hashObject.GetValue<string>("EndDate"));//终止日期
            dbHelper.AddParameter("@OperatorID",CurrentUser.GetCurrentUserId());//操作人
            dbHelper.AddParameter("@szPinPai","");
            return dbHelper.ExecuteProcedureEx("p_XIWA_Memo");
        }

        /// <summary>
        /// 全面明细账查询
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static DataTable[] P_Xiwa_AllDetail(DbHelper dbHelper, HashObject hashObject)
        {
            // @bRed is fixed at 1 whatever the request holds; the remaining filters come from the
            // hash.
            dbHelper.AddParameter("@bRed",1);//查询全部
            dbHelper.AddParameter("@szMtypeID",hashObject.GetValue<string>("MTypeId"));//归属人
            dbHelper.AddParameter("@bAudit",hashObject.GetValue<int>("SelectIndex"));//1 已审核单据,0:未审核单据，2:两者都有
            dbHelper.AddParameter("@ZFTypeID",hashObject.GetValue<string>("Custom1TypeId"));
            dbHelper.AddParameter("@ZSTypeID",hashObject.GetValue<string>("Custom2TypeId"));
            // Only the third and fourth custom type ids pass an explicit empty default for a
            // missing key; the other keys use GetValue without a default.
            dbHelper.AddParameter("@C3TypeID",hashObject.GetValue<string>("Custom3TypeId",""));
            dbHelper.AddParameter("@C4TypeID",hashObject.GetValue<string>("Custom4TypeId",""));
            dbHelper.AddParameter("@Custom1",hashObject.GetValue<string>("UserDefined01"));
            dbHelper.AddParameter("@Custom2",hashObject.GetValue<string>("UserDefined02"));
            dbHelper.AddParameter("@Custom3",hashObject.GetValue<string>("UserDefined03"));
            dbHelper.AddParameter("@szStartDate",hashObject.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate",hashObject.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID",CurrentUser.GetCurrentUserId());//操作人
            return dbHelper.ExecuteProcedureEx("P_XIWA_AllDetailLYH");
        }

        /// <summary>
        /// 库存累计查询界面点击确定之后调用过程
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static DataTable[] P_Xiwa_GoodsStockLay(DbHelper dbHelper, HashObject hashObject)
        {
            dbHelper.AddParameter("@szDbname",hashObject.GetValue<string>("Dbname"));
            dbHelper.AddParameter("@szParID",hashObject.GetValue<string>("PTypeId"));
            // EndDate is parsed with Convert.ToDateTime and reformatted as yyyy-MM-dd, which drops
            // any time part. A string that does not parse throws FormatException before the
            // procedure runs.
            dbHelper.AddParameter("@szEndDate",Convert.ToDateTime(hashObject.GetValue<string>("EndDate")).ToString("yyyy-MM-dd"));
            dbHelper.AddParameter("@Custom1",hashObject.GetValue<int>("Custom1"));
            // QueryAll defaults to true when missing, and then cMode passes through unchanged.
            // When QueryAll is false, the mode is forced to "L" whatever cMode holds.
            dbHelper.AddParameter("@cMode",hashObject.GetValue<bool>("QueryAll",true)?hashObject.GetValue<string>("cMode"):"L");//L查询最低库存，U查询最高库存，空查询所有
            dbHelper.AddParameter("@OperatorId",CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@StockList",hashObject.GetValue<string>("StockQtyList"));
            return dbHelper.ExecuteProcedureEx("P_XIWA_GoodsStockLay");
        }

        /// <summary>
        /// 草稿单据查询
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static DataTable[] DraftQueryData(DbHelper dbHelper,HashObject hashObject)
        {
            // Calls P_jxc_DlyNdxQuery with fixed draft-query settings: @InputNo and @Custom01 to
            // @Custom03 are empty and @IncludeNotAudit is 0. Only the remaining filters come from
            // the request.
            dbHelper.AddParameter("@cMode","Y");//只查询单据不查询商品
            dbHelper.AddParameter("@lMode",hashObject.GetValue<int>("lMode"));//是否执行上年查询如果是按单据类别去选择对应的表
            dbHelper.AddParameter("@szBTypeID",hashObject.GetValue<string>("BTypeId"));//往来单位编码从库存往来
            dbHelper.AddParameter("@szETypeID",hashObject.GetValue<string>("ETypeId"));//职员编码从库存职员
            dbHelper.AddParameter("@InputNo","");//从审核和制单人中取
            dbHelper.AddParameter("@szPTypeID",hashObject.GetValue<string>("PTypeId"));//业务类别编码
            dbHelper.AddParameter("@szDTypeID",hashObject.GetValue<string>("DTypeId"));//部门编码
            dbHelper.AddParameter("@szKTypeID",hashObject.GetValue<string>("KTypeId"));//从仓库信息取
            dbHelper.AddParameter("@szMtypeID",hashObject.GetValue<string>("MTypeId"));//归属人
            dbHelper.AddParameter("@VchType",hashObject.GetValue<string>("VchType"));//单据类别从单据类别
            // Only BillNumber1 is used; there is no second bill-number bound here.
            dbHelper.AddParameter("@szBillNumber",hashObject.GetValue<string>("BillNumber1"));//从单据中获取
            dbHelper.AddParameter("@szSummary",hashObject.GetValue<string>("Summary"));//摘要从单据中取
            dbHelper.AddParameter("@szComment",hashObject.GetValue<string>("Comment"));//备注从单据中取
            dbHelper.AddParameter("@Custom01","");
            dbHelper.AddParameter("@Custom02","");
            dbHelper.AddParameter("@Custom03","");
            dbHelper.AddParameter("@szBeginDate",hashObject.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate",hashObject.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID",CurrentUser.GetCurrentUserId());
            // @custom1 takes an int from the lowercase key custom1, while @Custom01 above stays
            // empty.
            dbHelper.AddParameter("@custom1",hashObject.GetValue<int>("custom1"));
            dbHelper.AddParameter("@OpenOtherBill",hashObject.GetValue<int>("OpenOtherBill"));//是否包含其他出入库仓库调拨单
            dbHelper.AddParameter("@IncludeNotAudit",0);
            return dbHelper.ExecuteProcedureEx("P_jxc_DlyNdxQuery");
        }

        /// <summary>
        /// 职员借款明细表
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static DataTable P_Xiwa_QueryLoanDetail(DbHelper dbHelper, HashObject hashObject)
        {
            // Unlike most queries here, this one uses ExecuteProcedure and returns a single
            // DataTable. The summary filter is read from key String01, not Summary.
            dbHelper.AddParameter("@expense",hashObject.GetValue<int>("ShowPro"));//显示归属范围
            dbHelper.AddParameter("@etypeid",hashObject.GetValue<string>("ETypeId"));//职员编码
            dbHelper.AddParameter("@szMtypeID",hashObject.GetValue<string>("MTypeId"));//归属人编码
            dbHelper.AddParameter("@szSummary",hashObject.GetValue<string>("String01"));//摘要
            dbHelper.AddParameter("@szBeginDate",hashObject.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate",hashObject.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@Comment1",hashObject.GetValue<string>("UserDefined01"));
            dbHelper.AddParameter("@Comment2",hashObject.GetValue<string>("UserDefined02"));
            dbHelper.AddParameter("@Comment3",hashObject.GetValue<string>("UserDefined03"));
            // SelectIndex supplies the audit filter, as in P_Xiwa_AllDetail.
            dbHelper.AddParameter("@Audit",hashObject.GetValue<int>("SelectIndex"));
            dbHelper.AddParameter("@OperatorID",CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedure("P_XIWA_QueryLoanDetail");
        }

        /// <summary>
        /// 修改完单据后调用该存储过程
        /// </summary>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static int P_Jxc_CreateDlyTwo_Modify(HashObject hashObject)
        {
            // Opens and disposes its own helper, so this call runs independently of any helper the
            // caller holds.
            using(var dbHelper=AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@cMode",hashObject.GetValue<string>("cMode"));
                dbHelper.AddParameter("@nVchcode",hashObject.GetValue<int>("VchCode"));
                // The four type ids and VchcodeRTN are sent as input-output parameters, so the
                // procedure can write values back into them.
                dbHelper.AddInputOutputParameter("@szptypeido",hashObject.GetValue<string>("PTypeId"));
                dbHelper.AddInputOutputParameter("@szbtypeido",hashObject.GetValue<string>("BTypeId"));
                dbHelper.AddInputOutputParameter("@szatypeido",hashObject.GetValue<string>("ATypeId"));
                dbHelper.AddInputOutputParameter("@szktypeido",hashObject.GetValue<string>("KTypeId"));
                dbHelper.AddInputOutputParameter("@nVchcodeRTN",hashObject.GetValue<int>("VchcodeRTN"));
                IHashObject retHashObject;
                // The method returns the procedure's integer return value.
                int iRes=dbHelper.ExecuteOutputParameterProcedureAndReturnValue("p_jxc_CreateDlyTwo_Modify",out retHashObject);
                return iRes;
            }
        }

        /// <summary>
        /// 获得指定商品设定的库存量
        /// </summary>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static DataTable P_Xiwa_CheckGoodsQtySC(HashObject hashObject)
        {
            // Runs P_XIWA_CheckGoodsQtySC on a helper of its own with the WTypeId, PTypeId and
            // EndDate keys and returns a single table.
            using(var dbHelper=AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@szWtypeId",hashObject.GetValue<string>("WTypeId"));
                dbHelper.AddParameter("@szPtypeId",hashObject.GetValue<string>("PTypeId"));
                dbHelper.AddParameter("@szEndDate",hashObject.GetValue<string>("EndDate"));
                return dbHelper.ExecuteProcedure("P_XIWA_CheckGoodsQtySC");
            }
            
        }

        /// <summary>
        /// 单据复制
        /// </summary>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static int P_XIWA_CopyDraftToDraft(HashObject hashObject)
        {
            using(var dbHelper=AppUtils.CreateDBHelper())
            {
                // The target type ToType goes into @VchType, the source vchtype into @Custom1, and
                // the current user's id into @szEtypeid.
                dbHelper.AddParameter("@VchCode",hashObject.GetValue<int>("vchcode"));
                dbHelper.AddParameter("@VchType",hashObject.GetValue<int>("ToType"));
                dbHelper.AddParameter("@Custom1",hashObject.GetValue<int>("vchtype"));
                dbHelper.AddParameter("@szEtypeid",CurrentUser.GetCurrentUserId());
                // Returns the procedure's return value unchanged, so its sign and meaning are set
                // by P_XIWA_CopyDraftToDraft.
                return dbHelper.ExecuteReturnValueProcedure("P_XIWA_CopyDraftToDraft");
            }
        }

        /// <summary>
        /// 单据复制
        /// </summary>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static int P_XIWA_DraftCopy(HashObject hashObject)
        {
            using(var dbHelper=AppUtils.CreateDBHelper())
            {
                // Uses the same procedure and parameter mapping as P_XIWA_CopyDraftToDraft. The
                // only difference is that @szEtypeid comes from the hash key inputno instead of
                // the current user.
                dbHelper.AddParameter("@VchCode",hashObject.GetValue<int>("vchcode"));
                dbHelper.AddParameter("@VchType",hashObject.GetValue<int>("ToType"));
                dbHelper.AddParameter("@Custom1",hashObject.GetValue<int>("vchtype"));
                dbHelper.AddParameter("@szEtypeid",hashObject.GetValue<string>("inputno"));
                return dbHelper.ExecuteReturnValueProcedure("P_XIWA_CopyDraftToDraft");
            }
        }

        /// <summary>
        /// 工序单据查询
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static DataTable[] P_Jxc_QueryWorkDlyndx(DbHelper dbHelper, HashObject hashObject)
        {
            // @cMode is fixed at "Y"; only the voucher type, date range and operator vary between
            // calls.
            dbHelper.AddParameter("@cMode","Y");
            dbHelper.AddParameter("@VchType",hashObject.GetValue<string>("VchType"));
            dbHelper.AddParameter("@szBEGINDate",hashObject.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szENDDate",hashObject.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID",CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_jxc_QueryWorkDlyndx");
        }

        /// <summary>
        /// 费用单据查询
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static DataTable[] P_Xiwa_ExpenseQueryDetail(DbHelper dbHelper, HashObject hashObject)
        {
            // The emptiness test reads OTypeId, but the value sent is OTypeRec. An empty OTypeId
            // sends an empty @oTypeID; otherwise OTypeRec is sent, whatever it holds.
            if(hashObject.GetValue<string>("OTypeId").Equals(""))
                dbHelper.AddParameter("@oTypeID","");
            else
                dbHelper.AddParameter("@oTypeID",hashObject.GetValue<string>("OTypeRec"));

            dbHelper.AddParameter("@ETypeID",hashObject.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@DTypeID",hashObject.GetValue<string>("DTypeId"));
            dbHelper.AddParameter("@MTypeID",hashObject.GetValue<string>("MTypeId"));
            dbHelper.AddParameter("@Custom1",hashObject.GetValue<string>("UserDefined01"));
            dbHelper.AddParameter("@Custom2",hashObject.GetValue<string>("UserDefined02"));
            dbHelper.AddParameter("@Custom3",hashObject.GetValue<string>("UserDefined03"));
            dbHelper.AddParameter("@szStartDate",hashObject.GetValue<string>("BeginDate"));
            // The end date goes to @szStopDate, paired with @szStartDate, rather than the
            // @szEndDate name used by other queries here.
            dbHelper.AddParameter("@szStopDate",hashObject.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@bAudit",hashObject.GetValue<int>("SelectIndex"));
            dbHelper.AddParameter("@OperatorID",CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_xiwa_ExpenseQueryDetail");
        }
        
        /// <summary>
        /// 职员借款统计表
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static DataTable[] P_Xiwa_EmployeeLoanPost(DbHelper dbHelper, HashObject hashObject)
        {
            // Passes the employee, the date range and LMode, which becomes the @bAudit flag, to
            // P_XIWA_EmployeeLoanPost.
            dbHelper.AddParameter("@ETypeID",hashObject.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@szStartDate",hashObject.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szStopDate",hashObject.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@bAudit",hashObject.GetValue<int>("LMode"));
            return dbHelper.ExecuteProcedureEx("P_XIWA_EmployeeLoanPost");
        }

        /// <summary>
        /// 职员借款明细表
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static DataTable[] P_Xiwa_EmployeeLoanDetail(DbHelper dbHelper, HashObject hashObject)
        {
            // Sends the same four parameters as P_Xiwa_EmployeeLoanPost, but to
            // P_XIWA_EmployeeLoanDetail.
            dbHelper.AddParameter("@ETypeID",hashObject.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@szStartDate",hashObject.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szStopDate",hashObject.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@bAudit",hashObject.GetValue<int>("LMode"));
            return dbHelper.ExecuteProcedureEx("P_XIWA_EmployeeLoanDetail");
        }

        /// <summary>
        /// 根据名称获取系统参数值，根据输出参数返回参数值
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static IHashObject P_Gbl_GetSysValue(string condition)
        {
            // Opens its own helper and returns the output-parameter hash instead of the integer
            // result, so the caller reads the value from that hash. Entries are looked up by
            // parameter name, as @NdxId is in P_Jxc_VchTemplateAssembleNdx.
            using(var dbHelper=AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@szName",condition);
                // @szReturn starts as an empty string and is the input-output slot that carries
                // the value back.
                dbHelper.AddInputOutputParameter("@szReturn","");
                IHashObject retHashObject;
                int iRes=dbHelper.ExecuteOutputParameterProcedureAndReturnValue("p_gbl_GetSysValue",out retHashObject);
                return retHashObject;
            }

        }

        /// <summary>
        /// 更改核算库存成本方式
        /// </summary>
        /// <param name="nCostMode"></param>
        /// <returns></returns>
        public static int p_Jxc_ChangeCostmode(int nCostMode)
        {
            using(var dbHelper=AppUtils.CreateDBHelper())
            {
                // Sends the mode as @szOrder11 and returns the return value. No transaction is
                // opened here, unlike P_Jxc_ChangeInventoryAccounting, which sends the same
                // parameter to another procedure.
                dbHelper.AddParameter("@szOrder11",nCostMode);
                int iRes=dbHelper.ExecuteReturnValueProcedure("p_Jxc_ChangeCostmode");
                return iRes;
            }
        }

        /// <summary>
        /// 更改核算库存成本方式
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static int P_Jxc_ChangeInventoryAccounting(int value)
        {
            using(var dbHelper=AppUtils.CreateDBHelper())
            {
                // The transaction begins before any parameter is added and covers the single
                // procedure call below.
                dbHelper.BeginTransaction();
                dbHelper.AddParameter("@szOrder11",value);
                int iRes=dbHelper.ExecuteReturnValueProcedure("P_Jxc_ChangeInventoryAccounting");
                // A negative return value rolls back, while zero or any positive value commits.
                // The value is returned in both cases, so callers can tell the outcome by its
                // sign.
                if(iRes<0)
                    CommonFunc.RollbackTransaction(dbHelper);
                else
                    CommonFunc.CommitTransaction(dbHelper);
                return iRes;
            }
        }

        /// <summary>
        /// 根据名称设置系统参数值
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static int P_Gbl_SetSysValue(string condition,string obj)
        {
            using(var dbHelper=AppUtils.CreateDBHelper())
            {
                // Writes a value under a name through p_gbl_SetSysValue and returns its return
                // value; the matching read is P_Gbl_GetSysValue.
                dbHelper.AddParameter("@szName",condition);
                dbHelper.AddParameter("@szValue",obj);
                return dbHelper.ExecuteReturnValueProcedure("p_gbl_SetSysValue");
            }
        }

        /// <summary>
        /// 生产单查询
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static DataTable[] P_SC_SCOrderDetail(DbHelper dbHelper, HashObject hashObject)
        {
            // cMode is read as a char, and @szBtypeID is filled from CTypeId, not BTypeId.
            dbHelper.AddParameter("@cMode",hashObject.GetValue<char>("cMode"));
            dbHelper.AddParameter("@szPtypeID",hashObject.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szBtypeID",hashObject.GetValue<string>("CTypeId"));
            dbHelper.AddParameter("@szBillNumber1",hashObject.GetValue<string>("BillNumber1"));
            dbHelper.AddParameter("@szBillNumber2",hashObject.GetValue<string>("BillNumber2"));
            dbHelper.AddParameter("@szDateBegin",hashObject.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szDateEnd",hashObject.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@nDlyOrder",hashObject.GetValue<int>("dlyOrder"));
            return dbHelper.ExecuteProcedureEx("P_SC_SCOrderDetail");
        }


        /// <summary>
        /// 执行生产计划查询
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static DataTable[] P_SC_SCOrderDetail2(DbHelper dbHelper, HashObject hashObject)
        {
            // DlyOrders and SCVchCodes are passed as single strings, and ShowUnOver and ShowGroup
            // as ints.
            dbHelper.AddParameter("@cMode",hashObject.GetValue<char>("cMode"));
            dbHelper.AddParameter("@szDlyOrders",hashObject.GetValue<string>("DlyOrders"));
            dbHelper.AddParameter("@showUnOver",hashObject.GetValue<int>("ShowUnOver"));
            dbHelper.AddParameter("@showGroup",hashObject.GetValue<int>("ShowGroup"));
            dbHelper.AddParameter("@scVchCodes",hashObject.GetValue<string>("SCVchCodes"));
            return dbHelper.ExecuteProcedureEx("P_SC_SCOrderDetail2");
        }

        /// <summary>
        /// 生产计划中的综合物料信息查询
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static DataTable[] P_XIWA_VirtualGoodsStocks(DbHelper dbHelper,HashObject hashObject)
        {
            // An empty KTypeId is replaced by the fixed code "00000". Any other value passes
            // through unchanged, including null, which does not equal "".
            if(hashObject.GetValue<string>("KTypeId")=="")
                dbHelper.AddParameter("@szKTypeID","00000");
            else
                dbHelper.AddParameter("@szKTypeID",hashObject.GetValue<string>("KTypeId"));
            dbHelper.AddParameter("@szPtypeid",hashObject.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@nType",hashObject.GetValue<int>("NType"));
            dbHelper.AddParameter("@OperatorID",CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_VirtualGoodsStocks");
        }

        /// <summary>
        /// 查询指定单据中 RedOld 为 'F' 的记录数
        /// </summary>
        /// <param name="vchcode"></param>
        /// <returns></returns>
        public static DataTable DeleteOrNot(string vchcode)
        {
            using(var dbHelper=AppUtils.CreateDBHelper())
            {
                // COUNT(*) always yields one row, so the table has exactly one row with column
                // count, which is 0 when the voucher has no RedOld 'F' rows. The vchcode is bound
                // as a parameter rather than joined into the SQL text.
                string strSql="Select Count(*) as count from dlyndx Where RedOld = 'F' and VchCode = @Vchcode";
                dbHelper.AddParameter("@Vchcode",vchcode);
                DataTable dtInfo=dbHelper.ExecuteSQL(strSql);
                return dtInfo;
            }
        }

        /// <summary>
        /// 获取生产单中开票类别
        /// </summary>
        /// <param name="vchcode"></param>
        /// <returns></returns>
        public static DataTable TicketOrNot(string vchcode)
        {
            using(var dbHelper=AppUtils.CreateDBHelper())
            {
                // Returns one row per dlyndx record with that vchcode, or an empty table when none
                // match, so callers should check the row count before reading InvoiceType.
                string strSql="Select InvoiceType from dlyndx where vchcode = @Vchcode";
                dbHelper.AddParameter("@Vchcode",vchcode);
                return dbHelper.ExecuteSQL(strSql);
            }
        }

        public static DataTable p_XIWA_ProdureOrderStock(DbHelper dbHelper,HashObject hashObject,bool isFrist)
        {
            dbHelper.AddParameter("@cMode",hashObject.GetValue<string>("cMode"));
            if(isFrist)
                dbHelper.AddParameter("@szPtypeID",hashObject.GetValue<string>("PTypeId"));
            else
                dbHelper.AddParameter("@szPtypeID",hashObject.GetValue<string>("ndxid"));
            dbHelper.AddParameter("@OperatorID",CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedure("p_XIWA_ProdureOrderStock");
        }
        /// <summary>
        /// 调用过程得到pror
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] P_Bs_Xiwa_SetIniGoodsStocksCostSpec(DbHelper dbHelper,IHashObject queryParams)
        {
            bool isGM=CommonFunc.IsGM();
            // Only cMode and PTypeId come from the request. Quantity, total and price are sent as
            // 0, and job number and out date as empty strings.
            dbHelper.AddParameter("@cMode",queryParams.GetValue<string>("cMode"));
            dbHelper.AddParameter("@szPtypeID",queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@dQty",0);
            dbHelper.AddParameter("@dTotal",0);
            dbHelper.AddParameter("@dPrice",0);
            dbHelper.AddParameter("@szJobNumber","");
            dbHelper.AddParameter("@szOutDate","");
            // @nGoodsOrder is an output parameter initialised to 0; this method returns the result
            // tables, not that output value.
            dbHelper.AddOutputParameter("@nGoodsOrder",0);
            return dbHelper.ExecuteProcedureEx("P_Xiwa_SetIniGoodsStocksCostSpec");
        }


        /// <summary>
        /// 获取生产单是否结束
        /// </summary>
        /// <param name="vchcode"></param>
        /// <returns></returns>
        public static DataTable EndOrNot(string vchcode)
        {
            using(var dbHelper=AppUtils.CreateDBHelper())
            {
                // isnull turns a NULL Userover into 0, so a matching row never reports NULL. A
                // vchcode with no dlyndxsc row gives an empty table.
                string strSql="Select isnull(Userover,0) as userover From dlyndxsc where vchcode = @Vchcode";
                dbHelper.AddParameter("@Vchcode",vchcode);
                DataTable dtInfo=dbHelper.ExecuteSQL(strSql);
                return dtInfo;
            }
        }

        /// <summary>
        /// Counts DlyNdx rows with the fixed VchType, SourceVchtype and Draft values whose
        /// SourceVchcode equals the given code. As with DeleteOrNot, the table always has one row
        /// with column count.
        /// </summary>
        public static DataTable SelectOrNot(string vchcode)
        {
            using(var dbHelper=AppUtils.CreateDBHelper())
            {
                string strSql="SELECT COUNT(*) as count From DlyNdx WHERE VchType = 185 AND SourceVchtype = 181 AND SourceVchcode = @SourceVchcode AND Draft = 2";
                dbHelper.AddParameter("@SourceVchcode",vchcode);
                DataTable dtInfo=dbHelper.ExecuteSQL(strSql);
                return dtInfo;
            }
        }


        /// <summary>
        /// 执行生产计划中的批量制作生产单
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static string P_Jxc_VchTemplateAssembleNdx(IHashObject param) {
            using(var dbHelper=AppUtils.CreateDBHelper())
            {
                // Creates the template header with @DBName "Ndx"; its id is what
                // P_Jxc_VchTemplateAssembleDetail later takes as its id argument.
                IHashObject retHashObject=new HashObject();
                dbHelper.AddParameter("@lMode","A"); 
                dbHelper.AddParameter("@DBName","Ndx");
                dbHelper.AddParameter("@Vchtype",param.GetValue<int>("vchtype"));
                // @NdxId goes in as 0 and comes back through the output hash as the new header id.
                dbHelper.AddInputOutputParameter("@NdxId",0);//返回单的ndxid
                dbHelper.AddParameter("@szFullName",param.GetValue<string>("name"));
                dbHelper.AddParameter("@szUserCode",param.GetValue<string>("code"));
                dbHelper.AddParameter("@szComment","由BOM清单生成的其他出入库模板");
                // The detail-only fields @DlyId, @szPtypeID and @dQty are sent as 0 or empty for
                // the header call.
                dbHelper.AddParameter("@DlyId",0);
                dbHelper.AddParameter("@szPtypeID","");
                dbHelper.AddParameter("@dQty",0);
                int iRes=dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Jxc_VchTemplateAssemble",out retHashObject);
                // A negative return value gives an empty string, so callers test for "" rather
                // than a number. On success the id is read as text, for example an output of 57
                // returns "57", which the caller must parse into the int the detail methods
                // expect.
                if(iRes<0)
                    return "";
                else
                    return retHashObject.GetValue<string>("@NdxId");
            }
        }
        /// <summary>
        /// 把明细加到其他出入库中
        /// </summary>
        /// <param name="param"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool P_Jxc_VchTemplateAssembleDetail(IHashObject param,int id) {
            using(var dbHelper=AppUtils.CreateDBHelper())
            {
                // Calls the same procedure as the header call but with @DBName "Dly". It attaches
                // one item, typeid with qty, to the header id passed in, and sends the header-only
                // text fields empty.
                dbHelper.AddParameter("@lMode","A");
                dbHelper.AddParameter("@DBName","Dly");
                dbHelper.AddParameter("@Vchtype",param.GetValue<int>("vchtype"));
                dbHelper.AddParameter("@NdxId",id);
                dbHelper.AddParameter("@szFullName","");
                dbHelper.AddParameter("@szUserCode","");
                dbHelper.AddParameter("@szComment","");
                dbHelper.AddParameter("@DlyId",0);
                dbHelper.AddParameter("@szPtypeID",param.GetValue<string>("typeid"));
                dbHelper.AddParameter("@dQty",param.GetValue<double>("qty"));
                // Any return value of 0 or more counts as success. Each row is added by a separate
                // call on a separate helper.
                return dbHelper.ExecuteReturnValueProcedure("P_Jxc_VchTemplateAssemble")>=0;
            }
        }
        /// <summary>
        /// 把明细加到生产成品中
        /// </summary>
        /// <param name="param"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool P_Jxc_ProductAssembleDetail(IHashObject param,int id) {
            using(var dbHelper=AppUtils.CreateDBHelper())
            {
                // Adds one row to the given header id through P_Jxc_ProductAssemble with @DBName
                // "Dly" and @cMode 1, whereas the header call below uses @cMode 0.
                dbHelper.AddParameter("@lMode","A");
                dbHelper.AddParameter("@DBName","Dly");
                dbHelper.AddParameter("@NdxId",id);
                dbHelper.AddParameter("@PtypeId",param.GetValue<string>("typeid"));
                dbHelper.AddParameter("@FullName",param.GetValue<string>("name"));
                dbHelper.AddParameter("@dQty",param.GetValue<double>("qty"));
                dbHelper.AddParameter("@DlyId",0);
                dbHelper.AddParameter("@Comment","N ");
                dbHelper.AddParameter("@KtypeID","");
                dbHelper.AddParameter("@cMode",1);
                dbHelper.AddParameter("@etypeID","");
                dbHelper.AddParameter("@szType","");
                dbHelper.AddParameter("@btCustom01","");
                dbHelper.AddParameter("@btCustom02",0);

                // Returns true for any return value of 0 or more and false for a negative one.
                return dbHelper.ExecuteReturnValueProcedure("P_Jxc_ProductAssemble")>=0;
            }
        }

        /// <summary>
        /// 生产制作，用生产计划的组物料先生成其他出入库或生产成品单
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static string P_Jxc_ProductAssembleNdx(IHashObject param){
            using(var dbHelper=AppUtils.CreateDBHelper())
            {
                IHashObject retHashObject=new HashObject();
                // Creates the header row with @DBName "Ndx", quantity fixed at 1 and @cMode 0. The
                // type, name, select choice and code come from the request.
                dbHelper.AddParameter("@lMode","A");
                dbHelper.AddParameter("@DBName","Ndx");
                dbHelper.AddInputOutputParameter("@NdxId",0);
                dbHelper.AddParameter("@PtypeId",param.GetValue<string>("typeid"));
                dbHelper.AddParameter("@FullName",param.GetValue<string>("name"));
                dbHelper.AddParameter("@dQty",1);
                dbHelper.AddParameter("@DlyId",0);
                dbHelper.AddParameter("@Comment","");
                dbHelper.AddParameter("@KtypeID","");
                dbHelper.AddParameter("@cMode",0);
                dbHelper.AddParameter("@etypeID","");
                // @szType receives the int from key select, and @btCustom01 receives the string
                // from key code.
                dbHelper.AddParameter("@szType",param.GetValue<int>("select"));
                dbHelper.AddParameter("@btCustom01",param.GetValue<string>("code"));
                dbHelper.AddParameter("@btCustom02",0);
                int iRes=dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Jxc_ProductAssemble",out retHashObject);
                // Success returns the new @NdxId as text, and failure returns the negative code as
                // text, so -2 becomes "-2". This differs from P_Jxc_VchTemplateAssembleNdx, which
                // returns "" on failure, so callers here must check for a leading minus sign
                // before parsing the id.
                if(iRes>=0)
                    return retHashObject.GetValue<string>("@NdxId");
                else
                    return iRes.ToString();
            }
        }
    }
}
