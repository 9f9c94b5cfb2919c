/*
 * Serves the customer (Btype) maintenance page. Initialize loads the record named by the page's
 * typeId through BaseInfoProc.GetBtypeList. The web methods then let the client read, insert and
 * update Btype records, check whether a record may be stopped, fetch the next user code, and read
 * settings and lookup tables. Insert and update map one client hash onto long positional procedure
 * argument lists, with several slots fixed to constants. Both then clear the bctype, bvtype and
 * btype base-info cache entries. The other methods are thin pass-throughs to BaseInfoProc,
 * CommonFunc and Btype, or short SQL run through a DbHelper that is created and disposed within
 * the call.
 */
using System;
using System.Linq;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data.SqlClient;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary;
using System.Drawing.Imaging;
using Galbenia.XiWa.Script;


namespace CommonServer.BaseTypeInfo
{
    /// <summary>
    /// Page service: Initialize prepares the page Context, and the web methods below answer client
    /// calls independently of one another.
    /// </summary>
    public class CtypeInfoService : PageService
    {
        /// <summary>
        /// Holds the record loaded by Initialize. InsertBtypeInfo declares a local of the same name
        /// that hides this field, so the insert never changes it.
        /// </summary>
        IHashObject hash = null;

        public override void Initialize()
        {
            // Base setup runs before this class reads PageParams or writes Context.
            base.Initialize();
            // Stored in Context under baseInfoCaption; the spaces inside the string are part of
            // the value.
            this.Context["baseInfoCaption"] = "客   户";
            // When the page passes no typeId, the default 00000 is used. The second argument 1 is
            // the same isclient flag that GetBtypeList below forwards.
            hash = BaseInfoProc.GetBtypeList(this.PageParams.GetValue<string>("typeId", "00000"), 1);

            // The existence check runs only in cMode 1 or 4. Any other mode, including the default
            // 0 when cMode is absent, skips it. For example, a null result in mode 4 passes true
            // to CommonFunc.CheckError together with the message.
            if (this.PageParams.GetValue<int>("cMode", 0).In(new int[] { 1, 4 }))
                CommonFunc.CheckError(hash == null || hash.Count < 0, "该记录被删除或有误，请检查。");
            
        }

        [WebMethod]
        public IHashObject GetBtypeList(string btypeid, int isclient)
        {
            // The isclient value is forwarded unchanged, so the caller chooses which list is
            // returned.
            return BaseInfoProc.GetBtypeList(btypeid, isclient);
        }

        [WebMethod]
        public int UpdateBtypeInfo(HashObject hashObject,string parid,int deleted)
        {
            int resultId = 0;
            // Reads as an empty string when the hash has no settlebtypeid key.
            string sbtypeid = hashObject.GetValue<string>("settlebtypeid", string.Empty);
            // A settlement id equal to parid is sent as empty. For example, parid 00012 with
            // settlebtypeid 00012 sends an empty id, while 00013 is passed through.
            // InsertBtypeInfo passes settlebtypeid without this substitution.
            if (sbtypeid == parid)
                sbtypeid = string.Empty;
            // The arguments are positional and must follow the procedure's order exactly. parid
            // comes first and the type name Btype second. Fixed values are: the two zeros after
            // bankandacount, the 1 after namepy, the zero after arlimit, and the zero before the
            // current user name. The client type slot also holds a constant. Adding or moving a
            // field means changing this list and the insert call together.
            resultId = BaseInfoProc.P_BS_Bas_UpdateB(parid,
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
                                                     (double)0,
                                                     (double)0, 
                                                     hashObject.GetValue<string>("comment"),
                                                     hashObject.GetValue<string>("namepy"), 
                                                     1,
                                                     sbtypeid,
                                                     hashObject.GetValue<string>("areatypeid"),
                                                     hashObject.GetValue<string>("fax"),
                                                     hashObject.GetValue<int>("preprice"),
                                                     hashObject.GetValue<double>("arlimit"),
                                                     (double)0,//APLIMIT?
                                                     hashObject.GetValue<int>("rdate"),
                                                     deleted,
                                                     hashObject.GetValue<string>("bankacount"),
                                                     hashObject.GetValue<string>("email"),
                                                     hashObject.GetValue<string>("etypeid"),
                                                     0,  //client type = 0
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
                                                     0,
                                                     CurrentUser.GetCurrentUserName());
            // These lines run only after the procedure returns. An exception from the update skips
            // all three cache clears.
            XWProfileCache.Current.InvalidateBaseInfoCache("bctype");  //清空缓存
            XWProfileCache.Current.InvalidateBaseInfoCache("bvtype");
            XWProfileCache.Current.InvalidateBaseInfoCache("btype");
            // This is the procedure's return value, handed back unchanged.
            return resultId;
        }

        [WebMethod]
        public IHashObject InsertBtypeInfo(HashObject hashObject, string parid, int deleted)
        {
            // Same positional layout as the update call, with two differences: settlebtypeid is
            // passed as read, and an empty string is added after the user name. The procedure's
            // returned hash goes straight back to the client.
            IHashObject hash = BaseInfoProc.P_BS_Bas_InsertB(parid,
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
                                                     (double)0,
                                                     (double)0,
                                                     hashObject.GetValue<string>("comment"),
                                                     hashObject.GetValue<string>("namepy"),
                                                     1,
                                                     hashObject.GetValue<string>("settlebtypeid"),
                                                     hashObject.GetValue<string>("areatypeid"),
                                                     hashObject.GetValue<string>("fax"),
                                                     hashObject.GetValue<int>("preprice"),
                                                     hashObject.GetValue<double>("arlimit"),  
                                                     (double)0,  //APLIMIT?
                                                     hashObject.GetValue<int>("rdate"),
                                                     deleted,
                                                     hashObject.GetValue<string>("bankacount"),
                                                     hashObject.GetValue<string>("email"),
                                                     hashObject.GetValue<string>("etypeid"),
                                                     0,  //client type = 0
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
                                                     0,
                                                     CurrentUser.GetCurrentUserName(),
                                                     "");
            // Cleared only after a successful insert. The same three keys as in the update are
            // cleared, so both paths leave the caches in step.
            XWProfileCache.Current.InvalidateBaseInfoCache("bctype");  //清空缓存
            XWProfileCache.Current.InvalidateBaseInfoCache("bvtype");
            XWProfileCache.Current.InvalidateBaseInfoCache("btype");
            return hash;
        }


        #region 校验是否可以停用

        /// <summary>
        /// 检查某客户是否被使用。
        /// </summary>
        /// <param name="typeid"></param>
        /// <returns></returns>
        [WebMethod]
        public IHashObject CheckStop(string typeid)
        {
            // Both keys are set on every call, so the client always receives two booleans.
            IHashObject hashRet = new HashObject();

            // RP is true when either the AR check or the Atodini check finds the customer.
            hashRet["RP"] = CheckBtypeARAP(typeid);
            // UseBySettle comes from a separate settlement check, so the client can tell the two
            // reasons apart.
            hashRet["UseBySettle"] = CheckBtypeUseBySettle(typeid);
            return hashRet;
        }

        private bool CheckBtypeARAP( string typeid)
        {
            // Because || short-circuits, CheckAtodini is not called once CheckBtypeAR returns
            // true.
            return BaseInfoProc.CheckBtypeAR(typeid) || BaseInfoProc.CheckAtodini(typeid);
        }

        private bool CheckBtypeUseBySettle(string typeId)
        {
            return BaseInfoProc.CheckBtypeUseBySettle(typeId);
        }

        #endregion

        #region 获取自动编码
        /// <summary>
        ///获取客户编码.
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string GetNextUserCode(string parTypeId)
        {
           
            // A new Btype instance computes the code under the given parent, using the BC
            // argument.
            return new Btype().GetNextUserCode(parTypeId, "BC");
        }
        #endregion

        #region 获取基础资料信息
        /// <summary>
        /// 获取客户基础资料信息
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        [WebMethod]
        public IHashObject GetBaseInfo(string typeId)
        {
            // Looks up base info with the kind C. PositionInfoService calls the same helper with
            // PS.
            return ServerCommonLibrary.Common.CommonFunc.GetBaseInfo("C", typeId);
        }
        #endregion

        #region 判断是否有基础资料的管理权限
        /// <summary>
        /// 判断是否有基础资料的管理权限.
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public bool ManageBaseInfoRight()
        {
            //获取基础资料管理权限
            using (DbHelper dbHelp = AppUtils.CreateDBHelper())
            {
                // Reads one system-configuration value by its ConId. The method returns true only
                // when Stats is 1; any other value the call returns gives false.
                string strSql = @"SELECT Stats FROM dbo.T_GBL_SysCon Where ConId = 134";
                return (dbHelp.ExecuteIntSQL(strSql) == 1);
            }
        }
        #endregion

        #region 检查管理限制(功能可用性+用户权限)
        [WebMethod]
        [NeedSyncProxy]
        public bool GetLimit(int functionno)
        {
            // Forwards the function number to CommonFunc.GetLimit, the same helper
            // SummaryListService uses for its IsLimit flag.
            return CommonFunc.GetLimit(functionno);
        }
        #endregion

        #region 获取客户对应其它供应商
        [WebMethod]
        [NeedSyncProxy]
        public string GetBtypeOtherCodeFullName(string btypeid)
        {
            using (DbHelper dbHelp = AppUtils.CreateDBHelper())
            {
                // The id is bound as a parameter rather than concatenated into the SQL text.
                dbHelp.AddParameter("@btypeid", btypeid);
                // The LEFT JOIN keeps an index row even when no Btype matches. In that case
                // fullname is DBNull, and ToString turns it into an empty string.
                DataTable dt = dbHelp.ExecuteSQL("select n.btypeid, b.fullname from BtypeOtherCodeNdx n LEFT JOIN dbo.Btype b ON b.typeId = n.btypeid where n.btypeid = @btypeid");
                // Only the first row is used when several match. No rows gives an empty string,
                // the same result as an unmatched join.
                if (dt.Rows.Count > 0)
                    return dt.Rows[0]["fullname"].ToString();
                else
                    return string.Empty;
            }
        }
        #endregion

        #region 删除供应商对应客户
        /// <summary>
        /// 删除供应商对应客户
        /// </summary>
        /// <param name="ptypeid"></param>
        [WebMethod]
        public void DeleteBtypeOtherCode(string ptypeid)
        {
            // The id is passed unchanged to the delete procedure, and nothing is returned to the
            // client.
            BaseInfoProc.P_BAS_DeleteBtypeOtherCode_Btype(ptypeid);
        }
        #endregion

        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetPtypePriceColumn()
        {
            using (DbHelper dbHelp = AppUtils.CreateDBHelper())
            {
                // The CASE replaces an empty ShowName with FieldName. A NULL ShowName does not
                // match WHEN '' and comes back as NULL. Rows are returned in ColumnOrder.
                return dbHelp.ExecuteSQL("select ColumnOrder, FieldName, DataField, case ShowName WHEN '' THEN FieldName ELSE ShowName END AS ShowName, Visible, CanSet from T_JXC_PtypePriceColumn order by ColumnOrder ");
            }
        }
         [WebMethod]
        [NeedSyncProxy]
        public string GetServerUniqueCode()
        {
            // Returns Common.MqttManage.UniqueCode to the client as is.
            return Common.MqttManage.UniqueCode;
        }
    }
}
