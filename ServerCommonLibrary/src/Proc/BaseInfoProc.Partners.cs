/*
 * Save and lookup routines for partner units (Btype) and the Jtype and Mtype records. The Btype
 * update and the Mtype insert and update first read plug-in procedure names from
 * T_Inf_PlugIn_BaseInfoSave. They then run the before-plug-ins, the main stored procedure and the
 * after-plug-ins on one DbHelper inside one transaction, rolling back when any call returns a
 * negative value. Negative main-procedure codes are matched to user messages through
 * CommonFunc.CheckError once the helper is disposed. Each Check method opens its own helper and
 * runs one parameterised query that yields a single number.
 */
using ServerCommonLibrary.Common;
using System.Data;
using Galbenia.Web;
using Galbenia.Web.Script;
using System;
using System.Collections.Generic;

namespace ServerCommonLibrary.Proc
{
    public partial class BaseInfoProc 
    {
        /// <summary>
        /// 往来单位【修改】
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static int P_BS_Bas_UpdateB(params object[] param)
        {
            // Return code of P_BAS_UpdateB. It is declared outside the using block so the
            // code-to-message checks below run after the helper has been disposed.
            int resultValue = 0;
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                int updateNo = 0;
                IHashObject outRe;
                // Plug-in names are split by timing. A name whose IsBefore converts to 1 goes to
                // the before list, and a name with any other value goes to the after list.
                IList<string> beforeProcNameList = new List<string>();
                IList<string> afterProcNameList = new List<string>();
                //预设Before还是after的执行时机判断
                string checkBeforeSQL = @"Select ProcName, IsBefore From T_Inf_PlugIn_BaseInfoSave Where BaseInfo = 'Btype'"; //查询执行计划
                // The plug-in list is read before BeginTransaction, so this query is not part of
                // the save transaction. An empty result leaves both lists empty, and only the main
                // procedure runs.
                DataTable checkDt = db.ExecuteSQL(checkBeforeSQL);
                for (int checkIdx = 0; checkIdx < checkDt.Rows.Count; checkIdx++)
                {
                    if (AppUtils.ToInt32(checkDt.Rows[checkIdx]["isbefore"]) == 1)
                        beforeProcNameList.Add(checkDt.Rows[checkIdx]["procname"].ToString());
                    else
                        afterProcNameList.Add(checkDt.Rows[checkIdx]["procname"].ToString());

                }
                // Everything from here to the commit shares one transaction, so a failing
                // after-plug-in also undoes the change P_BAS_UpdateB has already applied.
                db.BeginTransaction();
                foreach (string proc in beforeProcNameList)
                {
                    outRe = new HashObject();
                    // The same command object is reused for every call, so parameters are cleared
                    // first; otherwise the previous call's parameters, @ErrMsg among them, would
                    // accumulate on the command.
                    db.Command.Parameters.Clear();
                    // Every plug-in gets the same five parameters. @nIsModify is 1 for an update,
                    // @ParId is empty and @TypeId carries the edited id from param[0], which lets
                    // a plug-in tell an update from an insert.
                    db.AddParameter("@nIsModify", 1);
                    db.AddParameter("@ParId", "");
                    db.AddParameter("@TypeId", param[0]);
                    db.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                    db.AddInputOutputParameter("@ErrMsg", "");
                    // A negative return from a plug-in aborts the save. The transaction is rolled
                    // back and the plug-in's @ErrMsg output becomes the exception text, or an
                    // empty string when the output is missing.
                    updateNo = db.ExecuteOutputParameterProcedureAndReturnValue(proc, out outRe);
                    if (updateNo < 0)
                    {
                        CommonFunc.RollbackTransaction(db);
                        throw new Exception(outRe.GetValue<string>("@ErrMsg", ""));
                    }
                }
                // Clearing removes the last plug-in's parameters. The caller's param array is then
                // passed positionally, so its order must match the parameter list of
                // P_BAS_UpdateB.
                db.Command.Parameters.Clear();
                resultValue = db.ExecuteReturnValueProcedure("P_BAS_UpdateB", param);
                // Only a non-negative code lets the after-plug-ins run and the transaction commit.
                // A negative code rolls back here without throwing, and the checks below turn it
                // into a message.
                if (resultValue >= 0)
                {
                    foreach (string proc in afterProcNameList)
                    {
                        outRe = new HashObject();
                        db.Command.Parameters.Clear();
                        db.AddParameter("@nIsModify", 1);
                        db.AddParameter("@ParId", "");
                        db.AddParameter("@TypeId", param[0]);
                        db.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                        db.AddInputOutputParameter("@ErrMsg", "");
                        updateNo = db.ExecuteOutputParameterProcedureAndReturnValue(proc, out outRe);
                        if (updateNo < 0)
                        {
                            CommonFunc.RollbackTransaction(db);
                            throw new Exception(outRe.GetValue<string>("@ErrMsg", ""));
                        }
                    }
                    CommonFunc.CommitTransaction(db);
                }
                else
                    CommonFunc.RollbackTransaction(db);
            }
            // Known failure codes are paired with messages. For example, -5 means the record was
            // already deleted, and -9 means its number and full name clash with another record
            // under the current settings.
            CommonFunc.CheckError(resultValue == -3, "记录修改失败！");
            CommonFunc.CheckError(resultValue == -5, "该记录已被删除，请检查。");
            CommonFunc.CheckError(resultValue == -9, "此记录的编号和全名与其它记录相同，与你的配置不符。\n请更改记录或在基础资料设置模块更改配置。");
            CommonFunc.CheckError(resultValue == -10, "该地区已被分类,请重新选择。");
            CommonFunc.CheckError(resultValue == -11, "该地区已被删除,请重新选择。");

            // Codes -12 and -13 are only checked when param[15] is "0". With any other value in
            // that slot they match no check, so resultValue -12 with param[15] "1" is simply
            // returned as -12.
            if (param[15].ToString() == "0")
            {
                // param[2] fills the brackets after the unit label in both messages.
                CommonFunc.CheckError(resultValue == -12, string.Format("往来单位[{0}]在委外业务单据中被使用过，不能取消委外加工单位。", param[2]));
                CommonFunc.CheckError(resultValue == -13, string.Format("往来单位[{0}]存在期初数据，不能取消委外加工单位。", param[2]));
            }

            // Codes -14 to -17 cover a chosen employee or settlement unit that has been deleted or
            // already classified.
            CommonFunc.CheckError(resultValue == -14, "该职员已被删除,请重新选择。");
            CommonFunc.CheckError(resultValue == -15, "该职员已被分类,请重新选择。");
            CommonFunc.CheckError(resultValue == -16, "该结算单位已被删除,请重新选择。");
            CommonFunc.CheckError(resultValue == -17, "该结算单位已被分类,请重新选择。");
            CommonFunc.CheckError(resultValue == -20, "此记录与父记录单位类型不一致，请检查。");
            CommonFunc.CheckError(resultValue == -21, "此记录与子记录单位类型不一致，请检查。");
            // Codes -102 to -104 stop the record from being disabled or a processing unit from
            // being cancelled while it is still referenced.
            CommonFunc.CheckError(resultValue == -102, "该记录已被分类，不能停用。");
            CommonFunc.CheckError(resultValue == -103, "该加工单位在批次加工单中被使用过，不能取消。");
            CommonFunc.CheckError(resultValue == -104, "该加工单位在委外加工单价中被使用过，不能取消。");
            // Any code not matched above, including every non-negative success value, reaches the
            // caller unchanged.
            return resultValue;
        }

        /// <summary>
        /// True when the Btype row with this id has a non-zero WeiWaiAPTotal00 or
        /// WeiWaiPreAPTotal00. The IF EXISTS batch always selects exactly one 1 or 0, so an unknown
        /// id gives false.
        /// </summary>
        public static bool CheckBtype(string typeid)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string sql = @"if exists(Select 1 From Btype where (WeiWaiAPTotal00 <> 0 or WeiWaiPreAPTotal00 <> 0) And Typeid = @TypeId)
                                    Select 1 
                                Else
                                    Select 0";
                db.AddParameter("@TypeId", typeid);

                return db.ExecuteIntSQL(sql) == 1;
            }
        }


        /// <summary>
        /// 检查往来单位是否可以删除(委外库存明细表是否用到)
        /// </summary>
        /// <returns></returns>
        public static bool CheckGoodsStocksWeiWai(string typeid)
        {
            // True only when IniGoodsStocksWeiWai has a row for this BTypeID with non-zero Qty.
            // Rows whose Qty is 0 are ignored, so a unit with only zeroed rows passes.
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string sql = @"if exists(select 1 from IniGoodsStocksWeiWai where Qty <> 0 and BTypeID = @BTypeId)
                                    Select 1
                                Else
                                    Select 0";
                db.AddParameter("@BTypeId", typeid);

                return db.ExecuteIntSQL(sql) == 1;
            }
        }

		 /// <summary>
        /// 检查往来单位是否可以删除(委外进度单是否用到)
        /// </summary>
        /// <returns></returns>
       	public static bool CheckDlyndxSC(string typeid)
        {
            // Counts only dlyndxsc rows whose vchtype is 180, 181 or 211 and whose Draft is 2 or
            // 4. Rows with any other vchtype or Draft value are ignored.
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string sql = @"if exists(select 1 from dlyndxsc where vchtype in(180, 181,211) and btypeid = @BtypeId and Draft in(2,4))
                                    Select 1
                                Else
                                    Select 0";
                db.AddParameter("@BtypeId", typeid);

                return db.ExecuteIntSQL(sql) == 1;
            }
        }

		/// <summary>
        /// 查检往来单位是否可以删除(批次加工单是否用到)
        /// </summary>
        /// <returns></returns>
        public static bool CheckBatchConsignTask(string typeid)
        {
            // Any BatchConsignTaskDetail row for this btypeid counts, with no filter on state or
            // quantity.
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string sql = @"if exists(SELECT 1 FROM dbo.BatchConsignTaskDetail WHERE  btypeid = @BtypeId)
                                    Select 1
                                Else
                                    Select 0";
                db.AddParameter("@BtypeId", typeid);

                return db.ExecuteIntSQL(sql) == 1;
            }
        }

        /// <summary>
		/// 检查往来单位是否可以删除(委外单是否用到)
		/// </summary>
		/// <returns></returns>
        public static bool CheckDlyndx(string typeid)
        {
            // Follows the same pattern as CheckDlyndxSC, but against dlyndx with nine vchtype
            // values, again limited to Draft 2 or 4.
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string sql = @"if exists(select 1 from dlyndx where vchtype in (182, 183, 184, 185, 186, 187,212,213,214) and btypeid = @BtypeId and Draft in(2,4))
                                    Select 1
                                Else
                                    Select 0";
                db.AddParameter("@BtypeId", typeid);

                return db.ExecuteIntSQL(sql) == 1;
            }
        }

        /// <summary>
        /// 往来单位该字段的值是否与客户的值相同
        /// </summary>
        /// <param name="typeid"></param>
        /// <returns></returns>
        public static bool CheckBtypeAR(string typeid)
        {
            // True when ARTotal differs from PreARTotal or APTotal differs from PreAPTotal on this
            // unit's row. CheckBtypeAR00 runs the same test on the 00-suffixed columns.
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string sql = @"if exists(Select 1 From Btype where ((ARTotal <> PreARTotal) Or (APTotal <> PreAPTotal)) And Typeid = @TypeId)
                                    Select 1 
                                Else
                                    Select 0";
                db.AddParameter("@TypeId", typeid);

                return db.ExecuteIntSQL(sql) == 1;
            }
        }

        /// <summary>
        /// 往来单位余额表和往来单位表的值是否相同
        /// </summary>
        /// <param name="typeid"></param>
        /// <returns></returns>
        public static bool CheckAtodini(string typeid)
        {
            // The id is matched against both Btypeid and ClientID. A row that names the unit in
            // either column and has Debitttl unequal to Lendttl makes the result true.
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string sql = @"if exists(Select 1 From T_CW_Atodini where Debitttl <> Lendttl And (Btypeid = @BtypeId Or ClientID = @BtypeId))
                                    Select 1
                                Else
                                    Select 0";
                db.AddParameter("@BtypeId", typeid);

                return db.ExecuteIntSQL(sql) == 1;
            }
        }

        /// <summary>
        /// 往来单位该字段的值是否与客户的值相同
        /// </summary>
        /// <param name="typeid"></param>
        /// <returns></returns>
        public static bool CheckBtypeAR00(string typeid)
        {
            // Same comparison as CheckBtypeAR, using ARTotal00, PreARTotal00, APTotal00 and
            // PreAPTotal00.
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string sql = @"if exists(Select 1 From Btype where ((ARTotal00 <> PreARTotal00) Or (APTotal00 <> PreAPTotal00)) And Typeid = @TypeId)
                                    Select 1 
                                Else
                                    Select 0";
                db.AddParameter("@TypeId", typeid);

                return db.ExecuteIntSQL(sql) == 1;
            }
        }

        /// <summary>
        /// 往来单位余额表和往来单位表的值是否相同
        /// </summary>
        /// <param name="typeid"></param>
        /// <returns></returns>
        public static bool CheckAtodini00(string typeid)
        {
            // Same test as CheckAtodini, comparing Debitttl00 with Lendttl00 and matching either
            // Btypeid or ClientID.
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string sql = @"if exists(Select 1 From T_CW_Atodini where Debitttl00 <> Lendttl00 And (Btypeid = @BtypeId Or ClientID = @BtypeId))
                                    Select 1
                                Else
                                    Select 0";
                db.AddParameter("@BtypeId", typeid);

                return db.ExecuteIntSQL(sql) == 1;
            }
        }
		
		/// <summary>
        /// 往来单位是否在T_XunJia_AskNdx中被引用
        /// </summary>
        /// <param name="typeid"></param>
        /// <returns></returns>
		 public static bool CheckXunJiaB(string typeid)
        {
            // Any T_XunJia_AskNdx row with this BTypeId makes the result true.
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string sql = @"if exists(SELECT 1 FROM T_XunJia_AskNdx WHERE BTypeId = @BtypeId)
                                    Select 1
                                Else
                                    Select 0";
                db.AddParameter("@BtypeId", typeid);

                return db.ExecuteIntSQL(sql) == 1;
            }
        }

        /// <summary>
        /// 判断往来单位是否被结算单位使用
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        public static bool CheckBtypeUseBySettle(string typeId)
        {
            // Counts Btype rows whose SettleBtypeId equals this id rather than using IF EXISTS, so
            // any count above zero is true. A row whose SettleBtypeId names its own id also
            // counts.
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string sql = @"SELECT Count(*) FROM dbo.BType WHERE SettleBtypeId = @BtypeId";
                db.AddParameter("@BtypeId", typeId);

                return db.ExecuteIntSQL(sql) > 0;
            }
        }

		/// <summary>
        /// 查检职员是否可以在询价求购单中删除
        /// </summary>
        /// <returns></returns>
		public static bool CheckXunJiaE(string typeid)
        {
            // Checks the ETypeId column of T_XunJia_AskNdx, not BTypeId, so the id passed here is
            // an Etype id.
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string sql = @"if exists(SELECT * FROM T_XunJia_AskNdx WHERE ETypeId = @EtypeId)
                                    Select 1
                                Else
                                    Select 0";
                db.AddParameter("@EtypeId", typeid);

                return db.ExecuteIntSQL(sql) == 1;
            }
        }
        /// <summary>
        /// 往来单位类型【增加】
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static IHashObject P_Bas_InsertJ(object[] param)
        {
            // The procedure's output values replace this hash. A result key holding the return
            // code is added afterwards, so the caller gets outputs and status in one object.
            IHashObject outRe = new HashObject();
            int resultValue = 0;
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // No plug-ins and no explicit transaction here; the param array goes to
                // P_BAS_InsertJ positionally.
                resultValue = db.ExecuteOutputParameterProcedureAndReturnValue("P_BAS_InsertJ", out outRe, param);
            }
            CommonFunc.CheckError(resultValue == -1, "该记录已被删除，不能再分类。");
            CommonFunc.CheckError(resultValue == -3, "父亲ID号不存在。");
            CommonFunc.CheckError(resultValue == -4, "数据库中已经有相同的记录。");
            CommonFunc.CheckError(resultValue == -5, "该记录已被删除，请检查。");
            // Codes -8 and -2 share one message: the parent is already in use and cannot be
            // classified further.
            CommonFunc.CheckError(resultValue == -8 || resultValue == -2, "该记录父项已被使用，不能再分类。");
            CommonFunc.CheckError(resultValue == -9, "此记录的编号和全名与其它记录相同，与你的配置不符。\n请更改记录或在基础资料设置模块更改配置。");
            CommonFunc.CheckError(resultValue == -20, "此记录与父记录单位类型不一致，请检查。");
            // Written after the checks, so result holds the raw return code, including
            // non-negative success values.
            outRe["result"] = resultValue;
            return outRe;
        }

        /// <summary>
        /// Runs P_BAS_UpdateJ with positional parameters and no plug-ins. Codes -20 and -21 report
        /// a unit-type mismatch with the parent or with the child records.
        /// </summary>
        public static int P_Bas_UpdateJ(object[] param)
        {
            int resultValue = 0;
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                resultValue = db.ExecuteReturnValueProcedure("P_BAS_UpdateJ", param);
            }
            CommonFunc.CheckError(resultValue == -3, "记录修改失败！");
            CommonFunc.CheckError(resultValue == -5, "该记录已被删除，请检查。");
            CommonFunc.CheckError(resultValue == -9, "此记录的编号和全名与其它记录相同，与你的配置不符。\n请更改记录或在基础资料设置模块更改配置。");
            CommonFunc.CheckError(resultValue == -20, "此记录与父记录单位类型不一致，请检查。");
            CommonFunc.CheckError(resultValue == -21, "此记录与子记录单位类型不一致，请检查。");
            return resultValue;
        }

		/// <summary>
        /// 根据ID查询资料信息
        /// </summary>
        /// <param name="ptypeid"></param>
        /// <returns></returns>
        public static IHashObject GetJtypeList(string ptypeid)
        {
            // Returns the Jtype row with this TypeID, as given by SelectFirstRow, as a hash of
            // column values.
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string sql = @"select * from Jtype where TypeID = @TypeId";
                db.AddParameter("@TypeId", ptypeid);

                return db.SelectFirstRow(sql);
            }
        }

        public static IHashObject P_Bas_InsertM(object[] param)
        {
            // When returned, outRe holds P_BAS_InsertM's outputs, including @NewTypeID, plus the
            // result code. Outputs stored here by before-plug-ins are replaced by the main call.
            IHashObject outRe = new HashObject();
            // One return code shared by every plug-in call; only its sign is checked.
            int addCommand = 0;
            int resultValue = 0;
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                IList<string> beforeProcNameList = new List<string>();
                IList<string> afterProcNameList = new List<string>();
                //预设Before还是after的执行时机判断
                string checkBeforeSQL = @"Select ProcName, IsBefore From T_Inf_PlugIn_BaseInfoSave Where BaseInfo = 'Mtype'"; //查询执行计划
                // The same Mtype rows drive both P_Bas_InsertM and P_Bas_UpdateM. A plug-in
                // registered for Mtype therefore runs on insert and on update and must read
                // @nIsModify to tell them apart.
                DataTable checkDt = db.ExecuteSQL(checkBeforeSQL);
                for (int checkIdx = 0; checkIdx < checkDt.Rows.Count; checkIdx++)
                {
                    if (AppUtils.ToInt32(checkDt.Rows[checkIdx]["isbefore"]) == 1)
                        beforeProcNameList.Add(checkDt.Rows[checkIdx]["procname"].ToString());
                    else
                        afterProcNameList.Add(checkDt.Rows[checkIdx]["procname"].ToString());

                }
                db.BeginTransaction();
                foreach (string proc in beforeProcNameList)
                {
                    outRe = new HashObject();
                    db.Command.Parameters.Clear();
                    // For an insert, @nIsModify is 0, @ParId is the parent id from param[0] and
                    // @TypeId is empty, because the new id does not exist yet.
                    db.AddParameter("@nIsModify", 0);
                    db.AddParameter("@ParId", param[0]);
                    db.AddParameter("@TypeId", "");
                    db.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                    db.AddInputOutputParameter("@ErrMsg", "");
                    addCommand = db.ExecuteOutputParameterProcedureAndReturnValue(proc, out outRe);
                    if (addCommand < 0)
                    {
                        CommonFunc.RollbackTransaction(db);
                        throw new Exception(outRe.GetValue<string>("@ErrMsg", ""));
                    }
                }

                // Unlike the other main calls, P_BAS_InsertM gets named parameters from param[0]
                // through param[6], so param must hold at least seven items. @NewTypeID is in-out
                // and carries back the created id.
                db.Command.Parameters.Clear();
                db.AddParameter("@Parid", param[0]);
                db.AddParameter("@FullName", param[1]);
                db.AddParameter("@UserCode", param[2]);
                db.AddParameter("@Comment", param[3]);
                db.AddParameter("@NamePy", param[4]);
                db.AddParameter("@FzRen", param[5]);
                db.AddParameter("@ZbLeiXing", param[6]);
                db.AddInputOutputParameter("@NewTypeID", "");
                resultValue = db.ExecuteOutputParameterProcedureAndReturnValue("P_BAS_InsertM", out outRe);

                // The commit happens only after every after-plug-in succeeds. A negative main code
                // rolls back here, and the checks below map it to a message.
                if (resultValue >= 0)
                {
                    foreach (string proc in afterProcNameList)
                    {
                        db.Command.Parameters.Clear();
                        db.AddParameter("@nIsModify", 0);
                        db.AddParameter("@ParId", param[0]);
                        // After-plug-ins receive the id created by P_BAS_InsertM, read from
                        // @NewTypeID, or an empty string when that output is absent.
                        db.AddParameter("@TypeId", outRe.GetValue<string>("@NewTypeID", ""));
                        db.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                        db.AddInputOutputParameter("@ErrMsg", "");
                        // A separate hash keeps outRe intact, so the method still returns
                        // P_BAS_InsertM's outputs after the plug-ins have run.
                        IHashObject outputDataAfter = new HashObject();
                        addCommand = db.ExecuteOutputParameterProcedureAndReturnValue(proc, out outputDataAfter);
                        if (addCommand < 0)
                        {
                            CommonFunc.RollbackTransaction(db);
                            throw new Exception(outputDataAfter.GetValue<string>("@ErrMsg", ""));
                        }
                    }
                    CommonFunc.CommitTransaction(db);
                }
                else
                    CommonFunc.RollbackTransaction(db);
            }
            CommonFunc.CheckError(resultValue == -1, "该记录已被删除，不能再分类。");
            CommonFunc.CheckError(resultValue == -3, "父亲ID号不存在。");
            CommonFunc.CheckError(resultValue == -4, "数据库中已经有相同的记录。");
            CommonFunc.CheckError(resultValue == -5, "该记录已被删除，请检查。");
            CommonFunc.CheckError(resultValue == -8 || resultValue == -2, "该记录父项已被使用，不能再分类。");
            CommonFunc.CheckError(resultValue == -9, "此记录的编号和全名与其它记录相同，与你的配置不符。\n请更改记录或在基础资料设置模块更改配置。");
            CommonFunc.CheckError(resultValue == -20, "此记录与父记录单位类型不一致，请检查。");
            // result is added next to @NewTypeID in the main procedure's output hash.
            outRe["result"] = resultValue;
            return outRe;
        }

        public static int P_Bas_UpdateM(object[] param)
        {
            // Follows the same flow as P_BS_Bas_UpdateB, for Mtype records: Mtype plug-ins run
            // before and after P_BAS_UpdateM inside one transaction, with @nIsModify set to 1.
            int resultValue = 0;
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                int updateNo = 0;
                IHashObject outRe;
                IList<string> beforeProcNameList = new List<string>();
                IList<string> afterProcNameList = new List<string>();
                //预设Before还是after的执行时机判断
                string checkBeforeSQL = @"Select ProcName, IsBefore From T_Inf_PlugIn_BaseInfoSave Where BaseInfo = 'Mtype'"; //查询执行计划
                DataTable checkDt = db.ExecuteSQL(checkBeforeSQL);
                for (int checkIdx = 0; checkIdx < checkDt.Rows.Count; checkIdx++)
                {
                    if (AppUtils.ToInt32(checkDt.Rows[checkIdx]["isbefore"]) == 1)
                        beforeProcNameList.Add(checkDt.Rows[checkIdx]["procname"].ToString());
                    else
                        afterProcNameList.Add(checkDt.Rows[checkIdx]["procname"].ToString());

                }
                db.BeginTransaction();
                foreach (string proc in beforeProcNameList)
                {
                    outRe = new HashObject();
                    db.Command.Parameters.Clear();
                    // Before-plug-ins receive param[0] as @ParId and an empty @TypeId.
                    db.AddParameter("@nIsModify", 1);
                    db.AddParameter("@ParId", param[0]);
                    db.AddParameter("@TypeId", "");
                    db.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                    db.AddInputOutputParameter("@ErrMsg", "");
                    updateNo = db.ExecuteOutputParameterProcedureAndReturnValue(proc, out outRe);
                    if (updateNo < 0)
                    {
                        CommonFunc.RollbackTransaction(db);
                        throw new Exception(outRe.GetValue<string>("@ErrMsg", ""));
                    }
                }

                db.Command.Parameters.Clear();
                // The caller's array goes positionally to P_BAS_UpdateM after the plug-in
                // parameters are cleared.
                resultValue = db.ExecuteReturnValueProcedure("P_BAS_UpdateM", param);
                if (resultValue >= 0)
                {
                    foreach (string proc in afterProcNameList)
                    {
                        outRe = new HashObject();
                        db.Command.Parameters.Clear();
                        // After-plug-ins receive param[0] as @TypeId and an empty @ParId, the
                        // opposite slots from the before call.
                        db.AddParameter("@nIsModify", 1);
                        db.AddParameter("@ParId", "");
                        db.AddParameter("@TypeId", param[0]);
                        db.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                        db.AddInputOutputParameter("@ErrMsg", "");
                        updateNo = db.ExecuteOutputParameterProcedureAndReturnValue(proc, out outRe);
                        if (updateNo < 0)
                        {
                            CommonFunc.RollbackTransaction(db);
                            throw new Exception(outRe.GetValue<string>("@ErrMsg", ""));
                        }
                    }
                    CommonFunc.CommitTransaction(db);
                }
                else
                    CommonFunc.RollbackTransaction(db);
            }
            CommonFunc.CheckError(resultValue == -3, "记录修改失败！");
            CommonFunc.CheckError(resultValue == -5, "该记录已被删除，请检查。");
            CommonFunc.CheckError(resultValue == -9, "此记录的编号和全名与其它记录相同，与你的配置不符。\n请更改记录或在基础资料设置模块更改配置。");
            CommonFunc.CheckError(resultValue == -20, "此记录与父记录单位类型不一致，请检查。");
            CommonFunc.CheckError(resultValue == -21, "此记录与子记录单位类型不一致，请检查。");
            return resultValue;
        }

        /// <summary>
        /// 根据ID查询资料信息
        /// </summary>
        /// <param name="ptypeid"></param>
        /// <returns></returns>
        public static IHashObject GetMtypeList(string ptypeid)
        {
            // Returns the Mtype row with this TypeID, as given by SelectFirstRow, as a hash of
            // column values.
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string sql = @"select * from Mtype where TypeID = @TypeId";
                db.AddParameter("@TypeId", ptypeid);

                return db.SelectFirstRow(sql);
            }
        }

        /// <summary>
        /// Passes param positionally to P_JXC_EMPLOYEE_OPERATOR and maps its negative codes; as in
        /// the insert methods, -8 and -2 share one message.
        /// </summary>
        public static int P_Jxc_Employee_Operator(object[] param)
        {
            int resultValue = 0;
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                resultValue = db.ExecuteReturnValueProcedure("P_JXC_EMPLOYEE_OPERATOR", param);
            }
            CommonFunc.CheckError(resultValue == -1, "该记录已被删除，不能再分类。");
            CommonFunc.CheckError(resultValue == -3, "父亲ID号不存在。");
            CommonFunc.CheckError(resultValue == -4, "数据库中已经有相同的记录。");
            CommonFunc.CheckError(resultValue == -5, "该记录已被删除，请检查。");
            CommonFunc.CheckError(resultValue == -8 || resultValue == -2, "该记录父项已被使用，不能再分类。");
            return resultValue;
        }

        /// <summary>
        /// Yields 1 when the id appears in PtypeID of WorkPlan or of WorkPlanAndP, otherwise 0.
        /// Unlike the Check methods, it returns that int rather than a bool.
        /// </summary>
        public static int P_Jxc_OperationPlanUsed(string typeid)
        {
            int resultValue = 0;
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string sql = " IF EXISTS(SELECT 1 FROM WorkPlan WHERE PtypeID = @PtypeId )or EXISTS(SELECT 1 FROM WorkPlanAndP WHERE PtypeID = @PtypeId) select 1 else select 0";
                db.AddParameter("@PtypeId", typeid);

                resultValue = db.ExecuteIntSQL(sql);

            }

            return resultValue;
        }

    }
}
