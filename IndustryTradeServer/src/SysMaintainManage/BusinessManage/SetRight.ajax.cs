/*
 * Serves a permission-management page: a tree of permission groups with their operators, a list of
 * operators in no group, a module tree and a grid of functions marked as granted. Initialize puts
 * these into Context for the first render, and the web methods then grant or revoke whole
 * functions or single details, manage groups and operators and set the manager. A group's rights
 * for a function are kept in t_gbl_UserPower as a LimitPower string, where character n ('1' or
 * '0') is detail n. When CommonFunc.IsCMSQ() is true, more right kinds are hidden and adding
 * operators is capped by a licensed user count.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Text;
using ServerCommonLibrary;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.OnlineVerify;
using ServerCommonLibrary.Dog;



namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
	public class SetRightService : PageService
	{   //实现父类的虚拟方法初始化加载
		/// <summary>
		/// Fills the page context: the left tree, the module tree, the grid in group mode for
		/// function "0" and group 0, the current operator, the manager id and the affiliation flag.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
            Context["userList"] = GetLeftTree();
            // DisplayRightTree returns nothing and writes Context["moduleList"] itself.
            DisplayRightTree();
            Context["rightList"] = DisplayGridTop("0","",0,1);
            Context["detailRight"] = null;
            Context["currOperatorId"] = CurrentUser.GetCurrentUserId();
            Context["GetManagerID"] = CommonFunc.GetManagerID();
            // Stored negated, so true means no qualifying CompanyFlag row exists.
            Context["NotAffiliatedAgence"] = !IsAffiliatedAgence();
		}
        /// <summary>
        /// The SQL gives one scalar, 1 when a CompanyFlag row has SubValue '1' or '2' and 0
        /// otherwise, so the result is true only in the first case.
        /// </summary>
        public bool IsAffiliatedAgence()
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                string sql = @"if exists(Select 1 From T_Gbl_SysDataCw Where SubName = 'CompanyFlag' and SubValue in ('1', '2'))
                                    Select 1
                                Else
                                    Select 0";
                return helper.ExecuteIntSQL(sql) == 1;
            }
        }

        /// <summary>
        /// Builds a root holding two fixed folders: groups ("-1", isGroup "1") and operators
        /// awaiting authorisation ("-2", isGroup "0"). Each folder is filled through
        /// DisplayLeftTree on its own connection.
        /// </summary>
        [WebMethod]
        public TreeNodeData GetLeftTree()
        {
            TreeNodeData FNode = new TreeNodeData();
            HashObject groupNodeAttr = new HashObject();
            groupNodeAttr["id"] = "-1";
            groupNodeAttr["isGroup"] = "1";
            groupNodeAttr["tipIsVisible"] = false;
            TreeNodeData FNodeGroup = FNode.AddChild("权限组设置", groupNodeAttr);

            HashObject loginUserNodeAttr = new HashObject();
            loginUserNodeAttr["id"] = "-2";
            loginUserNodeAttr["isGroup"] = "0";
            loginUserNodeAttr["tipIsVisible"] = false;
            TreeNodeData FNodeLoginUser = FNode.AddChild("待授权操作员", loginUserNodeAttr);

            DisplayLeftTree(true, FNodeGroup);
            DisplayLeftTree(false, FNodeLoginUser);

            return FNode;
        }

        /// <summary>
        /// Clears the folder's children first, so refilling an existing node gives no duplicates.
        /// Adds one node per Group row, ordered by id, and hangs the group's operators under it.
        /// isAllSelect is false only for the group named "会计组".
        /// </summary>
        private void DisplayGroup(TreeNodeData fNodeGroup, DbHelper dbHelper)
        {
            DataTable dtGroup = dbHelper.ExecuteSQL("select * from [Group] ORDER BY id");
            fNodeGroup.ChildNodes.Clear();
            for (int i = 0; i < dtGroup.Rows.Count; i++)
            {
                HashObject attr = new HashObject();
                attr["id"] = dtGroup.Rows[i]["id"].ToString();
                attr["isGroup"] = "1";
                string groupName = dtGroup.Rows[i]["GroupName"].ToString();
                attr["memo"] = dtGroup.Rows[i]["Memo"].ToString();
                attr["tipIsVisible"] = true;
                attr["tipText"] = string.Format("选择权限组：{0}", groupName);
                attr["isAllSelect"] = groupName != "会计组";

                TreeNodeData FNode = fNodeGroup.AddChild(groupName, attr);
                // The group's connection is reused, so the member queries run on the same helper.
                this.AddLoginUserChild(FNode, attr["id"].ToString(), dbHelper);
            }
        }
        /// <summary>
        /// True when at least one Group row has this id.
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public bool CheckGroupIsExists(string groupid)
        {

            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@id", groupid);
                return helper.ExecuteIntSQL("select count(1) from [Group] where id = @id") > 0;
            }
        }
        /// <summary>
        /// Inner-joins operators to UserToGroup for one group, managers first and then by UserCode.
        /// isManager is the key that picks the tip format, so IsManager 1 with FullName "A" gives
        /// "选择操作员：A (会计主管)".
        /// </summary>
        private void AddLoginUserChild(TreeNodeData parNode, string groupId, DbHelper dbHelper)
        {
            string sql = @"Select a.EtypeId, a.FullName, a.IsManager From T_Gbl_LoginUser a Inner Join UserToGroup b On a.EtypeId = b.UserId
                           Where b.GroupId = @GroupId
                           Order By IsManager Desc, a.UserCode";
            dbHelper.AddParameter("@GroupId", groupId);
            DataTable dtLoginUser = dbHelper.ExecuteSQL(sql);
            HashObject stringFormatDict = new HashObject();
            stringFormatDict.Add("0", "选择操作员：{0}");
            stringFormatDict.Add("1", "选择操作员：{0} (会计主管)");

            for (int i = 0; i < dtLoginUser.Rows.Count; i++)
            {
                HashObject attr = new HashObject();
                attr["id"] = dtLoginUser.Rows[i]["etypeid"].ToString();
                attr["isGroup"] = "0";
                attr["isManager"] = AppUtils.ToInt32(dtLoginUser.Rows[i]["ismanager"].ToString());
                attr["tipIsVisible"] = true;
                string fullName = dtLoginUser.Rows[i]["fullname"].ToString();

                attr["tipText"] = string.Format(stringFormatDict.GetValue(attr["isManager"].ToString(), "0"), fullName);
                parNode.AddChild(fullName, attr);
            }
        }
        /// <summary>
        /// The left join with "b.UserId Is Null" keeps only operators that belong to no group. They
        /// are sorted and labelled the same way as group members.
        /// </summary>
        private void DisplayLoginUser(TreeNodeData fNodeGroup, DbHelper dbHelper)
        {
            string sql = @"Select a.EtypeId, a.FullName, a.IsManager From T_Gbl_LoginUser a Left Join UserToGroup b On a.EtypeId = b.UserId
                           Where b.UserId Is Null
                           Order By IsManager Desc, a.UserCode";
            DataTable dtLoginUser = dbHelper.ExecuteSQL(sql);
            HashObject stringFormatDict = new HashObject();
            stringFormatDict.Add("0", "选择操作员：{0}");
            stringFormatDict.Add("1", "选择操作员：{0} (会计主管)");
            fNodeGroup.ChildNodes.Clear();

            for (int i = 0; i < dtLoginUser.Rows.Count; i++)
            {
                HashObject attr = new HashObject();
                attr["id"] = dtLoginUser.Rows[i]["etypeid"].ToString();
                attr["isGroup"] = "0";
                attr["isManager"] = AppUtils.ToInt32(dtLoginUser.Rows[i]["ismanager"].ToString());
                attr["tipIsVisible"] = true;
                string fullName = dtLoginUser.Rows[i]["fullname"].ToString();

                attr["tipText"] = string.Format(stringFormatDict.GetValue(attr["isManager"].ToString(), "0"), fullName);
                fNodeGroup.AddChild(fullName, attr);
            }
        }
        /// <summary>
        /// Opens a separate connection for each folder and disposes it once the folder is filled.
        /// </summary>
        private void DisplayLeftTree(bool isGroup, TreeNodeData fNodeGroup)
        {
            using (DbHelper dbHelperRight = new DbHelper(AppUtils.ConnectionString))
            {
                if (isGroup)
                    this.DisplayGroup(fNodeGroup, dbHelperRight);
                else
                    this.DisplayLoginUser(fNodeGroup, dbHelperRight);
            }
        }
        /// <summary>
        /// Builds the module tree under a root named "所有模块" with id "0", from the union of
        /// t_gbl_rightkind and T_OA_GBL_rightKind. The CMSQ query excludes more kind ids than the
        /// other one.
        /// </summary>
        private void DisplayRightTree()
        {
            TreeNodeData FNode = new TreeNodeData();

            HashObject groupNodeAttr = new HashObject();
            groupNodeAttr["id"] = "0";
            TreeNodeData FNodeGroup = FNode.AddChild("所有模块", groupNodeAttr);

			string strSQL = "";
			if (CommonFunc.IsCMSQ())
				strSQL = @"Select  TypeID,Convert(int, TypeID) as ID, ParID,FullName,orderno
                        from    t_gbl_rightkind
                        where   typeid not in ('00000', '0000300017', '0000200006', '0000200007', '0000300005',
                                                '0000300006', '0000200012')
                        union all 

                        Select  TypeID,Convert(int, TypeID) as ID, ParID,FullName,orderno  
	                        from T_OA_GBL_rightKind where typeid <> '0001200001' 
                                                order by orderno,typeid  ";
			else
				strSQL = @"Select  TypeID,Convert(int, TypeID) as ID,
                                ParID,
		                        FullName,orderno
                        from    t_gbl_rightkind
                        where   typeid not in ( '00000','0000300017' )
                        union all 

                        Select  TypeID,Convert(int, TypeID) as ID, ParID,FullName,orderno  
	                        from T_OA_GBL_rightKind  where typeid <> '0001200001'
                        order by orderno,typeid  ";



			using (DbHelper helper = new DbHelper(AppUtils.ConnectionString))
			{
				DataTable dt = helper.ExecuteSQL(strSQL);

				// Filters '0001200001' out again and sorts in memory by orderno and then typeid.
				// The parent lookup below depends on this order.
				DataRow[] rows = dt.Select("typeid <> '0001200001'", "orderno,typeid ");

				foreach (DataRow row in rows)
				{
					HashObject attrs = new HashObject();
					attrs["id"] = row["typeid"].ToString();
					string name = row["FullName"].ToString();
					string parId = row["ParId"].ToString();

					// FindParrentNode searches only the direct children of the "所有模块" node. A row
					// whose ParId matches a top-level node already added goes under it; any other
					// row becomes top-level. The tree therefore never goes deeper than two levels
					// below that node.
					TreeNodeData parent = FindParrentNode(parId, FNodeGroup);
					if (parent == null)
						FNodeGroup.AddChild(name, attrs);
					else
						parent.AddChild(name, attrs);
				}

				Context["moduleList"] = FNode;
			}
        }
        /// <summary>
        /// Scans the immediate children in order and returns the first whose "id" attribute equals
        /// parId as a string, or null. For example, ParId "00001" matches a child added with id
        /// "00001". It does not recurse.
        /// </summary>
        private TreeNodeData FindParrentNode(string parId, TreeNodeData nodeData)
        {
            TreeNodeData parent = null;
            for (int i = 0; i < nodeData.ChildNodes.Count; i++)
            {
                TreeNodeData child = (TreeNodeData)nodeData.ChildNodes[i];
                HashObject childAttr = (HashObject)child.Data;
                if (childAttr["id"].ToString() == parId)
                {
                    parent = child;
                    break;
                }
            }
            return parent;
        }

        /// <summary>
        /// Loads the function rows for functionno, adds an int "select" column and filters the
        /// kinds. It then flags each remaining row 1 if it appears among the granted LimitNo
        /// values, otherwise 0. With lmode 1 the grants are those of groupid; any other lmode uses
        /// every group the operator etypeid belongs to.
        /// </summary>
        [WebMethod]
        public DataRow[] DisplayGridTop(string functionno, string etypeid, int groupid, int lmode)
        {
            DataTable dt = SystemInfoProc.P_Jxc_RTLoadLimit(functionno);
            dt.Columns.Add("select", typeof(int));
            DataRow[] rows = this.LimitKindFilter(dt);

            string sql = "";
            if (lmode == 1)
                sql = string.Format("select LIMITNO as FunctionNo from t_gbl_UserPower p where p.GroupId = {0}", groupid);
            else
                sql = "select LIMITNO as FunctionNo from t_gbl_UserPower p where p.GroupId in(select GroupID from UserToGroup where userid= @UserId )";

            DataTable grantedTable = new DataTable();
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                if (lmode != 1)
                    dbHelper.AddParameter("@UserId", etypeid ?? "");
                grantedTable = dbHelper.ExecuteSQL(sql);
            }
            foreach (DataRow row in rows)
            {
                // The function number is written unquoted, so the filter compares numbers;
                // functionno 105 gives "FunctionNo = 105".
                DataRow[] dataRow = grantedTable.Select(string.Format("FunctionNo = {0}", row["functionno"]));
                row["select"] = dataRow.Length > 0 ? 1 : 0;
            }
            return rows;
        }
        /// <summary>
        /// Drops the hidden kind ids, a longer list in CMSQ mode, and sorts by KindNo and then
        /// rightno.
        /// </summary>
        public DataRow[] LimitKindFilter(DataTable dt)
        {
            string filterRow = "";

            if (CommonFunc.IsCMSQ())
                filterRow = "kindid <> '0000300017' and kindid <> '0000200006' and kindid <> '0000200007' and kindid <> '0000300005' and kindid <> '0000300006' and kindid <> '0001200001' ";
            else
                filterRow = "kindid <> '0000300017' and kindid <> '0001200001' ";


            DataRow[] rows = dt.Select(filterRow, "KindNo, rightno ");
            return rows;
        }

        /// <summary>
        /// Reads the detail entries of function sLimitNo as a list. If no LimitPower row applies,
        /// the list is returned without any "select" values; otherwise each entry gets one through
        /// SetSelect.
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public IHashObjectList GetDetailLimit(int sLimitNo, int groupId, string typeId, int lMode)
        {
            DataTable dtLimit = GetLimit(sLimitNo, groupId, typeId, lMode);
            DataTable dt = SystemInfoProc.SL_GetPowerRelation(sLimitNo);
            IHashObjectList result = DbHelper.DataTableToObjectList(dt);

            if (dtLimit.Rows.Count == 0)
                return result;
            for (int i = 0; i < result.Count; i++)
            {
                SetSelect(dtLimit, result, i);
            }

            return result;
        }

        /// <summary>
        /// detailno is a 1-based position in LimitPower. "select" becomes 1 if any row has '1'
        /// there, so in user mode the user's groups are OR-ed together. For example, detailno 3
        /// with rows "1101" and "0010" checks index 2: '0' in the first row, then '1' in the
        /// second, so 1.
        /// </summary>
        private void SetSelect(DataTable dtLimit, IHashObjectList result, int i)
        {
            int number = int.Parse(result[i]["detailno"].ToString());
            for (int j = 0; j < dtLimit.Rows.Count; j++)
            {
                // Reset on each row, but the break after a hit keeps the 1.
                result[i]["select"] = 0;
                if (dtLimit.Rows[j]["limitpower"].ToString()[number - 1] == '1')
                {
                    result[i]["select"] = 1;
                    break;
                }
            }
        }
        /// <summary>
        /// Group mode returns that group's single LimitPower. Otherwise it returns the distinct
        /// strings across all groups of operator typeId, which can be several rows.
        /// </summary>
        private DataTable GetLimit(int sLimitNo, int groupId, string typeId, int lMode)
        {
            using (DbHelper dbHelper = new DbHelper(AppUtils.ConnectionString))
            {
                string sql;
                if (lMode == 1)
                    sql = string.Format("select LimitPower from t_gbl_UserPower where LimitNo = {0} and GroupID = {1}", sLimitNo, groupId);
                else
                {
                    sql = string.Format("select distinct LimitPower from t_gbl_UserPower where LimitNo = {0} and GroupID in(select groupid from UserToGroup where userid=@UserId)", sLimitNo);
                    dbHelper.AddParameter("@UserId", typeId ?? "");
                }
                return dbHelper.ExecuteSQL(sql);
            }
        }

        /// <summary>
        /// Calls P_Jxc_RTModifyRight for one function with the all-'1' detail string from
        /// GetDetailString.
        /// </summary>
        [WebMethod]
        public void ModifyOneRowRight(char cMode, int groupId, int functionNo)
        {
            SystemInfoProc.P_Jxc_RTModifyRight(new object[] { cMode, groupId, functionNo, this.GetDetailString() });
        }
        /// <summary>
        /// Reads the group's LimitPower for the function, flips the character at detailNo - 1 and
        /// writes the string back. For example, "1101" with detailNo 3 becomes "1111", and "1111"
        /// becomes "1101".
        /// </summary>
        [WebMethod]
        public void ModifyDetailLimit(int groupId, string functionNo, int detailNo)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                string sql = "select LimitPower from T_GBL_UserPower where GroupID=@GroupId and LimitNo=@LimitNo";
                helper.AddParameter("@GroupId", groupId);
                helper.AddParameter("@LimitNo", functionNo ?? "");
                DataRow dr = helper.ExecuteSingleRowSQL(sql);
                char[] power = dr["LimitPower"].ToString().ToCharArray();
                if (power[detailNo - 1] == '1')
                    power[detailNo - 1] = '0';
                else
                    power[detailNo - 1] = '1';

                StringBuilder sb = new StringBuilder();
                // Append(char[]) turns the edited characters back into a string.
                sb.Append(power);
                string newPower = sb.ToString();
                sql = "update T_GBL_UserPower set LimitPower=@LimitPower where GroupID=@GroupId and LimitNo=@LimitNo";
                // The SELECT parameters are still attached to the reused command, so they are
                // cleared before the UPDATE adds its own.
                helper.Command.Parameters.Clear();
                helper.AddParameter("@LimitPower", newPower);
                helper.AddParameter("@GroupId", groupId);
                helper.AddParameter("@LimitNo", functionNo ?? "");
                helper.ExecuteNonQuerySQL(sql);
            }
        }
        /// <summary>
        /// Calls P_Jxc_InsertGroup in mode "D" with the id and the name. A return of -3 means the
        /// group is still assigned to operators; CommonFunc.CheckError is given the message naming
        /// the group, and ret is returned.
        /// </summary>
        [WebMethod]
        public int DeleteGroup(string name, string id)
        {
            object[] parameters = new object[4];
            parameters[0] = "D";
            parameters[1] = id;
            parameters[2] = name;
            parameters[3] = "";
            int ret = SystemInfoProc.P_Jxc_InsertGroup(parameters);

            CommonFunc.CheckError(ret == -3, string.Format("权限组“{0}”已经分配给了操作员，不能删除该权限组。", parameters[2]));
            return ret;
        }
        /// <summary>
        /// Returns a string made only of '1' characters, used as the detail power when a whole
        /// function is granted, so that every detail position is set.
        /// </summary>
        private string GetDetailString()
        {
            string upPower3 = "11111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111";
            return upPower3;
        }

        /// <summary>
        /// Wraps P_Gbl_DealLogOnUser; AddUserInfo passes lMode 1.
        /// </summary>
        private int ModifyUser(int lMode, string typeid, string fullName)
        {
            return SystemInfoProc.P_Gbl_DealLogOnUser(new object[] { lMode, typeid, "", "", CommonFunc.URL }, fullName);
        }

        /// <summary>
        /// In CMSQ mode outside trial, the limit comes from OnlineVerifier or DogInfo depending on
        /// VersionSystem.OnlineVerify. When the current user count is already at or above the
        /// limit, -3 is returned and nothing is added; for example, a limit of 5 with 5 current
        /// users gives -3.
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public int AddUserInfo(string typeid, string fullName)
        {
            if (CommonFunc.IsCMSQ())
            {
                using (DbHelper helper = AppUtils.CreateDBHelper())
                {
                    if (!SysDef.IsTrial)
                    {
                        int maxUsers = VersionSystem.OnlineVerify ? OnlineVerifier.UserCount : DogInfo.UserCount;
                        int users = CommonFunc.GetCurrUserCount(helper);
                        if (users >= maxUsers)
                            return -3;
                    }
                }
            }
            return ModifyUser(1, typeid, fullName);
        }
        /// <summary>
        /// Calls AddUserInfo for each entry in turn. Each call's return code is discarded, so an
        /// entry refused with -3 does not stop the entries after it.
        /// </summary>
        [WebMethod]
        public void AddUser(IList baseInfoList)
        {
            foreach (HashObject info in baseInfoList)
            {
                AddUserInfo(info.GetValue<string>("TypeId", ""), info.GetValue("FullName", ""));
            }
        }
        [WebMethod]
        public IHashObject DeleteUser(string typeid, string fullName)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                IHashObject parent = new HashObject();

                parent["errCode"] = 1;
                parent["errMsg"] = "";

                int ret = 0;
                IHashObject outPut;
                IList<string> preProc = new List<string>();
                IList<string> postProc = new List<string>();
                string sql = "Select ProcName, IsBefore From T_Inf_PlugIn_DealLoginUserProc";

                DataTable dt = helper.ExecuteSQL(sql);

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (AppUtils.ToInt32(dt.Rows[i]["isbefore"]) == 1)
                        preProc.Add(dt.Rows[i]["procname"].ToString());
                    else
                        postProc.Add(dt.Rows[i]["procname"].ToString());
                }

                // The transaction starts only after the plug-in list has been read, so the read is
                // not part of it.
                helper.BeginTransaction();

                foreach (string procName in preProc)
                {
                    outPut = new HashObject();
                    // The command is reused, so the parameters are cleared before each procedure.
                    helper.Command.Parameters.Clear();
                    helper.AddParameter("@EtypeId", typeid);
                    helper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                    helper.AddInputOutputParameter("@ErrMsg", "");
                    ret = helper.ExecuteOutputParameterProcedureAndReturnValue(procName, out outPut);

                    if (ret < 0)
                    {
                        parent["errCode"] = -1;
                        parent["errMsg"] = outPut.GetValue<string>("@ErrMsg", "");
                        CommonFunc.RollbackTransaction(helper);
                        return parent;
                    }
                }

                helper.Command.Parameters.Clear();
                // Here @OperatorId is the operator being deleted. In the plug-in calls, that
                // operator is @EtypeId and @OperatorId is the current user.
                helper.AddParameter("@OperatorId", typeid);
                helper.AddParameter("@OperatorName", fullName);
                helper.AddParameter("@AppName", CommonFunc.URL);
                helper.AddInputOutputParameter("@ErrMsg", "");
                ret = helper.ExecuteOutputParameterProcedureAndReturnValue("P_Gbl_DeleteOperator", out outPut);

                if (ret < 0)
                {
                    parent["errCode"] = -1;
                    parent["errMsg"] = outPut.GetValue<string>("@ErrMsg", "");
                    CommonFunc.RollbackTransaction(helper);
                    return parent;
                }

                foreach (string procName in postProc)
                {
                    outPut = new HashObject();
                    helper.Command.Parameters.Clear();
                    helper.AddParameter("@EtypeId", typeid);
                    helper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                    helper.AddInputOutputParameter("@ErrMsg", "");
                    ret = helper.ExecuteOutputParameterProcedureAndReturnValue(procName, out outPut);

                    if (ret < 0)
                    {
                        parent["errCode"] = -1;
                        parent["errMsg"] = outPut.GetValue<string>("@ErrMsg", "");
                        CommonFunc.RollbackTransaction(helper);
                        return parent;
                    }
                }

                CommonFunc.CommitTransaction(helper);

                return parent;
            }
        }
        /// <summary>
        /// Calls P_Gbl_ChangePassword with typeid and two empty strings, the failure message
        /// "清空密码失败。" and 1.
        /// </summary>
        [WebMethod]
        public int ClearPassword(string typeid, string fullName)
        {
            return SystemInfoProc.P_Gbl_ChangePassword(new object[] { typeid, "", "" }, "清空密码失败。", 1);
        }

        [WebMethod]
        public IHashObject SetManager(string typeid)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                IHashObject result = new HashObject();
                IHashObject outPut;

                helper.AddParameter("@OperatorId", typeid);
                helper.AddParameter("@AppName", CommonFunc.URL);
                helper.AddInputOutputParameter("@ErrMsg", "");
                int ret = helper.ExecuteOutputParameterProcedureAndReturnValue("P_Gbl_SetOperatorManager", out outPut);
                result["retCode"] = ret;
                result["errMsg"] = outPut.GetValue<string>("@ErrMsg");

                if (ret >= 0)
                {
                    if (typeid != CurrentUser.GetCurrentUserId())
                    {

                        this.Session["IsAdmin"] = false;
                        AppUtils.CurrentSession["CurrentIsAdmin"] = 0;
                    }
                    else
                    {
                        this.Session["IsAdmin"] = true;
                        AppUtils.CurrentSession["CurrentIsAdmin"] = 1;
                    }
                }

                return result;
            }

        }
        /// <summary>
        /// Reuses one parameter array and overwrites slot 2 with each function number. This makes
        /// one P_Jxc_RTModifyRight call per function, with no shared transaction.
        /// </summary>
        [WebMethod]
        public void ModifyRightAll(char cMode, string groupId, ArrayList functionNo)
        {
            object[] parameters = new object[4];
            parameters[0] = cMode;
            parameters[1] = groupId;
            parameters[3] = this.GetDetailString();

            for (int i = 0; i < functionNo.Count; i++)
            {
                parameters[2] = functionNo[i];
                SystemInfoProc.P_Jxc_RTModifyRight(parameters);
            }
        }
        /// <summary>
        /// Returns false when no row matches the group and function. Otherwise it returns true
        /// unless u.etypeid was null, which the SQL turns into 'no'.
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public bool CheckFun(string nFunction, string anGroupID)
        {
            using (DbHelper dbHelperRight = new DbHelper(AppUtils.ConnectionString))
            {
                string sql = @"Select f.Caption,IsNull(u.etypeid,'no') as Limit 
                                FROM T_GBL_FunctionList f Left Join T_GBL_UserPower u On f.functionno = u.limitno 
                                Where u.GroupID = @GroupId and f.functionno = @FunctionNo";
                dbHelperRight.AddParameter("@GroupId", anGroupID);
                dbHelperRight.AddParameter("@FunctionNo", nFunction);
                DataTable dt = dbHelperRight.ExecuteSQL(sql);

                if (dt.DefaultView.Count <= 0) return false;
                return dt.Rows[0]["LIMIT"].ToString() != "no";
            }
        }

        /// <summary>
        /// Returns the GroupId rows of the operator; the table is empty if the operator is in no
        /// group.
        /// </summary>
        [WebMethod]
        public DataTable GetOperatorGroup(string AOperatorId)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                string sql = @"Select GroupId From UserToGroup Where UserId = @OperatorId";
                helper.AddParameter("@OperatorId", AOperatorId);
                return helper.ExecuteSQL(sql);
            }
        }

        /// <summary>
        /// Hands the group XML string unchanged to P_Gbl_SaveOperatorRightGroup.
        /// </summary>
        [WebMethod]
        public void SaveOperatorRightGroup(string AOperatorId, string AGroupXml)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@OperatorId", AOperatorId);
                helper.AddParameter("@GroupXml", AGroupXml);
                helper.ExecuteNonQueryProcedure("P_Gbl_SaveOperatorRightGroup");
            }
        }

        /// <summary>
        /// Runs the same limit test as AddUserInfo but returns a bool. It is true outside CMSQ
        /// mode, in trial, or while the count is below the licensed maximum.
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public bool CheckUserCount()
        {
            if (CommonFunc.IsCMSQ())
            {
                using (DbHelper helper = AppUtils.CreateDBHelper())
                {
                    if (!SysDef.IsTrial)
                    {
                        int maxUsers = VersionSystem.OnlineVerify ? OnlineVerifier.UserCount : DogInfo.UserCount;
                        int users = CommonFunc.GetCurrUserCount(helper);
                        if (users >= maxUsers)
                            return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Passes the limit number and the group id to P_Gbl_SetDetailRight.
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public void SetDetailRight(int AGroupNo, int ALimitNo)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@LimitNo", ALimitNo);
                helper.AddParameter("@GroupId", AGroupNo);
                helper.ExecuteNonQueryProcedure("P_Gbl_SetDetailRight");
            }
        }
    }
}
