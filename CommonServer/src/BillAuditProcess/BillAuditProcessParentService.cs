/*
 * Web methods for the bill audit workflow. They report whether a bill type has auditing enabled,
 * whether a bill has audited records, and who audited it. They also run the pre-checks for audit,
 * unaudit and reject, and Audit then performs the action. Most rule logic is delegated to
 * AuditCommon, which receives the current user's id or name. The check methods return
 * AuditRetData: retCode 1 lets the client go on, sometimes with a message or with showInput set,
 * while -1 or -3 stops it with errMessage. Each method opens its own DbHelper and adds the
 * parameters again before every query it runs.
 */
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;

namespace CommonServer.BillAuditProcess
{
    public class BillAuditProcessParentService:PageService 
    {

        public override void Initialize()
        {
        }

        [WebMethod, NeedSyncProxy]
        public string GetCurrentUserName()
        {
            return CurrentUser.GetCurrentUserName();

        }

        /// <summary>
        /// Protected pass-through to AuditCommon for derived services.
        /// </summary>
        protected string AuditProcName(DbHelper dbHelper, int vchtype)
        {
            return AuditCommon.AuditProcName(dbHelper, vchtype);
        }

        /// <summary>
        /// 判断该单据类型是否设置了审核。
        /// </summary>
        /// <param name="vchtype"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool AuditOrNot(int vchtype)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Yields 1 only when an AuditNdx row for this type has IsAudit > 0, so the
                // comparison below is true only then.
                string strSql = @"if exists(Select IsAudit From  AuditNdx  WHERE IsAudit > 0 and vchtype = @vchtype)
                                    Select 1
                                Else
                                    Select 0";
                dbHelper.AddParameter("@vchtype", vchtype);
                return dbHelper.ExecuteIntSQL(strSql) == 1;
            }
        }

        /// <summary>
        /// 单据时是否审核完成
        /// </summary>
        /// <param name="vchtype"></param>
        /// <param name="vchcode"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool BillIsAudit(int vchtype, int vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@vchtype", vchtype);
                dbHelper.AddParameter("@vchcode", vchcode);
                // True as soon as any BillAuditDetailRecord row for the bill has IsAudit = 1, at
                // whatever level.
                int icount = dbHelper.ExecuteIntSQL("select Count(1) as gs from BillAuditDetailRecord where IsAudit = 1 and vchtype = @vchtype and vchcode = @vchcode");
                return icount > 0;
            }
        }

        /// <summary>
        /// 检查设置的级次中是否有部分级次没有审核人的。
        /// </summary>
        /// <param name="vchtype"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckLevealExistsNull(int vchtype)
        {
            // Types without auditing return false without running the detail query.
            if (AuditOrNot(vchtype))
            {
                using (DbHelper dbHelper = AppUtils.CreateDBHelper())
                {
                    dbHelper.AddParameter("@vchtype", vchtype);
                    // The left join finds levels in AuditDetail that have no matching row with an
                    // EtypeID in AuditDetail-E, that is, a level with no auditor assigned.
                    int icount = dbHelper.ExecuteIntSQL(@"IF EXISTS(SELECT 1 from AuditDetail d
	left join [AuditDetail-E] e on d.Vchtype = e.Vchtype and d.Leveal = e.Leveal
	WHERE e.EtypeID IS NULL
	and d.Vchtype = @vchtype)SELECT 1 ELSE SELECT 0");
                    return icount > 0;
                }
            }
            else
                return false;
        }

        /// <summary>
        /// 检查单据是否需要审核
        /// </summary>
        /// <param name="vchtype"></param>
        /// <param name="vchcode"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public int CheckAllCondition(int vchtype, int vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Passes the current user's id. AuditCheck treats a result of 1 as meaning the
                // bill's process row now exists.
                return AuditCommon.CheckAllCondition(dbHelper, vchtype, vchcode, CurrentUser.GetCurrentUserId());
            }
        }

        /// <summary>
        /// Virtual, so derived services can replace the per-level condition check.
        /// </summary>
        protected virtual bool CheckLevealCondition(DbHelper dbHelper, int vchtype, int vchcode, int leveal)
        {
            return AuditCommon.CheckLevealCondition(dbHelper, vchtype, vchcode, leveal, CurrentUser.GetCurrentUserId());
        }

        /// <summary>
        /// 检查审核。
        /// 在这个类中只做了检查，审核时，可以使用检查函数返回的操作。
        /// </summary>
        /// <param name="vchtype"></param>
        /// <param name="vchcode"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public AuditRetData AuditCheck(int vchtype, int vchcode)
        {
            AuditRetData auditRetData = new AuditRetData();

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                int icurLeveal = 0;
                // SonLeveal is the bill's last audit level (icurLeveal). It is compared with the
                // resolved level further down to detect the final step.
                string strSql = "Select SonLeveal From  BillAuditProcessNdx  WHERE  vchtype = @vchtype and vchcode = @vchcode";
                dbHelper.AddParameter("@vchtype", vchtype);
                dbHelper.AddParameter("@vchcode", vchcode);
                DataTable dtt = dbHelper.ExecuteSQL(strSql);
                if (dtt.Rows.Count == 0)
                {
                    //没有子表级次的信息，可能未检测单据选项中可以反审核审核。
                    if (CheckAllCondition(vchtype, vchcode) == 1)
                    {//单据选项--可以反审核审核
                        strSql = "Select SonLeveal From  BillAuditProcessNdx  WHERE  vchtype = @vchtype and vchcode = @vchcode";
                        dbHelper.AddParameter("@vchtype", vchtype);
                        dbHelper.AddParameter("@vchcode", vchcode);
                        dtt = dbHelper.ExecuteSQL(strSql);
                        icurLeveal = int.Parse(dtt.Rows[0][0].ToString());
                    }
                    else
                    {
                        auditRetData.errMessage = "单据没有设置审核流程，不需要审核。";
                        // No process and no condition match returns retCode 1 with a message, so
                        // the client goes on without auditing.
                        auditRetData.retCode = 1;
                        return auditRetData;
                    }
                }
                else
                    icurLeveal = int.Parse(dtt.Rows[0][0].ToString());

                // Only rows with Draft = 4 in the bill's index table pass. Any other Draft value,
                // or a missing bill, gives -3.
                strSql = string.Format("Select * From {0} Where Draft = 4 and vchcode = @vchcode", GlobalStaticParams.GetBillNdxName(vchtype));
                dbHelper.AddParameter("@vchcode", vchcode);
                dtt = dbHelper.ExecuteSQL(strSql);
                if (dtt.Rows.Count == 0)
                {
                    auditRetData.errMessage = "单据不存在或者已经过账，不能审核。";
                    auditRetData.retCode = -3;
                    return auditRetData;
                }

                // IsRejected is compared as text, so only a value that prints as "1" blocks the
                // audit.
                if (dtt.Rows[0]["IsRejected"].ToString() == "1")
                {
                    auditRetData.errMessage = "单据已经被驳回，不能审核。";
                    auditRetData.retCode = -3;
                    return auditRetData;
                }

                int ileveal = AuditCommon.GetBillAuidtLeveal(dbHelper, vchtype, vchcode);

                // Level -1 asks whether the user is a special auditor for the bill. If so, the
                // method returns at once with showInput and skips all level checks below.
                if (AuditCommon.CheckOperatorExists(dbHelper, vchtype, vchcode, -1, CurrentUser.GetCurrentUserName()))
                {//当前实际操作员是该级次的审核人
                    auditRetData.errMessage = "单据由特审人审核。";
                    auditRetData.showInput = true;
                    auditRetData.retCode = 1;
                    return auditRetData;
                }

                // Level 0 means no level is audited yet, so the check moves to the first level
                // that follows.
                if (ileveal == 0)
                {//当未审核时，如需下一审核级次的话
                    ileveal = AuditCommon.GetNextLeveal(dbHelper, vchtype, vchcode, ileveal);
                }

                // Called with the literal "00000" in place of a user name. When it returns true
                // the level counts as passed and the check advances one more level. After the step
                // above this can advance twice, for example 0 to 1 to 2.
                if (AuditCommon.CheckLevealAudit(dbHelper, vchtype, vchcode, ileveal, "00000"))
                {//当前级次已经审核通过，需要下一审核级次
                    ileveal = AuditCommon.GetNextLeveal(dbHelper, vchtype, vchcode, ileveal);
                }

                if (!AuditCommon.CheckOperatorExists(dbHelper, vchtype, vchcode, ileveal, CurrentUser.GetCurrentUserName()))
                {//当前操作员在该审核级次中不是审核人
                    auditRetData.errMessage = "当前操作员不在该单据本审核级次的审核人中，不能审核。";
                    auditRetData.retCode = -1;
                    return auditRetData;
                }

                int iauditType = AuditCommon.GetAuditType(dbHelper, vchtype, vchcode, ileveal);
                // A false result from GetOperatorAudit with flag 0 means the user has already
                // audited this level, so the check stops with -1.
                if (!AuditCommon.GetOperatorAudit(dbHelper, vchtype, vchcode, ileveal, 0, CurrentUser.GetCurrentUserName()))
                {
                    auditRetData.errMessage = "当前操作员已审核该单据，不能再次审核。";
                    auditRetData.retCode = -1;
                    return auditRetData;
                }

                // Final step: the resolved level equals SonLeveal, and either the audit type is 0
                // or CheckLevealAudit passes for this user. The reply warns that auditing will
                // post the bill and leaves isAudit unset.
                if (ileveal == icurLeveal && (iauditType == 0 || AuditCommon.CheckLevealAudit(dbHelper, vchtype, vchcode, ileveal, CurrentUser.GetCurrentUserName())))
                {//审核的最后一级次
                    auditRetData.errMessage = "审核的最后一级，审核后即过账。";
                    auditRetData.showInput = true;
                    auditRetData.retCode = 1;//需要二次提交
                    return auditRetData;
                }

                // Intermediate level: the client must submit again, and isAudit marks that an
                // audit step follows.
                auditRetData.showInput = true;
                auditRetData.retCode = 1;//需要二次提交
                auditRetData.isAudit = true;
            }

            return auditRetData;
        }

        [WebMethod, NeedSyncProxy]
        public AuditRetData UnAuditCheck(int vchtype, int vchcode)
        {
            AuditRetData retdata = new AuditRetData();
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                int ileveal = 0;
                int idraft = 0;          
                string inputno = "";
                // Accepts bills in Draft 2 or Draft 4. InputNo is kept so the bill's maker can be
                // matched against the current user.
                string strSql = string.Format("Select AuditLeveal,Draft,InputNo From {0}  Where Draft in(2,4) and Vchcode = @vchcode", GlobalStaticParams.GetBillNdxName(vchtype));
                dbHelper.AddParameter("@vchcode", vchcode);
                DataTable dtt = dbHelper.ExecuteSQL(strSql);
                if (dtt.Rows.Count == 0)
                {
                    retdata.errMessage = "单据不存在，不能反审核，请重新刷新显示单据。";
                    retdata.retCode = -1;
                    return retdata;
                }

                ileveal = AuditCommon.GetBillAuidtLeveal(dbHelper, vchtype, vchcode);
                idraft = int.Parse(dtt.Rows[0]["Draft"].ToString());                
                inputno = dtt.Rows[0]["InputNo"].ToString();

                // Draft 4 with no audited level has nothing to undo.
                if (ileveal == 0 && idraft == 4)
                {
                    retdata.errMessage = "单据没有被审核过，不能反审核。";
                    retdata.retCode = -1;
                    return retdata;
                }

                dbHelper.AddParameter("@vchtype", vchtype);

                // A missing AuditNdx row and IsAudit = 0 give the same refusal.
                dtt = dbHelper.ExecuteSQL("Select IsAudit,Sonleveal From AuditNdx Where Vchtype = @vchtype");
                if (dtt.Rows.Count == 0)
                {
                    retdata.errMessage = "该单据的单据类型已经被设置为不需要审核，单据不能反审核。";
                    retdata.retCode = -1;
                    return retdata;
                }

                if (int.Parse(dtt.Rows[0]["IsAudit"].ToString()) == 0)
                {
                    retdata.errMessage = "该单据的单据类型已经被设置为不需要审核，单据不能反审核。";
                    retdata.retCode = -1;
                    return retdata;
                }

                // For vchtype 57 in Draft 2, bills counted by GetAutoBuildCount cannot be
                // unaudited.
                if (idraft == 2 && vchtype == 57)
                {
                    if (AuditCommon.GetAutoBuildCount(dbHelper, vchcode) > 0)
                    {
                        retdata.errMessage = "期末调整库存生成的调价单不能反审核。";
                        retdata.retCode = -1;
                        return retdata;
                    }
                }

                // Draft 2 with level 0: only the user whose name equals InputNo may unaudit. The
                // reply is retCode 1 with isAudit false.
                if (idraft == 2 && ileveal == 0)
                {
                    if (inputno == CurrentUser.GetCurrentUserName())
                    {
                        retdata.retCode = 1;
                        retdata.isAudit = false;
                        return retdata;
                    }
                    else
                    {
                        retdata.errMessage = "当前操作员不能反审核，只有制单人才能反审核本单据。";
                        retdata.retCode = -1;
                        return retdata;
                    }
                }

                // In every other case the user must be an auditor at the current level and must
                // have audited it before isAudit is set.
                if (AuditCommon.CheckOperatorExists(dbHelper, vchtype, vchcode, ileveal, CurrentUser.GetCurrentUserName()))
                {
                    if (!AuditCommon.CheckOperatorAudit(dbHelper, vchtype, vchcode, ileveal, CurrentUser.GetCurrentUserName()))
                    {
                        retdata.errMessage = "当前操作员在该单据当前级次没有审核，不能执行反审核操作。";
                        retdata.retCode = -1;
                        return retdata;
                    }

                    retdata.isAudit = true;
                }
                else
                {
                    retdata.errMessage = "当前操作员不在该单据本审核级次的审核人中，不能反审核。";
                    retdata.retCode = -1;
                    return retdata;
                }

                // Draft 2 turns isAudit back to false while allowing the unaudit. For Draft 4 the
                // result keeps isAudit true, and retCode is not assigned here.
                if (idraft == 2)
                {
                    retdata.retCode = 1;
                    retdata.isAudit = false;
                    return retdata;
                }
            }

            return retdata;
        }

        [WebMethod, NeedSyncProxy]
        public AuditRetData ReAuditCheck(int vchtype, int vchcode)
        {
            AuditRetData retdata = new AuditRetData();

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                int ileveal = 0;
                int idraft = 0;
                // Same gate as UnAuditCheck, without InputNo, because rejecting never depends on
                // the bill's maker.
                string strSql = string.Format("Select AuditLeveal,Draft From {0}  Where Draft in(2,4) and Vchcode = @vchcode", GlobalStaticParams.GetBillNdxName(vchtype));
                dbHelper.AddParameter("@vchcode", vchcode);
                DataTable dtt = dbHelper.ExecuteSQL(strSql);

                if (dtt.Rows.Count == 0)
                {
                    retdata.errMessage = "单据不存在，不能驳回，请重新刷新显示单据。";
                    retdata.retCode = -1;
                    return retdata;
                }

                ileveal = AuditCommon.GetBillAuidtLeveal(dbHelper, vchtype, vchcode);
                idraft = int.Parse(dtt.Rows[0]["Draft"].ToString());

                dbHelper.AddParameter("@vchtype", vchtype);

                dtt = dbHelper.ExecuteSQL("Select IsAudit,Sonleveal From AuditNdx Where Vchtype = @vchtype");
                if (dtt.Rows.Count == 0)
                {
                    retdata.errMessage = "该单据的单据类型已经被设置为不需要审核，单据不能驳回。";
                    retdata.retCode = -1;
                    return retdata;
                }

                if (int.Parse(dtt.Rows[0]["IsAudit"].ToString()) == 0)
                {
                    retdata.errMessage = "该单据的单据类型已经被设置为不需要审核，单据不能驳回。";
                    retdata.retCode = -1;
                    return retdata;
                }

                if (idraft == 2 && vchtype == 57)
                {
                    if (AuditCommon.GetAutoBuildCount(dbHelper, vchcode) > 0)
                    {
                        retdata.errMessage = "期末调整库存生成的调价单不能驳回。";
                        retdata.retCode = -1;
                        return retdata;
                    }
                }

                //库存单据过账前的判断，没有审核状态，而且可以反审核，则制单人能反审核，只有制单人能驳回
                if (idraft == 2 && ileveal == 0)
                {
                    retdata.errMessage = "该单据不能驳回，只能由制单人执行反审核操作。";
                    retdata.retCode = -1;
                    return retdata;
                }

                // For Draft 2 only a special auditor (level -1) may reject. That path sets
                // showInput and retCode 1 but not isAudit.
                if (idraft == 2)
                {
                    if (AuditCommon.CheckOperatorExists(dbHelper, vchtype, vchcode, -1, CurrentUser.GetCurrentUserName()))
                    {//先判断是否是特殊审核人，如果是直接审核
                        retdata.showInput = true;
                        retdata.retCode = 1;
                        return retdata;
                    }

                    retdata.errMessage = "单据已过账，当前操作员不在特审人中，不能驳回。";
                    retdata.retCode = -1;
                    return retdata;
                }

                // For Draft 4 a special auditor skips all level checks. retCode is not assigned on
                // this path or the next success path.
                if (AuditCommon.CheckOperatorExists(dbHelper, vchtype, vchcode, -1, CurrentUser.GetCurrentUserName()))
                {//先判断是否是特殊审核人，如果是直接审核
                    retdata.showInput = true;
                    retdata.isAudit = true;
                }
                else
                {
                    // Unlike AuditCheck, these branches are exclusive, so the level advances at
                    // most once. Level 0 moves to the next level; otherwise a level already passed
                    // under "00000" moves on.
                    if (ileveal == 0 && idraft == 4)//没有级次，需要下一级次的时候，没有下一级次不会走到此处
                        ileveal = AuditCommon.GetNextLeveal(dbHelper, vchtype, vchcode, ileveal);
                    else if (AuditCommon.CheckLevealAudit(dbHelper, vchtype, vchcode, ileveal, "00000"))//当前级次已经审核通过，需要下一审核级次
                        ileveal = AuditCommon.GetNextLeveal(dbHelper, vchtype, vchcode, ileveal);

                    if (AuditCommon.CheckOperatorExists(dbHelper, vchtype, vchcode, ileveal, CurrentUser.GetCurrentUserName()))
                    {
                        // A user who has already audited the resolved level cannot reject the
                        // bill.
                        if (!AuditCommon.GetOperatorAudit(dbHelper, vchtype, vchcode, ileveal, 0, CurrentUser.GetCurrentUserName()))
                        {
                            retdata.errMessage = "该单据已被当前操作员审核，不能驳回该单据。";
                            retdata.retCode = -1;
                            return retdata;
                        }

                        retdata.showInput = true;
                        retdata.isAudit = true;
                    }
                    else
                    {
                        retdata.errMessage = "当前操作员不在该单据本审核级次的审核人中，不能驳回。";
                        retdata.retCode = -1;
                        return retdata;
                    }
                }
            }

            return retdata;
        }

        [WebMethod, NeedSyncProxy]
        public IHashObject Audit(int vchtype, int vchcode, string acMode, string aOpinion)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string errMsg = "";

                IHashObject iRet = new HashObject();
                // bRet carries AuditCommon.Audit's result, and errMsg is filled through the ref
                // argument. acMode and aOpinion are passed through unchanged.
                iRet["bRet"] = AuditCommon.Audit(dbHelper, vchtype, vchcode, acMode, aOpinion, CurrentUser.GetCurrentUserId(), ref errMsg);
                iRet["errMsg"] = errMsg;

                return iRet;
            }
        }

        /// <summary>
        /// 返回单据的审核人，例如审核3级，但是只到了1级，则返回的审核人是1级的审核人
        /// </summary>
        /// <param name="vchtype"></param>
        /// <param name="vchcode"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public string GetAuditor(int vchtype, int vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
            // Three gates each return an empty string: the bill must exist in its index table, its
            // type must have IsAudit > 0, and at least one audited record must exist.
            string strSql = string.Format("select 1 as [count] from {0} where vchcode = @vchcode and vchtype = @vchtype",
                GlobalStaticParams.GetBillNdxName(vchtype));
            dbHelper.AddParameter("@vchtype", vchtype);
            dbHelper.AddParameter("@vchcode", vchcode);
            DataTable dttt = dbHelper.ExecuteSQL(strSql);
            if (dttt.Rows.Count == 0)
                return "";

            strSql = "select 1 as [count] from auditndx where vchtype = @vchtype and IsAudit > 0 ";
            dbHelper.AddParameter("@vchtype", vchtype);
            dttt = dbHelper.ExecuteSQL(strSql);
            if (dttt.Rows.Count == 0)
                return "";

            strSql = "if exists(Select 1 from BillAuditDetailRecord Where IsAudit = 1 and vchcode = @vchcode and vchtype = @vchtype)  Select 1 else Select 0 ";
            dbHelper.AddParameter("@vchtype", vchtype);
            dbHelper.AddParameter("@vchcode", vchcode);
            if (dbHelper.ExecuteIntSQL(strSql) == 1)
            {
                // Grouping by Auditor and Leveal gives one row per auditor per level, ordered by
                // level. An auditor who audited two levels appears twice.
                strSql = @"select r.Auditor as EFullName from 
                            BillAuditDetailRecord r                            
                            where r.IsAudit = 1 and vchcode = @vchcode and vchtype = @vchtype
                            group by r.Auditor, r.Leveal Order By r.leveal";
                dbHelper.AddParameter("@vchtype", vchtype);
                dbHelper.AddParameter("@vchcode", vchcode);
                dttt = dbHelper.ExecuteSQL(strSql);
                if (dttt.Rows.Count == 0)
                    return "";

                string retstr = "";
                // Joins names with commas, for example level 1 by A and level 2 by B gives "A,B".
                foreach (DataRow dr in dttt.Rows)
                {
                    if (retstr == "")
                        retstr = dr["EFullName"].ToString();
                    else
                        retstr = retstr + "," + dr["EFullName"].ToString();
                }

                return retstr;
            }

            return "";
            }
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckBillIsCondition(int vchtype, int vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@vchtype", vchtype);
                dbHelper.AddParameter("@vchcode", vchcode);
                // True when a BillAuditProcessNdx row exists for the bill, the same row AuditCheck
                // reads SonLeveal from.
                int icount = dbHelper.ExecuteIntSQL("select count(1) as a from BillAuditProcessNdx where vchtype = @vchtype and vchcode = @vchcode");
                return icount > 0;
            }
        }

    }
}
