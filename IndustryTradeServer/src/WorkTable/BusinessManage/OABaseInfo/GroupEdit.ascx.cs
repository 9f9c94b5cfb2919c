/*
 * Validates and saves a message group from the group edit dialog. Initialize shows the group
 * passed in as baseData and sets the title from isAddNew. AddGroup and UpdateGroup each run Check
 * in their own mode, then call the same OASystemProc.P_OA_AddGroup with the unchanged parameters.
 */
using System;
using System.Linq;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo
{
    public class GroupEditService : PageService
    {
        public override void Initialize()
        {
 	        base.Initialize();
            Context["GroupDetail"] = PageParams.GetValue<IHashObject>("baseData");
            Context["Title"] = GetTitle();
        }
        /// <summary>
        /// 显示标题
        /// </summary>
        /// <returns>窗口标题</returns>
        private String GetTitle()
        {
            var str = "";
            if (PageParams.GetValue<bool>("isAddNew"))
                str = "新增组";
            else
                str = "修改组";

            return str;
        }

        #region 检查
        /// <summary>
        /// Check is the only difference between adding and updating. A new group's name must be
        /// unused. An edited group may keep its own name but may not take another group's name, and
        /// it must still exist by ID.
        /// </summary>
        private void Check(bool isNew, String groupname, String exGroupName,String groupid)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                string sql;
                if (isNew)
                {
                    //检查组是否已存在
                    sql = @"if exists(select 1 from T_OA_MsgGroup where groupname = @GroupName) 
                                Select 1 
                            Else  
                                Select 0";
                    dbHelper.AddParameter("@GroupName", groupname);
                    CommonFunc.CheckError(dbHelper.ExecuteIntSQL(sql) == 1, "该组已存在，请重新输入。");
                }
                else
                {
                    //检查组是否已存在
                    sql = @"if exists(select ID from T_OA_MsgGroup where groupname = @GroupName) 
                                Select 1 
                            Else  
                                Select 0";
                    dbHelper.AddParameter("@GroupName", groupname);
                    // A taken name fails only when it differs from exGroupName: renaming A to B
                    // fails if B exists, while saving A unchanged with exGroupName A passes.
                    CommonFunc.CheckError(dbHelper.ExecuteIntSQL(sql) == 1 && exGroupName != groupname, "该组已存在，请重新输入。");

                    //检查组是否已被删除
                    sql = @"if exists(select 1 from T_OA_MsgGroup where ID = @GroupId) 
                                Select 1 
                            Else  
                                Select 0";
                    dbHelper.AddParameter("@GroupId", groupid);
                    // A result of 0 means no group with this ID remains, so the update is refused.
                    CommonFunc.CheckError(dbHelper.ExecuteIntSQL(sql) == 0, "该组已被删除，不能修改。");
                }
            }
        }
        #endregion

        /// <summary>
        /// 增加组
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns></returns>
        [WebMethod]
        public int AddGroup(HashObject param)
        {
            Check(true, param.GetValue<String>("groupname"), param.GetValue<String>("exGroupName"), param.GetValue<String>("GroupId"));
            return OASystemProc.P_OA_AddGroup(param);
        }
        /// <summary>
        /// 修改组
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns></returns>
        [WebMethod]
        public int UpdateGroup(HashObject param)
        {
            Check(false, param.GetValue<String>("groupname"), param.GetValue<String>("exGroupName"), param.GetValue<String>("GroupId"));
            // Updates go through the same procedure as adds; only the preceding Check call
            // differs.
            return OASystemProc.P_OA_AddGroup(param);
        }
    }
}
