/*
 * Serves client callbacks that add, update, delete and count custom-item records kept as a tree,
 * where each record's typeid is its parent's typeid followed by a five-digit sequence. Add and
 * delete each run in a transaction on one DbHelper and adjust the parent's sonnum and soncount
 * through UpdateParRecord. Update checks for a duplicate user code and then rewrites the row in
 * place. Every command uses named parameters added to the same helper, and the queries use
 * distinct prefixes (add_, chk_, new_, par_), so their names do not collide within one helper.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data;
using Galbenia.XiWa.Script;
using Galbenia.XiWa.Script.Internal;

namespace Galbenia.Web.UI
{
    /// <summary>
    /// SelfDataEdit的回调服务类
    /// </summary>
    public class SelfDataEditService : PageService
    {

        /// <summary>
        /// Name of the custom-item type table, joined in the duplicate checks so that records whose
        /// type is deleted are ignored.
        /// </summary>
        string xw_SelfDataTypeTable = SelfDataAppUtils.XWSelfDataTypeTable;

        /// <summary>
        /// Name of the custom-item record table that every command here reads or writes.
        /// </summary>
        string xw_SelfDataTable = SelfDataAppUtils.XWSelfDataTable;

        /// <summary>
        /// 初始化工作
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

        }

        /// <summary>
        /// 添加自定义项记录
        /// </summary>
        /// <param name="values">传入的参数</param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool AddSelfDataRecord(IHashObject values)
        {
            // A missing or empty fullname rejects the request before any database work.
            if (string.IsNullOrEmpty(values.GetValue<string>("fullname")))
                throw new Exception("全名不能为空!");
            // Optional hook from settings; when it is configured, it may veto adding this record.
            if (XWSettings.SelfData != null)
            {
                XWSettings.SelfData.CheckEnableAddTypeData(values);
            }
            using (DbHelper dbHelper = SelfDataAppUtils.CreateDbHelper())
            {
                // Called on the same helper before the transaction starts.
                XWTableManager.CreateSelfDataType(dbHelper);

                dbHelper.BeginTransaction();
                try
                {
                    string dataTypeid = values.GetValue<string>("datatypeid");
                    string parTypeid = values.GetValue<string>("partypeid");

                    // The typeid is computed inside the transaction, before the duplicate check
                    // and the insert, because the values it yields are written into the row.
                    string newTypeid = CreateNewTypeid(dbHelper, parTypeid, dataTypeid);//创建新的typeid
                    
                    // Depth follows from typeid length in five-character steps: "00003" is level 1
                    // and "0000300042" is level 2.
                    int level = newTypeid.Length / 5;

                    values["typeid"] = newTypeid;
                    values["level"] = level;
                    // A new record starts as a leaf with no children.
                    values["sonnum"] = 0;
                    values["soncount"] = 0;

                    // Counts live siblings that share this type, parent and user code and whose
                    // type is not deleted; any match rejects the insert. A null parent id is
                    // compared as an empty string, as in CreateNewTypeid.
                    string sql = @"select count(1) from {0} a join {1} b on a.DataTypeId = b._id where a.datatypeid=@add_datatypeid and a.userCode=@add_usercode AND b.Deleted=0 AND a.Deleted = 0 And a.partypeid=@add_partypeid";
                    sql = string.Format(sql, xw_SelfDataTable, xw_SelfDataTypeTable);
                    dbHelper.AddParameter("@add_datatypeid", values["datatypeid"]);
                    dbHelper.AddParameter("@add_usercode", Convert.ToString(values["usercode"]));
                    dbHelper.AddParameter("@add_partypeid", parTypeid ?? string.Empty);
                    if (dbHelper.ExecuteIntSQL(sql) != 0)
                    {
                        throw new Exception("自定义项编号不能重复");
                    }
                    // The whole values map is inserted as the row, including the computed typeid,
                    // level and child counters.
                    dbHelper.Insert(xw_SelfDataTable, values);

                    // Increments the parent's child counters in the same transaction.
                    UpdateParRecord(dbHelper, dataTypeid, parTypeid, true);

                    dbHelper.CommitTransaction();
                }
                finally
                {
                    // Runs on every exit, after a commit as well as after an exception; any
                    // exception raised by the rollback is discarded, so an earlier exception still
                    // propagates.
                    try{
                        dbHelper.RollbackTransaction();
                    }catch{}

                }
            }
            return true;
        }

        /// <summary>
        /// 更新自定义项记录
        /// </summary>
        /// <param name="values">传入参数</param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool UpdateSelfDataRecord(IHashObject values)
        {
            // Unlike add and delete, this method opens no transaction.
            using (DbHelper dbHelper = SelfDataAppUtils.CreateDbHelper())
            {

                XWTableManager.CreateSelfDataType(dbHelper);

                if (XWSettings.SelfData != null)
                {
                    XWSettings.SelfData.CheckEnableEditTypeData(values);
                }

                // The check skips the record being edited (typeid <>), so saving a record with its
                // user code unchanged passes.
                string sql = @"select count(1) from {0} a join {1} b on a.DataTypeId = b._id where a.datatypeid=@chk_datatypeid AND a.userCode=@chk_usercode AND a.typeid <> @chk_typeid and partypeid=@chk_partypeid AND b.Deleted=0 AND a.Deleted = 0";
                sql = string.Format(sql, xw_SelfDataTable, xw_SelfDataTypeTable);
                dbHelper.AddParameter("@chk_datatypeid", values["datatypeid"]);
                dbHelper.AddParameter("@chk_usercode", Convert.ToString(values["usercode"]));
                dbHelper.AddParameter("@chk_typeid", Convert.ToString(values["typeid"]));
                dbHelper.AddParameter("@chk_partypeid", values.GetValue<string>("partypeid") ?? string.Empty);
                if (dbHelper.ExecuteIntSQL(sql) != 0)
                {
                    throw new Exception("自定义项编号不能重复");
                }

                string sqlCmd = "update {0} set fullname=@fullname,usercode=@usercode,pycode=@pycode,\r\n                                            field1=@field1,field2=@field2,field3=@field3,field4=@field4,xiwamaxnumber=@xiwamaxnumber\r\n                                            where datatypeid=@datatypeid and typeid=@typeid";
                sqlCmd = string.Format(sqlCmd, xw_SelfDataTable);
                // Reads the largest xiwamaxnumber in the whole table, not only in this type; the
                // cast requires the column to come back as decimal. The row gets that maximum plus
                // one, so 41 becomes 42.
                decimal num = (decimal)dbHelper.ExecuteScalerSQL(string.Format("select max(xiwamaxnumber) from {0}", xw_SelfDataTable));

                dbHelper.AddParameter("@fullname", values["fullname"]);
                dbHelper.AddParameter("@usercode", values["usercode"]);
                dbHelper.AddParameter("@pycode", values["pycode"]);
                dbHelper.AddParameter("@field1", values["field1"]);
                dbHelper.AddParameter("@field2", values["field2"]);
                dbHelper.AddParameter("@field3", values["field3"]);
                dbHelper.AddParameter("@field4", values["field4"]);
                dbHelper.AddParameter("@datatypeid", values["datatypeid"]);
                dbHelper.AddParameter("@typeid", values["typeid"]);
                dbHelper.AddParameter("@xiwamaxnumber", Convert.ToInt32(num) + 1);
                // True only when exactly one row matched the datatypeid and typeid.
                return dbHelper.ExecuteNonQuerySQL(sqlCmd) == 1;
            }
        }

        /// <summary>
        /// 删除自定义项记录
        /// </summary>
        /// <param name="values">传入的参数</param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool DelSelfDataRecord(IHashObject values)
        {
            using (DbHelper dbHelper = SelfDataAppUtils.CreateDbHelper())
            {

                dbHelper.BeginTransaction();
                try
                {
                    string dataTypeid = values.GetValue<string>("datatypeid");
                    string parTypeid = values.GetValue<string>("partypeid");
                    string typeId = values.GetValue<string>("typeid");

                    if (XWSettings.SelfData != null)
                    {
                        // Optional hook; it receives the record's _id and type and may veto the
                        // removal.
                        XWSettings.SelfData.CheckEnableRemoveTypeData(values.GetValue<string>("_id"), dataTypeid);
                    }

                    // PhysicalRemoveSelfData chooses between a real DELETE and setting deleted=1;
                    // in both cases the parent's counters are decremented below.
                    string strCmd = XWSettings.PhysicalRemoveSelfData ?
                         string.Format("delete {0} where datatypeid=@datatypeid and typeid=@typeid", xw_SelfDataTable)
                       : string.Format("update {0} set deleted=1 where datatypeid=@datatypeid and typeid=@typeid"
                       , xw_SelfDataTable); /*做假删除，更新父节点的记录*/

                    dbHelper.AddParameter("@datatypeid", dataTypeid);
                    dbHelper.AddParameter("@typeid", typeId);

                    //***************  执行删除操作! ********************//
                    dbHelper.ExecuteNonQuerySQL(strCmd);

                    // The decrement runs in the same transaction, so a failure here also undoes
                    // the delete.
                    UpdateParRecord(dbHelper, dataTypeid, parTypeid, false);

                    dbHelper.CommitTransaction();
                    return true;
                }
                catch (Exception ex)
                {
                    dbHelper.RollbackTransaction();
                    // Rethrows as a plain Exception that carries only the original message.
                    throw new Exception(ex.Message);
                }

            }
        }

        /// <summary>
        /// 查询父记录的下级数目
        /// </summary>
        /// <param name="dataTypeid">自定义项类别Id</param>
        /// <param name="parTypeid">父记录Id</param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public int CheckParentSounum(int dataTypeid, string parTypeid)
        {
            using (DbHelper dbHelper = SelfDataAppUtils.CreateDbHelper())
            {
                // Returns the parent's stored sonnum; a null parent id is sent as an empty string.
                string sql = string.Format("select sonnum from {0} where typeid = @partypeid and datatypeid = @datatypeid", xw_SelfDataTable);
                dbHelper.AddParameter("@partypeid", parTypeid ?? string.Empty);
                dbHelper.AddParameter("@datatypeid", dataTypeid);
                return dbHelper.ExecuteIntSQL(sql);
            }
        }

        #region 私有方法
        /// <summary>
        /// 创建新的TypeId
        /// </summary>
        /// <param name="parid">父节点的Id值</param>
        /// <param name="dataTypeid">自定义项类别</param>

        private string CreateNewTypeid(DbHelper dbHelper, String parid, string dataTypeid)
        {
            // Finds the largest existing typeid among the siblings under this parent and type.
            string sql = string.Format("select max(typeid) from {0} where partypeid = @new_partypeid and dataTypeid=@new_datatypeid", xw_SelfDataTable);
            dbHelper.AddParameter("@new_partypeid", parid ?? string.Empty);
            dbHelper.AddParameter("@new_datatypeid", dataTypeid ?? string.Empty);
            object strMaxID = dbHelper.ExecuteScalerSQL(sql);

            // When the scalar comes back as DBNull because there are no siblings, ToString gives
            // an empty string, which is treated below as "00000". Only the last five characters
            // are kept, since they hold the sibling sequence.
            string maxID = strMaxID.ToString();
            if (maxID.Length > 5) maxID = maxID.Substring(maxID.Length - 5, 5);
            if (String.IsNullOrEmpty(maxID)) maxID = "00000";

            // Increments and pads back to five digits, so "00041" becomes "00042"; past 99999 the
            // result grows beyond five digits.
            maxID = (Convert.ToInt32(maxID) + 1).ToString().PadLeft(5,'0');
            // A parent id that is not numeric makes Convert.ToInt32 throw. Top-level items are
            // sent with an empty parent id or a numeric one of 0 or less.
            if (!string.IsNullOrEmpty(parid) && Convert.ToInt32(parid) > 0)//非一级节点
                maxID = parid + maxID;

            // For parent "00003" whose largest child is "0000300041", the result is "0000300042".
            return maxID;

        }

        /// <summary>
        /// 更新父记录
        /// </summary>
        /// <param name="dataTypeid">自定义项类别Id</param>
        /// <param name="parid">父记录Id</param>
        /// <param name="isAddSonnum">true代表递增下级记录数目,false代表递减下级记录数目</param>
        private void UpdateParRecord(DbHelper dbHelper, string dataTypeid, string parid, bool isAddSonnum)
        {
            // Both counters move together by one: up on add and down on delete.
            string strCmd = "sonnum=sonnum+1,soncount = soncount+1";
            if (!isAddSonnum)
                strCmd = "sonnum=sonnum-1,soncount = soncount-1";

            string SQLString = string.Format("update {0} set {1} where dataTypeid=@par_datatypeid and typeid = @par_typeid",
                xw_SelfDataTable, strCmd);
            dbHelper.AddParameter("@par_datatypeid", dataTypeid);
            dbHelper.AddParameter("@par_typeid", parid ?? string.Empty);

            // The update is sent through ExecuteScalerSQL and its return value is ignored.
            dbHelper.ExecuteScalerSQL(SQLString);
        }
        

        #endregion
    }

}
