/*
 * Backs the operator edit page and its save and group-name calls. Initialize fills the context
 * with the operator's code, name, group ids and a group-name string. For a new operator it starts
 * from the optional DefaultGroupId; for an existing one it reads T_Gbl_LoginUser and UserToGroup,
 * and the stored groups replace the default. The group ids go as a small XML document to
 * P_Gbl_GetUserGroupName, the same procedure GetGroupName calls with client-supplied XML.
 * SaveOperaotr checks the licensed user count for new operators only, then hands everything to
 * P_Gbl_SaveOperator and reports its return value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Galbenia.Web.Ajax;
using System.Data;
using Galbenia.Web.Script;
using System.Text;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.OnlineVerify;
using ServerCommonLibrary.Dog;


namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    public class OperatorInfoService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                //获取分组的Id
                List<int> _groupList = new List<int>();

                //获取操作员的Id
                string _operatorId = PageParams.GetValue<string>("OperatorId");

                //获取默认的操作员分组
                if (AppUtils.ToInt32(PageParams["DefaultGroupId"]) > 0)
                    _groupList.Add(AppUtils.ToInt32(PageParams["DefaultGroupId"]));

                base.Context["OperatorCode"] = ""; //操作员编号
                base.Context["OperatorName"] = ""; //操作员名称
                base.Context["GroupName"] = ""; //分组名称
                // IsNew is true when OperatorId is null or empty, so any blank id is treated as a
                // new operator.
                base.Context["IsNew"] = string.IsNullOrEmpty(_operatorId) ? true : false;//判断是否新增加操作员

                #region 如果操作员Id不为空，即是编辑状态时获取操作员信息
                if (!string.IsNullOrEmpty(_operatorId))
                {
                    //根据操作员Id到数据库中获取编号，名称
                    string _sql = @"Select EtypeId, UserCode, FullName From T_Gbl_LoginUser Where EtypeId = @OperatorId";
                    dbHelper.AddParameter("@OperatorId", _operatorId);
                    DataRow _row = CommonFunc.ExecuteFirstRowSQL(dbHelper, _sql);
                    // If no login-user row matches, code and name stay as the empty strings set
                    // above.
                    if (_row != null)
                    {
                        base.Context["OperatorCode"] = _row["usercode"].ToString();
                        base.Context["OperatorName"] = _row["fullname"].ToString();
                    }
                    // When editing, the stored memberships replace DefaultGroupId, so an operator
                    // with no UserToGroup rows ends with an empty list.
                    _groupList.Clear();
                    // Group By collapses duplicate memberships so each group id is added once.
                    _sql = "Select GroupId From UserToGroup Where UserId = @OperatorId Group By GroupId";
                    // @OperatorId is added again for the group query rather than reusing the one
                    // added for the login-user query.
                    dbHelper.AddParameter("@OperatorId", _operatorId);
                    DataTable _table = dbHelper.ExecuteSQL(_sql);
                    foreach (DataRow _groupRow in _table.Rows)
                    {
                        _groupList.Add(AppUtils.ToInt32(_groupRow["groupid"]));
                    }
                }
                #endregion
                // Example: groups 3 and 7 give <Root><Record GroupId="3" /><Record GroupId="7"
                // /></Root>; an empty list gives <Root></Root>.
                StringBuilder _sb = new StringBuilder();
                _sb.Append("<Root>");
                foreach (var _item in _groupList)
                {
                    _sb.Append("<Record ");
                    _sb.Append(string.Format("GroupId=\"{0}\"{1}", _item, " "));
                    _sb.Append("/>");
                }
                _sb.Append("</Root>");
                dbHelper.AddParameter("@GroupXml", _sb.ToString());
                DataTable _tb = dbHelper.ExecuteProcedure("P_Gbl_GetUserGroupName");
                // Only the first row's groupname is used; with no rows GroupName stays empty.
                if(_tb.Rows.Count >0)
                    base.Context["GroupName"] = _tb.Rows[0]["groupname"].ToString();
                base.Context["GroupList"] = _groupList;

            }
        }

        /// <summary>
        /// 保存操作员
        /// </summary>
        /// <returns>保存结果Json，retCode-负数为操作失败，errMsg-错误信息，正数为返回的Id，供列表点选用</returns>
        [WebMethod]
        public IHashObject SaveOperaotr(string AOperatorId, string AOperatorCode,
            string AOperatorName, string AGroupXml)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject _result = new HashObject();
                //1.在线校验或加密锁控制操作员数量
                //在线校验或加密锁控制添加操作员数量，编辑时不受限制
                if (string.IsNullOrEmpty(AOperatorId))
                {
                    if (!SysDef.IsTrial)
                    {
                        // The limit comes from online verification when VersionSystem.OnlineVerify
                        // is set, otherwise from DogInfo; when SysDef.IsTrial is true the check is
                        // skipped.
                        int _userCount = VersionSystem.OnlineVerify ? OnlineVerifier.UserCount : DogInfo.UserCount;
                        // The test is >=, so with a limit of 5 and 5 current operators a sixth is
                        // refused with retCode -1 before anything is written.
                        if (CommonFunc.GetCurrUserCount(dbHelper) >= _userCount)
                        {
                            _result["retCode"] = -1;
                            _result["errMsg"] = "当前账套操作员数已达最大用户数上限，不能继续。";
                            return _result;
                        }
                    }
                }

                //2.没有限制条件，存储过程保存操作员
                IHashObject _outValue = new HashObject();
                dbHelper.AddParameter("@CurrOperatorId", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@OperatorId", AOperatorId);
                dbHelper.AddParameter("@OperatorCode", AOperatorCode);
                dbHelper.AddParameter("@OperatorName", AOperatorName);
                dbHelper.AddParameter("@GroupXml", AGroupXml);
                dbHelper.AddParameter("@AppName", CommonFunc.URL);
                // @ErrMsg is input/output so the procedure can return a message; it is read back
                // from _outValue only when the return value is negative.
                dbHelper.AddInputOutputParameter("@ErrMsg", "");
                // The procedure's return value becomes retCode as is: negative means failure, zero
                // or more is passed back as the saved id.
                int _result_1 = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Gbl_SaveOperator", out _outValue);
                _result["retCode"] = _result_1;
                _result["errMsg"] = _result_1 < 0 ? _outValue.GetValue<string>("@ErrMsg") : "";

                //3.同步更新CurrentUser的操作员编号和操作员名称
                if (_result_1 >= 0)
                {
                    // UserCode and FullName are set to the new values only when an existing
                    // operator is edited and that operator is the logged-in user.
                    if (!string.IsNullOrEmpty(AOperatorId) && CurrentUser.GetCurrentUserId().Equals(AOperatorId))
                    {
                        CurrentUser currUser = new CurrentUser();
                        currUser.UserCode = AOperatorCode;
                        currUser.FullName = AOperatorName;
                    }
                }


                return _result;
            }
        }

        [WebMethod]
        public string GetGroupName(string AGroupXml)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Same procedure and parameter Initialize uses for its group XML; a null table or
                // no rows yields an empty string.
                dbHelper.AddParameter("@GroupXml", AGroupXml);
                DataTable _table = dbHelper.ExecuteProcedure("P_Gbl_GetUserGroupName");
                if (_table != null && _table.Rows.Count > 0)
                    return _table.Rows[0]["groupname"].ToString();
                return "";
            }
        }
    }
}
