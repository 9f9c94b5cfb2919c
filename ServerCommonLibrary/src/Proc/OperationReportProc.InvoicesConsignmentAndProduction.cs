/*
 * Each method turns one report or maintenance request into a single database call: it copies named
 * values out of a query hash object into named procedure parameters on a DbHelper, then runs one
 * stored procedure or one SQL statement. Methods that take a DbHelper argument only add parameters
 * and execute, returning every result set as a DataTable array, and leave the helper's lifetime to
 * the caller. Methods that create their own helper through AppUtils.CreateDBHelper dispose it in a
 * using block and return one table or one integer. Within a method, every AddParameter call comes
 * before the execute call, because the helper sends the parameters gathered up to that point. Many
 * methods also pass the current user id as the operator parameter.
 */
using System.Data;

using Galbenia.Web;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.Proc
{
    //经营报表大类
    public partial class OperationReportProc
    {
        /// <summary>
        /// 开票单查询,演示辅助账表使用(销售开票单方式)
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] P_Xiwa_InvoiceVchQry(DbHelper dbHelper, IHashObject queryParams)
        {
            // SelectIndex is read as an integer and passed unchanged as the mode selector.
            dbHelper.AddParameter("@lMode", queryParams.GetValue<int>("SelectIndex"));
            // QMode decides which hash key fills the single @szBTypeID parameter: "S" uses
            // BTypeId, "Q" uses STypeId, and any other value, including a missing one, uses
            // CTypeId. For example, QMode "Q" with STypeId "0001" sends "0001".
            if (queryParams.GetValue<string>("QMode") == "S")
                dbHelper.AddParameter("@szBTypeID", queryParams.GetValue<string>("BTypeId"));
            else if (queryParams.GetValue<string>("QMode") == "Q")
                dbHelper.AddParameter("@szBTypeID", queryParams.GetValue<string>("STypeId"));
            else
                dbHelper.AddParameter("@szBTypeID", queryParams.GetValue<string>("CTypeId"));
            dbHelper.AddParameter("@szETypeID",queryParams.GetValue<string>("ETypeId"));
            // A null MTypeId is replaced by an empty string, so @szMtypeID never receives null.
            dbHelper.AddParameter("@szMtypeID", queryParams.GetValue<string>("MTypeId") == null ? "" : queryParams.GetValue<string>("MTypeId"));
            dbHelper.AddParameter("@szBeginDate",queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", queryParams.GetValue<string>("EndDate"));
            // BillNumber1 gets the same null-to-empty-string treatment before it is sent as
            // @Custom1.
            dbHelper.AddParameter("@Custom1", queryParams.GetValue<string>("BillNumber1") == null ? "" : queryParams.GetValue<string>("BillNumber1"));
            // Custom2 is read as an integer here, while P_Xiwa_InvoiceSearch sends a string under
            // the same parameter name.
            dbHelper.AddParameter("@Custom2", queryParams.GetValue<int>("Custom2"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            // -1 is passed to GetValue as the fallback value for Filter.
            dbHelper.AddParameter("@IsOver", queryParams.GetValue<int>("Filter", -1));
            // @ISBS does not come from the query and is always sent as 1.
            dbHelper.AddParameter("@ISBS", 1);
            
            // The helper is not disposed here, so the caller can still use or dispose it after the
            // result sets come back.
            return dbHelper.ExecuteProcedureEx("P_XIWA_InvoiceVchQry");

        }

        //开票单查询(商品方式)
        public static DataTable[] p_XIWA_InvoiceVchQryDetailByGoods(DbHelper dbHelper, IHashObject queryParams)
        {
            // The two voucher codes are read as integers: VchCode1 becomes @Vchcode and VchCode2
            // becomes @Custom1.
            dbHelper.AddParameter("@Vchcode", queryParams.GetValue<int>("VchCode1"));
            dbHelper.AddParameter("@Custom1", queryParams.GetValue<int>("VchCode2"));
            dbHelper.AddParameter("@BVtypeId", queryParams.GetValue<string>("BVTypeId1"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("p_XIWA_InvoiceVchQryDetailByGoods");
        }
        //开票单查询(明细方式)
        public static DataTable[] P_XIWA_InvoiceVchQryDetail(DbHelper dbHelper, IHashObject queryParams)
        {
            // Uses the same keys as the by-goods query, except that VchCode2 is not sent.
            dbHelper.AddParameter("@Vchcode", queryParams.GetValue<int>("VchCode1"));
            dbHelper.AddParameter("@BVtypeId", queryParams.GetValue<string>("BVTypeId1"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_InvoiceVchQryDetail");
        }

        //代销客户结算统计查询
        public static DataTable[] P_XIWA_DaiXiaoBtypeHZ(DbHelper dbHelper, HashObject hashObject)
        {
            // cMode is passed through as a string with no check.
            dbHelper.AddParameter("@cMode", hashObject.GetValue<string>("cMode"));
            // IsGroup is turned into a one-letter mode: true gives "L", false gives "G".
            string lMode = hashObject.GetValue<bool>("IsGroup") ? "L" : "G";
            dbHelper.AddParameter("@lMode", lMode);
            dbHelper.AddParameter("@szBTypeID", hashObject.GetValue<string>("CTypeId"));
            dbHelper.AddParameter("@szPTypeID", hashObject.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szBeginDate", hashObject.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", hashObject.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());     
            return dbHelper.ExecuteProcedureEx("P_XIWA_DaiXiaoBtypeHZ");
        }

        /// <summary>
        /// Takes the same filters as P_XIWA_DaiXiaoBtypeHZ, but sends no grouping mode.
        /// </summary>
        public static DataTable[] P_XIWA_DaiXiaoBtypeDetail(DbHelper dbHelper, HashObject hashObject)
        {
            dbHelper.AddParameter("@cMode", hashObject.GetValue<string>("cMode"));
            dbHelper.AddParameter("@szBTypeID", hashObject.GetValue<string>("CTypeId"));
            dbHelper.AddParameter("@szPTypeID", hashObject.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szBeginDate", hashObject.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", hashObject.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_DaiXiaoBtypeDetail");
        }

        public static DataTable[] P_XIWA_DaiXiaoPtypeHZ(DbHelper dbHelper, HashObject hashObject)
        {

            dbHelper.AddParameter("@cMode", hashObject.GetValue<string>("cMode"));
            // Reads the lower-case key "costMode", which is a separate key from "cMode" on the
            // line above.
            dbHelper.AddParameter("@CostMode", hashObject.GetValue<string>("costMode"));
            string lMode = hashObject.GetValue<bool>("IsGroup") ? "L" : "G";
            dbHelper.AddParameter("@lMode", lMode);
            // "00000" is given as the fallback value for CTypeId.
            dbHelper.AddParameter("@szBtypeID", hashObject.GetValue<string>("CTypeId","00000"));
            dbHelper.AddParameter("@szPinPai", hashObject.GetValue<string>("BrandTypeId"));
            dbHelper.AddParameter("@szPtypeID",hashObject.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szBeginDate",hashObject.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate",hashObject.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_DaiXiaoPtypeHZ");
        }

        /// <summary>
        /// Takes the same filters as P_XIWA_DaiXiaoPtypeHZ, minus cost mode, brand and grouping.
        /// </summary>
        public static DataTable[] P_XIWA_DaiXiaoPtypeDetail(DbHelper dbHelper, HashObject hashObject)
        {
            dbHelper.AddParameter("@cMode", hashObject.GetValue<string>("cMode"));
            dbHelper.AddParameter("@szBtypeID", hashObject.GetValue<string>("CTypeId"));
            dbHelper.AddParameter("@szPtypeID", hashObject.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szBeginDate", hashObject.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", hashObject.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_DaiXiaoPtypeDetail");

        }

        //P_SC_SCCostDif
        public static DataTable P_SC_SCCostDif(IHashObject queryParams)
        {
            // The helper is created here and disposed when the using block ends, including when
            // the procedure throws. The table is returned from inside the block.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@szPtypeID", queryParams.GetValue<string>("PTypeId"));
                // This procedure uses @szDateBegin and @szDateEnd instead of the @szBeginDate and
                // @szEndDate names used elsewhere. Each name must match the one the procedure
                // declares.
                dbHelper.AddParameter("@szDateBegin", queryParams.GetValue<string>("BeginDate"));
                dbHelper.AddParameter("@szDateEnd", queryParams.GetValue<string>("EndDate"));

                DataTable dt = dbHelper.ExecuteProcedure("P_SC_SCCostDif");

                return dt;
            }
        }

        public static DataTable P_SC_SCWastePost(IHashObject queryParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@szPtypeID", queryParams.GetValue<string>("PTypeId"));
                dbHelper.AddParameter("@szBeginDate", queryParams.GetValue<string>("BeginDate"));
                dbHelper.AddParameter("@szEndDate", queryParams.GetValue<string>("EndDate"));
                // Custom1 is read as an integer and sent as the @OnlyComplete switch.
                dbHelper.AddParameter("@OnlyComplete", queryParams.GetValue<int>("Custom1"));
                DataTable dt = dbHelper.ExecuteProcedure("P_SC_SCWastePost");

                return dt;
            }
        }

        public static DataTable[] P_Xiwa_InvoiceSearch(DbHelper dbHelper, HashObject hashObject)
        {
            // Both selectors are read as integers: SelectIndex becomes @lMode and SelectIndex1
            // becomes @cMode.
            dbHelper.AddParameter("@lMode", hashObject.GetValue<int>("SelectIndex"));
            dbHelper.AddParameter("@cMode", hashObject.GetValue<int>("SelectIndex1"));
            dbHelper.AddParameter("@szBTypeID", hashObject.GetValue<string>("BTypeId"));
            dbHelper.AddParameter("@szETypeID", hashObject.GetValue<string>("ETypeId"));
            // Unlike P_Xiwa_InvoiceVchQry, this method passes MTypeId, BillNumber1 and the other
            // strings without replacing null with an empty string.
            dbHelper.AddParameter("@szMtypeID", hashObject.GetValue<string>("MTypeId"));
            dbHelper.AddParameter("@szBeginDate", hashObject.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", hashObject.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@Custom1", hashObject.GetValue<string>("BillNumber1"));
            // String01 is sent as the string @Custom2.
            dbHelper.AddParameter("@Custom2", hashObject.GetValue<string>("String01"));
            dbHelper.AddParameter("@szSummary", hashObject.GetValue<string>("Summary"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());

            return dbHelper.ExecuteProcedureEx("P_XIWA_InvoiceSearch");
        }

        public static DataTable[] P_Xiwa_GetWareUNSale(DbHelper dbHelper, HashObject hashObject)
        {
            dbHelper.AddParameter("@cMode ", hashObject.GetValue<string>("cMode"));//0:未动商品查询
           //1:畅销商品查询 2:滞销商品查询3:销售额比率统计
            dbHelper.AddParameter("@szKTypeID", hashObject.GetValue<string>("KTypeId"));//仓库类型
            dbHelper.AddParameter("@szBeginDate", hashObject.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", hashObject.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            //畅销商品查询新增数量下限参数及部分占比参数
            dbHelper.AddParameter("@dQty", hashObject.GetValue<double>("Qty"));//数量下限
            dbHelper.AddParameter("@dPercent", hashObject.GetValue<double>("Percent"));//20%占比
            // A null or empty Filter is replaced with "1=1", a condition that is true for every
            // row, so @Filter always carries an expression. For example, "" becomes "1=1", and
            // "x>0" is passed as it is.
            string sFilter = hashObject.GetValue<string>("Filter");
            if (sFilter == null || sFilter == "") sFilter = "1=1";
            dbHelper.AddParameter("@Filter", sFilter);
            return dbHelper.ExecuteProcedureEx("P_XIWA_GetWareUnSale");
        }

        /// <summary>
        /// Read-only counterpart of DeletePriceFollowData: it filters on the same two ids and also
        /// passes the operator id.
        /// </summary>
        public static DataTable[] P_JXC_GetPriceFollowData(DbHelper dbHelper, HashObject hashObject)
        {
            dbHelper.AddParameter("@szBtypeID", hashObject.GetValue<string>("BTypeId"));
            dbHelper.AddParameter("@szPtypeID", hashObject.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_JXC_GetPriceFollowData");
        }

        /// <summary>
        /// Runs plain SQL on its own disposed helper instead of calling a stored procedure, and
        /// returns the value ExecuteNonQuerySQL gives back.
        /// </summary>
        public static int DeletePriceFollowData(HashObject hashObject)
        {
            int iResult = 0;
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@szBtypeID", hashObject.GetValue<string>("BTypeId"));
                dbHelper.AddParameter("@szPtypeID", hashObject.GetValue<string>("PTypeId"));
                // Both conditions use LIKE, so any % or _ inside the passed ids acts as a
                // wildcard, and one call can delete Price rows for more than one id pair.
                iResult = dbHelper.ExecuteNonQuerySQL(@"DELETE FROM Price
                                                        WHERE ptypeId like @szPTypeID AND btypeId like @szBTypeID");
                return iResult;
            }
        }

        public static DataTable[] P_Xiwa_AllotDetail(DbHelper dbHelper, HashObject hashObject)
        {
            dbHelper.AddParameter("@szPtypeid", hashObject.GetValue<string>("PTypeId"));
            // Two warehouse keys are read: KTypeId becomes @szKtypeid1 and KTypeId2 becomes
            // @szktypeid2.
            dbHelper.AddParameter("@szKtypeid1", hashObject.GetValue<string>("KTypeId"));
            dbHelper.AddParameter("@szktypeid2", hashObject.GetValue<string>("KTypeId2"));
            dbHelper.AddParameter("@szDateBegin", hashObject.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szDateEnd", hashObject.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("p_XIWA_AllotDetail");
        }


        /// <summary>
        /// 收发存明细表
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static DataTable[] P_Xiwa_InOutStockBill(DbHelper dbHelper, HashObject hashObject)
        {
            // IsGroup is read as an integer here and sent directly as @lmode. Other methods read
            // IsGroup as a bool and map it to "L" or "G".
            dbHelper.AddParameter("@lmode", hashObject.GetValue<int>("IsGroup"));
            dbHelper.AddParameter("@cmode", hashObject.GetValue<string>("cMode"));
            // The key OTypeRec supplies the @szOTypeid filter.
            dbHelper.AddParameter("@szOTypeid", hashObject.GetValue<string>("OTypeRec"));
            dbHelper.AddParameter("@szbtypeid", hashObject.GetValue<string>("BTypeId"));
            dbHelper.AddParameter("@szktypeid", hashObject.GetValue<string>("KTypeId"));
            dbHelper.AddParameter("@szmtypeid", hashObject.GetValue<string>("MTypeId"));
            dbHelper.AddParameter("@szdtypeid", hashObject.GetValue<string>("DTypeId"));
            dbHelper.AddParameter("@szetypeid", hashObject.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@szptypeid", hashObject.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szbegindate", hashObject.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szenddate", hashObject.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());

            return dbHelper.ExecuteProcedureEx("p_XIWA_InOutStockBill");
        }

        public static DataTable[] P_Xiwa_InOutStockBillDetail(DbHelper dbHelper, HashObject hashObject)
        {
            // Takes the same filters as P_Xiwa_InOutStockBill, minus the @lmode grouping value.
            dbHelper.AddParameter("@cmode", hashObject.GetValue<string>("cMode"));
            dbHelper.AddParameter("@szOTypeid", hashObject.GetValue<string>("OTypeRec"));
            dbHelper.AddParameter("@szbtypeid", hashObject.GetValue<string>("BTypeId"));
            dbHelper.AddParameter("@szetypeid", hashObject.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@szmtypeid", hashObject.GetValue<string>("MTypeId"));
            dbHelper.AddParameter("@szktypeid", hashObject.GetValue<string>("KTypeId"));
            dbHelper.AddParameter("@szdtypeid", hashObject.GetValue<string>("DTypeId"));
            dbHelper.AddParameter("@szptypeid", hashObject.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szbegindate", hashObject.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szenddate", hashObject.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());

            return dbHelper.ExecuteProcedureEx("p_XIWA_InOutStockBillDetail");
        }

        public static DataTable[] P_Xiwa_InOutStockAll(DbHelper dbHelper, HashObject hashObject)
        {
            // The "L"/"G" grouping letter goes into @cmode here, not into @lmode.
            string lmode = hashObject.GetValue<bool>("IsGroup") ? "L" : "G";
            dbHelper.AddParameter("@cmode", lmode);
            dbHelper.AddParameter("@szbtypeid", hashObject.GetValue<string>("BTypeId"));
            dbHelper.AddParameter("@szktypeid", hashObject.GetValue<string>("KTypeId"));
            dbHelper.AddParameter("@szdtypeid", hashObject.GetValue<string>("DTypeId"));
            dbHelper.AddParameter("@szmtypeid", hashObject.GetValue<string>("MTypeId"));
            dbHelper.AddParameter("@szptypeid", hashObject.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szetypeid", hashObject.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@szbegindate", hashObject.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szenddate", hashObject.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@UserDefined01", hashObject.GetValue<string>("UserDefined01")); //用户自定义查询条件,出纳会计演示使用
            dbHelper.AddParameter("@UserDefined02", hashObject.GetValue<string>("UserDefined02")); //用户自定义查询条件,出纳会计演示使用
            dbHelper.AddParameter("@UserDefined03", hashObject.GetValue<string>("UserDefined03")); //用户自定义查询条件,出纳会计演示使用
            return dbHelper.ExecuteProcedureEx("p_XIWA_InOutStockAll");
        }

        //外协加工进度统计
        public static DataTable[] P_Xiwa_WeiWaiArrageMentPost(DbHelper dbHelper, HashObject hashObject)
        {
            // The grouping letter is built as in the other methods, but here it goes into @cmode,
            // while the cMode key fills @czmode. No operator id is sent.
            string lmode = hashObject.GetValue<bool>("IsGroup") ? "L" : "G";
            dbHelper.AddParameter("@czmode", hashObject.GetValue<string>("cMode"));
            dbHelper.AddParameter("@cmode", lmode);
            dbHelper.AddParameter("@szptype", hashObject.GetValue<string>("PTypeId"));
            // The WBtypeId key supplies the @szwtype filter.
            dbHelper.AddParameter("@szwtype", hashObject.GetValue<string>("WBtypeId"));
            dbHelper.AddParameter("@szdatebegin", hashObject.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szdateend", hashObject.GetValue<string>("EndDate"));

            return dbHelper.ExecuteProcedureEx("P_XIWA_WeiWaiArrageMentPost");
        }

        public static DataTable[] P_Xiwa_WeiWaiArrageMentDetail(DbHelper dbHelper, HashObject hashObject)
        {
            dbHelper.AddParameter("@cmode", hashObject.GetValue<string>("cMode"));
            // LMode is read as an integer and passed through unchanged.
            dbHelper.AddParameter("@lMode", hashObject.GetValue<int>("LMode"));
            dbHelper.AddParameter("@szptype", hashObject.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szwtype", hashObject.GetValue<string>("WBtypeId"));
            dbHelper.AddParameter("@szdatebegin", hashObject.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szdateend", hashObject.GetValue<string>("EndDate"));

            return dbHelper.ExecuteProcedureEx("P_XIWA_WeiWaiArrageMentDetail");
        }

        //  生产加工汇总表
        public static DataTable[] P_Xiwa_SCArrageMentPost(DbHelper dbHelper, HashObject hashObject)
        {
            //P_XIWA_SCArrageMentPost
            dbHelper.AddParameter("@czmode", hashObject.GetValue<string>("czMode"));
            // czMode and cMode are separate keys that feed @czmode and @cmode.
            dbHelper.AddParameter("@cmode", hashObject.GetValue<string>("cMode"));
            dbHelper.AddParameter("@szptype", hashObject.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szwtype", hashObject.GetValue<string>("WTypeId"));
            dbHelper.AddParameter("@szdatebegin", hashObject.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szdateend", hashObject.GetValue<string>("EndDate"));
            // Custom1 is read as an integer.
            dbHelper.AddParameter("@custom1", hashObject.GetValue<int>("Custom1"));
            // The remaining procedure parameters get fixed empty strings, so no caller value
            // reaches @btZFType, @btZSType, @custom01 to @custom03, @SaleBillCode or
            // @TaskBillCode.
            dbHelper.AddParameter("@btZFType", "");
            dbHelper.AddParameter("@btZSType", "");
            dbHelper.AddParameter("@custom01", "");
            dbHelper.AddParameter("@custom02", "");
            dbHelper.AddParameter("@custom03", "");
            dbHelper.AddParameter("@SaleBillCode", "");
            dbHelper.AddParameter("@TaskBillCode", "");
            
            return dbHelper.ExecuteProcedureEx("P_XIWA_SCArrageMentPost");
        }

        /// <summary>
        /// This overload sends no named parameters. It hands the caller's array to the procedure,
        /// so the values must be in the order the procedure expects.
        /// </summary>
        public static DataTable P_SC_SCWastePost(object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                DataTable dt = dbHelper.ExecuteProcedure("P_SC_SCWastePost", param);
                return dt;
            }
        }

        /// <summary>
        /// Marks a bill through p_sc_UserFinishBill on a helper this method creates and disposes,
        /// and returns the procedure's return value.
        /// </summary>
        public static int P_SC_UserFinishBill(int vchcode, int custom)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@VchCode", vchcode);
                dbHelper.AddParameter("@Custom1", custom);
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                // The (int) cast unboxes the returned object. A value that is not a boxed int
                // throws InvalidCastException, and null throws NullReferenceException.
                return (int)dbHelper.ExecuteReturnValueProcedure("p_sc_UserFinishBill");
            }
        }

        //2.3.3	    生产工单执行情况表

        public static DataTable[] P_SC_SCOrderQuery(DbHelper dbHelper, HashObject hashObject)
        {
            // LMode is read as a bool and becomes the flag 1 or 0; for example, true sends
            // @HideZeroOrderQty = 1.
            int iHideZeroOrderQty = hashObject.GetValue<bool>("LMode")?1:0;
            dbHelper.AddParameter("@cMode", hashObject.GetValue<string>("cMode"));
            dbHelper.AddParameter("@szPtypeID", hashObject.GetValue<string>("PTypeId"));
            // The CTypeId key fills @szBtypeID.
            dbHelper.AddParameter("@szBtypeID", hashObject.GetValue<string>("CTypeId"));
            dbHelper.AddParameter("@szDateBegin", hashObject.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szDateEnd", hashObject.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@HideZeroOrderQty", iHideZeroOrderQty);


            return dbHelper.ExecuteProcedureEx("P_SC_SCOrderQuery");
        }
        //2.3.4	    生产加工明细表
        public static DataTable[] P_Xiwa_SCArrageMentDetail(DbHelper dbHelper, HashObject hashObject)
        {
            dbHelper.AddParameter("@cmode", hashObject.GetValue<string>("cMode"));
            // Reads the key "lMode", spelled with a lower-case l, as an integer.
            dbHelper.AddParameter("@lMode", hashObject.GetValue<int>("lMode"));
            dbHelper.AddParameter("@szptype", hashObject.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szwtype", hashObject.GetValue<string>("WTypeId"));
            dbHelper.AddParameter("@szdatebegin", hashObject.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szdateend", hashObject.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@custom1", hashObject.GetValue<int>("Custom1"));
            dbHelper.AddParameter("@btZFType", "");
            dbHelper.AddParameter("@btZSType", "");
            dbHelper.AddParameter("@custom01", "");
            dbHelper.AddParameter("@custom02", "");
            dbHelper.AddParameter("@custom03", "");
            dbHelper.AddParameter("@SaleBillCode", "");
            dbHelper.AddParameter("@TaskBillCode", "");
            // Sends the same fixed empty strings as P_Xiwa_SCArrageMentPost, plus one more,
            // @szetype.
            dbHelper.AddParameter("@szetype", "");
            return dbHelper.ExecuteProcedureEx("P_XIWA_SCArrageMentDetail");
        }

        public static DataTable[] P_Jxc_APWeiWai(DbHelper dbHelper, HashObject hashObject)
        {
            // LMode and Filter are read as integers. Filter is sent under the parameter name
            // @Fitertype, spelled as the procedure expects it.
            dbHelper.AddParameter("@lMode", hashObject.GetValue<int>("LMode"));
            dbHelper.AddParameter("@Fitertype", hashObject.GetValue<int>("Filter"));
            dbHelper.AddParameter("@szBeginDate", hashObject.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", hashObject.GetValue<string>("EndDate"));
            return dbHelper.ExecuteProcedureEx("p_Jxc_APWeiWai");
        }

        public static DataTable[] P_Xiwa_APWeiWaiDetail(DbHelper dbHelper, HashObject hashObject)
        {
            dbHelper.AddParameter("@lMode", hashObject.GetValue<int>("LMode"));
            // The BWtypeId key fills @szBtypeId.
            dbHelper.AddParameter("@szBtypeId", hashObject.GetValue<string>("BWtypeId"));
            dbHelper.AddParameter("@szBeginDate", hashObject.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", hashObject.GetValue<string>("EndDate"));
            return dbHelper.ExecuteProcedureEx("P_XIWA_APWeiWaiDetail");
        }

        //12种单据类型多条件查询 
        public static DataTable[] P_Xiwa_GetAllVchTongJI(DbHelper dbHelper, HashObject hashObject)
        {
            dbHelper.AddParameter("@cMode", hashObject.GetValue<string>("cMode"));
            dbHelper.AddParameter("@lMode", hashObject.GetValue<int>("ChoiceType"));
            dbHelper.AddParameter("@szAtypeId", hashObject.GetValue<string>("ATypeId"));
            dbHelper.AddParameter("@szPtypeId", hashObject.GetValue<string>("PTypeId"));
            // ChoiceType picks which hash key fills @szBtypeId. 34 or 6 uses STypeId, 11 or 45
            // uses CTypeId, and every other value uses BTypeId. The three conditions never
            // overlap, so exactly one @szBtypeId is added. For example, ChoiceType 45 sends
            // CTypeId.
            if (hashObject.GetValue<int>("ChoiceType") == 34 || hashObject.GetValue<int>("ChoiceType") == 6)
                dbHelper.AddParameter("@szBtypeId", hashObject.GetValue<string>("STypeId"));
            if (hashObject.GetValue<int>("ChoiceType") == 11 || hashObject.GetValue<int>("ChoiceType") == 45)
                dbHelper.AddParameter("@szBtypeId", hashObject.GetValue<string>("CTypeId"));
            if (hashObject.GetValue<int>("ChoiceType") != 34 && hashObject.GetValue<int>("ChoiceType") != 6 && hashObject.GetValue<int>("ChoiceType") != 11 && hashObject.GetValue<int>("ChoiceType") != 45)
                dbHelper.AddParameter("@szBtypeId", hashObject.GetValue<string>("BTypeId"));
            dbHelper.AddParameter("@szEtypeId", hashObject.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@szKtypeId", hashObject.GetValue<string>("KTypeId"));
            dbHelper.AddParameter("@szKtypeId2", hashObject.GetValue<string>("KTypeId2"));
            dbHelper.AddParameter("@szDtypeId", hashObject.GetValue<string>("DTypeId"));
            // Period and Summary are passed as strings with no null replacement.
            dbHelper.AddParameter("@szPeriod", hashObject.GetValue<string>("Period"));
            dbHelper.AddParameter("@szSummary", hashObject.GetValue<string>("Summary"));
            dbHelper.AddParameter("@szbeginDate", hashObject.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szendDate", hashObject.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("p_XIWA_GetAllVchTongJi");
        }

        public static DataTable[] P_Xiwa_ProduceRoleDetail(DbHelper dbHelper, HashObject hashObject)
        {
            dbHelper.AddParameter("@lMode", hashObject.GetValue<int>("LMode"));
            dbHelper.AddParameter("@cMode", hashObject.GetValue<string>("cMode"));
            dbHelper.AddParameter("@szPtypeid", hashObject.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szWtypeid", hashObject.GetValue<string>("WTypeId"));
            dbHelper.AddParameter("@szEtypeid", hashObject.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@Custom01", hashObject.GetValue<string>("UserDefined01"));
            dbHelper.AddParameter("@Custom02", hashObject.GetValue<string>("UserDefined02"));
            dbHelper.AddParameter("@Custom03", hashObject.GetValue<string>("UserDefined03"));
            dbHelper.AddParameter("@szDateBegin", hashObject.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szDateEnd", hashObject.GetValue<string>("EndDate"));
            // VchCodes is passed as one string.
            dbHelper.AddParameter("@szVchcodes", hashObject.GetValue<string>("VchCodes"));
            // showUnOver and showGroup are read as integers.
            dbHelper.AddParameter("@showUnOver", hashObject.GetValue<int>("showUnOver"));
            dbHelper.AddParameter("@showGroup", hashObject.GetValue<int>("showGroup"));
            // These two values are read with the indexer instead of GetValue, so each parameter
            // gets whatever object is stored under BillNumber1 or BillNumber2, without conversion
            // to string.
            dbHelper.AddParameter("@SaleBillNumber", hashObject["BillNumber1"]);
            dbHelper.AddParameter("@TaskBillNumber", hashObject["BillNumber2"]);
            return dbHelper.ExecuteProcedureEx("P_XIWA_ProduceRoleDetail");
        }
    }
}
