/*
 * Serves the page that assigns base-information rights groups for one kind of base record, chosen
 * by a one-letter mode: C, S, K, P, D or A. DisLeftTree builds the left tree of right groups and
 * their members, plus the operators who belong to no group. It reads the group table and, through
 * GetGroupChild, the matching link table, all on one DbHelper. DisBaseTree builds the base-record
 * hierarchy level by level from P_JXC_RtLoadBaseRight. The remaining web methods count groups,
 * read and write switches in T_GBL_SysCon, and change group assignments through stored procedures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;


namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    public class BaseRightsSetNewService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // The source is created with an empty HashObject; BaseRightsSetNewSource.DoQuery
            // returns empty tables whenever IsGroup is 0.
            this.Context["datasource"] = new BaseRightsSetNewSource(AppUtils.ConnectionString, new HashObject());
        }
        [WebMethod]
        public TreeNodeData DisLeftTree(char cMode)
        {
            TreeNodeData tnd = new TreeNodeData();
            Galbenia.Web.Script.HashObject h;

            h = new Galbenia.Web.Script.HashObject();
            h["IsGroup"] = 1;
            h["EtypeID"] = "-1";
            h["IsHasGroup"] = true;
            TreeNodeData GroupRoot = tnd.AddChild("基本信息权限组", h);

            h = new Galbenia.Web.Script.HashObject();
            h["IsGroup"] = 1;
            h["EtypeID"] = "-2";
            h["IsHasGroup"] = false;
            TreeNodeData EmployeeRoot = tnd.AddChild("待授权操作员", h);

            string szGroupId = "";
            string szField = "";
            string strSQL = "";
            // The mode picks the group table and its key column. For A the table is ARightGroup
            // keyed by GroupId; every other mode uses a table whose key column has the same name
            // as the table. An unlisted mode leaves both strings empty.
            switch (cMode)
            {
                case 'C':
                    szGroupId = "CrightGroup";
                    szField = "CrightGroup";
                    break;
                case 'S':
                    szGroupId = "SrightGroup";
                    szField = "SrightGroup";
                    break;
                case 'K':
                    szGroupId = "KrightGroup";
                    szField = "KrightGroup";
                    break;
                case 'P':
                    szGroupId = "PrightGroup";
                    szField = "PrightGroup";
                    break;
                case 'D':
                    szGroupId = "DrightGroup";
                    szField = "DrightGroup";
                    break;
                case 'A':
                    szGroupId = "ARightGroup";
                    szField = "GroupId";
                    break;
            }


            // The group whose key is 1 is left out, and the remaining groups are listed in key
            // order.
            strSQL = "select * from  " + szGroupId + " Where " +
                szField + " <>1  ORDER BY  " + szField;

            DataTable dtTemp;
            // One DbHelper stays open for the group query, every GetGroupChild call and the
            // ungrouped-operator query.
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                dtTemp = db.ExecuteSQL(strSQL);
                String szName = "";
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    h = new Galbenia.Web.Script.HashObject();
                    // The group's key is stored as the node's EtypeID; GetGroupChild reads it back
                    // to find the group's members.
                    h["EtypeID"] = dtTemp.Rows[i][szField].ToString();
                    h["IsGroup"] = 2;
                    h["IsHasGroup"] = true;
                    h["Comment"] = dtTemp.Rows[i]["Comment"].ToString();
                    szName = dtTemp.Rows[i]["RightName"].ToString();
                    TreeNodeData Child = GroupRoot.AddChild(szName, h);

                    GetGroupChild(Child, cMode, db);

                }


                //查找不在权限分组里的操作员

                switch (cMode)
                {
                    case 'C':
                        szGroupId = "T_EtypeID_CrightGroup";
                        break;
                    case 'S':
                        szGroupId = "T_EtypeID_SrightGroup";
                        break;
                    case 'K':
                        szGroupId = "T_EtypeID_KrightGroup";
                        break;
                    case 'P':
                        szGroupId = "T_EtypeID_PrightGroup";
                        break;
                    case 'D':
                        szGroupId = "T_EtypeID_DrightGroup";
                        break;
                    case 'A':
                        szGroupId = "T_EtypeID_ARightGroup";
                        break;
                }
                // Operators whose etypeid appears in no row of the mode's link table go under the
                // pending root. For example, in mode C these are the users absent from
                // T_EtypeID_CrightGroup.
                strSQL = "Select l.ETypeId, l.UserCode, l.FullName, L.ISMANAGER\r\n" +
                            "From T_GBL_LoginUser L\r\n" +
                            "Where L.etypeid not in (select EtypeID from " + szGroupId + ") ";
                dtTemp = db.ExecuteSQL(strSQL);
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    h = new Galbenia.Web.Script.HashObject();
                    h["EtypeID"] = dtTemp.Rows[i]["etypeid"].ToString();
                    h["IsGroup"] = 3;
                    h["IsHasGroup"] = false;
                    // ismanager is unboxed straight to int, so a DBNull value in that column
                    // throws InvalidCastException.
                    h["IsManager"] = (int)dtTemp.Rows[i]["ismanager"];
                    szName = dtTemp.Rows[i]["fullname"].ToString();
                    // Ungrouped operators carry IsManager in their data but get no suffix on their
                    // display name.
                    EmployeeRoot.AddChild(szName, h);

                }

                return tnd;
            }
        }

        [NeedSyncProxy]
        [WebMethod]
        public DataTable GetSysConState()
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Returns the on/off Stats of a fixed set of system switch ids, ordered by ConId;
                // UpdateSysConStat writes the same column.
                return db.ExecuteSQL("SELECT ConId, [Stats] FROM dbo.T_GBL_SysCon WHERE conid IN(134, 135, 136, 137, 138, 150) Order by Conid");
            }
        }

        /// <summary>
        /// Adds one child node per operator linked to the group stored in Parent's data. The switch
        /// pairs the mode with its link table and with the group column in that table; here strSQL
        /// holds a column name, not a statement.
        /// </summary>
        private void GetGroupChild(TreeNodeData Parent, char cMode, DbHelper db)
        {
            string szGroupId = "";
            string strSQL = "";

            switch (cMode)
            {
                case 'C':
                    szGroupId = "T_EtypeID_CrightGroup";
                    strSQL = "CrightGroup";
                    break;
                case 'S':
                    szGroupId = "T_EtypeID_SrightGroup";
                    strSQL = "SrightGroup";
                    break;
                case 'K':
                    szGroupId = "T_EtypeID_KrightGroup";
                    strSQL = "KrightGroup";
                    break;
                case 'P':
                    szGroupId = "T_EtypeID_PrightGroup";
                    strSQL = "PrightGroup";
                    break;
                case 'D':
                    szGroupId = "T_EtypeID_DrightGroup";
                    strSQL = "DrightGroup";
                    break;
                case 'A':
                    szGroupId = "T_EtypeID_ARightGroup";
                    strSQL = "GroupId";
                    break;
            }
            String szEtypeID = ((HashObject)Parent.Data).GetValue<string>("EtypeID");
            String strSql = "Select l.ETypeId, l.UserCode, l.FullName, L.ISMANAGER\r\n" +
                          "From " + szGroupId + " g \r\n" +
                            "inner join T_GBL_LoginUser l on g.EtypeID = l.etypeid\r\n" +
                          "where g." + strSQL + " = " + szEtypeID;

            DataTable dtTemp;
            dtTemp = db.ExecuteSQL(strSql);
            Galbenia.Web.Script.HashObject h;
            String szName = "";
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                h = new Galbenia.Web.Script.HashObject();
                h["EtypeID"] = dtTemp.Rows[i]["etypeid"].ToString();
                h["IsGroup"] = 3;
                h["IsManager"] = (int)dtTemp.Rows[i]["ismanager"];
                szName = dtTemp.Rows[i]["fullname"].ToString();
                if (h.GetValue<int>("ismanager") == 1)
                    szName += "(会计主管)";
                Parent.AddChild(szName, h);

            }
        }
        [WebMethod]
        public TreeNodeData DisBaseTree(char cMode)
        {
            IList<Galbenia.Web.Script.TreeNodeData[]> tndGroupArr = new List<Galbenia.Web.Script.TreeNodeData[]>();

            Galbenia.Web.Script.TreeNodeData tnd = new Galbenia.Web.Script.TreeNodeData();
            Galbenia.Web.Script.TreeNodeData[] ParentArr = null;
            string szName = "";
            string szfatherid = "";
            switch (cMode)
            {
                case 'C':
                    szName = "全部客户";
                    break;
                case 'S':
                    szName = "全部供应商";
                    break;
                case 'K':
                    szName = "全部仓库";
                    break;
                case 'P':
                    szName = "全部存货档案";
                    break;
                case 'D':
                    szName = "全部部门";
                    break;
                case 'A':
                    szName = "全部会计科目";
                    break;
            }
            DataTable dtTemp;
            // The root level array has 10 slots, but only the first is filled; the parent search
            // stops at the first null slot.
            ParentArr = new Galbenia.Web.Script.TreeNodeData[10];
            Galbenia.Web.Script.HashObject h = new Galbenia.Web.Script.HashObject();
            h["TypeId"] = "00000";
            ParentArr[0] = tnd.AddChild(szName, h);
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@cMode", cMode);
                // The DbHelper is disposed right after the procedure call, and the tree is then
                // built from dtTemp in memory.
                dtTemp = db.ExecuteProcedure("P_JXC_RtLoadBaseRight");
            }
            tndGroupArr.Add(ParentArr);
            // Levels are processed in order from 1 to 9, and the loop stops at the first level
            // with no rows, so no level after a missing one is added.
            for (int t = 1; t < 10; t++)
            {
                Galbenia.Web.Script.TreeNodeData[] Child = new Galbenia.Web.Script.TreeNodeData[0];
                DataTable dt = new DataTable();
                dt = CommonServer.Selector.BaseSelectorService.ViewFilter(dtTemp, "leveal = " + t);
                if (dt.Rows.Count > 0)
                {
                    int n = -1;
                    Galbenia.Web.Script.TreeNodeData[] tndCopy;
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {

                        h = new Galbenia.Web.Script.HashObject();
                        h["TypeId"] = dt.Rows[i]["TypeId"].ToString();
                        h["parid"] = dt.Rows[i]["parid"].ToString();
                        szName = dt.Rows[i]["FullName"].ToString();
                        szfatherid = dt.Rows[i]["parid"].ToString();
                        // t is reassigned from the row's leveal, which equals the filter value
                        // because dt holds only level-t rows.
                        t = AppUtils.ToInt32(dt.Rows[i]["leveal"]);
                        TreeNodeData temp = null;
                        // A row whose parid matches no node on the previous level gets no node and
                        // is left out of the tree.
                        for (int j = 0; j < tndGroupArr[t - 1].Length; j++)
                        {
                            if (tndGroupArr[t - 1][j] == null)
                                break;

                            if (((Galbenia.Web.Script.HashObject)tndGroupArr[t - 1][j].Data).GetValue<string>("TypeId", "") == h["parid"].ToString())
                            {
                                // n counts the rows matched on this level and is the index of the
                                // slot just added to Child.
                                n++;
                                temp = tndGroupArr[t - 1][j].AddChild(szName, h);

                                //临时使用 copy 树节点
                                tndCopy = new Galbenia.Web.Script.TreeNodeData[Child.Length + 1];//临时使用 copy 树节点
                                // Child grows by one slot per matched row by copying into a new,
                                // longer array.
                                Child.CopyTo(tndCopy, 0);
                                Child = tndCopy;

                                // The parent's last child is the node AddChild just created. This
                                // level's Child array becomes the parent list for level t+1. For
                                // example, row A (parid 00000, level 1) joins the root and fills
                                // Child[0]; row B (parid A, level 2) then finds A in
                                // tndGroupArr[1] and is added under it.
                                Child[n] = tndGroupArr[t - 1][j].ChildNodes[tndGroupArr[t - 1][j].ChildNodes.Count - 1] as Galbenia.Web.Script.TreeNodeData;

                                break;
                            }

                        }

                    }

                    tndGroupArr.Add(Child);

                }
                else
                {
                    break;
                }

            }


            return tnd;


        }

        [WebMethod]
        public int GroupDelete(string szName, string szComment, char cMode, int Id)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@cMode", "D");
                db.AddParameter("@lMode", cMode);
                db.AddParameter("@Id", Id);
                db.AddParameter("@szName", szName);
                db.AddParameter("@Comment", szComment);
                return db.ExecuteReturnValueProcedure("P_BaseRightsGroupInsert");
            }
        }

        /// <summary>
        /// Passes the mode, group, base record, selected flag and leaf flag from param to
        /// P_SetRightGroupToBaseType and returns the procedure's return value.
        /// </summary>
        [WebMethod]
        public int SetRightGroupToBaseType(HashObject param)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@cMode", param.GetValue<string>("cMode"));
                db.AddParameter("@GroupID", param.GetValue<string>("groupId"));
                db.AddParameter("@BaseTypeID", param.GetValue<string>("baseTypeId"));
                db.AddParameter("@Selected", param.GetValue<int>("selected"));
                db.AddParameter("@IsLeaf", param.GetValue<int>("isLeaf"));
                return db.ExecuteReturnValueProcedure("P_SetRightGroupToBaseType");
            }
        }

        /// <summary>
        /// Returns true when the mode's rights table has at least one non-deleted row whose group
        /// column is not 1. For example, mode K checks T_Kright.KrightGroup. An unlisted mode
        /// leaves both names empty.
        /// </summary>
        [WebMethod]
        public bool RefreshSysConStat(char cMode)
        {

            string strSQL = "";
            string szFulled = "";

            switch (cMode)
            {
                case 'C':
                    strSQL = "T_Cright";
                    szFulled = "CrightGroup";
                    break;
                case 'S':
                    strSQL = "T_Sright";
                    szFulled = "SrightGroup";
                    break;
                case 'K':
                    strSQL = "T_Kright";
                    szFulled = "KrightGroup";
                    break;
                case 'P':
                    strSQL = "T_Pright";
                    szFulled = "PrightGroup";
                    break;
                case 'D':
                    strSQL = "T_Dright";
                    szFulled = "DrightGroup";
                    break;
                case 'A':
                    strSQL = "T_ATypeRight";
                    szFulled = "GroupId";
                    break;
            }

            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                return db.ExecuteIntSQL(string.Format("IF EXISTS(select 1 from {0} where {1} <> 1 and Deleted = 0) select 1 else select 0", strSQL, szFulled)) == 1;
            }
        }

        /// <summary>
        /// Counts the mode's right groups, excluding key 1, which is the same set DisLeftTree lists
        /// under the group root.
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public int GetGroupCount(char cMode)
        {

            string strSQL = "";
            string szFulled = "";
            switch (cMode)
            {
                case 'C':
                    strSQL = "CrightGroup";
                    szFulled = "CrightGroup";
                    break;
                case 'S':
                    strSQL = "SrightGroup";
                    szFulled = "SrightGroup";
                    break;
                case 'K':
                    strSQL = "KrightGroup";
                    szFulled = "KrightGroup";
                    break;
                case 'P':
                    strSQL = "PrightGroup";
                    szFulled = "PrightGroup";
                    break;
                case 'D':
                    strSQL = "DrightGroup";
                    szFulled = "DrightGroup";
                    break;
                case 'A':
                    strSQL = "ARightGroup";
                    szFulled = "GroupId";
                    break;
            }

            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                return db.ExecuteIntSQL(string.Format("SELECT Count(1) From {0} where {1} <> 1", strSQL, szFulled));
            }
        }

        /// <summary>
        /// Writes the switch flag for one conid into the stats column that GetSysConState reads.
        /// </summary>
        [WebMethod]
        public void UpdateSysConStat(int conid, bool isCheck)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@conid", conid);
                db.AddParameter("@stats", isCheck.ToInt());

                db.ExecuteNonQuerySQL("update T_GBL_SysCon set [stats] = @stats where conid = @conid");
            }
        }
    }
}
