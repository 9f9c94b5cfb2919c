/*
 * Serves the permission-maintenance page. On load, Initialize fills Context with a left tree of
 * permission groups and ungrouped operators, a right tree of application modules, and the first
 * menu grid. Grants live in T_PlugIn_UserPower as one row per group, module and menu function.
 * Each row holds a LimitPower string in which character n ('1' or '0') is detail permission n.
 * Menu and detail queries resolve either a single group or all groups of an operator into a comma
 * list before joining that table. Other web methods add and remove those rows, toggle single
 * characters, and manage operators and groups through stored procedures; the operator deletion
 * runs registered hook procedures inside one transaction.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using System.Data;
using Galbenia.Web.Ajax;

namespace IndustryTradeServer.PlugIn
{
    /// <summary>
    /// 权限维护
    /// </summary>
    public class PlugInUserPowerService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["userList"] = GetLeftTree();                    // 左树（权限组/操作员）
            DisplayRightTree();                                     // 右树（系统菜单）
            Context["rightList"] = DisplayGridTop("0", "", 0, 1);   // 右窗体内容
            Context["detailRight"] = null;                          // 详细权限设置
            Context["currOperatorId"] = CurrentUser.GetCurrentUserId();  // 当前操作员代码
            Context["GetManagerID"] = CommonFunc.GetManagerID();    // 当前操作员管理员标志
            // The flag is stored negated, so true here means the affiliated-agency check found no
            // matching CompanyFlag.
            Context["NotAffiliatedAgence"] = !IsAffiliatedAgence(); // 是否是代理公司版本
        }

        /// <summary>
        /// 是否是代理公司版本
        /// </summary>
        /// <returns>True 是代理公司版本</returns>
        public bool IsAffiliatedAgence()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The query always returns exactly one value: 1 when a CompanyFlag row has
                // SubValue '1' or '2', otherwise 0.
                string sql =
                    @"if exists(Select 1 From T_Gbl_SysDataCw Where SubName = 'CompanyFlag' and SubValue in ('1', '2'))
                                    Select 1
                                Else
                                    Select 0";
                return dbHelper.ExecuteIntSQL(sql) == 1;
            }
        }

        /// <summary>
        /// 创建左树
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public TreeNodeData GetLeftTree()
        {
            TreeNodeData TreeData = new TreeNodeData();
            HashObject groupData = new HashObject();
            // The two fixed roots use the ids "-1" and "-2", so the client can tell them apart
            // from real group and operator ids.
            groupData["id"] = "-1";
            groupData["isGroup"] = "1";
            groupData["tipIsVisible"] = false;
            TreeNodeData fNodeGroup = TreeData.AddChild("权限组设置", groupData);
            HashObject loginUserData = new HashObject();
            loginUserData["id"] = "-2";
            loginUserData["isGroup"] = "0";
            loginUserData["tipIsVisible"] = false;
            TreeNodeData fNodeLoginUser = TreeData.AddChild("待授权操作员", loginUserData);
            // Each DisplayLeftTree call opens and disposes its own database helper.
            DisplayLeftTree(true, fNodeGroup);
            DisplayLeftTree(false, fNodeLoginUser);
            return TreeData;
        }
        private void DisplayGroup(TreeNodeData fNodeGroup, DbHelper dbHelper)
        {
            DataTable dsGroup = dbHelper.ExecuteSQL("select * from [Group] ORDER BY id");
            // Clearing first lets the same node be refilled on a rebuild without duplicating
            // children.
            fNodeGroup.ChildNodes.Clear();//清空该节点原有的子节点
            for (int i = 0; i < dsGroup.Rows.Count; i++)
            {
                HashObject hash = new HashObject();
                hash["id"] = dsGroup.Rows[i]["id"].ToString();
                hash["isGroup"] = "1";
                string groupName = dsGroup.Rows[i]["GroupName"].ToString();
                hash["memo"] = dsGroup.Rows[i]["Memo"].ToString();
                hash["tipIsVisible"] = true;
                hash["tipText"] = string.Format("选择权限组：{0}", groupName);
                // 非会计组始终全选
                hash["isAllSelect"] = (groupName != "会计组");
                TreeNodeData node = fNodeGroup.AddChild(groupName, hash);
                // The same helper is reused for each group's member query, so members load while
                // the group table is already in memory.
                AddLoginUserChild(node, hash["id"].ToString(), dbHelper);
            }
        }

        private void AddLoginUserChild(TreeNodeData parNode, string groupId, DbHelper dbHelper)
        {
            dbHelper.AddParameter("@groupid", groupId);
            DataTable dsLoginUser = dbHelper.ExecuteSQL(
            @"Select l.ETypeId, l.UserCode, l.FullName, L.ISMANAGER 
                                                    From UserToGroup g 
                                                        inner join T_GBL_LoginUser l on g.UserId = l.etypeid
                                                    where g.GroupId = @groupid 
                                                    ORDER BY ismanager DESC, l.UserCode");
            HashObject reason = new HashObject();
            reason.Add("0", "选择操作员：{0}");
            reason.Add("1", "选择操作员：{0} (会计主管)");
            for (int i = 0; i < dsLoginUser.Rows.Count; i++)
            {
                HashObject hash = new HashObject();
                hash["id"] = dsLoginUser.Rows[i]["etypeid"].ToString();
                hash["isGroup"] = "0";
                // int.Parse throws if ismanager is not integer text, for example when it is NULL
                // and ToString gives "".
                hash["isManager"] = int.Parse(dsLoginUser.Rows[i]["ismanager"].ToString());
                hash["tipIsVisible"] = true;
                string fullName = dsLoginUser.Rows[i]["fullname"].ToString();
                // The isManager value picks the tooltip format, so ismanager 1 for operator X
                // yields "选择操作员：X (会计主管)" and 0 yields the plain form.
                hash["tipText"] = string.Format(reason.GetValue<string>(hash["isManager"].ToString(), "0"), fullName);
                parNode.AddChild(fullName, hash);
            }
        }

        private void DisplayLoginUser(TreeNodeData fNodeGroup, DbHelper dbHelper)
        {
            // Lists only operators with no UserToGroup row; grouped operators appear under their
            // groups instead.
            DataTable dsLoginUser = dbHelper.ExecuteSQL(
            @"Select l.ETypeid, l.UserCode, l.FullName, L.ISMANAGER From T_GBL_LoginUser L Where L.etypeid not in (select UserId from UserToGroup)");
            HashObject reason = new HashObject();
            reason.Add("0", "选择操作员：{0}");
            reason.Add("1", "选择操作员：{0} (会计主管)");
            // Same clearing as for groups, so a refresh replaces rather than appends.
            fNodeGroup.ChildNodes.Clear();//清空该节点原有的子节点
            for (int i = 0; i < dsLoginUser.Rows.Count; i++)
            {
                HashObject hash = new HashObject();
                hash["id"] = dsLoginUser.Rows[i]["etypeid"].ToString();
                hash["isGroup"] = "0";
                hash["isManager"] = int.Parse(dsLoginUser.Rows[i]["ismanager"].ToString());
                hash["tipIsVisible"] = true;
                string fullName = dsLoginUser.Rows[i]["fullname"].ToString();
                hash["tipText"] = string.Format(reason.GetValue<string>(hash["isManager"].ToString(), "0"), fullName);
                fNodeGroup.AddChild(fullName, hash);
            }
        }
        /// <summary>
        /// 查询权限维护左窗体
        /// </summary>
        /// <param name="isGroup"></param>
        /// <param name="fNodeGroup"></param>
        private void DisplayLeftTree(bool isGroup, TreeNodeData fNodeGroup)
        {
            // isGroup picks which root is filled: true fills the groups with their members, false
            // fills the ungrouped operators.
            using (DbHelper dbHelper = new DbHelper(ServerCommonLibrary.Common.AppUtils.ConnectionString))
            {
                if (isGroup)
                {
                    DisplayGroup(fNodeGroup, dbHelper);
                }
                else
                {
                    DisplayLoginUser(fNodeGroup, dbHelper);
                }
            }
        }
        /// <summary>
        /// 1.首先添加所有应用模块
        /// </summary> 
        private void DisplayRightTree()
        {
            // The tree is not returned; it is published as Context["moduleList"] at the end of the
            // method.
            TreeNodeData TreeData = new TreeNodeData();
            HashObject nFeature0 = new HashObject();
            nFeature0["id"] = "0";
            TreeNodeData startNode = TreeData.AddChild("所有应用模块", nFeature0);
            using (DbHelper dbHelper = new DbHelper(ServerCommonLibrary.Common.AppUtils.ConnectionString))
            {
                string sql = "Select ManageCaption, ManageName From dbo.T_PlugIn_RegDll Where Version = @Version Order By Id";
                // Only modules registered for version "BS" are listed, in Id order.
                dbHelper.AddParameter("@Version", "BS");
                DataTable dtMain = dbHelper.ExecuteSQL(sql);
                for (int i = 0; i < dtMain.Rows.Count; i++)
                {
                    DataRow manageRow = dtMain.Rows[i];
                    HashObject nFeature = new HashObject();
                    // Each module node carries its managename, which later calls pass as the
                    // manageName or ManageName filter.
                    nFeature["managename"] = manageRow["managename"].ToString();
                    string subModuleName = manageRow["managecaption"].ToString();
                    startNode.AddChild(subModuleName, nFeature);
                }
                Context["moduleList"] = TreeData;
            }
        }

        /// <summary>
        /// 查询应用模块名字只用表T_PlugIn_Menu菜单
        /// </summary>
        /// <param name="manageName">应用模块名称</param>
        /// <param name="etypeid">操作员号码</param>
        /// <param name="lmode">1 表明操作权限， 其他参数无用， 0表明菜单权限,（userid/etypeid某个操作员权限，该操作员所在组的操作权限</param>
        /// <param name="groupid"></param>
        /// <returns></returns>
        [WebMethod]
        public DataTable DisplayGridTop(string manageName, string etypeid, int groupid, int lmode)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                string sql;
                string strGroupId = "";
                // With lmode 1 the given group is used as is and etypeid is ignored; otherwise
                // every group of the operator is gathered.
                if (lmode == 1) strGroupId = groupid.ToString();
                else
                {
                    sql = "Select GroupID From UserToGroup Where UserID = @EtypeId";
                    dbHelper.AddParameter("@EtypeId", etypeid);
                    DataTable dtGroupId = dbHelper.ExecuteSQL(sql);
                    // Builds a comma list: an operator in groups 3 and 7 gives "3,7".
                    for (int i = 0; i < dtGroupId.Rows.Count; i++)
                    {
                        if (string.IsNullOrEmpty(strGroupId))
                            strGroupId = dtGroupId.Rows[i]["groupid"].ToString();
                        else
                            strGroupId = strGroupId + "," + dtGroupId.Rows[i]["groupid"].ToString();
                    }
                }
                // With no groups found, "0" is used so that IN (0) is still valid SQL.
                if (string.IsNullOrEmpty(strGroupId))
                    strGroupId = "0";
                // An empty module name becomes "%%", which the WHERE clause compares by equality
                // as a match-all marker, not as a LIKE pattern.
                if (string.IsNullOrEmpty(manageName))
                    manageName = "%%";
                // Only visible leaf menus (SonNum = 0) are returned; [select] is 1 when any
                // resolved group has a grant row for that FunctionNo, else 0.
                sql =
                @"SELECT m.FunctionNo, m.FunctionId, m.ParentNo, m.Caption, m.ManageName,
                        CASE WHEN ISNULL(u.LimitNo, -1) = -1 THEN 0 ELSE 1 END AS [select]
                        FROM dbo.T_PlugIn_Menu m
                        LEFT JOIN (SELECT LimitNo FROM T_PlugIn_UserPower WHERE GroupId in ({0}) and Version = @Version) u ON u.LimitNo = m.FunctionNo
                        WHERE m.Version = @Version and m.Visible = 1 AND m.SonNum = 0 AND (@ManageName = '%%' or m.ManageName = @ManageName) 
                        ORDER BY m.OrderNo";
                sql = String.Format(sql, strGroupId);
                dbHelper.AddParameter("@Version", "BS");
                dbHelper.AddParameter("@ManageName", manageName);
                return dbHelper.ExecuteSQL(sql);
            }
        }
        /// <summary>
        /// 得到某个应用模块的详细操作权限
        /// </summary>
        /// <param name="ManageName">应用模块名字</param>
        /// <param name="LimitNo">功能号</param>
        /// <param name="etypeid">操作员的号码</param>
        /// <param name="groupid">若此为组的权限，则填操作组的号码</param>
        /// <param name="lmode">1 表明操作权限， 其他参数无用， 0表明菜单权限</param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetDetailLimit(string ManageName, int LimitNo, string etypeid, int groupid, int lmode)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                string sql;
                string strGroupId = "";
                // The group list is resolved exactly as in DisplayGridTop: one group for lmode 1,
                // otherwise all of the operator's groups, with "0" when there are none.
                if (lmode == 1) strGroupId = groupid.ToString();
                else
                {
                    sql = "Select GroupID From UserToGroup Where UserID = @EtypeId";
                    dbHelper.AddParameter("@EtypeId", etypeid);
                    DataTable dtGroupId = dbHelper.ExecuteSQL(sql);
                    for (int i = 0; i < dtGroupId.Rows.Count; i++)
                    {
                        if (string.IsNullOrEmpty(strGroupId))
                            strGroupId = dtGroupId.Rows[i]["groupid"].ToString();
                        else
                            strGroupId = strGroupId + "," + dtGroupId.Rows[i]["groupid"].ToString();
                    }
                }
                if (string.IsNullOrEmpty(strGroupId))
                    strGroupId = "0";
                // [select] takes the character at position DetailNo of LimitPower (1-based
                // SUBSTRING): LimitPower "101" with DetailNo 2 gives '0'. With no grant row it is
                // 0. DisplayName falls back to the action-list name when the caption is empty.
                sql =
                @"SELECT p.LimitNo,p.ManageName,p.DetailNo,
                            Case When IsNull(p.Caption, '') = '' Then a.DisplayName Else IsNull(p.Caption, '') End As DisplayName, 
                            CASE WHEN ISNULL(u.LimitPower,'-1') = '-1' THEN 0 ELSE SUBSTRING(u.LimitPower, DetailNo, 1) END AS [select] 
                        FROM T_PlugIn_PowerRelation p 
                            LEFT JOIN t_gbl_ActionList a ON p.DetailNo = a.Tag
                            LEFT JOIN (SELECT LimitNo,LimitPower FROM T_PlugIn_UserPower WHERE Version = @Version AND GroupId in ({0})) u ON p.LimitNo = u.LimitNo
                        WHERE p.Version = @Version and p.ManageName = @ManageName and p.LimitNo = @LimitNo ORDER BY p.OrderNo";
                sql = String.Format(sql, strGroupId);
                dbHelper.AddParameter("@Version", "BS");
                dbHelper.AddParameter("@ManageName", ManageName);
                dbHelper.AddParameter("@LimitNo", LimitNo);
                return dbHelper.ExecuteSQL(sql);
            }
        }

        private void SetSelect(DataTable dtLimit, IHashObjectList result, int i)
        {
            // detailno is 1-based, hence the detailNo - 1 index into each LimitPower string.
            int detailNo = int.Parse(result[i]["detailno"].ToString());
            // Stops at the first limit row with '1' at that position, so one granting row is
            // enough. If dtLimit has no rows, the entry's select is left untouched.
            for (int j = 0; j < dtLimit.Rows.Count; j++)
            {
                result[i]["select"] = 0;
                if (dtLimit.Rows[j]["limitpower"].ToString()[detailNo - 1] == '1')
                {
                    result[i]["select"] = 1;
                    break;
                }
            }
        }

        private DataTable GetLimit(int sLimitNo, int groupId, string typeId, int lMode)
        {
            using (var db = new DbHelper(AppUtils.ConnectionString))
            {
                string sql;
                // lMode 1 reads the single group's strings; any other mode reads the distinct
                // strings of all groups the operator belongs to. This method reads
                // t_gbl_UserPower, not T_PlugIn_UserPower.
                if (lMode == 1)
                    sql = String.Format("select LimitPower from t_gbl_UserPower where LimitNo = {0} and GroupID = {1}", sLimitNo, groupId);
                else
                {
                    sql = String.Format("select distinct LimitPower from t_gbl_UserPower where LimitNo = {0} and GroupID in(select groupid from UserToGroup where userid=@TypeId)", sLimitNo);
                    db.AddParameter("@TypeId", typeId);
                }
                return db.ExecuteSQL(sql);
            }
        }

        /// <summary>
        /// 更改一行应用权限，cMode='A',表末权限，cMode ='D'清空权限
        /// </summary>
        /// <param name="cMode"></param>
        /// <param name="groupId"></param>
        /// <param name="manageName"></param>
        /// <param name="functionNo"></param>
        [WebMethod]
        public void ModifyOneRowRight(char cMode, int groupId, int functionNo, string manageName)
        {
            using (DbHelper dbHelper = new DbHelper(AppUtils.ConnectionString))
            {
                // Deleting first means the row is either removed (any cMode other than 'A') or
                // replaced, never duplicated.
                string sql = 
                    "Delete From T_PlugIn_UserPower WHERE Version = @Version and GroupId = @GroupId AND ManageName = @ManageName AND LimitNo = @LimitNo";
                dbHelper.AddParameter("@Version", "BS");
                dbHelper.AddParameter("@GroupId", groupId);
                dbHelper.AddParameter("@ManageName", manageName);
                dbHelper.AddParameter("@LimitNo", functionNo);
                dbHelper.ExecuteNonQuerySQL(sql);
                if (cMode == 'A')
                {
                    sql = "Insert Into T_PlugIn_UserPower(Version, GroupId, ManageName, LimitNo, LimitPower) Values(@Version, @GroupId, @ManageName, @LimitNo, @LimitPower)";
                    dbHelper.AddParameter("@Version", "BS");
                    dbHelper.AddParameter("@GroupId", groupId);
                    dbHelper.AddParameter("@ManageName", manageName);
                    dbHelper.AddParameter("@LimitNo", functionNo);
                    // A newly added row grants every detail permission, because GetDetailString
                    // returns all '1' characters.
                    dbHelper.AddParameter("@LimitPower", GetDetailString());
                    dbHelper.ExecuteNonQuerySQL(sql);
                }
            }
        }

        /// <summary>
        /// 更改详细权限
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="functionNo"></param>
        /// <param name="detailNo"></param>
        /// <param name="manageName"></param>
        [WebMethod]
        public void ModifyDetailLimit(int groupId, int functionNo, int detailNo, string manageName)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql =
                    "Select LimitPower from T_PlugIn_UserPower where Version = @Version and GroupID = @GroupId and LimitNo = @LimitNo and ManageName = @ManageName";
                dbHelper.AddParameter("@Version", "BS");
                dbHelper.AddParameter("@GroupId", groupId);
                dbHelper.AddParameter("@LimitNo", functionNo);
                dbHelper.AddParameter("@ManageName", manageName);
                // This relies on an existing grant row, as created by ModifyOneRowRight with 'A'.
                DataRow drLimit = dbHelper.ExecuteSingleRowSQL(sql);
                char[] sPower = drLimit["LimitPower"].ToString().ToCharArray();
                // Toggles one 1-based position: "110" with detailNo 2 becomes "100". A detailNo
                // below 1 or past the string's length raises IndexOutOfRangeException.
                if (sPower[detailNo - 1] == '1')
                    sPower[detailNo - 1] = '0';
                else
                    sPower[detailNo - 1] = '1';
                StringBuilder newPower = new StringBuilder();
                newPower.Append(sPower);
                sql = "Update T_PlugIn_UserPower set LimitPower = @LimitPower where Version = @Version and GroupID = @GroupId and LimitNo = @LimitNo and ManageName = @ManageName";
                dbHelper.AddParameter("@LimitPower", newPower.ToString());
                dbHelper.AddParameter("@Version", "BS");
                dbHelper.AddParameter("@GroupId", groupId);
                dbHelper.AddParameter("@LimitNo", functionNo);
                dbHelper.AddParameter("@ManageName", manageName);
                dbHelper.ExecuteNonQuerySQL(sql);
            }
        }

        /// <summary>
        /// 删除权限组
        /// </summary>
        /// <param name="name">权限组名称</param>
        /// <param name="id">权限组号码</param>
        /// <returns></returns>
        [WebMethod]
        public int DeleteGroup(string name, string id)
        {
            // Mode "D" tells P_Jxc_InsertGroup to delete; the trailing element is passed empty.
            object[] arrObj = { "D", id, name, "" };
            int errCode = SystemInfoProc.P_Jxc_InsertGroup(arrObj);
            // A return code of -3 means the group is still assigned to operators, and it is
            // reported with the group's name. Any other code is returned to the caller.
            CommonFunc.CheckError(errCode == -3, string.Format("权限组“{0}”已经分配给了操作员，不能删除该权限组。", arrObj[2]));
            return errCode;
        }

        /// <summary>
        /// 组权限组最大化
        /// </summary>
        /// <returns>返回一个全为1的字符串</returns>
        private string GetDetailString()
        {
            // Used as the LimitPower value for a freshly granted row, so every detail position
            // reads '1'.
            return "11111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111";
        }

        /// <summary>
        /// 对操作员用户处理
        /// </summary>
        /// <param name="lMode">操作标志 =1 增加  =2 修改 =3 删除</param>
        /// <param name="typeid">操作员号码</param>
        /// <param name="fullName">操作员名称</param>
        /// <returns></returns>
        private int ModifyUser(int lMode, string typeid, string fullName)
        {
            // lMode is passed through unchanged (1 add, 2 modify, 3 delete per the summary), with
            // CommonFunc.URL as the last element.
            object[] arrObj = { lMode, typeid, "", "", CommonFunc.URL };
            int errCode = SystemInfoProc.P_Gbl_DealLogOnUser(arrObj, fullName);
            return errCode;
        }
        /// <summary>
        /// 添加操作员
        /// </summary>
        /// <param name="typeid"></param>
        /// <param name="fullName"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public int AddUserInfo(string typeid, string fullName)
        {
            // 非系统管理员被授予系统管理员权限后，要判读操作员个数是否超过限制
            using (var db = AppUtils.CreateDBHelper())
            {
                // Outside trial mode the licensed operator limit comes from online verification
                // when that is enabled, otherwise from DogInfo. With a limit of 5 and 5 operators
                // already present, the method returns -3 and no operator is added.
                if (!SysDef.IsTrial)
                {
                    int userCount = VersionSystem.OnlineVerify ? ServerCommonLibrary.OnlineVerify.OnlineVerifier.UserCount : ServerCommonLibrary.Dog.DogInfo.UserCount;
                    if (CommonFunc.GetCurrUserCount(db) >= userCount)
                        return -3;
                }
            }
            // The count check's connection is disposed before the operator is created.
            return ModifyUser(1, typeid, fullName);
         }
        /// <summary>
        /// 批量添加操作员
        /// </summary>
        /// <param name="baseInfoList"></param>
        [WebMethod]
        public void AddUser(IList baseInfoList)
        {
            foreach (HashObject obj in baseInfoList)
            {
                // Return codes are discarded, so an operator refused by the limit check is skipped
                // silently; entries missing TypeId or FullName pass "".
                AddUserInfo(obj.GetValue<string>("TypeId", ""), obj.GetValue<string>("FullName", ""));
            }
        }

        /// <summary>
        /// 删除操作员
        /// </summary>
        /// <param name="typeid"></param>
        /// <returns></returns>
        [WebMethod]
        public IHashObject DeleteUser(string typeid, string fullName)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject retValue = new HashObject();
                retValue["errCode"] = 1;
                retValue["errMsg"] = "";
                int retCode = 0;
                IHashObject errMsg;

                IList<string> listBefore = new List<string>();
                IList<string> listAfter = new List<string>();
                // Hook procedures are read from a table and split by IsBefore: rows with 1 run
                // before the deletion, all others run after it.
                string sql = @"Select ProcName, IsBefore From T_Inf_PlugIn_DealLoginUserProc";
                DataTable dt = dbHelper.ExecuteSQL(sql);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (AppUtils.ToInt32(dt.Rows[i]["isbefore"]) == 1)
                        listBefore.Add(dt.Rows[i]["procname"].ToString());
                    else
                        listAfter.Add(dt.Rows[i]["procname"].ToString());
                }

                // The before-hooks, P_Gbl_DeleteOperator and the after-hooks all share this
                // transaction; the first negative return rolls everything back.
                dbHelper.BeginTransaction();
                string sProcName;
                foreach (string s in listBefore)
                {
                    sProcName = s;
                    errMsg = new HashObject();

                    // Parameters are cleared before each call because all procedures run through
                    // the same command object.
                    dbHelper.Command.Parameters.Clear();
                    dbHelper.AddParameter("@EtypeId", typeid);
                    // Hooks receive the deleted operator as @EtypeId and the acting user as
                    // @OperatorId, while P_Gbl_DeleteOperator receives the deleted operator as
                    // @OperatorId.
                    dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                    dbHelper.AddInputOutputParameter("@ErrMsg", "");
                    retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(sProcName, out errMsg);
                    if (retCode < 0)
                    {
                        // On failure the caller gets errCode -1 and the procedure's @ErrMsg; on
                        // success errCode stays 1 with an empty message.
                        retValue["errCode"] = -1;
                        retValue["errMsg"] = errMsg.GetValue<string>("@ErrMsg", "");
                        CommonFunc.RollbackTransaction(dbHelper);
                        return retValue;
                    }
                }

                dbHelper.Command.Parameters.Clear();
                dbHelper.AddParameter("@OperatorId", typeid);
                dbHelper.AddParameter("@OperatorName", fullName);
                dbHelper.AddParameter("@AppName", CommonFunc.URL);
                dbHelper.AddInputOutputParameter("@ErrMsg", "");
                retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Gbl_DeleteOperator", out errMsg);
                if (retCode < 0)
                {
                    retValue["errCode"] = -1;
                    retValue["errMsg"] = errMsg.GetValue<string>("@ErrMsg", "");
                    CommonFunc.RollbackTransaction(dbHelper);
                    return retValue;
                }

                foreach (string s in listAfter)
                {
                    sProcName = s;
                    errMsg = new HashObject();

                    dbHelper.Command.Parameters.Clear();
                    dbHelper.AddParameter("@EtypeId", typeid);
                    dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                    dbHelper.AddInputOutputParameter("@ErrMsg", "");
                    retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(sProcName, out errMsg);
                    if (retCode < 0)
                    {
                        retValue["errCode"] = -1;
                        retValue["errMsg"] = errMsg.GetValue<string>("@ErrMsg", "");
                        CommonFunc.RollbackTransaction(dbHelper);
                        return retValue;
                    }
                }
                CommonFunc.CommitTransaction(dbHelper);
                return retValue;
            }
        }

        /// <summary>
        /// 清空密码
        /// </summary>
        /// <param name="typeid"></param>
        /// <returns></returns>
        [WebMethod]
        public int ClearPassword(string typeid, string fullName)
        {
            // "@EtypeId, @OperatorId, @Password"
            object[] arrObj = { typeid, "", "" };
            // The operator id is passed with empty second and third elements, so the password is
            // set to "", with mode argument 1.
            int errCode = SystemInfoProc.P_Gbl_ChangePassword(arrObj, "清空密码失败。", 1);
            return errCode;
        }

        /// <summary>
        /// 修改管理员属性
        /// </summary>
        /// <param name="typeid"></param>
        /// <returns></returns>
        [WebMethod]
        public IHashObject SetManager(string typeid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject outArgs = new HashObject();
                IHashObject retValue = new HashObject();
                dbHelper.AddParameter("@OperatorId", typeid);
                dbHelper.AddParameter("@AppName", CommonFunc.URL);
                dbHelper.AddInputOutputParameter("@ErrMsg", "");
                int result = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Gbl_SetOperatorManager", out outArgs);
                retValue["retCode"] = result;
                retValue["errMsg"] = outArgs.GetValue<string>("@ErrMsg");
                // A negative result leaves the session untouched. Otherwise the session admin
                // flags become true only when the target is the current user; making another
                // operator the manager sets the current session to non-admin.
                if (result >= 0)
                {
                    if (typeid != CurrentUser.GetCurrentUserId())
                    {
                        Session["IsAdmin"] = false;
                        AppUtils.CurrentSession["CurrentIsAdmin"] = 0;
                    }
                    else
                    {
                        Session["IsAdmin"] = true;
                        AppUtils.CurrentSession["CurrentIsAdmin"] = 1;
                    }
                }
                return retValue;
            }
        }

        /// <summary>
        /// 对当前应用所有菜单都处理， 指定本菜单栏目前代码
        /// cMode = 'A' 增加, 否则删除
        /// </summary>
        /// <param name="cMode"></param>
        /// <param name="groupId"></param>
        /// <param name="list"></param>
        [WebMethod]
        public void ModifyRightAll(char cMode, int groupId, IList list)
        {
            foreach (HashObject hashObj in list)
            {
                // Each item opens its own connection in ModifyOneRowRight, so the rows are not
                // changed inside one shared transaction.
                ModifyOneRowRight(cMode, groupId, hashObj.GetValue<int>("functionno"), hashObj.GetValue<string>("managename"));
            }
        }
        /// <summary>
        /// 查询操作员所属的权限组信息
        /// </summary>
        /// <param name="AOperatorId"></param>
        /// <returns></returns>
        [WebMethod]
        public DataTable GetOperatorGroup(string AOperatorId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "Select GroupId From UserToGroup Where UserId = @OperatorId";
                dbHelper.AddParameter("@OperatorId", AOperatorId);
                return dbHelper.ExecuteSQL(sql);
            }
        }

        /// <summary>
        /// 保存操作员用户基本信息
        /// </summary>
        /// <param name="AOperatorId"></param>
        /// <param name="AGroupXml"></param>
        [WebMethod]
        public void SaveOperatorRightGroup(string AOperatorId, string AGroupXml)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@OperatorId", AOperatorId);
                // The group list goes to the procedure whole as an XML string.
                dbHelper.AddParameter("@GroupXml", AGroupXml);
                dbHelper.ExecuteNonQueryProcedure("P_Gbl_SaveOperatorRightGroup");
            }
        }

        /// <summary>
        /// 检查系统操作员是否越界
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public bool CheckUserCount()
        {
            // The limit is checked only when IsCMSQ is true; otherwise the method always returns
            // true.
            if (CommonFunc.IsCMSQ())
            {
                using (var db = AppUtils.CreateDBHelper())
                {
                    if (!SysDef.IsTrial)
                    {
                        // Same limit calculation as AddUserInfo: false once the current operator
                        // count reaches the licensed count, never in trial mode.
                        int userCount = VersionSystem.OnlineVerify ? ServerCommonLibrary.OnlineVerify.OnlineVerifier.UserCount : ServerCommonLibrary.Dog.DogInfo.UserCount;
                        if (CommonFunc.GetCurrUserCount(db) >= userCount)
                            return false;
                    }
                }
            }
            return true;
        }

        [WebMethod]
        [NeedSyncProxy]
        public void SetDetailRight(int AGroupNo, int ALimitNo, string AManageName)
        {
            using (var db = AppUtils.CreateDBHelper())
            {
                // The detail change itself happens in P_PlugIn_SetDetailRight, scoped to version
                // "BS" and to the given group, function and module.
                db.AddParameter("@Version", "BS");
                db.AddParameter("@LimitNo", ALimitNo);
                db.AddParameter("@GroupId", AGroupNo);
                db.AddParameter("@ManageName", AManageName);
                db.ExecuteNonQueryProcedure("P_PlugIn_SetDetailRight");
            }
        }
    }
}
