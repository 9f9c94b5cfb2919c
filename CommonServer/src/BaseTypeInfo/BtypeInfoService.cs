/*
 * Serves the supplier ("Btype") record page and its web calls. Initialize loads the record for the
 * page's typeId. In modes 1 and 4 it also hands a condition on that result to
 * CommonFunc.CheckError. Insert and update build a positional parameter array for a stored
 * procedure, then drop three cached base-info lists. The Check* web methods each run several
 * independent existence checks and return their booleans together in one HashObject, keyed by
 * name. The remaining methods are thin wrappers over BaseInfoProc, CommonFunc or a single SQL
 * query.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using CommonServer.Common;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace CommonServer.BaseTypeInfo
{
    public class BtypeInfoService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // Caption text for the page, meaning supplier.
            Context["baseInfoCaption"] = "供应商";
            // A missing typeId falls back to "00000". The 0 matches the isclient argument of the
            // GetBtypeList web method.
            IHashObject hashtable = BaseInfoProc.GetBtypeList(PageParams.GetValue("typeId", "00000"), 0);
            // The record check runs only when cMode is 1 or 4; every other mode, including a
            // missing cMode (default 0), skips it.
            if(ExtendFuc.In(PageParams.GetValue("cMode", 0),new int[]{1,4}))
                CommonFunc.CheckError(hashtable == null || hashtable.Count < 0, "该记录被删除或有误，请检查。");

        }

        [WebMethod]
        public IHashObject GetBtypeList(string btypeid, int isclient)
        {
            // Pass-through, so the client can reload the list with its own isclient value.
            return BaseInfoProc.GetBtypeList(btypeid, isclient);
        }

        [WebMethod]
        public int UpdateBtypeInfo(HashObject hashObject, string parid, int deleted, int weiwai)
        {
            // The array is positional, so its order must match the parameter order expected by
            // P_BS_Bas_UpdateB. Inserting or moving one entry shifts every value after it. The
            // literal 0.0 and 0 entries send fixed values whatever the client posted.
            // settlebtypeid is the only field given an explicit empty-string default. The current
            // user's name always goes last.
            var paramters = new object[]
                {
                    parid,
                    "Btype",
                    hashObject.GetValue<string>("fullname"),
                    hashObject.GetValue<string>("name"),
                    hashObject.GetValue<string>("usercode"),
                    hashObject.GetValue<string>("area"),
                    hashObject.GetValue<string>("telandaddress"),
                    hashObject.GetValue<string>("postcode"),
                    hashObject.GetValue<string>("person"),
                    hashObject.GetValue<string>("taxnumber"),
                    hashObject.GetValue<string>("bankandacount"),
                    0.0,
                    0.0,
                    hashObject.GetValue<string>("comment"),
                    hashObject.GetValue<string>("namepy"),
                    0,
                    hashObject.GetValue("settlebtypeid",string.Empty),
                    hashObject.GetValue<string>("areatypeid"),
                    hashObject.GetValue<string>("fax"),
                    hashObject.GetValue<int>("preprice"),
                    0.0,
                    0.0,
                    hashObject.GetValue<int>("rdate"),
                    deleted,
                    hashObject.GetValue<string>("bankacount"),
                    hashObject.GetValue<string>("email"),
                    hashObject.GetValue<string>("etypeid"),
                    0,
                    hashObject.GetValue<string>("attnid"),
                    hashObject.GetValue<string>("taxregnum"),
                    hashObject.GetValue<string>("mobile"),
                    hashObject.GetValue<int>("settlemode"),
                    hashObject.GetValue<string>("comment1"),
                    hashObject.GetValue<string>("comment2"),
                    hashObject.GetValue<string>("comment3"),
                    hashObject.GetValue<string>("comment4"),
                    hashObject.GetValue<string>("comment5"),
                    hashObject.GetValue<string>("comment6"),
                    hashObject.GetValue<string>("comment7"),
                    hashObject.GetValue<string>("comment8"),
                    hashObject.GetValue<int>("bquality"),
                    CurrentUser.GetCurrentUserName()
                };
            // The caches are dropped only after the procedure returns. If it throws, the three
            // lists stay as they were.
            int result = BaseInfoProc.P_BS_Bas_UpdateB(paramters);
            // Three related cache keys are invalidated so that later reads rebuild them from the
            // updated data.
            XWProfileCache.Current.InvalidateBaseInfoCache("bctype");
            XWProfileCache.Current.InvalidateBaseInfoCache("bvtype");
            XWProfileCache.Current.InvalidateBaseInfoCache("btype");
            return result;
        }

        [WebMethod]
        public IHashObject InsertBtypeInfo(HashObject hashObject, string parid, int deleted, int weiwai)
        {
            // Same layout as the update array, plus one trailing empty string after the user name.
            // The insert procedure therefore receives one more value than the update procedure.
            var paramters = new object[]
                {
                    parid,
                    "Btype",
                    hashObject.GetValue<string>("fullname"),
                    hashObject.GetValue<string>("name"),
                    hashObject.GetValue<string>("usercode"),
                    hashObject.GetValue<string>("area"),
                    hashObject.GetValue<string>("telandaddress"),
                    hashObject.GetValue<string>("postcode"),
                    hashObject.GetValue<string>("person"),
                    hashObject.GetValue<string>("taxnumber"),
                    hashObject.GetValue<string>("bankandacount"),
                    0.0,
                    0.0,
                    hashObject.GetValue<string>("comment"),
                    hashObject.GetValue<string>("namepy"),
                    0,
                    hashObject.GetValue("settlebtypeid", string.Empty),
                    hashObject.GetValue<string>("areatypeid"),
                    hashObject.GetValue<string>("fax"),
                    hashObject.GetValue<int>("preprice"),
                    0.0,
                    0.0,
                    hashObject.GetValue<int>("rdate"),
                    deleted,
                    hashObject.GetValue<string>("bankacount"),
                    hashObject.GetValue<string>("email"),
                    hashObject.GetValue<string>("etypeid"),
                    0,
                    hashObject.GetValue<string>("attnid"),
                    hashObject.GetValue<string>("taxregnum"),
                    hashObject.GetValue<string>("mobile"),
                    hashObject.GetValue<int>("settlemode"),
                    hashObject.GetValue<string>("comment1"),
                    hashObject.GetValue<string>("comment2"),
                    hashObject.GetValue<string>("comment3"),
                    hashObject.GetValue<string>("comment4"),
                    hashObject.GetValue<string>("comment5"),
                    hashObject.GetValue<string>("comment6"),
                    hashObject.GetValue<string>("comment7"),
                    hashObject.GetValue<string>("comment8"),
                    hashObject.GetValue<int>("bquality"),
                    CurrentUser.GetCurrentUserName(),
                    "" 
                };
            // Returns whatever HashObject the insert procedure yields. The caches are then
            // invalidated just as they are after an update.
            var result = BaseInfoProc.P_BS_Bas_InsertB(paramters);
            XWProfileCache.Current.InvalidateBaseInfoCache("bctype");
            XWProfileCache.Current.InvalidateBaseInfoCache("bvtype");
            XWProfileCache.Current.InvalidateBaseInfoCache("btype");
            return result;
        }

        [WebMethod]
        public string GetNextUserCode(string parTypeId)
        {
            // Delegates to Btype with the parent type id and the literal "BS".
            return new Btype().GetNextUserCode(parTypeId, "BS");
        }
        //检查未外发
        [WebMethod]
        public IHashObject CheckWeiWai(string typeid)
        {
            // All four checks always run; none short-circuits another. The client reads the
            // results under the keys QC, Wei, BatchConsignTask and WeiWaiPrice.
            IHashObject hashObj = new HashObject();
            hashObj["QC"] = ChechBTypeHasWeiWaiQC(typeid);
            hashObj["Wei"] = CheckBtypeWeiWai(typeid);
            hashObj["BatchConsignTask"] = CheckBatchConsignTask(typeid);
            hashObj["WeiWaiPrice"] = CheckWeiWaiPrice(typeid);
            return hashObj;
        }

        /// <summary>
        /// 检查供货商是否有 期初未外发核销单
        /// </summary>
        /// <param name="typeid"></param>
        /// <returns></returns>
        public bool ChechBTypeHasWeiWaiQC(string typeid)
        {
            // True when either procedure check is true. If CheckBtype is already true,
            // CheckGoodsStocksWeiWai is not called.
            if (BaseInfoProc.CheckBtype(typeid) || BaseInfoProc.CheckGoodsStocksWeiWai(typeid))
            {
                return true;
            }
            return false;
            
        }

        /// <summary>
        /// 检查供货商是否外发过
        /// </summary>
        /// <param name="typeid"></param>
        /// <returns></returns>
        public bool CheckBtypeWeiWai(string typeid)
        {
            // Short-circuit OR: when CheckDlyndxSC is true, CheckDlyndx is not evaluated.
            return BaseInfoProc.CheckDlyndxSC(typeid) || BaseInfoProc.CheckDlyndx(typeid);
        }

        public bool CheckBatchConsignTask(string typeid)
        {
            return BaseInfoProc.CheckBatchConsignTask(typeid);
        }

        public bool CheckWeiWaiPrice(string typeid)
        {
            // The helper is disposed at the end of the using block, even when the query throws.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@btypeid", typeid);
                // The supplier id is bound as a parameter, not concatenated. True when at least
                // one WeiWaiPrice row references it; zero rows gives false.
                return dbHelper.ExecuteIntSQL("select count(1) from WeiWaiPrice where btypeid = @btypeid") > 0;
            }
        }

        /// <summary>
        /// 检查供货商是否存在
        /// 应付应收单据，
        /// 停用时检查寻价单
        /// </summary>
        /// <param name="typeid"></param>
        /// <returns></returns>
        [WebMethod]
        public IHashObject CheckStop(string typeid)
        {
            // Like CheckWeiWai: all three checks always run, and the results are returned under
            // RP, Xun and UseBySettle.
            IHashObject hashObj = new HashObject();
            hashObj["RP"] = CheckBtypeARAP(typeid);
            hashObj["Xun"] = CheckXunJia(typeid);
            hashObj["UseBySettle"] = CheckBtypeUseBySettle(typeid);
            return hashObj;

        }

        private bool CheckBtypeARAP(string typeid)
        {
            // True if either the receivable/payable check or the CheckAtodini check finds a match;
            // the second runs only when the first is false.
            return BaseInfoProc.CheckBtypeAR(typeid) || BaseInfoProc.CheckAtodini(typeid);
        }

        /// <summary>
        /// 检查供货商是否使用在寻价单上
        /// </summary>
        /// <param name="typeid"></param>
        /// <returns></returns>
        private bool CheckXunJia(string typeid)
        {
            return BaseInfoProc.CheckXunJiaB(typeid);
        }

        private bool CheckBtypeUseBySettle(string typeId)
        {
            return BaseInfoProc.CheckBtypeUseBySettle(typeId);
        }

        [WebMethod]
        public IHashObject GetBaseInfo(string typeId)
        {
            // "B" selects the base-info kind that CommonFunc.GetBaseInfo looks up for this typeId.
            return CommonFunc.GetBaseInfo("B", typeId);
        }

        [WebMethod, NeedSyncProxy]
        public bool ManageBaseInfoRight()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Reads the Stats flag of system-configuration row 135. The method returns true
                // only when that value is exactly 1.
                string sql = "SELECT Stats FROM dbo.T_GBL_SysCon Where ConId = 135";
                return dbHelper.ExecuteIntSQL(sql) == 1;
            }
        }

        [WebMethod, NeedSyncProxy]
        public bool GetLimit(int functionno)
        {
            // Fully qualified because this file also imports CommonServer.Common, so the name
            // CommonFunc could otherwise resolve to the wrong class.
            return ServerCommonLibrary.Common.CommonFunc.GetLimit(functionno);
        }

        [WebMethod, NeedSyncProxy]
        public string GetBtypeOtherCodeFullName(string btypeid)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@btypeid", btypeid);
                // The LEFT JOIN keeps the code-index row even when no matching Btype exists. In
                // that case fullname is DBNull, and ToString gives an empty string.
                System.Data.DataTable table = helper.ExecuteSQL("select n.btypeid, b.fullname from BtypeOtherCodeNdx n LEFT JOIN dbo.Btype b ON b.typeId = n.btypeid where n.btypeid = @btypeid");
                // Only the first row is used. No rows means the id has no entry in
                // BtypeOtherCodeNdx, and the method returns an empty string.
                if (table.Rows.Count > 0)
                    return table.Rows[0]["fullname"].ToString();
                return string.Empty;
            }
        }

        [WebMethod]
        public void DeleteBtypeOtherCode(string ptypeid)
        {
            // The id is passed through unchanged to the procedure.
            BaseInfoProc.P_BAS_DeleteBtypeOtherCode_Btype(ptypeid);
        }

        [WebMethod, NeedSyncProxy]
        public string GetServerUniqueCode()
        {
            // Returns the value currently held by MqttManage.UniqueCode; nothing is computed here.
            return MqttManage.UniqueCode;
        }
    }
}
