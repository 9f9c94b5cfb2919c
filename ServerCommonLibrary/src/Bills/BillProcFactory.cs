/*
 * Wraps the bill stored procedures and a set of hand-written queries behind C# methods that return
 * codes, output hashes or DataTables. Instance methods run on the one DbHelper given at
 * construction. They read the procedure's return value or result set and turn negative codes into
 * errMessage text, either from CommonFunc.GetBillMessage or from fixed Chinese strings. Most
 * static query methods copy values out of a HashObject into named parameters, fill missing keys
 * with defaults, usually add the current user's id, and then run one procedure or one SQL text. A
 * few static methods take the caller's helper, so they run on that helper rather than a fresh one.
 */
using System;
using System.Linq;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Common;
using Galbenia.XiWa;
using Galbenia.Web;

namespace ServerCommonLibrary.Bills
{
    /// <summary>
    /// Instance methods run procedures on the shared dbHelper and rely on the caller having added
    /// their parameters first. Static methods open and dispose their own helper.
    /// </summary>
    public class BillProcFactory
    {
        /// <summary>
        /// Every instance method reads its procedure parameters from this one helper. The caller
        /// must add parameters to the same object it passed to the constructor and then call the
        /// wrapper. Parameters added to a different helper never reach the procedure.
        /// </summary>
        private DbHelper dbHelper;

        /// <summary>
        /// The helper is not disposed here. Its owner is responsible for that.
        /// </summary>
        public BillProcFactory(DbHelper dbHelper)
        {
            // Only the reference is kept. Parameters the caller adds to the helper after
            // construction are still seen by the wrappers, because they use this same object when
            // they run.
            this.dbHelper = dbHelper;
        }

        #region 调用过程前的处理

        /// <summary>
        /// True when at least one AuditNdx row for this vchType has a nonzero AuditType. With no
        /// rows, or only AuditType 0 rows, the type counts as not audited.
        /// </summary>
        public bool IsAudit(int vchType)
        {
            // Both branches of the query yield exactly one row, 1 or 0, so the scalar is never
            // empty. vchType is an int, so the formatted text holds only its digits. Example:
            // vchtype 11 with rows of AuditType 0 and 2 makes the exists test true and selects 1.
            string sqlBill = @"if exists(Select 1 From AuditNdx WHERE AuditType <> 0 and vchtype = {0})
                                Select 1
                            Else
                                Select 0";
            // ToInt32 turns the scalar into a number before the comparison. Only 1 gives true, so
            // the 0 branch, or any other value, reads as not audited.
            return AppUtils.ToInt32(dbHelper.ExecuteScalerSQL(string.Format(sqlBill, vchType))) == 1;
        }

        /// <summary>
        /// Gets its answer from the Draft column of the bill's index row, with 4 used as the marker
        /// for a missing row. It returns true whenever the select yields 4. That happens when no
        /// row exists for vchCode, and also when the stored Draft is itself 4. Invoice bills are
        /// answered false before any query runs.
        /// </summary>
        public bool IsAuditBill(int vchCode, int billType)
        {
            // Each bill family keeps its index in its own table (orders, production, inquiry,
            // everything else in DlyNdx), so the table must match billType or the lookup reports
            // "missing".
            string sqlGetBillNum = "";
            // billType is cast to TBillType with no range check. A number that matches none of the
            // listed cases takes the default branch and is looked up in DlyNdx.
            switch ((TBillType)billType)
            {
                case TBillType.Invoice:
                    // Returning here skips the database, so invoice codes are never looked up in
                    // any index table.
                    return false;
                case TBillType.Order:
                    // Order bills are read from DlyNdxOrder. Every branch has the same shape:
                    // select the marker 4 when the code is absent, otherwise select the row's
                    // Draft.
                    sqlGetBillNum = @"if not exists (select 1 from DlyNdxOrder where vchcode = {0}) 
                                    Select 4
                                else
                                    Select Draft From DlyNdxOrder Where VchCode = {0}";
                    break;
                case TBillType.Produce:
                    // Production bills use DlyNdxSc, with the same missing-row marker.
                    sqlGetBillNum = @"if not exists (select 1 from DlyNdxSc where vchcode = {0}) 
                                    Select 4
                                else
                                    Select Draft From DlyNdxSc Where VchCode = {0}";
                    break;
                case TBillType.XunJia:
                    // Inquiry bills use T_XunJia_DlyNdx, with the same missing-row marker.
                    sqlGetBillNum = @"if not exists (select 1 from T_XunJia_DlyNdx where vchcode = {0}) 
                                    Select 4
                                else
                                    Select Draft From T_XunJia_DlyNdx Where VchCode = {0}";
                    break;
                default:
                    // Every other bill type uses DlyNdx, including any TBillType value not listed
                    // above.
                    sqlGetBillNum = @"if not exists (select 1 from DlyNdx where vchcode = {0}) 
                                    Select 4
                                else
                                    Select Draft From DlyNdx Where VchCode = {0}";
                    break;
            }
            // vchCode is formatted as an int into both placeholders. Example: code 1005 absent
            // from DlyNdx selects 4 and gives true. The same code present with Draft 2 selects 2
            // and gives false.
            return dbHelper.ExecuteIntSQL(string.Format(sqlGetBillNum, vchCode)) == 4;
        }

        /// <summary>
        /// Moves the audit trail to a bill's new code when it is saved under a fresh VchCode. It
        /// must run before the old code is reused or deleted, or the trail is orphaned.
        /// </summary>
        public void UpdateAuditProcess(int newVchCode, int oldVchCode, int vchType)
        {
            // The three values are bound as named parameters on the shared helper, and the SQL
            // text refers to them by name. The statement text itself never contains the caller's
            // values.
            dbHelper.AddParameter("@newVchCode", newVchCode);
            dbHelper.AddParameter("@oldVchCode", oldVchCode);
            dbHelper.AddParameter("@VchType", vchType);
            // Every AuditProcess row with the old code and this type is moved. If none match, the
            // update changes nothing and this method raises no error. Rows of other vchtypes that
            // share the old code are left alone.
            string sqlUpdate = @"Update AuditProcess Set VchCode = @newVchCode Where VchCode = @oldVchCode and VchType = @VchType";
            dbHelper.ExecuteNonQuerySQL(sqlUpdate);
        }

        /// <summary>
        /// Removes all trail rows for one bill, matched on both code and type. The parameters are
        /// named, so the order in which they are added does not matter to the statement.
        /// </summary>
        public void DeleteAuditProcess(int vchCode, int vchType)
        {
            dbHelper.AddParameter("@VchType", vchType);
            dbHelper.AddParameter("@VchCode", vchCode);
            // A bill with no trail rows deletes nothing, and the method still returns normally.
            string sqlDelete = @"Delete From AuditProcess Where VchCode = @VchCode and VchType = @VchType";
            dbHelper.ExecuteNonQuerySQL(sqlDelete);
        }

        /// <summary>
        /// Runs p_jxc_GetVchNumber with the parameters the caller prepared and returns the
        /// procedure's output values in retHashObject. numberType decides whether a second query
        /// adds the type's number head and serial format to that same hash.
        /// </summary>
        public DefaultProcReturnValue GetVchNumber(int vchType, GetVchNumberType numberType)
        {
            // retCode and errMessage keep their initial values. The value returned by the
            // procedure call is not stored, so callers read only the hash.
            DefaultProcReturnValue retValue = new DefaultProcReturnValue();
            // The procedure reads whatever parameters the caller has already put on the shared
            // dbHelper. @VchType is added only after this call, so it is meant for the select
            // below and not for the procedure.
            dbHelper.ExecuteOutputParameterProcedureAndReturnValue("p_jxc_GetVchNumber", out retValue.retHashObject);
            // Only the Get mode adds the number prefix and serial format to the output hash. Other
            // modes return just the procedure's outputs.
            if (numberType == GetVchNumberType.Get)
            {
                // Added to the same helper after the procedure has run, for use by the select that
                // follows.
                dbHelper.AddParameter("@VchType", vchType);
                // IsNull turns a missing head or format into an empty string, so both columns
                // always hold text. The filter runs over the rows returned by dbo.GetVchtype().
                string strSQL = "Select IsNull(NumberHead, '') as NumberHead, IsNull(SNFormat, '') as SNFormat From dbo.GetVchtype() Where VchType = @VchType";
                // Only the first row is used, so at most one head and one format reach the hash.
                DataRow row = CommonFunc.ExecuteFirstRowSQL(dbHelper, strSQL);
                // These keys carry the @ prefix, the same form the procedure's output values take
                // in this hash (as @nNewVchcode shows further down). The lower-case column names
                // still resolve, because DataRow lookup by name ignores case when there is no
                // exact match.
                retValue.retHashObject["@SNFormat"] = row["snformat"].ToString();
                retValue.retHashObject["@NumberHead"] = row["numberhead"].ToString();
            }
            // In the other modes the hash holds only what the procedure returned.
            return retValue;
        }

        #endregion

        #region 调用存储过程
        #region 单据基本操作

        /// <summary>
        /// Like the other int wrappers in this region, this hands back the procedure's return value
        /// unchanged and looks up no message. The caller must have added the procedure's parameters
        /// to the shared helper, and it decides what a negative value means.
        /// </summary>
        public int DeleteBill()
        {
            return dbHelper.ExecuteReturnValueProcedure("p_jxc_DeleteBill");
        }

        /// <summary>
        /// Same pattern for p_jxc_deleteDlyndx: the return value passes straight through.
        /// </summary>
        public int P_Jxc_DeleteDlyNdx()
        {
            return dbHelper.ExecuteReturnValueProcedure("p_jxc_deleteDlyndx");
        }

        /// <summary>
        /// Returns the procedure's result set as one DataTable. Any return value the procedure
        /// produces is not read.
        /// </summary>
        public DataTable GetBillNdxData()
        {
            return dbHelper.ExecuteProcedure("P_BS_Jxc_LoadDlyNdx");
        }

        /// <summary>
        /// Detail lines come back as a table from p_jxc_Loaddly, driven by the parameters already
        /// on the shared helper.
        /// </summary>
        public DataTable GetBillDetailData()
        {
            return dbHelper.ExecuteProcedure("p_jxc_Loaddly");
        }

        /// <summary>
        /// One procedure call covers both insert and update. Its return value is the only result,
        /// and no message is looked up.
        /// </summary>
        public int P_Jxc_Dlya_InsertOrupdate()
        {
            return dbHelper.ExecuteReturnValueProcedure("p_jxc_dlya_insertOrupdate");
        }

        /// <summary>
        /// Returns P_Jxc_GatheringDlyAddUpdate's return value as is.
        /// </summary>
        public int P_Jxc_GatheringDlyAddUpdate()
        {
            return dbHelper.ExecuteReturnValueProcedure("P_Jxc_GatheringDlyAddUpdate");
        }

        /// <summary>
        /// Loads invoice lines and keeps both the table and the return code in one
        /// DefaultProcReturnValue. A caller can therefore still inspect the rows when the code is
        /// negative.
        /// </summary>
        public DefaultProcReturnValue P_Xiwa_InvoiceLoadDly()
        {
            DefaultProcReturnValue retValue = new DefaultProcReturnValue();
            int retCode;
            // ExecuteProcedureAndReturnValue delivers the result set and the return value
            // together, so this one call fills both fields below.
            DataTable dataTable = dbHelper.ExecuteProcedureAndReturnValue("P_XIWA_InvoiceLoadDly", out retCode);
            retValue.retCode = retCode;
            retValue.retDataTable = dataTable;
            // On a negative code the table and code are still returned, and message 6052 is
            // attached as the error text.
            if (retCode < 0)
                retValue.errMessage = CommonFunc.GetBillMessage(dbHelper, 6052);
            return retValue;
        }

        /// <summary>
        /// Same shape as P_Xiwa_InvoiceLoadDly, for P_Xiwa_JxcLoadDly. Example: code -3 still
        /// returns the table, and the message is 6052, not a message for 3.
        /// </summary>
        public DefaultProcReturnValue P_Xiwa_JxcLoadDly()
        {
            DefaultProcReturnValue retValue = new DefaultProcReturnValue();
            int retCode;
            DataTable dataTable = dbHelper.ExecuteProcedureAndReturnValue("P_Xiwa_JxcLoadDly", out retCode);
            retValue.retCode = retCode;
            retValue.retDataTable = dataTable;
            if (retCode < 0)
                retValue.errMessage = CommonFunc.GetBillMessage(dbHelper, 6052);
            return retValue;
        }

        /// <summary>
        /// Loads production-bill lines through P_SC_LoadDly. Any negative code is reported with
        /// message 6052.
        /// </summary>
        public DefaultProcReturnValue P_SC_LoadDly()
        {
            DefaultProcReturnValue retValue = new DefaultProcReturnValue();
            int retCode;
            DataTable dataTable = dbHelper.ExecuteProcedureAndReturnValue("P_SC_LoadDly", out retCode);
            retValue.retCode = retCode;
            retValue.retDataTable = dataTable;
            if (retCode < 0)
                retValue.errMessage = CommonFunc.GetBillMessage(dbHelper, 6052);
            return retValue;
        }

        /// <summary>
        /// Loads inquiry-bill lines through P_XunJia_LoadDly, with the same fixed message 6052 on a
        /// negative code.
        /// </summary>
        public DefaultProcReturnValue P_XunJia_LoadDly()
        {
            DefaultProcReturnValue retValue = new DefaultProcReturnValue();
            int retCode;
            DataTable dataTable = dbHelper.ExecuteProcedureAndReturnValue("P_XunJia_LoadDly", out retCode);
            retValue.retCode = retCode;
            retValue.retDataTable = dataTable;
            if (retCode < 0)
                retValue.errMessage = CommonFunc.GetBillMessage(dbHelper, 6052);
            return retValue;
        }

        /// <summary>
        /// Loads the other-lines table through P_Xiwa_JxcLoadOther, with the same code handling as
        /// the loaders above.
        /// </summary>
        public DefaultProcReturnValue P_Xiwa_JxcLoadOther()
        {
            DefaultProcReturnValue retValue = new DefaultProcReturnValue();
            int retCode;
            DataTable dataTable = dbHelper.ExecuteProcedureAndReturnValue("P_Xiwa_JxcLoadOther", out retCode);
            retValue.retCode = retCode;
            retValue.retDataTable = dataTable;
            if (retCode < 0)
                retValue.errMessage = CommonFunc.GetBillMessage(dbHelper, 6052);
            return retValue;
        }

        #endregion
        #region 审核单据时的增删改

        /// <summary>
        /// Audit-time loader with the same result shape: a table, a return code, and message 6052
        /// on any negative code.
        /// </summary>
        public DefaultProcReturnValue P_Xiwa_LoadDlyAudit()
        {
            DefaultProcReturnValue retValue = new DefaultProcReturnValue();
            int retCode;
            DataTable dataTable = dbHelper.ExecuteProcedureAndReturnValue("P_Xiwa_LoadDlyAudit", out retCode);
            retValue.retCode = retCode;
            retValue.retDataTable = dataTable;
            if (retCode < 0)
                retValue.errMessage = CommonFunc.GetBillMessage(dbHelper, 6052);
            return retValue;
        }

        /// <summary>
        /// Returns the procedure's code unchanged and leaves any message lookup to the caller.
        /// </summary>
        public int P_Jxc_DeleteAuditDlyndx()
        {
            return dbHelper.ExecuteReturnValueProcedure("p_jxc_deleteAuditDlyndx");
        }

        /// <summary>
        /// Nothing is returned and no code is read, so no status reaches the caller from this
        /// method.
        /// </summary>
        public void P_SC_DeleteInvoiceDly()
        {
            dbHelper.ExecuteNonQueryProcedure("P_SC_DeleteInvoiceDly");
        }

        /// <summary>
        /// Runs the procedure on the shared helper's parameters and wraps its code in
        /// DefaultRetData. Example: a return of -3005 looks up message 3005. A zero or positive
        /// code leaves errMessage untouched.
        /// </summary>
        public DefaultRetData P_Jxc_DeleteAuditDlyNdxOrder()
        {
            DefaultRetData retValue = new DefaultRetData();
            retValue.retCode = dbHelper.ExecuteReturnValueProcedure("P_Jxc_DeleteAuditDlyNdxOrder");
            if (retValue.retCode < 0)
            {
                // Messages are looked up by the absolute value of the negative code.
                retValue.errMessage = CommonFunc.GetBillMessage(dbHelper, Math.Abs(retValue.retCode));
            }
            return retValue;
        }

        /// <summary>
        /// Production-bill counterpart with the same rule: a negative code looks up the message for
        /// its absolute value.
        /// </summary>
        public DefaultRetData P_Jxc_DeleteAuditDlyNdxSC()
        {
            DefaultRetData retValue = new DefaultRetData();
            retValue.retCode = dbHelper.ExecuteReturnValueProcedure("P_Jxc_DeleteAuditDlyNdxSC");
            if (retValue.retCode < 0)
            {
                retValue.errMessage = CommonFunc.GetBillMessage(dbHelper, Math.Abs(retValue.retCode));
            }
            return retValue;
        }

        /// <summary>
        /// Inquiry-bill counterpart. The message lookup uses the absolute value of a negative code.
        /// </summary>
        public DefaultRetData P_XunJia_DeleteAuditDlyNdx()
        {
            DefaultRetData retValue = new DefaultRetData();
            retValue.retCode = dbHelper.ExecuteReturnValueProcedure("P_XunJia_DeleteAuditDlyNdx");
            if (retValue.retCode < 0)
            {
                retValue.errMessage = CommonFunc.GetBillMessage(dbHelper, Math.Abs(retValue.retCode));
            }
            return retValue;
        }

        /// <summary>
        /// Counterpart for bills kept in DlyNdx, with the same absolute-value message lookup.
        /// </summary>
        public DefaultRetData P_Jxc_DeleteAuditDlyNdx()
        {
            DefaultRetData retValue = new DefaultRetData();
            retValue.retCode = dbHelper.ExecuteReturnValueProcedure("P_Jxc_DeleteAuditDlyNdx");
            if (retValue.retCode < 0)
            {
                retValue.errMessage = CommonFunc.GetBillMessage(dbHelper, Math.Abs(retValue.retCode));
            }
            return retValue;
        }

        /// <summary>
        /// The return value passes through, and no message is attached.
        /// </summary>
        public int P_Jxc_InsertDlyNdxModify()
        {
            return dbHelper.ExecuteReturnValueProcedure("P_Jxc_InsertDlyndxModify");
        }

        #endregion
        #region 单据的增删改

        /// <summary>
        /// Each insert wrapper in this region returns its procedure's return value untouched and
        /// attaches no message, so the caller decides what a negative value means.
        /// </summary>
        public int P_Jxc_InsertDlyNdx()
        {
            return dbHelper.ExecuteReturnValueProcedure("p_jxc_insertdlyndx");
        }

        /// <summary>
        /// Same pattern for P_BS_Jxc_InsertDlyNdx.
        /// </summary>
        public int P_BS_Jxc_InsertDlyNdx()
        {
            return dbHelper.ExecuteReturnValueProcedure("P_BS_Jxc_InsertDlyNdx");
        }

        /// <summary>
        /// Order index insert. The return value passes through.
        /// </summary>
        public int P_Jxc_InsertDlyNdxOrder()
        {
            return dbHelper.ExecuteReturnValueProcedure("p_jxc_insertDlyNdxOrder");
        }

        /// <summary>
        /// Invoice index insert for production bills. The return value passes through.
        /// </summary>
        public int P_SC_InsertInvoiceDlyndx()
        {
            return dbHelper.ExecuteReturnValueProcedure("p_sc_InsertInvoiceDlyndx");
        }

        /// <summary>
        /// Production index insert. The return value is returned unchanged.
        /// </summary>
        public int P_SC_InsertDlyNdx()
        {
            return dbHelper.ExecuteReturnValueProcedure("p_sc_InsertDlyNdx");
        }

        /// <summary>
        /// Inquiry index insert. The return value is returned unchanged.
        /// </summary>
        public int P_XunJia_InsertDlyNdx()
        {
            return dbHelper.ExecuteReturnValueProcedure("P_XunJia_InsertDlyNdx");
        }

        /// <summary>
        /// Returns only the output-parameter hash of p_JXC_GetCurrentTotal.
        /// </summary>
        public IHashObject P_Jxc_GetCurrentTotal()
        {
            IHashObject retHashObj = new HashObject();
            // The out argument replaces the object created above. The procedure's return value is
            // not read here.
            dbHelper.ExecuteOutputParameterProcedureAndReturnValue("p_JXC_GetCurrentTotal", out retHashObj);
            return retHashObj;
        }

        /// <summary>
        /// The update wrappers below mirror the inserts: each passes its procedure's return value
        /// back without a message.
        /// </summary>
        public int P_Jxc_UpdateDlyNdx()
        {
            return dbHelper.ExecuteReturnValueProcedure("P_Jxc_UpdateDlyNdx");
        }

        public int P_BS_Jxc_UpdateDlyNdx()
        {
            return dbHelper.ExecuteReturnValueProcedure("P_BS_Jxc_UpdateDlyNdx");
        }

        public int P_Jxc_UpdateDlyNdxOrder()
        {
            return dbHelper.ExecuteReturnValueProcedure("P_Jxc_UpdateDlyNdxOrder");
        }

        public int P_SC_UpdateDlyNdx()
        {
            return dbHelper.ExecuteReturnValueProcedure("P_SC_UpdateDlyNdx");
        }

        public int P_XunJia_UpdateDlyNdx()
        {
            return dbHelper.ExecuteReturnValueProcedure("P_XunJia_UpdateDlyNdx");
        }

        public int P_SC_UpdateInvoiceDlyndx()
        {
            return dbHelper.ExecuteReturnValueProcedure("P_SC_UpdateInvoiceDlyndx");
        }

        /// <summary>
        /// Runs p_jxc_CheckBillCanModify and returns its code and its outputs. For a negative code
        /// it also returns the message for the code's absolute value. Example: -4011 looks up 4011.
        /// </summary>
        public DefaultRetData CheckBillCanModify()
        {
            DefaultRetData retValue = new DefaultRetData();
            IHashObject retHashObj = new HashObject();
            // The call's result becomes retCode, and the outputs arrive in retHashObj in the same
            // step.
            retValue.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("p_jxc_CheckBillCanModify", out retHashObj);
            // The output hash is cloned so the returned data does not share the helper's hash.
            retValue.rethash = retHashObj.Clone();
            if (retValue.retCode < 0)
            {
                retValue.errMessage = CommonFunc.GetBillMessage(dbHelper, Math.Abs(retValue.retCode));
            }
            return retValue;
        }

        /// <summary>
        /// Same shape as CheckBillCanModify, for p_jxc_createdlyJS: the code, the cloned outputs,
        /// and a message looked up by absolute value when the code is negative.
        /// </summary>
        public DefaultRetData P_Jxc_CreateDlyJS()
        {
            DefaultRetData retValue = new DefaultRetData();
            IHashObject retHashObj = new HashObject();
            retValue.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("p_jxc_createdlyJS", out retHashObj);
            retValue.rethash = retHashObj.Clone();
            if (retValue.retCode < 0)
            {
                retValue.errMessage = CommonFunc.GetBillMessage(dbHelper, Math.Abs(retValue.retCode));
            }
            return retValue;
        }

        /// <summary>
        /// useAuditing only changes the wording of error 2000. It is not sent to the procedure,
        /// which reads the parameters the caller put on the shared helper.
        /// </summary>
        public DefaultRetData P_Fact_CopytoOtherDraft(bool useAuditing)
        {
            DefaultRetData retValue = new DefaultRetData();
            IHashObject retHashObj = new HashObject();
            // The outputs are cloned before the code is examined, so rethash is filled on failure
            // as well as on success.
            retValue.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Fact_CopytoOtherDraft", out retHashObj);
            retValue.rethash = retHashObj.Clone();
            if (retValue.retCode < 0)
            {
                // Code 2000 means the source bill is gone. Its wording depends on whether auditing
                // is on (deleted or un-audited) or off (deleted). Every other negative code gets
                // one generic database message.
                if (Math.Abs(retValue.retCode) == 2000)
                {
                    // Example: -2000 with useAuditing true gives the deleted-or-un-audited text
                    // ending in "(-2000)". -2000 with useAuditing false gives the deleted text.
                    // -17 gives the generic database text.
                    if (useAuditing)
                        retValue.errMessage = string.Format("当前单据已被删除或反审核，不能生成其他单据。({0})", retValue.retCode.ToString());
                    else
                        retValue.errMessage = string.Format("当前单据不存在，可能已被其他用户删除，不能生成其他单据。({0})", retValue.retCode.ToString());
                }
                else
                    retValue.errMessage = "数据库出错，生成单据失败。";
            }
            else
            {
                // On success retCode is overwritten with the new bill's code from @nNewVchcode, so
                // callers read retCode as that code and not as a status.
                retValue.retCode = retHashObj.GetValue<int>("@nNewVchcode");
            }
            return retValue;
        }

        #endregion
        #region 生产订单 委外合同 委外单 委外回冲

        /// <summary>
        /// Inserts production lines. A negative code takes the message for its absolute value, as
        /// in the delete wrappers.
        /// </summary>
        public DefaultRetData P_SC_InsertDly()
        {
            DefaultRetData retValue = new DefaultRetData();
            retValue.retCode = dbHelper.ExecuteReturnValueProcedure("p_sc_insertdly");
            if (retValue.retCode < 0)
            {
                retValue.errMessage = CommonFunc.GetBillMessage(dbHelper, Math.Abs(retValue.retCode));
            }
            return retValue;
        }

        /// <summary>
        /// Invoice-line counterpart for production bills, with the same code handling.
        /// </summary>
        public DefaultRetData P_SC_InsertInvoiceDly()
        {
            DefaultRetData retValue = new DefaultRetData();
            retValue.retCode = dbHelper.ExecuteReturnValueProcedure("P_SC_InsertInvoiceDly");
            if (retValue.retCode < 0)
            {
                retValue.errMessage = CommonFunc.GetBillMessage(dbHelper, Math.Abs(retValue.retCode));
            }
            return retValue;
        }

        #endregion
        #region 单据审核

        /// <summary>
        /// Example: a return of -1 becomes -1002 with message 1002. A return of -5 stays -5 with no
        /// text. Zero or a positive value passes through unchanged.
        /// </summary>
        public DefaultRetData P_Jxc_CheckVch()
        {
            DefaultRetData retValue = new DefaultRetData();
            retValue.retCode = dbHelper.ExecuteReturnValueProcedure("P_Jxc_CheckVch");
            // Only -1 is remapped, to message 1002. Other negative codes are returned as they are,
            // with no errMessage.
            if (retValue.retCode == -1)
            {
                retValue.retCode = -1002;
                // Math.Abs(-1002) is 1002, the message number the code was just remapped to.
                retValue.errMessage = CommonFunc.GetBillMessage(dbHelper, Math.Abs(retValue.retCode));
            }
            return retValue;
        }

        /// <summary>
        /// Example: -1 becomes -8302 with message 8302. Every other code is returned as the
        /// procedure gave it.
        /// </summary>
        public DefaultRetData P_Jxc_Audit()
        {
            DefaultRetData retValue = new DefaultRetData();
            retValue.retCode = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
            // Only -1 is remapped, to message 8302. Other negative codes pass through without a
            // message.
            if (retValue.retCode == -1)
            {
                retValue.retCode = -8302;
                retValue.errMessage = CommonFunc.GetBillMessage(dbHelper, Math.Abs(retValue.retCode));
            }
            return retValue;
        }

        #endregion
        #region 单据状态

        /// <summary>
        /// Example: -7 looks up the message for -7, not for 7. -101 ends with the fixed
        /// deleted-order text. Zero and positive codes get no message.
        /// </summary>
        public DefaultRetData P_Jxc_UserFinishOrder()
        {
            DefaultRetData retValue = new DefaultRetData();
            retValue.retCode = dbHelper.ExecuteReturnValueProcedure("P_Jxc_UserFinishOrder");
            // Unlike the delete wrappers, the message is looked up with the signed code. The -101
            // check below runs afterwards and replaces it.
            if (retValue.retCode < 0)
                retValue.errMessage = CommonFunc.GetBillMessage(dbHelper, retValue.retCode);
            if (retValue.retCode == -101)
                retValue.errMessage = "中止订单出现错误，该订单可能已被删除。";
            return retValue;
        }

        /// <summary>
        /// Example: -103 first gets the table message for -103 and then the fixed text about being
        /// used by process bills. -50 keeps only the table message.
        /// </summary>
        public DefaultRetData P_Sc_UserFinishBill()
        {
            DefaultRetData retValue = new DefaultRetData();
            retValue.retCode = dbHelper.ExecuteReturnValueProcedure("P_SC_UserFinishBill");
            // The generic lookup runs first and the specific codes below overwrite it. Keep this
            // order so the fixed texts win.
            if (retValue.retCode < 0)
                retValue.errMessage = CommonFunc.GetBillMessage(dbHelper, retValue.retCode);
            if (retValue.retCode == -1)
                retValue.errMessage = "操作数据库失败。";
            if (retValue.retCode == -101)
                retValue.errMessage = "处理单据时出现错误，该单据可能已被删除或反审核。";
            if (retValue.retCode == -102)
                retValue.errMessage = "单据不是手工中止执行的，不能恢复。";
            if (retValue.retCode == -103)
                retValue.errMessage = "单据已被工序类单据选用，不能继续。";
            return retValue;
        }

        /// <summary>
        /// Example: -104 yields the already-finished text, while -200 returns with errMessage
        /// unset.
        /// </summary>
        public DefaultRetData P_XunJia_UserFinishBill()
        {
            DefaultRetData retValue = new DefaultRetData();
            retValue.retCode = dbHelper.ExecuteReturnValueProcedure("P_XunJia_UserFinishBill");
            // Only -101 to -105 get a message. Any other negative code leaves errMessage empty, so
            // callers must check retCode and not the message.
            if (retValue.retCode < 0)
            {
                switch (retValue.retCode)
                {
                    case -101:
                        retValue.errMessage = "单据没有被中止执行，不能执行恢复操作。";
                        break;
                    case -102:
                        retValue.errMessage = "单据已中止执行，不能再次中止。";
                        break;
                    case -103:
                        retValue.errMessage = "操作失败，单据可能已被删除。";
                        break;
                    case -104:
                        retValue.errMessage = "单据已完成。";
                        break;
                    case -105:
                        retValue.errMessage = "单据已变更，不能继续。";
                        break;
                    default:
                        break;
                }
            }
            return retValue;
        }

        #endregion
        #region 凭证处理

        /// <summary>
        /// Positive codes are returned with no message. Example: 0 and -5 both get the no-voucher
        /// text, and only -6052 gets the deleted-bill text.
        /// </summary>
        public DefaultRetData P_CW_ConverVchcode()
        {
            DefaultRetData retData = new DefaultRetData();
            retData.retCode = dbHelper.ExecuteReturnValueProcedure("P_CW_ConverVchcode");
            // Zero is treated like a failure here, meaning no voucher. Only -6052 means the bill
            // itself is gone.
            if (retData.retCode <= 0)
            {
                switch (retData.retCode)
                {
                    case -6052:
                        retData.errMessage = "不能调阅凭证，单据可能已被其他用户删除。";
                        break;
                    default:
                        retData.errMessage = "没有对应凭证，原因可能是月末生成凭证、系统配置为不自动接收凭证等。";
                        break;
                }
            }
            return retData;
        }

        #endregion

        #region 跳入单据

        /// <summary>
        /// Void wrapper: the procedure runs on the shared helper's parameters, and no return value
        /// or result set is read.
        /// </summary>
        public void P_Jxc_RefreshOrder()
        {
            dbHelper.ExecuteNonQueryProcedure("p_jxc_RefreshOrder");
        }

        /// <summary>
        /// Same void pattern for p_jxc_setorderstate.
        /// </summary>
        public void P_Jxc_SetOrderState()
        {
            dbHelper.ExecuteNonQueryProcedure("p_jxc_setorderstate");
        }

        #endregion
        #region 处理其他类单据

        /// <summary>
        /// Runs P_SC_SetSourceBillOver for its side effect only. Nothing is returned.
        /// </summary>
        public void P_SC_SetSourceBillOver()
        {
            dbHelper.ExecuteNonQueryProcedure("P_SC_SetSourceBillOver");
        }

        #endregion
        #region 插入结算单时处理的逻辑

        /// <summary>
        /// Runs SY_SaveToGatheringDly for its side effect. No status comes back.
        /// </summary>
        public void SY_SaveToGatheringDly()
        {
            dbHelper.ExecuteNonQueryProcedure("SY_SaveToGatheringDly");
        }

        /// <summary>
        /// Each settlement reader below returns one procedure's result set as a DataTable, using
        /// the parameters already on the shared helper.
        /// </summary>
        public DataTable SY_GetJieOneGathering()
        {
            return dbHelper.ExecuteProcedure("sy_GetJieOneGathering");
        }

        public DataTable P_Jxc_LoadJieSuanData()
        {
            return dbHelper.ExecuteProcedure("P_Jxc_LoadJieSuanData");
        }

        public DataTable SY_GetVocherBalance()
        {
            return dbHelper.ExecuteProcedure("sy_GetVocherBalance");
        }

        /// <summary>
        /// The WLHX readers run procedures separate from the plain readers above, with the same
        /// calling pattern.
        /// </summary>
        public DataTable p_jxc_LoadJieSuanDataWLHX()
        {
            return dbHelper.ExecuteProcedure("p_jxc_LoadJieSuanDataWLHX");
        }

        public DataTable SY_GetVocherBalanceWLHX()
        {
            return dbHelper.ExecuteProcedure("sy_GetVocherBalanceWLHX");
        }

        public DataTable P_Jxc_GetBuyFeeAllotBalance()
        {
            return dbHelper.ExecuteProcedure("p_jxc_GetBuyFeeAllotBalance");
        }

        /// <summary>
        /// Returns the result set of P_WeiWai_GetAllotBalance using the shared helper's parameters.
        /// </summary>
        public DataTable P_WeiWai_GetAllotBalance()
        {
            return dbHelper.ExecuteProcedure("P_WeiWai_GetAllotBalance");
        }

        #endregion
        #region 配方

        /// <summary>
        /// Static and self-contained. It binds product, unit and tax, reads the formula rows,
        /// evaluates each row's formula text in memory, and writes each result back into the same
        /// table before returning it.
        /// </summary>
        public static DataTable GetFormulaData(string ptypeid, int unit, double taxrate)
        {
            // This opens its own connection, so it does not join any transaction held by a
            // caller's helper.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@ptype", ptypeid);
                dbHelper.AddParameter("@nUnit", unit);
                dbHelper.AddParameter("@tax", taxrate);
                // The loop below addresses columns by position, not by name, so any reordering of
                // this procedure's output columns would change what is read and written.
                DataTable dtSource = dbHelper.ExecuteProcedure("P_BS_GetPtypeFormula");
                // ok is passed by reference to GetFormulaValue for every row and is never reset
                // between rows.
                bool ok = false;

                // Column 4 holds the formula text and column 5 receives its value. A row whose
                // formula fails to evaluate gets 0, and the loop carries on, so one bad formula
                // never aborts the table. The ok flag is not checked.
                for (int i = 0; i < dtSource.Rows.Count; i++)
                {
                    try
                    {
                        // The evaluated text is parsed to double, cast to decimal, and written
                        // back as the decimal's string. A value outside decimal's range makes the
                        // cast throw, and the catch turns it into 0 for that row.
                        dtSource.Rows[i][5] = ((decimal)Func.StringToDouble(Function.GetFormulaValue(dtSource.Rows[i][4].ToString(), ref ok, false), 6)).ToString();
                    }
                    catch (Exception)
                    {
                        dtSource.Rows[i][5] = 0;
                    }
                }
                // The table is returned after the using block has disposed the helper. A DataTable
                // holds its rows in memory, so it stays usable.
                return dtSource;
            }
        }

        #endregion

        #region 采购需求单

        /// <summary>
        /// Passes the whole array to the helper's ExecuteProcedure overload. Nothing is added by
        /// name here.
        /// </summary>
        public DataTable P_BS_Base_GetWantBuyBillData(object[] param)
        {
            return dbHelper.ExecuteProcedure("P_BS_BASE_GetWantBuyBillData", param);
        }

        #endregion

        #region 询价单

        /// <summary>
        /// The dbHelper parameter hides the field of the same name, so this method runs on the
        /// helper passed in, not the one given to the constructor. A missing hash key is sent as an
        /// empty string.
        /// </summary>
        public DataTable P_BS_Base_GetAskPriceBillData(DbHelper dbHelper, IHashObject param)
        {
            dbHelper.AddParameter("@btypeid", param.GetValue<string>("STypeId", ""));
            // The operator comes from CurrentUser, not from param.
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@begindata", param.GetValue<string>("BeginDate", ""));
            dbHelper.AddParameter("@endData", param.GetValue<string>("EndDate", ""));
            return dbHelper.ExecuteProcedure("P_BS_BASE_GetAskPriceBillData");
        }

        #endregion
        #region 稀蛙

        /// <summary>
        /// The configuration readers below each return one procedure result set and send no
        /// parameters of their own.
        /// </summary>
        public DataTable GetVchTypeTitleConfig()
        {
            return dbHelper.ExecuteProcedure("P_XIWA_GetVchTypeTitleConfig");
        }

        public DataTable GetVchTypeColumnConfig()
        {
            return dbHelper.ExecuteProcedure("P_XIWA_GetVchTypeColumnConfig");
        }

        public DataTable GetFreeDomConfig()
        {
            return dbHelper.ExecuteProcedure("P_Jxc_GetFreeDomConfig");
        }

        /// <summary>
        /// The instance form with no arguments. A static overload of the same name further down
        /// binds its own parameters and returns every result set.
        /// </summary>
        public DataTable P_Jxc_GetBillTemplateList()
        {
            return dbHelper.ExecuteProcedure("P_Jxc_GetBillTemplateList");
        }

        /// <summary>
        /// Runs the same procedure as QueryPtypeProdureList further down, but with the shared
        /// helper's parameters.
        /// </summary>
        public DataTable P_Jxc_GetPtypeProduceList()
        {
            return dbHelper.ExecuteProcedure("P_Jxc_GetPtypeProduceList");
        }

        /// <summary>
        /// Returns the result set of P_XIWA_VchAssAcnt. P_Xiwa_VchAssAcntExecute runs the same
        /// procedure to read its return code.
        /// </summary>
        public DataTable P_Xiwa_VchAssAcnt()
        {
            return dbHelper.ExecuteProcedure("P_XIWA_VchAssAcnt");
        }

        public ServerCommonLibrary.Common.DefaultRetData P_Xiwa_VchAssAcntExecute()
        {
            ServerCommonLibrary.Common.DefaultRetData retData = new ServerCommonLibrary.Common.DefaultRetData();
            // This calls the same procedure as P_Xiwa_VchAssAcnt but reads its return value
            // instead of its result set. Codes -9220 to -9226 have fixed texts, and anything else
            // falls back to the bill message table using the signed code.
            retData.retCode = this.dbHelper.ExecuteReturnValueProcedure("P_XIWA_VchAssAcnt");
            if (retData.retCode < 0)
            {
                switch (retData.retCode)
                {
                    case -9220:
                        retData.errMessage = "单据所在的进销存期间已经结账，不能再在单据处修改，请直接修改凭证。(-9220)";
                        break;
                    case -9221:
                        retData.errMessage = "单据对应的凭证已经被审核，不能再修改。(-9221)";
                        break;
                    case -9222:
                        retData.errMessage = "单据对应的凭证已经被出纳签字，不能再修改。(-9222)";
                        break;
                    case -9223:
                        retData.errMessage = "单据对应的凭证是合并凭证，不能修改。(-9223)";
                        break;
                    case -9224:
                        retData.errMessage = "单据对应的凭证已经标错，不能修改。(-9224)";
                        break;
                    case -9225:
                        retData.errMessage = "核算项目被删除或分类，不能保存。(-9225)";
                        break;
                    case -9226:
                        retData.errMessage = "单据对应的凭证已经作废，不能修改。(-9226)";
                        break;
                    default:
                        // Example: -9223 gets the merged-voucher text, while -42 falls back to the
                        // table message for -42, with the sign kept.
                        retData.errMessage = CommonFunc.GetBillMessage(this.dbHelper, retData.retCode);
                        break;
                }
            }
            return retData;
        }

        /// <summary> 调用存储过程验证打印密码
        /// </summary>  
        public int CheckPrintPassNull()
        {
            // The return value of P_GBL_PrintPassword is passed back unchanged, and its meaning is
            // left to the caller.
            return dbHelper.ExecuteReturnValueProcedure("P_GBL_PrintPassword");
        }
        #endregion

        #region 新询价模块

        /// <summary>
        /// Unlike most static methods here, this runs on the helper the caller passes and sends
        /// procParam as the parameter values.
        /// </summary>
        public static bool P_BS_T_XunJia_AskDly_Add(object[] procParam, DbHelper dbHelper)
        {
            // Any non-negative affected count counts as success.
            return (dbHelper.ExecuteNonQueryProcedure("P_BS_T_XunJia_AskDly_Add", procParam) >= 0);
        }

        /// <summary>
        /// Inserts an inquiry index through the caller's helper and returns the procedure's code.
        /// </summary>
        public static int P_BS_T_XunJia_AskNdx_Add(object[] procParam, DbHelper dbHelper)
        {
            int retCode = 0;
            retCode = dbHelper.ExecuteReturnValueProcedure("P_BS_T_XunJia_AskNdx_Add", procParam);
            // Only -1 is reported as a failure. Any other code, including other negatives, is
            // returned to the caller.
            CommonFunc.CheckError(retCode == -1, string.Format("询价单添加失败。"));
            return retCode;
        }

        /// <summary>
        /// Update counterpart. It makes the same -1 check, with the update-failed text, and returns
        /// the code.
        /// </summary>
        public static int P_BS_T_XunJia_AskNdx_Update(object[] procParam, DbHelper dbHelper)
        {
            int retCode = 0;
            retCode = dbHelper.ExecuteReturnValueProcedure("P_BS_T_XunJia_AskNdx_Update", procParam);
            CommonFunc.CheckError(retCode == -1, string.Format("询价单修改失败。"));
            return retCode;
        }

        /// <summary>
        /// Runs on the caller's helper and returns every result set from ExecuteProcedureEx as an
        /// array.
        /// </summary>
        public static DataTable[] P_BS_XJ_GetXunJiaDetail(DbHelper dbHelper, HashObject queryParams)
        {
            // A null or empty id is sent as "00000", the same value the SQL in BillQueryBill
            // treats as "no filter".
            string stypeid = string.IsNullOrEmpty(queryParams.GetValue<string>("STypeId")) ? "00000" : queryParams.GetValue<string>("STypeId");
            string ptypeid = string.IsNullOrEmpty(queryParams.GetValue<string>("PTypeId")) ? "00000" : queryParams.GetValue<string>("PTypeId");

            dbHelper.AddParameter("@btypeid", stypeid);
            dbHelper.AddParameter("@ptypeid", ptypeid);
            // The dates are read without a default, unlike the ids above.
            dbHelper.AddParameter("@begindate", queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@enddate", queryParams.GetValue<string>("EndDate"));
            // The current user is sent as @szOperator here, not as @OperatorID.
            dbHelper.AddParameter("@szOperator", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_BS_XJ_GetXunJiaDetail");
        }

        #endregion

        #region 客户订单 客户合同

        /// <summary>
        /// Opens its own helper and binds eleven named parameters. All but the operator come from
        /// param, with "" for a missing key, and vchtype is sent as text.
        /// </summary>
        public static DataTable P_JXC_GetOrderBillList(HashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@vchtype", param.GetValue<string>("vchtype", ""));
                dbHelper.AddParameter("@szbegindate", param.GetValue<string>("BeginDate", ""));
                dbHelper.AddParameter("@szenddate", param.GetValue<string>("EndDate", ""));
                dbHelper.AddParameter("@szbtypeid", param.GetValue<string>("BTypeId", ""));
                dbHelper.AddParameter("@szetypeid", param.GetValue<string>("ETypeId", ""));
                dbHelper.AddParameter("@szktypeid", param.GetValue<string>("KTypeId", ""));
                dbHelper.AddParameter("@szptypeid", param.GetValue<string>("PTypeId", ""));
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@custom1", param.GetValue<string>("Custom1", ""));
                dbHelper.AddParameter("@BillNumber", param.GetValue<string>("BillNumber", ""));
                dbHelper.AddParameter("@MtypeId", param.GetValue<string>("MTypeId", ""));
                return dbHelper.ExecuteProcedure("P_JXC_GetOrderBillList");
            }
        }

        public static DataTable[] P_Jxc_GetBillTemplateList(DbHelper dbHelper, HashObject param)
        {
            dbHelper.AddParameter("@lMode", param.GetValue<int>("lMode"));
            dbHelper.AddParameter("@Vchtype", param.GetValue<int>("VchType"));
            dbHelper.AddParameter("@Custom1", param.GetValue<string>("ModeNum"));
            dbHelper.AddParameter("@Custom2", param.GetValue<string>("ModeNam"));
            dbHelper.AddParameter("@szPtypeID", param.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szComment", param.GetValue<string>("Comment"));
            dbHelper.AddParameter("@Custom3", param.GetValue<int>("Custom3"));
            dbHelper.AddParameter("@szOperator", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_Jxc_GetBillTemplateList");
        }

        public static DataTable P_JXC_GetOrderBillListByLimit(HashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@vchtype", param.GetValue<string>("vchtype", ""));
                dbHelper.AddParameter("@szbegindate", param.GetValue<string>("BeginDate", ""));
                dbHelper.AddParameter("@szenddate", param.GetValue<string>("EndDate", ""));
                dbHelper.AddParameter("@szbtypeid", param.GetValue<string>("BTypeId", ""));
                dbHelper.AddParameter("@szetypeid", param.GetValue<string>("ETypeId", ""));
                dbHelper.AddParameter("@szktypeid", param.GetValue<string>("KTypeId", ""));
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@custom1", param.GetValue<string>("Custom1", ""));
                dbHelper.AddParameter("@MtypeId", param.GetValue<string>("MTypeId", ""));
                return dbHelper.ExecuteProcedure("p_jxc_GetOrderBillListByLimit");
            }
        }

        public static DataTable P_JXC_GetOrderBillListBySale(HashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@vchtype", param.GetValue<string>("vchtype", ""));
                dbHelper.AddParameter("@szbegindate", param.GetValue<string>("BeginDate", ""));
                dbHelper.AddParameter("@szenddate", param.GetValue<string>("EndDate", ""));
                dbHelper.AddParameter("@sztodate", param.GetValue<string>("DeliveryDate", ""));
                dbHelper.AddParameter("@szbtypeid", param.GetValue<string>("BTypeId", ""));
                dbHelper.AddParameter("@szetypeid", param.GetValue<string>("ETypeId", ""));
                dbHelper.AddParameter("@szktypeid", param.GetValue<string>("KTypeId", ""));
                dbHelper.AddParameter("@szptypeid", param.GetValue<string>("PTypeId", ""));
                dbHelper.AddParameter("@Custom01", param.GetValue<string>("UserDefined01", ""));
                dbHelper.AddParameter("@Custom02", param.GetValue<string>("UserDefined02", ""));
                dbHelper.AddParameter("@Custom03", param.GetValue<string>("UserDefined03", ""));
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@custom1", param.GetValue<string>("Custom1", ""));
                dbHelper.AddParameter("@BillNumber", param.GetValue<string>("BillNumber", ""));
                dbHelper.AddParameter("@sourcevchtype", param.GetValue<string>("sourcevchtype", ""));
                dbHelper.AddParameter("@MtypeId", param.GetValue<string>("MTypeId", ""));
                return dbHelper.ExecuteProcedure("p_jxc_GetOrderBillListBySale");
            }
        }

        public static DataTable P_JXC_GetIniGoodsStockBill(HashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@vchtype", param.GetValue<string>("vchtype", ""));
                dbHelper.AddParameter("@szbegindate", param.GetValue<string>("BeginDate", ""));
                dbHelper.AddParameter("@szenddate", param.GetValue<string>("EndDate", ""));
                dbHelper.AddParameter("@szbtypeid", param.GetValue<string>("STypeId", ""));
                dbHelper.AddParameter("@szetypeid", param.GetValue<string>("ETypeId", ""));
                dbHelper.AddParameter("@szptypeid", param.GetValue<string>("PTypeId", ""));
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@BillNumber", param.GetValue<string>("BillNumber", ""));
                dbHelper.AddParameter("@MtypeId", param.GetValue<string>("MTypeId", ""));
                return dbHelper.ExecuteProcedure("p_jxc_GetIniGoodsStockBill");
            }
        }

        /// <summary>
        /// Runs p_jxc_GetGxBillNdx. Both "number" and "BillNumber" are read and sent as separate
        /// parameters.
        /// </summary>
        public static DataTable P_JXC_GetGxBillList(HashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@vchtype", param.GetValue<string>("vchtype", ""));
                dbHelper.AddParameter("@sourcevchtype", param.GetValue<string>("sourcevchtype", ""));
                dbHelper.AddParameter("@szbegindate", param.GetValue<string>("BeginDate", ""));
                dbHelper.AddParameter("@szenddate", param.GetValue<string>("EndDate", ""));
                dbHelper.AddParameter("@szptypeid", param.GetValue<string>("PTypeId", ""));
                dbHelper.AddParameter("@szwtypeid", param.GetValue<string>("WTypeId", ""));
                dbHelper.AddParameter("@szgzTypeid", param.GetValue<string>("GZTypeId", ""));
                dbHelper.AddParameter("@szgxTypeid", param.GetValue<string>("GXTypeId", ""));
                dbHelper.AddParameter("@sznumber", param.GetValue<string>("number", ""));
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@BillNumber", param.GetValue<string>("BillNumber", ""));
                return dbHelper.ExecuteProcedure("p_jxc_GetGxBillNdx");
            }
        }

        /// <summary>
        /// 计划被委外物料表
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable P_jxc_DlyNdxWeiWaiDraw(HashObject param)
        {
            // Checked is sent as the int @lmode, 0 when missing. The rest are text filters with ""
            // defaults.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@vchtype", param.GetValue<string>("vchtype", ""));
                dbHelper.AddParameter("@sourcevchtype", param.GetValue<string>("sourcevchtype", ""));
                dbHelper.AddParameter("@szptypeid", param.GetValue<string>("PTypeId", ""));
                dbHelper.AddParameter("@szbtypeid", param.GetValue<string>("BTypeId", ""));
                dbHelper.AddParameter("@szbegindate", param.GetValue<string>("BeginDate", ""));
                dbHelper.AddParameter("@szenddate", param.GetValue<string>("EndDate", ""));
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@BillNumber", param.GetValue<string>("BillNumber", ""));
                dbHelper.AddParameter("@lmode", param.GetValue<int>("Checked", 0));
                return dbHelper.ExecuteProcedure("P_jxc_DlyNdxWeiWaiDraw");
            }
        }

        /// <summary>
        /// 已被委外物料表
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable P_jxc_DlyNdxWeiWaiQuery(HashObject param)
        {
            // Sends "" for a missing vchtype or sourcevchtype. P_Jxc_DlyNdxWeiWaiQuery, a separate
            // method whose name differs only in case, sends the same keys but defaults both types
            // to "0".
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@vchtype", param.GetValue<string>("vchtype", ""));
                dbHelper.AddParameter("@sourcevchtype", param.GetValue<string>("sourcevchtype", ""));
                dbHelper.AddParameter("@szptypeid", param.GetValue<string>("PTypeId", ""));
                dbHelper.AddParameter("@szbtypeid", param.GetValue<string>("BTypeId", ""));
                dbHelper.AddParameter("@szbegindate", param.GetValue<string>("BeginDate", ""));
                dbHelper.AddParameter("@szenddate", param.GetValue<string>("EndDate", ""));
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@BillNumber", param.GetValue<string>("BillNumber", ""));
                return dbHelper.ExecuteProcedure("P_jxc_DlyNdxWeiWaiQuery");
            }
        }

        /// <summary>
        /// Sends the same eleven parameters as P_JXC_GetOrderBillList, to
        /// P_JXC_GetOrderBillListByCommission.
        /// </summary>
        public static DataTable P_JXC_GetOrderBillListByCommission(HashObject param)
        {

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@vchtype", param.GetValue<string>("vchtype", ""));
                dbHelper.AddParameter("@szbegindate", param.GetValue<string>("BeginDate", ""));
                dbHelper.AddParameter("@szenddate", param.GetValue<string>("EndDate", ""));
                dbHelper.AddParameter("@szbtypeid", param.GetValue<string>("BTypeId", ""));
                dbHelper.AddParameter("@szetypeid", param.GetValue<string>("ETypeId", ""));
                dbHelper.AddParameter("@szktypeid", param.GetValue<string>("KTypeId", ""));
                dbHelper.AddParameter("@szptypeid", param.GetValue<string>("PTypeId", ""));
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@custom1", param.GetValue<string>("Custom1", ""));
                dbHelper.AddParameter("@BillNumber", param.GetValue<string>("BillNumber", ""));
                dbHelper.AddParameter("@MtypeId", param.GetValue<string>("MTypeId", ""));
                return dbHelper.ExecuteProcedure("P_JXC_GetOrderBillListByCommission");
            }
        }

        #endregion

        #region 采购合同 采购订单

        /// <summary>
        /// Builds the purchase bill list with the mode converted from a bool to text. The other
        /// filters default to "".
        /// </summary>
        public static DataTable P_Jxc_GetBuyBillList(HashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The procedure expects the mode as the text "1" or "0", not a bool. A missing
                // LMode gives "0".
                string c_cMode = (param.GetValue<bool>("LMode", false)) ? "1" : "0";
                dbHelper.AddParameter("@vchtype", param.GetValue<string>("vchtype", ""));
                dbHelper.AddParameter("@szbegindate", param.GetValue<string>("BeginDate", ""));
                dbHelper.AddParameter("@szenddate", param.GetValue<string>("EndDate", ""));
                dbHelper.AddParameter("@szbtypeid", param.GetValue<string>("BTypeId", ""));
                dbHelper.AddParameter("@szptypeid", param.GetValue<string>("PTypeId", ""));
                dbHelper.AddParameter("@cMode", c_cMode);
                dbHelper.AddParameter("@BillNumber", param.GetValue<string>("BillNumber", ""));
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@MtypeId", param.GetValue<string>("MTypeId", ""));
                return dbHelper.ExecuteProcedure("P_JXC_GetBuyBillList");
            }
        }

        #endregion

        #region 调配入库 调配出库

        /// <summary>
        /// Binds the allot query with CheckSelBill fixed at 0. BillQueryBill calls the same
        /// procedure for vchtype 21 with different defaults and a CheckSelBill taken from a right.
        /// </summary>
        public static DataTable P_JXC_DlyNdxQueryAllot(HashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // showqty is read as a bool with no default.
                dbHelper.AddParameter("@ShowFinishQty", param.GetValue<bool>("showqty"));
                dbHelper.AddParameter("@vchtype", param.GetValue<int>("vchtype", 0));
                dbHelper.AddParameter("@szbegindate", param.GetValue<string>("BeginDate", ""));
                dbHelper.AddParameter("@szenddate", param.GetValue<string>("EndDate", ""));
                dbHelper.AddParameter("@szptypeid", param.GetValue<string>("PTypeId", ""));
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@CheckSelBill", 0);
                // LoadType defaults to 0 here, whereas BillQueryBill's type-21 branch defaults it
                // to 10.
                dbHelper.AddParameter("@LoadType", param.GetValue<int>("isbuysalevchtype", 0));
                dbHelper.AddParameter("@BillNumber", param.GetValue<string>("BillNumber", ""));
                dbHelper.AddParameter("@MtypeId", param.GetValue<string>("MTypeId", ""));
                return dbHelper.ExecuteProcedure("P_JXC_DlyNdxQueryAllot");
            }
        }

        #endregion

        #region 采购入库/退货单 进货发票 销售出库/退货单 销售发票 无订单领用/退料 工序类单据 生产领料单 生产退料单 生产完工单 生产订单 销售订单 采购订单 采购合同 客户合同 客户订单

        /// <summary>
        /// CMode defaults to "N" and LMode to "2". BillQueryBill's limited path to the same kind of
        /// query defaults CMode to "Y".
        /// </summary>
        public static DataTable P_JXC_DlyNdxQueryLimitBasicLimit(HashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@cMode", param.GetValue<string>("CMode", "N"));
                dbHelper.AddParameter("@lMode", param.GetValue<string>("LMode", "2"));
                dbHelper.AddParameter("@szBTypeID", param.GetValue<string>("BTypeId", ""));
                dbHelper.AddParameter("@szETypeID", param.GetValue<string>("ETypeId", ""));
                dbHelper.AddParameter("@szPTypeID", param.GetValue<string>("PTypeId", ""));
                dbHelper.AddParameter("@szDTypeID", param.GetValue<string>("DTypeId", ""));
                dbHelper.AddParameter("@szKTypeID", param.GetValue<string>("KTypeId", ""));
                dbHelper.AddParameter("@VchType", param.GetValue<string>("vchtype", ""));
                dbHelper.AddParameter("@szBillNumber", param.GetValue<string>("BillNumber", ""));
                dbHelper.AddParameter("@szSummary", param.GetValue<string>("Summary", ""));
                dbHelper.AddParameter("@szComment", param.GetValue<string>("Comment", ""));
                dbHelper.AddParameter("@szBeginDate", param.GetValue<string>("BeginDate", ""));
                dbHelper.AddParameter("@szEndDate", param.GetValue<string>("EndDate", ""));
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@custom1", param.GetValue<string>("Custom1", ""));
                dbHelper.AddParameter("@MtypeId", param.GetValue<string>("MTypeId", ""));
                return dbHelper.ExecuteProcedure("P_JXC_DlyNdxQueryLimitBasicLimit");
            }
        }

        /// <summary>
        /// Extends the basic query with the source type, a second bill-number parameter, three
        /// user-defined fields, settlement, and a second custom value.
        /// </summary>
        public static DataTable P_JXC_DlyNdxQueryBasicLimit(HashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@cMode", param.GetValue<string>("CMode", "N"));
                dbHelper.AddParameter("@lMode", param.GetValue<string>("LMode", "2"));
                dbHelper.AddParameter("@szBTypeID", param.GetValue<string>("BTypeId", ""));
                dbHelper.AddParameter("@szETypeID", param.GetValue<string>("ETypeId", ""));
                dbHelper.AddParameter("@szPTypeID", param.GetValue<string>("PTypeId", ""));
                dbHelper.AddParameter("@szDTypeID", param.GetValue<string>("DTypeId", ""));
                dbHelper.AddParameter("@szKTypeID", param.GetValue<string>("KTypeId", ""));
                dbHelper.AddParameter("@VchType", param.GetValue<string>("vchtype", ""));
                dbHelper.AddParameter("@SourceVchtype", param.GetValue<string>("sourcevchtype", ""));
                // The BillNumber key is sent twice, as @szBillNumber and as @BillNumber.
                dbHelper.AddParameter("@szBillNumber", param.GetValue<string>("BillNumber", ""));
                dbHelper.AddParameter("@szSummary", param.GetValue<string>("Summary", ""));
                dbHelper.AddParameter("@szComment", param.GetValue<string>("Comment", ""));
                dbHelper.AddParameter("@szBeginDate", param.GetValue<string>("BeginDate", ""));
                dbHelper.AddParameter("@szEndDate", param.GetValue<string>("EndDate", ""));
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@custom1", param.GetValue<string>("Custom1", ""));
                dbHelper.AddParameter("@BillNumber", param.GetValue<string>("BillNumber", ""));
                dbHelper.AddParameter("@UserDefined01", param.GetValue<string>("UserDefined01", ""));
                dbHelper.AddParameter("@UserDefined02", param.GetValue<string>("UserDefined02", ""));
                dbHelper.AddParameter("@UserDefined03", param.GetValue<string>("UserDefined03", ""));
                // The procedure takes settlement as 1 or 0. A missing IsSettled gives 0.
                dbHelper.AddParameter("@IsSettled", (param.GetValue<bool>("IsSettled", false) ? 1 : 0));
                // Custom2 is read as text, with "0" as its default.
                dbHelper.AddParameter("@nCustom02", param.GetValue<string>("Custom2", "0"));
                dbHelper.AddParameter("@MtypeId", param.GetValue<string>("MTypeId", ""));
                return dbHelper.ExecuteProcedure("P_JXC_DlyNdxQueryBasicLimit");
            }
        }

        #endregion

        #region 生产领料单 生产退料单 生产完工单

        /// <summary>
        /// Picks one of four hand-written queries from the hash: vchtype 150 or 151 first, then
        /// isbuysalevchtype 11, then 3, and otherwise a union of purchase, sale and other lines.
        /// Example: vchtype 150 with isbuysalevchtype 11 still takes the first branch, because
        /// vchtype is tested first.
        /// </summary>
        public static DataTable P_BS_JXC_DlyDetailQueryAllot(HashObject param)
        {
            string strSQL = "";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Vchtypes 150 and 151 read from BAKDLYORDER and return the remaining quantity,
                // |QTY| - |TOQTY|. Example: QTY 10 and TOQTY 4 give 6. Lines already fully taken
                // are excluded.
                if (param.GetValue<int>("vchtype", 0) == 150 || param.GetValue<int>("vchtype", 0) == 151)
                {
                    strSQL = @" SELECT O.VCHCODE, O.PTYPEID, ABS(O.QTY) - ABS(O.TOQTY) AS QTY, O.TOQTY AS TOQTY, O.TAX, O.DISCOUNT, O.DISCOUNTPRICE, ABS(O.TOTAL) AS TOTAL, 
                            ABS(O.TAXTOTAL) AS TAXTOTAL, ABS(O.TAX_TOTAL) AS TAX_TOTAL, O.VCHTYPE, O.DLYORDER, O.COMMENT, P.USERCODE, P.FULLNAME, 
                            O.UserDefined01 AS ftypeid, O.UserDefined02 AS stypeid, O.Custom3 AS c3typeid, O.Custom4 AS c4typeid 
                            FROM BAKDLYORDER O 
                            LEFT JOIN PTYPE P ON O.PTYPEID = P.TYPEID 
                            WHERE O.VCHCODE = '{0}' AND ABS(o.toqty) < ABS(o.qty) Order By DlyOrder";
                    // The code is formatted from an int, so only digits go into the SQL text. A
                    // missing vchcode becomes 0 and matches nothing.
                    strSQL = string.Format(strSQL, param.GetValue<int>("vchcode", 0));
                    // This branch binds no @OperatorID, and its SQL applies no rights filter.
                    return dbHelper.ExecuteSQL(strSQL);
                }
                else if (param.GetValue<int>("isbuysalevchtype", 0) == 11)
                {
                    // Purchase lines are kept when PDETAIL is not 2, qty is positive, Qty differs
                    // from ToQty, their DlyOrder is absent from GatheringDlyJH rows of DlyNdx
                    // bills with vchtype 34 and Draft 2, and both warehouse and product rights
                    // allow them.
                    strSQL = @" SELECT B.VCHCODE, B.PTYPEID, B.QTY AS QTY, B.TAX, B.PRICE, B.DISCOUNT, B.DISCOUNTPRICE, B.DISCOUNTTOTAL, 
                            B.TOTAL, B.TAXTOTAL, B.TAX_TOTAL, B.VCHTYPE, B.DLYORDER, P.USERCODE, P.FULLNAME, 
                            B.COMMENT, Abs(B.ToQty) as ToQty, B.BtypeOtherCode, 
                            B.UserDefined01 AS ftypeid, B.UserDefined02 AS stypeid, B.Custom3 AS c3typeid, B.Custom4 AS c4typeid, 
                            B.FreeDom01, B.FreeDom02, B.FreeDom03, B.FreeDom04, B.FreeDom05, B.FreeDom06, 
                            B.FreeDom07, B.FreeDom08, B.FreeDom09, B.FreeDom10, B.FreeDom11, B.FreeDom12, 
                            B.FreeDom13, B.FreeDom14, B.FreeDom15, B.FreeDom16 
                            FROM DLYBUY B 
                            LEFT JOIN PTYPE P ON B.PTYPEID = P.TYPEID 
                            WHERE B.PDETAIL <> 2 And B.qty>0 
                            AND B.VCHCODE = {0} and B.Qty <> B.ToQty and DlyOrder not in (Select dlyorder From GatheringDlyJH Where VchCode in (Select VchCode From DlyNdx Where VchType = 34 and Draft = 2)) And Exists(select * from GetUserKrights(@OperatorID)t where b.ktypeid = t.ktypeid) And Exists(select * from GetUserPrights(@OperatorID)t where b.Ptypeid = t.Ptypeid)";
                    strSQL = string.Format(strSQL, param.GetValue<int>("vchcode", 0));
                    // The SQL text uses @OperatorID inside both rights functions, so it must be
                    // bound before ExecuteSQL runs.
                    dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                    return dbHelper.ExecuteSQL(strSQL);
                }
                else if (param.GetValue<int>("isbuysalevchtype", 0) == 3)
                {
                    // Only sale lines with negative qty are taken, and their figures are
                    // multiplied by -1. Example: QTY -5 and TOTAL -200 come back as 5 and 200.
                    // Warehouse and product rights both apply.
                    strSQL = @" SELECT S.VCHCODE, S.PTYPEID, -1 * S.QTY AS QTY, S.TAX, S.PRICE, S.DISCOUNT, S.DISCOUNTPRICE, -1 * S.DISCOUNTTOTAL as DISCOUNTTOTAL, 
                            -1 * S.TOTAL AS TOTAL, -1 * S.TAXTOTAL AS TAXTOTAL, -1 * S.TAX_TOTAL AS TAX_TOTAL, S.VCHTYPE, S.DLYORDER, P.USERCODE, P.FULLNAME, 
                            S.COMMENT, Abs(S.ToQty) as ToQty, S.BtypeOtherCode, 
                            S.UserDefined01 AS ftypeid, S.UserDefined02 AS stypeid, S.Custom3 AS c3typeid, S.Custom4 AS c4typeid, 
                            S.FreeDom01, S.FreeDom02, S.FreeDom03, S.FreeDom04, S.FreeDom05, S.FreeDom06, 
                            S.FreeDom07, S.FreeDom08, S.FreeDom09, S.FreeDom10, S.FreeDom11, S.FreeDom12, 
                            S.FreeDom13, S.FreeDom14, S.FreeDom15, S.FreeDom16 
                            FROM DLYSALE S 
                            LEFT JOIN PTYPE P ON S.PTYPEID = P.TYPEID 
                            WHERE S.PDETAIL <> 2 And S.qty<0 
                            AND S.VCHCODE = '{0}' and S.Qty <> S.ToQty 
                            And Exists(select * from GetUserKrights(@OperatorID)t where s.ktypeid = t.ktypeid) And Exists(select * from GetUserPrights(@OperatorID)t where s.Ptypeid = t.Ptypeid)";
                    strSQL = string.Format(strSQL, param.GetValue<int>("vchcode", 0));
                    dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                    return dbHelper.ExecuteSQL(strSQL);
                }
                else
                {
                    // Any other type merges purchase, sale and other lines for one code. Sale
                    // figures are negated, other-line figures are made absolute and their ToQty is
                    // fixed at 0. Rows are ordered by RowNo, then DlyOrder, so the original entry
                    // order survives the union. Only product rights are checked here.
                    int vchCode = param.GetValue<int>("vchcode", 0);
                    strSQL = @" select * from ( SELECT B.VCHCODE, B.PTYPEID, B.QTY AS QTY, B.TAX, B.PRICE, B.DISCOUNT, B.DISCOUNTPRICE, B.DISCOUNTTOTAL, 
                            B.TOTAL, B.TAX_TOTAL, B.VCHTYPE, B.DLYORDER, P.USERCODE, P.FULLNAME, 
                            B.UserDefined01 AS ftypeid, B.UserDefined02 AS stypeid, B.Custom3 AS c3typeid, B.Custom4 AS c4typeid, 
                            B.COMMENT, Abs(B.ToQty) as ToQty, RowNo 
                            FROM DLYBUY B 
                            LEFT JOIN PTYPE P ON B.PTYPEID = P.TYPEID 
                            WHERE B.PDETAIL <> 2 AND B.VCHCODE = '{0}' and B.Qty <> B.ToQty 
                            And Exists(select * from GetUserPrights(@OperatorID)t where b.Ptypeid = t.Ptypeid) UNION ALL 
                            SELECT S.VCHCODE, S.PTYPEID, -1 * S.QTY AS QTY, S.TAX, S.PRICE, S.DISCOUNT, S.DISCOUNTPRICE, -1 * S.DISCOUNTTOTAL as DISCOUNTTOTAL,  
                            -1 * S.TOTAL AS TOTAL, -1 * S.TAX_TOTAL AS TAX_TOTAL, S.VCHTYPE, S.DLYORDER, P.USERCODE, P.FULLNAME, 
                            S.UserDefined01 AS ftypeid, S.UserDefined02 AS stypeid, S.Custom3 AS c3typeid, S.Custom4 AS c4typeid, 
                            S.COMMENT, Abs(S.ToQty) as ToQty, RowNo 
                            FROM DLYSALE S 
                            LEFT JOIN PTYPE P ON S.PTYPEID = P.TYPEID 
                            WHERE S.PDETAIL <> 2 AND S.VCHCODE = '{1}' and S.Qty <> S.ToQty 
                            And Exists(select * from GetUserPrights(@OperatorID)t where S.Ptypeid = t.Ptypeid) UNION ALL 
                            SELECT O.VCHCODE, O.PTYPEID, ABS(O.QTY) AS QTY, O.TAX, O.PRICE, O.DISCOUNT, O.DISCOUNTPRICE, abs(O.DISCOUNTTOTAL) DISCOUNTTOTAL, 
                            ABS(O.TOTAL) AS TOTAL, ABS(O.TAX_TOTAL) AS TAX_TOTAL, O.VCHTYPE, O.DLYORDER, P.USERCODE, P.FULLNAME, 
                            O.UserDefined01 AS ftypeid, O.UserDefined02 AS stypeid, O.Custom3 AS c3typeid, O.Custom4 AS c4typeid, 
                            O.COMMENT, 0 as ToQty, RowNo 
                            FROM DLYOTHER O 
                            LEFT JOIN PTYPE P ON O.PTYPEID = P.TYPEID 
                            WHERE O.PDETAIL <> 2 AND O.VCHCODE = '{2}' 
                            And Exists(select * from GetUserPrights(@OperatorID)t where o.Ptypeid = t.Ptypeid)) a Order By a.RowNo, a.DlyOrder";
                    // The same int fills all three placeholders, one for each table in the union.
                    strSQL = string.Format(strSQL, vchCode, vchCode, vchCode);
                    // One @OperatorID serves all three product-rights checks.
                    dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                    return dbHelper.ExecuteSQL(strSQL);
                }
            }
        }

        #endregion

        #region 生产领料单 生产退料单 生产完工单2

        /// <summary>
        /// vchtype, sourcevchtype and Custom1 are sent as ints with 0 defaults, and the rest as
        /// text.
        /// </summary>
        public static DataTable P_Jxc_DlyNdxSCQuery(HashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@VchType", param.GetValue<int>("vchtype", 0));
                dbHelper.AddParameter("@SourceVchtype", param.GetValue<int>("sourcevchtype", 0));
                dbHelper.AddParameter("@szPTypeID", param.GetValue<string>("PTypeId", ""));
                dbHelper.AddParameter("@szWTypeID", param.GetValue<string>("WTypeId", ""));
                dbHelper.AddParameter("@szWBTypeID", param.GetValue<string>("WBTypeId", ""));
                dbHelper.AddParameter("@szKtypeID", param.GetValue<string>("KTypeId", ""));
                dbHelper.AddParameter("@szBeginDate", param.GetValue<string>("BeginDate", ""));
                dbHelper.AddParameter("@szEndDate", param.GetValue<string>("EndDate", ""));
                dbHelper.AddParameter("@Custom1", param.GetValue<int>("Custom1", 0));
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@BillNumber", param.GetValue<string>("BillNumber", ""));
                return dbHelper.ExecuteProcedure("P_Jxc_DlyNdxSCQuery");
            }
        }

        public static DataTable GetScBillDetailQuery(HashObject param)
        {
            string strSQL = "";
            // vchtype is compared as text, so it has to arrive as "171" or "172". Any other value
            // skips the database and returns an empty table with the six listed columns.
            if (param.GetValue<string>("vchtype", "0") == "171")    //生产完工
            {
                // Completion lines are those with usedtype 2, and toqty2 is returned alongside
                // toqty.
                strSQL = @" select ndx.vchcode, ndx.ptypeid, ndx.qty, ndx.toqty, ndx.toqty2, ndx.dlyorder 
                                from dlysc ndx 
                              where ndx.usedtype = 2 and ndx.vchcode = '{0}' order by groupid, dlyorder";
                // A missing vchcode is formatted as -1.
                strSQL = string.Format(strSQL, param.GetValue<int>("vchcode", -1));
            }
            else if (param.GetValue<string>("vchtype", "0") == "172")   //生产迫结
            {
                // Keeps only lines where qty + toqty is still below zero, that is, not yet fully
                // offset. It also excludes warehouses listed in krights for the operator.
                strSQL = @" select dly.vchcode, dly.ptypeid, -1 * dly.qty as qty, dly.toqty, dly.dlyorder  
	                        from dlyother dly 
                         where dly.pdetail = 0 and (dly.qty + dly.toqty) < 0 and dly.vchcode = '{0}' and 
                               dly.ktypeid not in (select ktypeid from  krights where etypeid = @OperatorID) 
                         order by groupid, dlyorder";
                strSQL = string.Format(strSQL, param.GetValue<int>("vchcode", -1));
            }
            // An empty strSQL means the vchtype matched neither branch.
            if (strSQL == "")
                return CommonFunc.GetNewDataTable("vchcode,ptypeid,qty,toqty,toqty2,dlyorder");
            else
            {
                // The operator id is bound as a parameter, so the SQL text only embeds the numeric
                // code.
                using (DbHelper dbHelper = AppUtils.CreateDBHelper())
                {
                    dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                    return dbHelper.ExecuteSQL(strSQL);
                }
            }
        }

        #endregion

        #region 工序类单据

        /// <summary>
        /// UsedType and cmode are sent as text with "" defaults, and ShowQty as an int.
        /// </summary>
        public static DataTable P_Jxc_GetFascStockSourceBill(IHashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@vchtype", param.GetValue<int>("vchtype", 0));
                dbHelper.AddParameter("@sourcevchtype", param.GetValue<int>("sourcevchtype", 0));
                dbHelper.AddParameter("@szbegindate", param.GetValue<string>("BeginDate", ""));
                dbHelper.AddParameter("@szenddate", param.GetValue<string>("EndDate", ""));
                dbHelper.AddParameter("@szbtypeid", param.GetValue<string>("BTypeId", ""));
                dbHelper.AddParameter("@szKtypeid", param.GetValue<string>("KTypeId", ""));
                dbHelper.AddParameter("@szptypeid", param.GetValue<string>("PTypeId", ""));
                dbHelper.AddParameter("@UsedType", param.GetValue<string>("UsedType", ""));
                dbHelper.AddParameter("@cMode", param.GetValue<string>("cmode", ""));
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@ShowFinishQty", param.GetValue<int>("ShowQty", 0));
                dbHelper.AddParameter("@BillNumber", param.GetValue<string>("BillNumber", ""));
                dbHelper.AddParameter("@MtypeId", param.GetValue<string>("MTypeId", ""));
                return dbHelper.ExecuteProcedure("P_Jxc_GetFascStockSourceBill");
            }
        }

        /// <summary>
        /// The code list arrives as one string parameter. UsedType is an int defaulting to 1 here,
        /// unlike the "" text default in P_Jxc_GetFascStockSourceBill.
        /// </summary>
        public static DataTable P_Jxc_GetFascStockSourceBillDetail(IHashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {

                dbHelper.AddParameter("@vchtype", param.GetValue<int>("vchtype", 0));
                dbHelper.AddParameter("@sourcevchtype", param.GetValue<int>("sourcevchtype", 0));
                dbHelper.AddParameter("@VchCodeList", param.GetValue<string>("vchcodelist", ""));
                dbHelper.AddParameter("@UsedType", param.GetValue<int>("UsedType", 1));
                dbHelper.AddParameter("@ShowFinishQty", param.GetValue<int>("ShowQty", 0));
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_Jxc_GetFascStockSourceBillDetail");
            }
        }

        #endregion

        #region 费用发生单

        public static DataTable P_Jxc_DlyExpenseNdxQuery(HashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                //币种，费用单号，开始日期，结束日期，操作员编号
                dbHelper.AddParameter("@ETypeID", param.GetValue<string>("ETypeId", ""));
                // BeginDate and EndDate feed @szStartDate and @szStopDate.
                dbHelper.AddParameter("@szStartDate", param.GetValue<string>("BeginDate", ""));
                dbHelper.AddParameter("@szStopDate", param.GetValue<string>("EndDate", ""));
                dbHelper.AddParameter("@BillNumber", param.GetValue<string>("BillNumber", ""));
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@MtypeId", param.GetValue<string>("MTypeId", ""));
                return dbHelper.ExecuteProcedure("P_jxc_DlyExpenseNdxQuery");
            }
        }

        #endregion

        #region 委外相关(需求分配 委外合同, 生产订单, 委外收料)

        /// <summary>
        /// Takes the type and code directly rather than through a hash, and adds the operator id
        /// for the procedure.
        /// </summary>
        public static DataTable P_BS_GetWeiWaiDetailBill(int vchtype, int vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@vchtype", vchtype);
                dbHelper.AddParameter("@vchcode", vchcode);
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_BS_GetWeiWaiDetailBill");
            }
        }

        /// <summary>
        /// Defaults both types to "0" when missing.
        /// </summary>
        public static DataTable P_Jxc_DlyNdxWeiWaiQuery(HashObject param)
        {

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@VchType", param.GetValue<string>("vchtype", "0"));
                dbHelper.AddParameter("@SourceVchtype", param.GetValue<string>("sourcevchtype", "0"));
                dbHelper.AddParameter("@szPTypeID", param.GetValue<string>("PTypeId", ""));
                dbHelper.AddParameter("@szBTypeID", param.GetValue<string>("BTypeId", ""));
                dbHelper.AddParameter("@szBeginDate", param.GetValue<string>("BeginDate", ""));
                dbHelper.AddParameter("@szEndDate", param.GetValue<string>("EndDate", ""));
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@BillNumber", param.GetValue<string>("BillNumber", ""));
                return dbHelper.ExecuteProcedure("P_jxc_DlyNdxWeiWaiQuery");
            }
        }

        #endregion

        #region 生产订单 配方

        /// <summary>
        /// 生产订单 用料分摊
        /// </summary>
        /// <param name="param"></param>
        public static DataTable P_Sc_GetExpenseAllotBalance(HashObject param)
        {


            // No operator id is bound here, unlike most queries in this class.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@szPTypeID", param.GetValue<string>("PTypeId", ""));
                dbHelper.AddParameter("@szWTypeID", param.GetValue<string>("WTypeId", ""));
                dbHelper.AddParameter("@DateBegin", param.GetValue<string>("BeginDate", ""));
                dbHelper.AddParameter("@DateEnd", param.GetValue<string>("EndDate", ""));
                dbHelper.AddParameter("@BillNumber", param.GetValue<string>("BillNumber", ""));
                return dbHelper.ExecuteProcedure("p_sc_GetExpenseAllotBalance");
            }
        }

        /// <summary>
        /// The keys are lower case here (mode, custom1, ptypeid). TempType defaults to 1, and mode
        /// and custom3 are sent as ints.
        /// </summary>
        public static DataTable QueryPtypeProdureList(HashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@lMode", param.GetValue<int>("mode", 0));
                dbHelper.AddParameter("@Custom1", param.GetValue<string>("custom1", ""));
                dbHelper.AddParameter("@Custom2", param.GetValue<string>("custom2", ""));
                dbHelper.AddParameter("@szPtypeID", param.GetValue<string>("ptypeid", ""));
                dbHelper.AddParameter("@szComment", param.GetValue<string>("comment", ""));
                dbHelper.AddParameter("@Custom3", param.GetValue<int>("custom3", 0));
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@TempType", param.GetValue<int>("type", 1));
                return dbHelper.ExecuteProcedure("P_Jxc_GetPtypeProduceList");
            }
        }

        /// <summary>
        /// Reads the cMode 1 lines of one formula, together with their current total stock and
        /// their safety stock.
        /// </summary>
        public static DataTable ProductCAlcQty(int id)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "";
                // ConfigQty is the total stock across all goodsstocks rows minus the safety stock.
                // Example: stock 50 and safeqty 20 give 30. A missing stock or safeqty counts as
                // 0.
                sql = " select a.PtypeId,a.Qty as Qty1 ,isnull(g.qty,0) as Qty2,isnull(p.safeqty,0) as Qty3,isnull(g.qty,0) - isnull(p.safeqty,0) as ConfigQty, p.Usercode as ptypeid_pusercode, p.fullname as ptypeid_pfullname   from PtypeProdureDly a left join Ptype p on a.ptypeid = p.typeid   left join (select ptypeid,sum(Qty) as Qty from goodsstocks group by ptypeid) g on a.ptypeid = g.ptypeid   where a.cMode = 1 and a.NDXID = {0}";
                // id is an int, so the formatted text holds only its digits.
                return dbHelper.ExecuteSQL(string.Format(sql, id));
            }
        }

        /// <summary>
        /// 成品用料表数据DataGrid
        /// </summary>
        /// <returns></returns>
        public static DataTable GetProdureDly(int id)
        {
            // Returns the cMode 0 lines of a formula with product names and the formula's own code
            // and name. ProductCAlcQty and MaterialShortCalc read the cMode 1 lines instead.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteSQL(string.Format(@"Select p.usercode,p.fullname,ndx.usercode as nusercode, ndx.fullname as nfullname 
                                        From PtypeProdureDly dly 
                                        left join Ptype p on p.typeid = dly.PtypeID
                                        left join PtypeProdureNdx ndx on ndx.id = dly.ndxid
                                        Where dly.NDXID ={0} and dly.cMode = 0", id));
            }
        }

        /// <summary>
        /// 配方的DataTable
        /// </summary>
        /// <returns></returns>
        public static DataTable GetPtypeProdure(int id)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Only types 1 and 3 are returned, so an id of any other type yields an empty
                // table.
                return dbHelper.ExecuteSQL(string.Format("Select * From PtypeProdureNdx Where Type in (1, 3) and ID ={0}", id));
            }
        }

        #endregion

        #region 跳出单据(订单 配方)

        public static DataTable P_GX_VchOrderQuery(IHashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The hash goes whole to the helper's ExecuteProcedure overload. Nothing is added
                // or renamed here.
                return dbHelper.ExecuteProcedure("P_GX_VchOrderQuery", param);
            }
        }
        #endregion

        #region 存货账详细

        public static DataTable P_XIWA_GetBookBillByStockNumber(IHashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // LMode is sent as the int @vchtype. None of the keys has a default.
                dbHelper.AddParameter("@vchtype", param.GetValue<int>("LMode"));
                dbHelper.AddParameter("@btypeid", param.GetValue<string>("BTypeId"));
                dbHelper.AddParameter("@dtypeid", param.GetValue<string>("DTypeId"));
                dbHelper.AddParameter("@etypeid", param.GetValue<string>("ETypeId"));
                dbHelper.AddParameter("@ktypeid", param.GetValue<string>("KTypeId"));
                dbHelper.AddParameter("@ptypeid", param.GetValue<string>("PTypeId"));
                dbHelper.AddParameter("@beginDate", param.GetValue<string>("BeginDate"));
                dbHelper.AddParameter("@endDate", param.GetValue<string>("EndDate"));
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_XIWA_GetBookBillByStockNumber");
            }
        }

        public static DataTable P_XIWA_GetWeiTuoBillByStockNumber(IHashObject param)
        {

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Same as the book query, but filtered by CTypeId and without a warehouse filter.
                dbHelper.AddParameter("@vchtype", param.GetValue<int>("LMode"));
                dbHelper.AddParameter("@ctypeid", param.GetValue<string>("CTypeId"));
                dbHelper.AddParameter("@dtypeid", param.GetValue<string>("DTypeId"));
                dbHelper.AddParameter("@etypeid", param.GetValue<string>("ETypeId"));
                dbHelper.AddParameter("@ptypeid", param.GetValue<string>("PTypeId"));
                dbHelper.AddParameter("@beginDate", param.GetValue<string>("BeginDate"));
                dbHelper.AddParameter("@endDate", param.GetValue<string>("EndDate"));
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_XIWA_GetWeiTuoBillByStockNumber");
            }
        }

        #endregion

        #region 附件

        public static DataTable P_XIWA_LoadBillAttach(IHashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@VchType", param.GetValue<int>("vchtype"));
                dbHelper.AddParameter("@VchCode", param.GetValue<int>("vchcode"));
                // Returns the attachment rows for one bill.
                return dbHelper.ExecuteProcedure("P_XIWA_LoadBillAttach");
            }
        }

        public static int P_XIWA_UPLoadAttach(IHashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@VchType", param.GetValue<int>("vchtype"));
                dbHelper.AddParameter("@VchCode", param.GetValue<int>("vchcode"));
                // @InputNo records the current user as the uploader. The procedure's return value
                // is passed back.
                dbHelper.AddParameter("@InputNo", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@Name", param.GetValue<string>("name"));
                dbHelper.AddParameter("@Suffix", param.GetValue<string>("suffix"));
                dbHelper.AddParameter("@Comment", param.GetValue<string>("comment"));
                // The file content is read from the "image" key as a byte array.
                dbHelper.AddParameter("@Accessory", param.GetValue<Byte[]>("image"));
                return dbHelper.ExecuteReturnValueProcedure("P_XIWA_UPLoadAttach");
            }
        }

        public static void P_XIWA_DelOneAttach(int id)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@ID", id);
                // Deletes one attachment by id. Nothing is returned.
                dbHelper.ExecuteNonQueryProcedure("P_XIWA_DelOneAttach");
            }
        }

        /// <summary>
        /// Checks, through its own helper, whether a bill with this type and code exists.
        /// </summary>
        public static bool P_XIWA_CheckBillIsExist(int vchtype, int vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@VchType", vchtype);
                dbHelper.AddParameter("@VchCode", vchcode);
                // The procedure's return value is captured through exec @count. The bill counts as
                // existing only when it returns exactly 1.
                return dbHelper.ExecuteIntSQL("DECLARE @count int exec @count = P_XIWA_CheckBillIsExist @VchType,@VchCode  select @count") == 1;
            }
        }

        public static void P_XIWA_UpdateAttachComment(int id, string comment)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@id", id);
                dbHelper.AddParameter("@Comment", comment);
                // Rewrites one attachment's comment. Nothing is returned.
                dbHelper.ExecuteNonQueryProcedure("P_XIWA_UpdateAttachComment");
            }
        }

        #endregion

        #region 单据生成单据 存货调价

        public static DataTable P_BuildBill_BillBuyOrderToBillBuy(int sourcevchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchcode", sourcevchcode);
                dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_BuildBill_BillBuyOrderToBillBuy");
            }
        }

        public static DataTable P_BuildBill_BillBuyOrderToBillBuySendCheck(int sourcevchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchcode", sourcevchcode);
                dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_BuildBill_BillBuyOrderToBillBuySendCheck");
            }
        }

        public static DataTable P_BuildBill_BillBuyToBillBuyBack(int sourcevchtype, int sourcevchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchcode", sourcevchcode);
                dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_BuildBill_BillBuyToBillBuyBack");
            }
        }

        public static DataTable P_BuildBill_BillBuyToBillPayMent(int sourcevchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchcode", sourcevchcode);
                dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_BuildBill_BillBuyToBillPayMent");
            }
        }

        public static DataTable P_BuildBill_BillSaleToBillGathering(int sourcevchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchcode", sourcevchcode);
                dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_BuildBill_BillSaleToBillGathering");
            }
        }

        public static DataTable P_BuildBill_BillSaleToBillSaleBack(int sourcevchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchcode", sourcevchcode);
                dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_BuildBill_BillSaleToBillSaleBack");
            }
        }

        public static DataTable P_BuildBill_BillCommissionToBillCommissionBack(int sourcevchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchcode", sourcevchcode);
                dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_BuildBill_BillCommissionToBillCommissionBack");
            }
        }

        public static DataTable P_BuildBill_BuyOrderToBuyInStock(int sourcevchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchcode", sourcevchcode);
                dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_BuildBill_BuyOrderToBuyInStock");
            }
        }

        public static DataTable P_BuildBill_BuyRequsitionToBuyOrder(int sourcevchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchcode", sourcevchcode);
                dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_BuildBill_BuyRequsitionToBuyOrder");
            }
        }

        public static DataTable P_BuildBill_CommissionToCommissionJS(int sourcevchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchcode", sourcevchcode);
                dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_BuildBill_CommissionToCommissionJS");
            }
        }

        public static DataTable P_BuildBill_SaleOrderToBillSale(int sourcevchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchcode", sourcevchcode);
                dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_BuildBill_SaleOrderToBillSale");
            }
        }

        public static DataTable P_BuildBill_SaleOrderToCommission(int sourcevchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchcode", sourcevchcode);
                dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_BuildBill_SaleOrderToCommission");
            }
        }

        public static DataTable P_BuildBill_ToBillBuyInvoice(int cMode, int sourcevchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@BillInvoiceMode", cMode);
                dbHelper.AddParameter("@Vchcode", sourcevchcode);
                dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());

                return dbHelper.ExecuteProcedure("P_BuildBill_ToBillBuyInvoice");
            }
        }

        public static DataTable P_BuildBill_ToBillFactStockInLib(int sourcevchtype, int sourcevchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchcode", sourcevchcode);
                // The source type is sent as @SVchtype, alongside the source code.
                dbHelper.AddParameter("@SVchtype", sourcevchtype);
                dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_BuildBill_ToBillFactStockInLib");
            }
        }

        public static DataTable P_BuildBill_ToBillFactStockOutLib(int sourcevchtype, int sourcevchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchcode", sourcevchcode);
                dbHelper.AddParameter("@SVchtype", sourcevchtype);
                dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_BuildBill_ToBillFactStockOutLib");
            }
        }

        /// <summary>
        /// Sale counterpart of P_BuildBill_ToBillBuyInvoice, with the same invoice-mode parameter.
        /// </summary>
        public static DataTable P_BuildBill_ToBillSaleInvoice(int cMode, int sourcevchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@BillInvoiceMode", cMode);
                dbHelper.AddParameter("@Vchcode", sourcevchcode);
                dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());

                return dbHelper.ExecuteProcedure("P_BuildBill_ToBillSaleInvoice");
            }
        }

        public static DataTable P_BuildBill_IniGoodsStockToIniFactStock(int sourcevchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchcode", sourcevchcode);
                dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_BuildBill_IniGoodsStockToIniFactStock");
            }
        }

        public static DataTable P_BuildBill_SaleOrderToBuyOrder(int sourcevchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchcode", sourcevchcode);
                dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_BuildBill_SaleOrderToBuyOrder");
            }
        }

        public static DataTable LoadBuildNdxData(int sourcevchvode, int sourcevchtype)
        {

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sourceProName = "";

                dbHelper.AddParameter("@VchCode", sourcevchvode);
                // Code and type are bound before the procedure is chosen, so whichever index
                // procedure is picked receives both.
                dbHelper.AddParameter("@VchType", sourcevchtype);

                // The index procedure is picked from the source vchtype. A type unknown to
                // GetBillNdxProcName gives no usable procedure name.
                sourceProName = GlobalStaticParams.GetBillNdxProcName(sourcevchtype);
                return dbHelper.ExecuteProcedure(sourceProName);

            }
        }

        public static DataTable P_BuildBill_BillPGToBillHandOver(string cMode, int sourcevchcode, int sourcedlyorder)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Here cMode is text, and the source line is sent as @Dlyorder.
                dbHelper.AddParameter("@cMode", cMode);
                dbHelper.AddParameter("@Vchcode", sourcevchcode);

                dbHelper.AddParameter("@Dlyorder", sourcedlyorder);

                dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_BuildBill_BillPGToBillHandOver");
            }
        }

        public static DataTable P_BuildBill_BillPGToBillTicket(int sourcevchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchcode", sourcevchcode);
                dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_BuildBill_BillPGToBillTicket");
            }
        }

        public static DataTable P_BuildBill_SaleOrderToBillRole(int sourcevchcode, int sourcedlyorder)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchcode", sourcevchcode);
                // Sends a single source line through @Dlyorder alongside the code.
                dbHelper.AddParameter("@Dlyorder", sourcedlyorder);
                dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_BuildBill_SaleOrderToBillRole");
            }
        }

        #endregion

        #region 存货分拆

        public static DataTable P_JXC_GetBuildSplitList(IHashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Only MTypeId has a default. The other keys are read without one.
                dbHelper.AddParameter("@szbegindate", param.GetValue<string>("BeginDate"));
                dbHelper.AddParameter("@szenddate", param.GetValue<string>("EndDate"));
                dbHelper.AddParameter("@szktypeid", param.GetValue<string>("KTypeId"));
                dbHelper.AddParameter("@szptypeid", param.GetValue<string>("PTypeId"));
                dbHelper.AddParameter("@BillNumber", param.GetValue<string>("BillNumber"));
                dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@MtypeId", param.GetValue<string>("MTypeId", ""));
                return dbHelper.ExecuteProcedure("P_JXC_GetBuildSplitList");
            }
        }

        #endregion

        #region 质检报告单跳采购入库单

        public static DataTable P_BuildBill_BillQMCheckToBillBuy(int sourcevchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchcode", sourcevchcode);
                dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_BuildBill_BillQMCheckToBillBuy");
            }
        }

        #endregion

        #region 生产订单  物料缺料表

        /// <summary>
        /// Uses the same join and cMode 1 filter as ProductCAlcQty, with the columns named for a
        /// shortage table.
        /// </summary>
        public static DataTable MaterialShortCalc(int id)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "";
                // QtyDemond and QtyShort are returned as 0. This query fills only the match, stock
                // and safety quantities, so the other two are left for the caller.
                sql = @" select a.PtypeId,a.Qty as QtyMatch ,isnull(g.qty,0) as QtyStock,0 as QtyDemond,isnull(p.safeqty,0) as QtySafe,0 as QtyShort, p.Usercode as ptypeid_pusercode, p.fullname as ptypeid_pfullname   from PtypeProdureDly a left join Ptype p on a.ptypeid = p.typeid   left join (select ptypeid,sum(Qty) as Qty from goodsstocks group by ptypeid) g on a.ptypeid = g.ptypeid   where a.cMode = 1 and a.NDXID = {0}";
                return dbHelper.ExecuteSQL(string.Format(sql, id));
            }
        }

        #endregion

        #region XXX单据开票前检查

        public static void CheckBeforeInvoice(int vchtype, int vchcode, int mode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@vchcode", vchcode);
                dbHelper.AddParameter("@vchtype", vchtype);
                // mode 0 is sent as 1 and mode 1 as 0, so the query looks for invoices of the
                // other kind. Example: to invoice by bill (mode 0), it checks for existing
                // by-product invoices.
                dbHelper.AddParameter("@mode", Math.Abs(mode - 1));
                // hasExist is true when no such invoice is found. The errors below fire when one
                // exists.
                bool hasExist = dbHelper.ExecuteIntSQL(@"IF EXISTS(SELECT 1 FROM T_jxc_InvoiceDly dly 
                                            LEFT JOIN T_jxc_InvoiceDlyndx ndx ON dly.vchcode = ndx.vchcode 
                                            LEFT JOIN dlyndx a ON a.Vchcode = dly.SourceVchcode AND a.VchType = dly.SourceVchtype 
                                        WHERE a.Vchcode = @vchcode AND a.vchtype = @vchtype AND ndx.InvoiceType = @mode)
                                        SELECT 1 ELSE SELECT 0") == 0;
                CommonFunc.CheckError(!hasExist && mode == 0, "单据已按存货开票，不能再按单据开票。");
                CommonFunc.CheckError(!hasExist && mode == 1, "单据已按单据开票，不能再按存货开票。");
            }
        }

        #endregion

        #region 报价单跳订单

        public static DataTable P_BuildBill_BillSaleOfferToBillSaleOrder(int vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchcode", vchcode);
                dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_BuildBill_BillSaleOfferToBillSaleOrder");
            }
        }

        #endregion

        #region 质检任务单的生成

        /// <summary>
        /// 自选单据处理过程
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] p_Jxc_QualityTestTran(DbHelper dbHelper, HashObject queryParams)
        {
            // Runs on the caller's helper. BillNumber2 is sent as the order number and BillNumber1
            // as the quality-test number.
            dbHelper.AddParameter("@lMode", queryParams.GetValue<int>("LMode"));
            dbHelper.AddParameter("@szBeginDate", queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", queryParams.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@szBtypeID", queryParams.GetValue<string>("STypeId"));
            dbHelper.AddParameter("@szPtypeID", queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szOrderNumber", queryParams.GetValue<string>("BillNumber2"));
            dbHelper.AddParameter("@szQualityTestNumber", queryParams.GetValue<string>("BillNumber1"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("p_Jxc_QualityTestTran");
        }
        #endregion

        #region 采购退货单跳入采购发票

        /// <summary>
        /// 采购退货单跳入采购发票
        /// </summary>
        /// <param name="vchcode">单据编码</param>
        public static DataTable P_BuildBill_BillInStockToBillBuy(int vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchcode", vchcode);
                // No operator id is sent, unlike the other BuildBill calls.
                return dbHelper.ExecuteProcedure("P_BuildBill_BillInStockToBillBuy");
            }
        }
        #endregion

        #region 采购手续费用分摊
        public static DataTable P_Jxc_SelectBill_BuyFeeNdx(HashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@vchtype", param.GetValue<int>("vchtype", 0));
                dbHelper.AddParameter("@szbegindate", param.GetValue<string>("BeginDate", ""));
                dbHelper.AddParameter("@szenddate", param.GetValue<string>("EndDate", ""));
                dbHelper.AddParameter("@szbtypeid", param.GetValue<string>("STypeId", ""));
                // STypeId2 feeds @szbtypeid2.
                dbHelper.AddParameter("@szbtypeid2", param.GetValue<string>("STypeId2", ""));
                // LMode is sent as a bool here, not as the "1"/"0" text that P_Jxc_GetBuyBillList
                // sends.
                dbHelper.AddParameter("@cMode", param.GetValue<bool>("LMode", false));
                dbHelper.AddParameter("@BillNumber", param.GetValue<string>("BillNumber", ""));
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@MtypeId", param.GetValue<string>("MTypeId", ""));
                return dbHelper.ExecuteProcedure("P_Jxc_SelectBill_BuyFeeNdx");
            }
        }

        public static DataTable P_Jxc_SelectBill_BuyFeeDly(HashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@vchtype", param.GetValue<int>("vchtype", 0));
                // Returns the lines of one fee bill, with LMode again sent as a bool.
                dbHelper.AddParameter("@Vchcode", param.GetValue<int>("vchcode", 0));
                dbHelper.AddParameter("@cMode", param.GetValue<bool>("LMode", false));
                return dbHelper.ExecuteProcedure("P_Jxc_SelectBill_BuyFeeDly");
            }
        }
        #endregion

        #region 采购送检单
        public static DataTable P_Jxc_SelectBill_BuySendCheckNdx(HashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // STypeId feeds @BTypeID, and vchtype is an int defaulting to 0.
                dbHelper.AddParameter("@ETypeID", param.GetValue<string>("ETypeId", ""));
                dbHelper.AddParameter("@BTypeID", param.GetValue<string>("STypeId", ""));
                dbHelper.AddParameter("@szStartDate", param.GetValue<string>("BeginDate", ""));
                dbHelper.AddParameter("@szStopDate", param.GetValue<string>("EndDate", ""));
                dbHelper.AddParameter("@BillNumber", param.GetValue<string>("BillNumber", ""));
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@vchtype", param.GetValue<int>("vchtype", 0));
                dbHelper.AddParameter("@MtypeId", param.GetValue<string>("MTypeId", ""));
                return dbHelper.ExecuteProcedure("P_Jxc_SelectBill_BuySendCheckNdx");
            }
        }

        public static DataTable P_Jxc_SelectBill_BuySendCheckDly(HashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Returns the lines of one send-check bill, selected by code.
                dbHelper.AddParameter("@Vchcode", param.GetValue<int>("vchcode", 0));
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_Jxc_SelectBill_BuySendCheckDly");
            }
        }
        #endregion

        /// <summary>
        /// Builds the bill list, choosing the query by vchtype. The two inquiry types use inline
        /// SQL, 150 and 151 use the order-list procedures, 21 uses the allot query, and every other
        /// type uses the basic-limit queries. Within the procedure branches, right 1984 chooses
        /// between the full and the limited procedure.
        /// </summary>
        public static DataTable BillQueryBill(HashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // vchtype is read as an int for branching and then sent again as text or as an
                // int, depending on the branch.
                int vchType = param.GetValue<int>("vchtype", 0);
                bool CanLoadAllBill = false;
                // Right 1984 decides whether the operator may list everyone's bills. Without it,
                // the inquiry branches keep only bills whose InputNo equals the operator's login
                // full name, and the other branches switch to the "ByLimit" procedures.
                CanLoadAllBill = CommonFunc.GetLimit(1984);
                if (vchType == (int)TVchType.XunJiaWant)    //采购需求申请单
                {
                    // @VchType is bound as the text of vchtype and compared with VchType in the
                    // SQL.
                    dbHelper.AddParameter("@VchType", param.GetValue<string>("vchtype", ""));
                    dbHelper.AddParameter("@szBeginDate", param.GetValue<string>("BeginDate", ""));
                    dbHelper.AddParameter("@szEndDate", param.GetValue<string>("EndDate", ""));
                    // "00000" is the default for the employee and department filters, and the SQL
                    // treats that value as no filter.
                    dbHelper.AddParameter("@szETypeID", param.GetValue<string>("ETypeId", "00000"));
                    dbHelper.AddParameter("@szETypeID2", param.GetValue<string>("ETypeId2", "00000"));
                    dbHelper.AddParameter("@szDTypeID", param.GetValue<string>("DTypeId", "00000"));
                    dbHelper.AddParameter("@szDTypeID2", param.GetValue<string>("DTypeId2", "00000"));
                    dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                    // The bool is compared with 1 in the SQL.
                    dbHelper.AddParameter("@CanLoadAllBill", CanLoadAllBill ? true : false);
                    // Only Draft 2 rows within the inclusive date range are listed. The department
                    // rights check applies even when a department filter is given.
                    return dbHelper.ExecuteSQL(@"SELECT  dn.Date, dn.Number, dn.VchCode, dn.VchType, e2.FullName AS efullname1, e1.FullName AS etype, 
                                                        d1.FullName AS dfullname2, d2.FullName AS dfullname1, dn.InputNo AS inputname1, dn.Summary, 
                                                        dn.Total, dn.mtypeid
                                                FROM    T_XunJia_DlyNdx dn
                                                LEFT JOIN Employee e1
                                                ON      e1.typeId = dn.EtypeId
                                                LEFT JOIN Employee e2
                                                ON      e2.typeId = dn.EtypeId2                                                
                                                LEFT JOIN Department d1
                                                ON      d1.typeid = dn.ProjectId
                                                LEFT JOIN Department d2
                                                ON      d2.typeid = dn.ProjectId2
                                                WHERE   Date BETWEEN @szBeginDate AND @szEndDate
                                                        AND VchType = @VchType
                                                        AND Draft = 2
                                                        AND ( @szETypeID = '00000'
                                                              OR dn.EtypeId = @szETypeID )
                                                        AND ( @szETypeID2 = '00000'
                                                              OR dn.EtypeId2 = @szETypeID2 )
                                                        AND EXISTS ( SELECT *
                                                                     FROM   dbo.GetUserDrights(@OperatorID) t
                                                                     WHERE  dn.ProjectId = t.DTypeID )
                                                        AND ( @szDTypeID = '00000'
                                                              OR dn.ProjectId = @szDTypeID )
                                                        AND ( @szDTypeID2 = '00000'
                                                              OR dn.ProjectId2 = @szDTypeID2 ) 
                                                        AND ( @CanLoadAllBill = 1
                                                              OR dn.InputNo = (SELECT FullName FROM dbo.T_GBL_LoginUser WHERE etypeid = @OperatorID) )");
                }
                else if (vchType == (int)TVchType.XunJiaAsk)    //报价单
                {
                    dbHelper.AddParameter("@VchType", param.GetValue<string>("vchtype", ""));
                    dbHelper.AddParameter("@szBeginDate", param.GetValue<string>("BeginDate", ""));
                    dbHelper.AddParameter("@szEndDate", param.GetValue<string>("EndDate", ""));
                    dbHelper.AddParameter("@szETypeID", param.GetValue<string>("ETypeId", "00000"));
                    dbHelper.AddParameter("@szDTypeID", param.GetValue<string>("DTypeId", "00000"));
                    // This branch also filters on BtypeId and checks the operator's B-type rights
                    // as well as department rights.
                    dbHelper.AddParameter("@szBTypeID", param.GetValue<string>("BTypeId", "00000"));
                    dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                    // The SQL in this branch filters on type 143 directly and does not use
                    // @VchType.
                    dbHelper.AddParameter("@CanLoadAllBill", CanLoadAllBill ? true : false);
                    return dbHelper.ExecuteSQL(@"SELECT  dn.Date, dn.Number, dn.VchCode, dn.VchType, e1.FullName AS etype, dn.InputNo AS inputname1,
                                                        d.FullName AS dfullname2, b.FullName AS bfullname, dn.Summary, dn.Total, dn.mtypeid
                                                FROM    T_XunJia_DlyNdx dn
                                                LEFT JOIN Employee e1
                                                ON      e1.typeId = dn.EtypeId 
                                                LEFT JOIN Department d
                                                ON      d.typeid = dn.ProjectId
                                                LEFT JOIN Btype b
                                                ON      b.typeId = dn.BtypeId
                                                WHERE   Date BETWEEN @szBeginDate AND @szEndDate
                                                        AND VchType = 143
                                                        AND Draft = 2
                                                        AND ( dn.EtypeId = @szETypeID
                                                              OR @szETypeID = '00000' )
                                                        AND ( dn.ProjectId = @szDTypeID
                                                              OR @szDTypeID = '00000' )
                                                        AND EXISTS ( SELECT *
                                                                     FROM   dbo.GetUserDrights(@OperatorID) t
                                                                     WHERE  dn.ProjectId = t.DTypeID )
                                                        AND ( dn.BtypeId = @szBTypeID
                                                              OR @szBTypeID = '00000' )
                                                        AND EXISTS ( SELECT *
                                                                     FROM   dbo.GetUserBrights(@OperatorID) t
                                                                     WHERE  dn.BtypeId = t.BTypeID )
                                                        AND ( @CanLoadAllBill = 1
                                                              OR dn.InputNo = (SELECT FullName FROM dbo.T_GBL_LoginUser WHERE etypeid = @OperatorID) )");
                }
                else if (ExtendFuc.In(vchType, new int[] { 150, 151 }))
                {
                    // Right 1984 chooses between the full list, which also sends a money-type
                    // filter, and the limited list, which does not.
                    if (CanLoadAllBill)
                    {
                        dbHelper.AddParameter("@vchtype", param.GetValue<string>("vchtype", ""));
                        dbHelper.AddParameter("@szbegindate", param.GetValue<string>("BeginDate", ""));
                        dbHelper.AddParameter("@szenddate", param.GetValue<string>("EndDate", ""));
                        dbHelper.AddParameter("@szbtypeid", param.GetValue<string>("BTypeId", ""));
                        dbHelper.AddParameter("@szetypeid", param.GetValue<string>("ETypeId", ""));
                        dbHelper.AddParameter("@szktypeid", param.GetValue<string>("KTypeId", ""));
                        dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                        // For types 150 and 151, custom1 is always 2, whatever the caller passes.
                        dbHelper.AddParameter("@custom1", 2);
                        dbHelper.AddParameter("@BillNumber", param.GetValue<string>("BillNumber", ""));
                        dbHelper.AddParameter("@MtypeId", param.GetValue<string>("MTypeId", ""));
                        // No @szptypeid is sent here, unlike P_JXC_GetOrderBillList.
                        return dbHelper.ExecuteProcedure("p_jxc_GetOrderBillList");
                    }
                    else
                    {
                        dbHelper.AddParameter("@vchtype", param.GetValue<string>("vchtype", ""));
                        dbHelper.AddParameter("@szbegindate", param.GetValue<string>("BeginDate", ""));
                        dbHelper.AddParameter("@szenddate", param.GetValue<string>("EndDate", ""));
                        dbHelper.AddParameter("@szbtypeid", param.GetValue<string>("BTypeId", ""));
                        dbHelper.AddParameter("@szetypeid", param.GetValue<string>("ETypeId", ""));
                        dbHelper.AddParameter("@szktypeid", param.GetValue<string>("KTypeId", ""));
                        dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                        dbHelper.AddParameter("@custom1", 2);
                        dbHelper.AddParameter("@BillNumber", param.GetValue<string>("BillNumber", ""));
                        // This limited path sends @BillNumber but not @MtypeId, the reverse of the
                        // static P_JXC_GetOrderBillListByLimit.
                        return dbHelper.ExecuteProcedure("p_jxc_GetOrderBillListByLimit");
                    }
                }
                else if (vchType == 21)   //客户订单
                {
                    // ShowFinishQty is fixed to true here, and PTypeId defaults to "00000".
                    dbHelper.AddParameter("@ShowFinishQty", true);
                    dbHelper.AddParameter("@vchtype", param.GetValue<int>("vchtype", 0));
                    dbHelper.AddParameter("@szbegindate", param.GetValue<string>("BeginDate", ""));
                    dbHelper.AddParameter("@szenddate", param.GetValue<string>("EndDate", ""));
                    dbHelper.AddParameter("@szptypeid", param.GetValue<string>("PTypeId", "00000"));
                    dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                    // CheckSelBill is the inverse of the right: 1 when the operator may not load
                    // all bills.
                    dbHelper.AddParameter("@CheckSelBill", ExtendFuc.ToInt(!CanLoadAllBill));
                    dbHelper.AddParameter("@LoadType", param.GetValue<int>("isbuysalevchtype", 10));
                    dbHelper.AddParameter("@BillNumber", param.GetValue<string>("BillNumber", ""));
                    dbHelper.AddParameter("@MtypeId", param.GetValue<string>("MTypeId", ""));
                    return dbHelper.ExecuteProcedure("P_JXC_DlyNdxQueryAllot");
                }
                else
                {
                    // The full-list path sends CMode with a "Y" default plus the extended filters.
                    // The limited path sends a shorter list to the other procedure.
                    if (CanLoadAllBill)
                    {
                        dbHelper.AddParameter("@cMode", param.GetValue<string>("CMode", "Y"));
                        dbHelper.AddParameter("@lMode", param.GetValue<string>("LMode", "2"));
                        dbHelper.AddParameter("@szBTypeID", param.GetValue<string>("BTypeId", ""));
                        dbHelper.AddParameter("@szETypeID", param.GetValue<string>("ETypeId", ""));
                        dbHelper.AddParameter("@szPTypeID", param.GetValue<string>("PTypeId", ""));
                        dbHelper.AddParameter("@szDTypeID", param.GetValue<string>("DTypeId", ""));
                        dbHelper.AddParameter("@szKTypeID", param.GetValue<string>("KTypeId", ""));
                        dbHelper.AddParameter("@VchType", param.GetValue<string>("vchtype", ""));
                        // With the full-list right, a missing source type is sent as "-1", and
                        // IsSettled is sent as text defaulting to "0".
                        dbHelper.AddParameter("@SourceVchtype", param.GetValue<string>("sourcevchtype", "-1"));
                        dbHelper.AddParameter("@szBillNumber", param.GetValue<string>("BillNumber", ""));
                        dbHelper.AddParameter("@szSummary", param.GetValue<string>("Summary", ""));
                        dbHelper.AddParameter("@szComment", param.GetValue<string>("Comment", ""));
                        dbHelper.AddParameter("@szBeginDate", param.GetValue<string>("BeginDate", ""));
                        dbHelper.AddParameter("@szEndDate", param.GetValue<string>("EndDate", ""));
                        dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                        dbHelper.AddParameter("@custom1", param.GetValue<string>("Custom1", ""));
                        dbHelper.AddParameter("@BillNumber", param.GetValue<string>("BillNumber", ""));
                        dbHelper.AddParameter("@UserDefined01", param.GetValue<string>("UserDefined01", ""));
                        dbHelper.AddParameter("@UserDefined02", param.GetValue<string>("UserDefined02", ""));
                        dbHelper.AddParameter("@UserDefined03", param.GetValue<string>("UserDefined03", ""));
                        // IsSettled is read as text here, whereas P_JXC_DlyNdxQueryBasicLimit
                        // converts a bool to 1 or 0.
                        dbHelper.AddParameter("@IsSettled", param.GetValue<string>("IsSettled", "0"));
                        dbHelper.AddParameter("@nCustom02", param.GetValue<string>("Custom2", "0"));
                        dbHelper.AddParameter("@MtypeId", param.GetValue<string>("MTypeId", ""));
                        return dbHelper.ExecuteProcedure("P_JXC_DlyNdxQueryBasicLimit");
                    }
                    else
                    {
                        dbHelper.AddParameter("@cMode", param.GetValue<string>("CMode", "Y"));
                        dbHelper.AddParameter("@lMode", param.GetValue<string>("LMode", "2"));
                        dbHelper.AddParameter("@szBTypeID", param.GetValue<string>("BTypeId", ""));
                        dbHelper.AddParameter("@szETypeID", param.GetValue<string>("ETypeId", ""));
                        dbHelper.AddParameter("@szPTypeID", param.GetValue<string>("PTypeId", ""));
                        dbHelper.AddParameter("@szDTypeID", param.GetValue<string>("DTypeId", ""));
                        dbHelper.AddParameter("@szKTypeID", param.GetValue<string>("KTypeId", ""));
                        dbHelper.AddParameter("@VchType", param.GetValue<string>("vchtype", ""));
                        dbHelper.AddParameter("@szBillNumber", param.GetValue<string>("BillNumber", ""));
                        dbHelper.AddParameter("@szSummary", param.GetValue<string>("Summary", ""));
                        dbHelper.AddParameter("@szComment", param.GetValue<string>("Comment", ""));
                        dbHelper.AddParameter("@szBeginDate", param.GetValue<string>("BeginDate", ""));
                        dbHelper.AddParameter("@szEndDate", param.GetValue<string>("EndDate", ""));
                        dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                        dbHelper.AddParameter("@custom1", param.GetValue<string>("Custom1", ""));
                        // The limited path sends the BillNumber key as both @szBillNumber and
                        // @BillNumber.
                        dbHelper.AddParameter("@BillNumber", param.GetValue<string>("BillNumber", ""));
                        dbHelper.AddParameter("@MtypeId", param.GetValue<string>("MTypeId", ""));
                        return dbHelper.ExecuteProcedure("P_jxc_DlyNdxQueryLimitBasicLimit");
                    }
                }
            }
        }

        /// <summary>
        /// Reads the current user's saved Additional flag for one bill type.
        /// SaveSelectBillAdditional writes that flag.
        /// </summary>
        public static bool GetSelectBillAdditional(int vchtype)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchtype", vchtype);
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                // With no saved row the result is 0, so the setting defaults to false. It is true
                // only when the stored flag casts to 1.
                return (dbHelper.ExecuteIntSQL(
                    @"IF EXISTS(SELECT 1 FROM dbo.T_SelectBill_Additional WHERE Vchtype = @Vchtype AND EtypeId = @OperatorID)
	                                                SELECT CAST(Additional AS INT) FROM dbo.T_SelectBill_Additional WHERE Vchtype = @Vchtype AND EtypeId = @OperatorID
                                                ELSE
	                                                SELECT 0") == 1);
            }
        }

        public static void SaveSelectBillAdditional(int vchtype, bool value)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchtype", vchtype);
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                // value is bound as a bool and stored in Additional. GetSelectBillAdditional reads
                // it back as an int.
                dbHelper.AddParameter("@Additional", value);
                // Upsert keyed by vchtype and operator, so each user keeps one flag per bill type.
                dbHelper.ExecuteNonQuerySQL(
                    @"IF EXISTS(SELECT 1 FROM dbo.T_SelectBill_Additional WHERE Vchtype = @Vchtype AND EtypeId = @OperatorID)
	                                              UPDATE dbo.T_SelectBill_Additional SET Additional = @Additional WHERE Vchtype = @Vchtype AND EtypeId = @OperatorID
                                              ELSE
	                                              INSERT INTO dbo.T_SelectBill_Additional ( Vchtype, EtypeId, Additional )
	                                              VALUES  ( @Vchtype, @OperatorID, @Additional )");
            }
        }

        /// <summary>
        /// 加载报价单的存储过程
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable P_Jxc_SelectBill_SaleOfferNdx(HashObject param)
        {
            // The Ndx procedures in this group list bills, and their Dly counterparts return the
            // lines of one bill chosen by vchcode.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@BeginDate", param.GetValue<string>("BeginDate", ""));
                dbHelper.AddParameter("@EndDate", param.GetValue<string>("EndDate", ""));
                // Here CTypeId feeds @CtypeId, while the buy lists use STypeId.
                dbHelper.AddParameter("@CtypeId", param.GetValue<string>("CTypeId", ""));
                dbHelper.AddParameter("@EtypeID", param.GetValue<string>("ETypeId", ""));
                dbHelper.AddParameter("@PtypeID", param.GetValue<string>("PTypeId", ""));
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@MtypeID", param.GetValue<string>("MTypeId", ""));
                return dbHelper.ExecuteProcedure("P_Jxc_SelectBill_SaleOfferNdx");
            }
        }
        public static DataTable P_Jxc_SelectBill_SaleOfferDly(HashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // vchcode defaults to 0 when missing.
                dbHelper.AddParameter("@Vchcode", param.GetValue<int>("vchcode", 0));
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_Jxc_SelectBill_SaleOfferDly");
            }
        }


        /// <summary>
        /// 加载销售发货单的存储过程
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable P_Jxc_SelectBill_SaleNdx(HashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@BeginDate", param.GetValue<string>("BeginDate", ""));
                dbHelper.AddParameter("@EndDate", param.GetValue<string>("EndDate", ""));
                dbHelper.AddParameter("@CtypeId", param.GetValue<string>("CTypeId", ""));
                // CTypeId2 feeds @SettleBtypeId.
                dbHelper.AddParameter("@SettleBtypeId", param.GetValue<string>("CTypeId2", ""));
                dbHelper.AddParameter("@PtypeID", param.GetValue<string>("PTypeId", ""));
                dbHelper.AddParameter("@MtypeID", param.GetValue<string>("MTypeId", ""));
                dbHelper.AddParameter("@BillNumber", param.GetValue<string>("BillNumber", ""));
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_Jxc_SelectBill_SaleNdx");
            }
        }

        /// <summary>
        /// 加载销售发货单详细内容的存储过程
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable P_Jxc_SelectBill_SaleDly(HashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchcode", param.GetValue<int>("vchcode", 0));
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_Jxc_SelectBill_SaleDly");
            }
        }

        /// <summary>
        /// 加载采购订单的存储过程
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable P_Jxc_SelectBill_BuyNdx(HashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@BeginDate", param.GetValue<string>("BeginDate", ""));
                dbHelper.AddParameter("@EndDate", param.GetValue<string>("EndDate", ""));
                dbHelper.AddParameter("@StypeId", param.GetValue<string>("STypeId", ""));
                // STypeId2 feeds @SettleBtypeId.
                dbHelper.AddParameter("@SettleBtypeId", param.GetValue<string>("STypeId2", ""));
                dbHelper.AddParameter("@PtypeID", param.GetValue<string>("PTypeId", ""));
                dbHelper.AddParameter("@MtypeID", param.GetValue<string>("MTypeId", ""));
                dbHelper.AddParameter("@BillNumber", param.GetValue<string>("BillNumber", ""));
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_Jxc_SelectBill_BuyNdx");
            }
        }

        /// <summary>
        /// 加载采购订单详细内容的存储过程
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable P_Jxc_SelectBill_BuyDly(HashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchcode", param.GetValue<int>("vchcode", 0));
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_Jxc_SelectBill_BuyDly");
            }
        }
        #endregion
    }
}
