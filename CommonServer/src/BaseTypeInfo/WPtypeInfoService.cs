/*
 * Backs the 工序 page. Initialize puts version flags, a layout height and the detail record into
 * Context. The web methods save the record, report whether a 工序 is referenced by T_GZ_SalaryPiece
 * or T_GZ_WorkOrderDetail rows, and get the next code through GXtype. Saving first checks the work
 * group, then writes through BaseInfoProc, then clears the gxtype base-info cache.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using CommonServer.Common;

namespace CommonServer.BaseTypeInfo
{
    public class WPtypeInfoService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // True only when CommonFunc.IsGM holds and VERSION2 from T_GBL_SysDataCW is above
            // 5680.
            Context["IsGM6680"] = CommonFunc.IsGM() && GetVersion2() > 5680;
            Context["IsGM"] = CommonFunc.IsGM();
            Context["height"] = CommonFunc.IsCMSQ() ? 170 : 180;
            OperationMode opMode = PageParams.GetValue<OperationMode>("cMode");
            // A fresh add with no copyId (default 00000) starts from an empty hash; copying or
            // editing uses the baseData passed by the page.
            if (opMode == OperationMode.Add && PageParams.GetValue<string>("copyId", "00000") == "00000")
            {
                Context["GXTypeDetail"] = new HashObject();
            }
            else
            {
                Context["GXTypeDetail"] = PageParams.GetValue<IHashObject>("baseData");
            }
        }

        private int GetVersion2()
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string sql = @"SELECT SubValue FROM dbo.T_GBL_SysDataCW WHERE SubName = 'VERSION2'";
                return db.ExecuteIntSQL(sql);
            }
        }

        /// <summary>
        /// 保存工序信息
        /// </summary>
        /// <param name="hashObject"></param>
        /// <param name="parid"></param>
        /// <param name="cMode"></param>
        /// <returns></returns>
        [WebMethod]
        public IHashObject SaveGXtypeInfo(HashObject hashObject, string parid, string cMode)
        {
            //验证工作组是否删除，若已被删除，则不能保存。
            CheckGZtype(hashObject.GetValue<string>("gztypeid"));
            // The save runs only after CheckGZtype returns, and the gxtype base-info cache is
            // cleared right after it so cached lists do not keep the old record.
            IHashObject retData = BaseInfoProc.SaveGXtypeInfo(hashObject, parid, cMode);
            //清空缓存
            XWProfileCache.Current.InvalidateBaseInfoCache("gxtype");
            return retData;
        }

        /// <summary>
        /// 验证工作组是否删除。
        /// </summary>
        /// <param name="gztypeid">工作组类别标识</param>
        private void CheckGZtype(string gztypeid)
        {
            // An empty work-group id skips the check; otherwise CheckError gets the condition that
            // no WorkGroup row has this TypeId.
            if (!string.IsNullOrEmpty(gztypeid))
            {
                using (DbHelper db = AppUtils.CreateDBHelper())
                {
                    string strSQL =
                        @"IF EXISTS (SELECT 1 FROM dbo.WorkGroup WHERE TypeId = @TypeId) Select 1  Else Select 0 ";
                    db.AddParameter("@TypeId", gztypeid);
                    CommonFunc.CheckError(db.ExecuteIntSQL(strSQL) == 0, "该工作组已被删除，不能保存。");
                }
            }
        }
        [WebMethod]
        [NeedSyncProxy]
        public int CheckSalaryPiece(string typeId)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Returns 1 when any T_GZ_SalaryPiece row names this GXtypeID, else 0.
                string strSQL = @"IF EXISTS(SELECT * FROM T_GZ_SalaryPiece WHERE GXtypeID = @GXtypeID) Select 1  Else Select 0 ";
                db.AddParameter("@GXtypeID", typeId);
                return db.ExecuteIntSQL(strSQL);
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public int CheckWorkOrderDetail(string typeId)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Returns 1 when any T_GZ_WorkOrderDetail row names this GXtypeID, else 0.
                string strSQL = @"IF EXISTS(SELECT * FROM T_GZ_WorkOrderDetail WHERE GXtypeID = @GXtypeID) Select 1  Else Select 0 ";
                db.AddParameter("@GXtypeID", typeId);
                return db.ExecuteIntSQL(strSQL);
            }
        }

        /// <summary>
        /// 获取下﹑平级工序的代码
        /// </summary>
        /// <param name="parTypeId">上级工序</param>
        /// <returns></returns>
        [WebMethod]
        public string GetNextUserCode(string parTypeId)
        {
            // Delegates to GXtype with an empty second argument.
            return new GXtype().GetNextUserCode(parTypeId, "");
        }

        [WebMethod]
        [NeedSyncProxy]
        public string GetServerUniqueCode()
        {
            return MqttManage.UniqueCode;
        }
    }
}
