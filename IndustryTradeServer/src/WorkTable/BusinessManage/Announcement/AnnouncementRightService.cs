/*
 * Page service for operator rights and announcement (BBS) rights. Initialize builds a left tree
 * with two roots: permission groups, each listing its operators, and operators in no group. Web
 * methods delete operators inside one transaction wrapped by plug-in procedures, clear passwords,
 * set the accounting supervisor, delete groups, assign groups to operators and edit BBS rights per
 * group or operator. Each method opens its own DbHelper or calls a proc class, so calls share no
 * state beyond the session.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.OnlineVerify;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Dog;

namespace IndustryTradeServer.WorkTable.BusinessManage.Announcement
{
    public class AnnouncementRightService : PageService
    {
        /// <summary>
        /// 初始化页面数据
        /// </summary>
        public override void Initialize()
        {
            // The base page state is set up first, then the keys the page reads are added to
            // Context.
            base.Initialize();
            Context["userList"] = GetLeftTree();
            Context["detailRight"] = null;
            Context["currOperatorId"] = CurrentUser.GetCurrentUserId();
            Context["GetManagerID"] = CommonFunc.GetManagerID();
            // This stores the negation, so true means no CompanyFlag row of '1' or '2' was found.
            Context["NotAffiliatedAgence"] = !IsAffiliatedAgence();
        }
        /// <summary>
        /// Runs a query that returns 1 when T_Gbl_SysDataCw holds a CompanyFlag row whose SubValue
        /// is '1' or '2', and 0 otherwise. Only 1 yields true.
        /// </summary>
        public bool IsAffiliatedAgence()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string strSql = @"if exists(Select 1 From T_Gbl_SysDataCw Where SubName = 'CompanyFlag' and SubValue in ('1', '2'))
                                    Select 1
                                Else
                                    Select 0";
                return dbHelper.ExecuteIntSQL(strSql) == 1;
            }
        }

        [WebMethod]
        #region 获得左侧树状图
        /// <summary>
        /// 获得左侧树状图
        /// </summary>
        /// <returns></returns>
        public TreeNodeData GetLeftTree()
        {
            //构造tree数据
            TreeNodeData nodeTree = new TreeNodeData();
           

            // Root node for groups. The id "-1" keeps it apart from real group ids read from the
            // Group table.
            HashObject parmGroup = new HashObject();
            parmGroup["id"] = "-1";
            parmGroup["isGroup"] = "1";
            parmGroup["tipIsVisible"] = false;

            TreeNodeData fNodeGroup = nodeTree.AddChild("权限组设置", parmGroup);

            // Root node for unassigned operators with id "-2". isGroup "0" marks its children as
            // operators, not groups.
            HashObject parmUser = new HashObject();
            parmUser["id"] = "-2";
            parmUser["isGroup"] = "0";
            parmUser["tipIsVisible"] = false;
            TreeNodeData fNodeUser = nodeTree.AddChild("待授权操作员", parmUser);

            //初始化树状图的初始化
            DisplayLeftTree(true, fNodeGroup);
            // Each DisplayLeftTree call opens and disposes its own DbHelper, so the group query
            // and the unassigned-user query use separate connections.
            DisplayLeftTree(false, fNodeUser);
            return nodeTree;
        }

        //循环权限组
        private void DisplayGroup(TreeNodeData fNodeGroup, DbHelper dbHelper)
        {
            // Every group is loaded in id order. Each one becomes a child node whose own children
            // are its operators, added by AddLoginUserChild.
            string strSql = "select * from [Group] ORDER BY id";
            DataTable drGroup = dbHelper.ExecuteSQL(strSql);

            // Existing children are cleared first, so filling the same node again does not
            // duplicate groups.
            fNodeGroup.ChildNodes.Clear();
            for (int i = 0; i < drGroup.Rows.Count; i++)
            {
                HashObject isGroup = new HashObject();
                isGroup["id"] = drGroup.Rows[i]["id"].ToString();
                isGroup["isGroup"] = "1";
                string groupName = drGroup.Rows[i]["GroupName"].ToString();
                isGroup["memo"] = drGroup.Rows[i]["Memo"].ToString();
                isGroup["tipIsVisible"] = true;
                isGroup["tipText"] = string.Format("选择权限组：{0}", groupName);
                // isAllSelect is false only for the group named 会计组 and true for every other
                // group.
                isGroup["isAllSelect"] = groupName != "会计组";

                TreeNodeData fNodeGroup1 = fNodeGroup.AddChild(groupName, isGroup);
                
                // The group id is passed as text, read back from the node data that was just set.
                AddLoginUserChild(fNodeGroup1, isGroup["id"].ToString(), dbHelper);
            }
        }
        //按权限组循环用户
        private void AddLoginUserChild(TreeNodeData parNode, string groupId, DbHelper dbHelper)
        {
            // Lists the operators linked to one group through UserToGroup. Managers come first
            // (ismanager DESC), then operators in user-code order.
            dbHelper.AddParameter("@groupid", groupId);
            string strSql = @"Select l.EtypeId, l.UserCode, l.FullName, l.ISMANAGER 
                            From UserToGroup g 
                                Inner Join T_GBL_LoginUser l on g.UserId = l.etypeid
                            Where g.GroupId = @groupid
                            ORDER BY ismanager DESC, l.UserCode";
            DataTable dr = dbHelper.ExecuteSQL(strSql);

            HashObject tipTextMap = new HashObject();
            // Tip templates are keyed by the ismanager value as text. "1" adds the 会计主管 suffix.
            // For example, ismanager 1 and name Li gives 选择操作员：Li (会计主管).
            tipTextMap.Add("0", "选择操作员：{0}");
            tipTextMap.Add("1", "选择操作员：{0} (会计主管)");
            for (int j = 0; j < dr.Rows.Count; j++)
            {
                HashObject isUser = new HashObject();
                isUser["id"] = dr.Rows[j]["etypeid"].ToString();
                isUser["isGroup"] = "0";
                // ismanager must hold an integer, because int.Parse throws on any other text,
                // including an empty value.
                isUser["isManager"] = int.Parse(dr.Rows[j]["ismanager"].ToString());
                isUser["tipIsVisible"] = true;
                string fullName = dr.Rows[j]["fullname"].ToString();
                isUser["tipText"] = string.Format(tipTextMap.GetValue<string>(isUser["isManager"].ToString(), "0"), fullName);
                parNode.AddChild(fullName, isUser);
            }
        }
        //循环未分配权限的用户
        private void DisplayLoginUser(TreeNodeData fNodeGroup, DbHelper dbHelper)
        {
            // Selects operators whose etypeid appears in no UserToGroup row, so an operator in any
            // group is left out of this list.
            string strSql = @"Select l.EtypeId, l.UserCode, l.FullName, l.ISMANAGER 
                            From T_GBL_LoginUser l
                            Where l.etypeid not in (select UserId from UserToGroup)
                            Order By l.UserCode";
            DataTable dr = dbHelper.ExecuteSQL(strSql);

            HashObject tipTextMap = new HashObject();
            tipTextMap.Add("0", "选择操作员：{0}");
            tipTextMap.Add("1", "选择操作员：{0} (会计主管)");

            // Clears old children before adding, like DisplayGroup, so a rebuild does not repeat
            // operators.
            fNodeGroup.ChildNodes.Clear();
            for (int j = 0; j < dr.Rows.Count; j++)
            {
                HashObject isUser = new HashObject();
                isUser["id"] = dr.Rows[j]["etypeid"].ToString();
                isUser["isGroup"] = "0";
                isUser["isManager"] = int.Parse(dr.Rows[j]["ismanager"].ToString());
                isUser["tipIsVisible"] = true;
                string fullName = dr.Rows[j]["fullname"].ToString();
                isUser["tipText"] = string.Format(tipTextMap.GetValue<string>(isUser["isManager"].ToString(), "0"), fullName);
                fNodeGroup.AddChild(fullName, isUser);
            }
        }
        //初始化树状数据--权限组或未分配权限组的用户
        private void DisplayLeftTree(bool isGroup, TreeNodeData fNodeGroup)
        {
            using (DbHelper dbHelper = new DbHelper(AppUtils.ConnectionString))
            {
                // isGroup chooses which loader fills the node: true loads groups with their
                // members, false loads unassigned operators.
                if (isGroup)
                    DisplayGroup(fNodeGroup, dbHelper);
                else
                    DisplayLoginUser(fNodeGroup, dbHelper);
            }
        }
        #endregion

        private int ModifyUser(int lMode, string typeid, string fullName)
        {
            // Passes the mode, operator id, two empty strings and the application URL as the
            // argument array, and the full name separately. The procedure's return value is passed
            // back unchanged.
            return SystemInfoProc.P_Gbl_DealLogOnUser(new object[] { lMode, typeid, "", "", CommonFunc.URL }, fullName);           
        }

        [WebMethod]
        #region 删除操作员
        /// <returns>errCode：1 成功，-1 失败；errMsg：失败信息</returns>
        public IHashObject DeleteUser(string typeid, string fullName)
        {
            // Deletes an operator in three ordered stages on one transaction: before-plug-in
            // procedures, then P_Gbl_DeleteOperator, then after-plug-in procedures. The first
            // negative return value rolls everything back and returns errCode -1 with that step's
            // @ErrMsg.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject result = new HashObject();
                result["errCode"] = 1;
                result["errMsg"] = "";

                int retValue = 0;
                IHashObject outData;
                IList<string> beforeProcNames = new List<string>();
                IList<string> afterProcNames = new List<string>();
                // Plug-in procedure names come from T_Inf_PlugIn_DealLoginUserProc and are read
                // before the transaction begins. IsBefore 1 puts a name in the before list; any
                // other value puts it in the after list.
                string sql = @"Select ProcName, IsBefore From T_Inf_PlugIn_DealLoginUserProc";
                DataTable pluginData = dbHelper.ExecuteSQL(sql);
                for (int i = 0; i < pluginData.Rows.Count; i++)
                {
                    if (AppUtils.ToInt32(pluginData.Rows[i]["isbefore"]) == 1)
                        beforeProcNames.Add(pluginData.Rows[i]["procname"].ToString());
                    else
                        afterProcNames.Add(pluginData.Rows[i]["procname"].ToString());
                }

                // Everything from here to CommitTransaction shares this transaction, so a later
                // failure also undoes earlier plug-in work.
                dbHelper.BeginTransaction();
                //先调用各插件的前置处理存储过程
                foreach (string beforeProcName in beforeProcNames)
                {
                    outData = new HashObject();
                    //参数
                    dbHelper.Command.Parameters.Clear();
                    // Plug-in procedures receive the target operator as @EtypeId and the signed-in
                    // user as @OperatorId. The core procedure below uses @OperatorId for the
                    // target instead.
                    dbHelper.AddParameter("@EtypeId", typeid);
                    dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                    dbHelper.AddInputOutputParameter("@ErrMsg", "");
                    retValue = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(beforeProcName, out outData);
                    if (retValue < 0)
                    {
                        result["errCode"] = -1;
                        result["errMsg"] = outData.GetValue<string>("@ErrMsg", "");
                        CommonFunc.RollbackTransaction(dbHelper);
                        return result;
                    }
                }
                //执行本存储过程
                dbHelper.Command.Parameters.Clear();
                dbHelper.AddParameter("@OperatorId", typeid);
                dbHelper.AddParameter("@OperatorName", fullName);
                dbHelper.AddParameter("@AppName", CommonFunc.URL);
                dbHelper.AddInputOutputParameter("@ErrMsg", "");
                retValue = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Gbl_DeleteOperator", out outData);
                if (retValue < 0)
                {
                    result["errCode"] = -1;
                    result["errMsg"] = outData.GetValue<string>("@ErrMsg", "");
                    CommonFunc.RollbackTransaction(dbHelper);
                    return result;
                }

                //调用各插件的后置处理存储过程
                foreach (string afterProcName in afterProcNames)
                {
                    outData = new HashObject();
                    //参数
                    dbHelper.Command.Parameters.Clear();
                    dbHelper.AddParameter("@EtypeId", typeid);
                    dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                    dbHelper.AddInputOutputParameter("@ErrMsg", "");
                    retValue = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(afterProcName, out outData);
                    if (retValue < 0)
                    {
                        result["errCode"] = -1;
                        result["errMsg"] = outData.GetValue<string>("@ErrMsg", "");
                        CommonFunc.RollbackTransaction(dbHelper);
                        return result;
                    }
                }
                // The commit happens only after every stage returned zero or more.
                CommonFunc.CommitTransaction(dbHelper);

                return result;
            }
        }
        #endregion
        [WebMethod]
        #region 清空密码
        public int ClearPassword(string typeid, string fullName)
        {
            // Sends the operator id with two empty strings, the failure text 清空密码失败。 and the flag
            // 1. The procedure's result is returned to the caller.
            return SystemInfoProc.P_Gbl_ChangePassword(new object[] { typeid, "", "" }, "清空密码失败。", 1);

        }
        #endregion
        [WebMethod]
        #region 指定操作员为会计主管
        public IHashObject SetManager(string typeid)
        {
            // Calls P_Gbl_SetOperatorManager and returns its return code as retCode and its
            // @ErrMsg. The session admin flag is updated only when retCode is zero or more.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject result = new HashObject();
                IHashObject outData = new HashObject();
                dbHelper.AddParameter("@OperatorId", typeid);
                dbHelper.AddParameter("@AppName", CommonFunc.URL);
                dbHelper.AddInputOutputParameter("@ErrMsg", "");
                int retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Gbl_SetOperatorManager", out outData);
                result["retCode"] = retCode;
                result["errMsg"] = outData.GetValue<string>("@ErrMsg");

                if (retCode >= 0)
                {
                    //更改会话中的管理员标识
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
                return result;
            }
        }
        #endregion
        [WebMethod]
        #region 删除分组
        public int DeleteGroup(string name, string id)
        {
            // Argument order for P_Jxc_InsertGroup is mode "D", group id, group name and an empty
            // string.
            object[] args ={ "D", id, name, "" };
            int retValue = SystemInfoProc.P_Jxc_InsertGroup(args);
            // A return of -3 means the group is still assigned to operators. CheckError then
            // raises the message using the name from args[2]; other values are returned.
            CommonFunc.CheckError(retValue == -3, string.Format("权限组“{0}”已经分配给了操作员，不能删除该权限组。", args[2]));
            return retValue;
        }
        #endregion
        [WebMethod]
        #region BBS权限
        public IHashObject GetBBSRight(string etypeid, int groupid, int lmode, double timer)
        {
            IHashObject result = new HashObject();
            // timer is returned unchanged next to the data.
            result["timer"] = timer;
            DataTable dt;
            // lmode 1 returns the detail rows for a group. Any other value returns every
            // announcement type with a limitpower column filled from the operator's own power
            // rows.
            if (lmode == 1)
            {
                dt = AnnoucementDb.GetGroupPowerDetailString(groupid);
            }
            else
            {
                DataTable dtType = AnnoucementDb.GetAnnouncementTypeList(true);
                DataTable dtPower = AnnoucementDb.GetEtypePowerDetailString(etypeid);
                // The new column stays DBNull for types that have no matching power row for this
                // operator.
                dtType.Columns.Add("limitpower", typeof(string));
                for (int i = 0; i < dtType.Rows.Count; i++)
                {
                    // Matches power rows by type id. Only the first match is used if several
                    // exist.
                    DataRow[] drs = dtPower.Select("typeid=" + dtType.Rows[i]["id"]);
                    if (drs.Length > 0)
                    {
                        dtType.Rows[i]["limitpower"] = drs[0]["limitpower"].ToString();
                    }
                }
                dt = dtType;
            }
            result["dt"] = dt;
            return result;
        }
        [WebMethod]
        public void SetBBSRight(int typeid, int groupid, string detailstring)
        {
            AnnoucementDb.SetBBSRight(typeid, groupid, detailstring);
        }

        [WebMethod]
        #region 复制权限
        public void CopyBBSRight(int groupidSource, int groupidTarget)
        {
            AnnoucementDb.CopyBBSRight(groupidSource, groupidTarget);
        }
        #endregion
        [WebMethod]
        public void SetGroupBBSRight(int groupid, string detailstring)
        {
            AnnoucementDb.SetBBSRight(groupid, detailstring);
        }

        [WebMethod]
        public void DeleteBBSGroup(int groupid)
        {
            AnnoucementDb.DeleteBBSGroup(groupid);
        }
        #endregion
        [WebMethod]
        #region 操作员权限分组
        public DataTable GetOperatorGroup(string AOperatorId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Returns one row per group the operator belongs to. An operator with no groups
                // gets an empty table.
                string strSql = @"Select GroupId From UserToGroup Where UserId = @OperatorId";
                dbHelper.AddParameter("@OperatorId", AOperatorId);
                return dbHelper.ExecuteSQL(strSql);
            }
        }
        [WebMethod]
        public void SaveOperatorRightGroup(string AOperatorId, string AGroupXml)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@OperatorId", AOperatorId);
                // The whole group assignment goes to P_Gbl_SaveOperatorRightGroup as one XML
                // string.
                dbHelper.AddParameter("@GroupXml", AGroupXml);
                dbHelper.ExecuteNonQueryProcedure("P_Gbl_SaveOperatorRightGroup");
            }
        }
        #endregion

        /// <summary>
        /// Returns false only when CommonFunc.IsCMSQ() is true, the system is not a trial, and the
        /// current user count has reached the licensed maximum. For example, a maximum of 5 with 5
        /// users returns false. In every other case it returns true.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool CheckUserCount()
        {
            if (CommonFunc.IsCMSQ())
            {
                using (DbHelper dbHelper = AppUtils.CreateDBHelper())
                {
                    if (!SysDef.IsTrial)
                    {
                        // The licensed user count comes from online verification when it is on,
                        // and from the dongle otherwise.
                        int maxCount = VersionSystem.OnlineVerify ? OnlineVerifier.UserCount : DogInfo.UserCount;
                        if (CommonFunc.GetCurrUserCount(dbHelper) >= maxCount)
                            return false;
                    }
                }
            }
            return true;
        }
    }

}
