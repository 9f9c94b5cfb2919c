/*
 * Backs the page that adds or edits one audit level of a bill type. Initialize loads the level's
 * approvers, its amount conditions and its AuditDetail header into the page context. It also loads
 * the list of condition factors allowed for the bill type, which comes from a fixed table in
 * GetBillFactors. SaveData validates through CheckData, then replaces the level by deleting its
 * rows in AuditDetail, AuditDetail-E and AuditConditionDetail and inserting them again from the
 * posted data. When a level is added, the new level number is one more than AuditNdx.SonLeveal,
 * and SonLeveal is raised after the inserts.
 */
namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    using System;
    using System.Data;
    using Galbenia.Web.Ajax;
    using System.Collections;
    using ServerCommonLibrary.Common;
    using ServerCommonLibrary.Proc;
    using Galbenia.Web.Script;

    public class BillAuditConfigSetService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            int vchtype = base.PageParams.GetValue<int>("vchtype");
            int leveal = base.PageParams.GetValue<int>("leveal");

            // The isAdd page parameter chooses between the add and edit titles.
            base.Context["title"] = PageParams.GetValue<bool>("isAdd") ? "新增审核信息" : "修改审核信息";
            base.Context["datasource1"] = GetAuditDetailEmployee(vchtype, leveal);

            // footing is 0 when there are no conditions or when the first row's footing is "并且",
            // and 1 for any other value. Only the first row is consulted.
            System.Data.DataTable dt = GetDataSource2(vchtype, leveal);
            if (dt.Rows.Count == 0)
                base.Context["footing"] = 0;
            else
                base.Context["footing"] = dt.Rows[0]["footing"].ToString() == "并且" ? 0 : 1;
            dt = GetRomveFactorDataTable(vchtype, dt);
            // A blank row is appended after unsupported factors are cleared, so the condition grid
            // always has an empty line to type into.
            dt.Rows.Add(dt.NewRow());
            base.Context["datasource2"] = dt;

            LoadAuditNdx(vchtype, leveal);
            string strFactors = GetBillFactors(vchtype);
            if (string.IsNullOrEmpty(strFactors))
                base.Context["factors"] = new string[] { " " };
            else
                base.Context["factors"] = (" ," + strFactors).Split(',');
            base.Context["ConditionVisible"] = !string.IsNullOrEmpty(strFactors);
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckLevealIsExists(int vchtype, int leveal)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@vchtype", vchtype);
                dbHelper.AddParameter("@leveal", leveal);

                string strSql = @"select * from AuditDetail a 
                                                     where a.vchtype = @vchtype and a.leveal = @leveal";
                System.Data.DataTable dt = dbHelper.ExecuteSQL(strSql);
                return dt.Rows.Count > 0;
            }
        }

        private string GetBillFactors(int vchtype)
        {
            // Maps a bill type number, used as a string key, to the comma-separated names of the
            // totals its audit conditions may compare. Callers treat a null or empty result as
            // having no factors.
            HashObject factors = new HashObject();
            factors.Add("142", "预计金额合计,数量合计");
            factors.Add("150", "数量合计,折后金额合计,税价合计");
            factors.Add("34", "数量合计,折后金额合计,税价合计");
            factors.Add("6", "数量合计,折后金额合计,税价合计");
            factors.Add("37", "金额合计");
            factors.Add("161", "数量合计,折后金额合计");
            factors.Add("143", "数量合计,折后金额合计,税价合计");
            factors.Add("151", "折扣,数量合计,折后金额合计,税价合计");
            factors.Add("11", "折扣,数量合计,抹零金额,折后金额合计,税价合计,客户超额度应收账款");
            factors.Add("45", "数量合计,折后金额合计,税价合计");
            factors.Add("25", "数量合计,预计结算金额合计");
            factors.Add("30", "数量合计,预计结算金额合计");
            factors.Add("26", "数量合计,实际结算金额合计,客户超额度应收账款");
            factors.Add("50", "调价金额合计");
            factors.Add("9", "数量合计");
            factors.Add("14", "数量合计,金额合计");
            factors.Add("21", "数量合计");
            factors.Add("57", "调价金额合计");
            factors.Add("140", "数量合计,金额合计");
            factors.Add("141", "数量合计,金额合计");
            factors.Add("147", "验货量合计,合格量合计,不合格量合计,让步接收数量合计,拒收数量合计,折扣");
            factors.Add("4", "上表体金额合计");
            factors.Add("66", "上表体金额合计");
            factors.Add("77", "金额合计");
            factors.Add("36", "金额合计");
            factors.Add("93", "金额合计");
            factors.Add("83", "本次核销金额合计");
            factors.Add("144", "借款金额");
            factors.Add("145", "金额合计");
            factors.Add("46", "数量合计");
            factors.Add("47", "数量合计");
            factors.Add("48", "数量合计");
            factors.Add("32", "调价金额合计");
            return factors.GetValue<string>(vchtype.ToString());
        }

        /// <summary>
        /// Reads the AuditDetail header of the level. rbAudit1 is true when audittype is "0". With
        /// no row, as when adding a level, it defaults to an empty name, rbAudit1 true and an empty
        /// condition.
        /// </summary>
        private void LoadAuditNdx(int vchtype, int leveal)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@vchtype", vchtype);
                dbHelper.AddParameter("@leveal", leveal);

                string strSql = @"select * from AuditDetail a 
                                                     where a.vchtype = @vchtype and a.leveal = @leveal";
                System.Data.DataTable dt = dbHelper.ExecuteSQL(strSql);
                if (dt.Rows.Count > 0)
                {
                    base.Context["auidtname"] = dt.Rows[0]["fullname"].ToString();
                    base.Context["rbAudit1"] = dt.Rows[0]["audittype"].ToString() == "0";
                    base.Context["auditcondition"] = dt.Rows[0]["auditcondition"].ToString();
                }
                else
                {
                    base.Context["auidtname"] = "";
                    base.Context["rbAudit1"] = true;
                    base.Context["auditcondition"] = "";
                }
            }
        }

        [WebMethod]
        public System.Data.DataTable CheckAuditBillIsExists(int avchtype)
        {
            return SystemInfoProc.CheckAuditBillIsExists(avchtype);
        }

        private System.Data.DataTable GetDataSource2(int vchtype, int leveal)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@vchtype", vchtype);
                dbHelper.AddParameter("@leveal", leveal);

                // lowerLimit and upperLimit are aliased to lower and upper, which are the column
                // names GetRomveFactorDataTable resets.
                string strSql = @"select VchType,a.Leveal,factor,
                                                    lowerLimit as lower,upperLimit as upper,footing,RowNo  
                                             from [AuditConditionDetail] a 
                                             where vchtype = @vchtype and leveal = @leveal";
                System.Data.DataTable dt = dbHelper.ExecuteSQL(strSql);
                return dt;
            }
        }

        private System.Data.DataTable GetRomveFactorDataTable(int vchtype, System.Data.DataTable dt)
        {
            if (dt != null)
            {
                string strFactors = GetBillFactors(vchtype) ?? "";
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // A bill type missing from GetBillFactors gives an empty list here, so its
                    // stored conditions are blanked.
                    if (!strFactors.Contains(dt.Rows[i]["factor"].ToString()))
                    {
                        // A cleared row keeps its place but gets an empty factor, 0 limits and an
                        // empty footing.
                        dt.Rows[i]["factor"] = "";
                        dt.Rows[i]["lower"] = "0";
                        dt.Rows[i]["upper"] = "0";
                        dt.Rows[i]["footing"] = "";
                    }
                }
                return dt;
            }
            else return dt;
        }

        [WebMethod]
        private System.Data.DataTable GetAuditDetailEmployee(int avchtype, int alevel)
        {
            // An empty result gets one blank row so the approver grid shows an editable line.
            System.Data.DataTable dt = SystemInfoProc.GetAuditDetailEmployeeId(avchtype, alevel);
            if (dt.Rows.Count == 0)
            {
                dt.Rows.Add(dt.NewRow());
            }
            return dt;
        }

        /// <summary>
        /// On edit, the method raises an error if another user has already deleted the level. For
        /// each posted etype, an operatortype of 0 must match a typeid in the audit operator list
        /// and 1 must match one in the department list. Other operatortype values are not checked.
        /// </summary>
        private void CheckData(bool isAdd, HashObject param)
        {
            if (!isAdd)
            {
                using (DbHelper dbHelper = AppUtils.CreateDBHelper())
                {
                    dbHelper.AddParameter("@vchtype", param.GetValue<int>("vchtype"));
                    dbHelper.AddParameter("@leveal", param.GetValue<int>("leveal"));
                    int iCount = dbHelper.ExecuteIntSQL("select count(1) from AuditDetail where Vchtype = @vchtype and Leveal = @leveal");

                    ServerCommonLibrary.Common.CommonFunc.CheckError(iCount == 0, "该级次被其他用户删除，不能修改。");
                }
            }

            System.Collections.IList list = param.GetValue<IList>("etypes");
            System.Data.DataTable dtAudit = SystemInfoProc.GetAuditOperation();
            System.Data.DataTable dtDepartment = SystemInfoProc.GetDepartmentEtype();
            foreach (HashObject hash in list)
            {
                // The filter is a DataTable.Select expression comparing typeid with the posted
                // etypeid as a quoted string.
                string strCon = string.Format("typeid = '{0}'"
                , hash.GetValue<string>("etypeid"));
                DataRow[] drs;
                if (hash.GetValue<int>("operatortype") == 0)
                {
                    drs = dtAudit.Select(strCon);
                    ServerCommonLibrary.Common.CommonFunc.CheckError(drs == null || drs.Length == 0
                        , "审核人“{0}”已经被删除，请重新选择。"
                        , hash.GetValue<string>("etypename"));
                }
                else if (hash.GetValue<int>("operatortype") == 1)
                {
                    drs = dtDepartment.Select(strCon);
                    ServerCommonLibrary.Common.CommonFunc.CheckError(drs == null || drs.Length == 0
                        ,"“{0}”已经被删除或停用，请重新选择。"
                        , hash.GetValue<string>("etypename"));
                }
            }
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckBillAudited(int vchtype)
        {
            // True when any bill of this type is counted as being in audit.
            return SystemInfoProc.P_Audit_GetBillAuidtingCount(vchtype) > 0;
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckPlugInBillAudited(int vchtype)
        {
            return SystemInfoProc.P_Inf_PlugIn_Audit_GetBillAuidtingCount(vchtype) > 0;
        }

        [WebMethod, NeedSyncProxy]
        public string GetPlugInBillName(int vchtype)
        {
            return SystemInfoProc.GetPlugInBillName(vchtype);
        }

        [WebMethod]
        public void SaveData(HashObject param)
        {
            // CheckData runs first, so a deleted level or approver raises its error before
            // anything is written.
            bool isAdd = param.GetValue<bool>("isAdd");
            CheckData(isAdd, param);
            int vchtype = param.GetValue<int>("vchtype");
            int leveal = param.GetValue<int>("leveal");
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                if (isAdd)
                {
                    // The AuditNdx row for the bill type is created first, and the new level is
                    // SonLeveal + 1. For example, SonLeveal 2 gives level 3, and an empty result
                    // gives level 1.
                    SystemInfoProc.P_Audit_CreateVchtypeNdx(vchtype);
                    dbHelper.AddParameter("@vchtype", vchtype);
                    System.Data.DataTable dt = dbHelper.ExecuteSQL("select SonLeveal from [AuditNdx] where Vchtype = @vchtype");
                    leveal = 1;
                    if (dt.Rows.Count > 0)
                        leveal = int.Parse(dt.Rows[0][0].ToString()) + 1;
                }

                // The computed level is written back into param because the insert procedures
                // below read the level from it.
                param["leveal"] = leveal;

                // The level is replaced as a whole: its header, approvers and conditions are all
                // deleted before being inserted again. Each delete is given its own @vchtype and
                // @leveal pair.
                dbHelper.AddParameter("@vchtype", vchtype);
                dbHelper.AddParameter("@leveal", leveal);
                dbHelper.ExecuteIntSQL("delete from AuditDetail where Vchtype = @vchtype and Leveal = @leveal");
                dbHelper.AddParameter("@vchtype", vchtype);
                dbHelper.AddParameter("@leveal", leveal);
                dbHelper.ExecuteIntSQL("delete from [AuditDetail-E] where Vchtype = @vchtype and Leveal = @leveal");
                dbHelper.AddParameter("@vchtype", vchtype);
                dbHelper.AddParameter("@leveal", leveal);
                dbHelper.ExecuteIntSQL("delete from AuditConditionDetail where Vchtype = @vchtype and Leveal = @leveal");

                SystemInfoProc.InsertAuditDetail(param);
                SystemInfoProc.InsertAuditDetailE(param);
                SystemInfoProc.InsertAuditConditionDetail(param);

                if (isAdd)
                {
                    // SonLeveal is raised only on add, to match the level number just used, and
                    // IsAudit is set to 1 for the bill type.
                    dbHelper.AddParameter("@vchtype", vchtype);
                    dbHelper.ExecuteIntSQL("update AuditNdx set SonLeveal = SonLeveal + 1, IsAudit = 1  where Vchtype = @vchtype");
                }
            }
        }
    }
}
