/*
 * Binds a phone client id to an operator's login row, or clears it, and replies with that
 * operator's full name. Each method reads the shared request fields first and opens a helper on
 * the database the request names. It then runs its statements in order on that one helper and
 * builds the JSON body from string pieces. The codes are 0 for success, -1 for a deleted operator
 * or a thrown error, and -2 for an empty client id; the fields from GetRetPubParam are added to
 * every reply.
 */
using System;
using System.Data;

using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

using PhoneManage.Common;

namespace PhoneManage.BusinessManage
{
    public static class BaseCommon
    {
        /// <summary>
        /// 绑定操作员客户端识别码
        /// </summary>
        public static string BindingOperator(string AMessage)
        {
            string FMsg = "";
            // Parsed before the try because the catch block also needs FParam to echo the request
            // fields, so a malformed message throws out of this method instead of giving code -1.
            Common.TPhonePubParam FParam = Common.PhoneCommon.GetPubParam(AMessage);
            try
            {
                // An empty client id ends here with code -2 and no database access.
                if (FParam.ClientId != "")
                {
                    using (DbHelper FDbHelper = Common.PhoneCommon.CreateDBHelper(FParam.DataBaseName))
                    {
                        //先判断操作员是否已经存在于数据库，因为在手机上绑定存在一定的延迟时间，有可能该绑定的操作员已经被删除了的情况。
                        string FSQL = @"if exists(Select 1 From T_Gbl_Loginuser Where EtypeId = @EtypeId)
                                        Select 1 
                                    Else 
                                        Select 0";
                        FDbHelper.AddParameter("@EtypeId", FParam.OperatorId);
                        // The check query yields 1 only when a login row exists for the operator
                        // id; otherwise the reply is the -1 'deleted' message and nothing is
                        // updated.
                        if (FDbHelper.ExecuteIntSQL(FSQL) == 1)
                        {
                            // The operator id is bound again for the update and again for the name
                            // lookup.
                            FSQL = "Update T_Gbl_Loginuser Set ClientId = @ClientId Where EtypeId = @EtypeId";
                            FDbHelper.AddParameter("@ClientId", FParam.ClientId);
                            FDbHelper.AddParameter("@EtypeId", FParam.OperatorId);
                            FDbHelper.ExecuteNonQuerySQL(FSQL);
                            
                            FSQL = "Select FullName From Employee Where TypeId = @EtypeId";
                            FDbHelper.AddParameter("@EtypeId", FParam.OperatorId);
                            DataRow FDataRow = CommonFunc.ExecuteFirstRowSQL(FDbHelper, FSQL);
                            // The column is selected as FullName but read as "fullname", which
                            // works because DataRow lookup by name ignores case when the name is
                            // unambiguous. A missing employee row still counts as success, with an
                            // empty username.
                            string FOperatorName = FDataRow == null ? "" : FDataRow["fullname"].ToString();
                            FMsg = string.Format("\"username\":\"{0}\",\"code\":\"0\",\"msg\":\"绑定成功\",{1}"
                                 , FOperatorName, Common.PhoneCommon.GetRetPubParam(FParam));
                        }
                        else
                            FMsg = string.Format("\"username\":\"\",\"code\":\"-1\",\"msg\":\"绑定失败，该操作员已被删除。\",{0}"
                                 , PhoneCommon.GetRetPubParam(FParam));
                    }
                }
                else
                    FMsg = string.Format("\"username\":\"\",\"code\":\"-2\",\"msg\":\"参数无效，检查请求参数，修改后重新发起请求\",{0}"
                                 , PhoneCommon.GetRetPubParam(FParam));
            }
            catch (Exception err)
            {
                FMsg = string.Format("\"username\":\"\",\"code\":\"-1\",\"msg\":\"绑定失败({0})\",{1}"
                                 , err.Message, PhoneCommon.GetRetPubParam(FParam));
            }
            // FMsg holds members only, so the outer braces are added once here for every branch.
            return "{" + FMsg + "}";
        }

        /// <summary>
        /// 取消绑定操作员客户端识别码
        /// </summary>
        public static string CancelBindingOperator(string AMessage)
        {
            string FMsg = "";
            Common.TPhonePubParam FParam = Common.PhoneCommon.GetPubParam(AMessage);
            try
            {
                if (FParam.ClientId != "")
                {
                    using (DbHelper FDbHelper = Common.PhoneCommon.CreateDBHelper(FParam.DataBaseName))
                    {
                        // No existence check comes first, so the reply is code 0 even when no
                        // login row matches the operator id.
                        string FSQL = "Update T_Gbl_Loginuser Set ClientId = '' Where EtypeId = @EtypeId";
                        FDbHelper.AddParameter("@EtypeId", FParam.OperatorId);
                        FDbHelper.ExecuteNonQuerySQL(FSQL);

                        FSQL = "Select FullName From Employee Where TypeId = @EtypeId";
                        FDbHelper.AddParameter("@EtypeId", FParam.OperatorId);
                        DataRow FDataRow = CommonFunc.ExecuteFirstRowSQL(FDbHelper, FSQL);
                        string FOperatorName = FDataRow == null ? "" : FDataRow["fullname"].ToString();
                        FMsg = string.Format("\"username\":\"{0}\",\"code\":\"0\",\"msg\":\"取消绑定成功\",{1}"
                             , FOperatorName, Common.PhoneCommon.GetRetPubParam(FParam));
                    }
                }
                else
                    FMsg = string.Format("\"username\":\"\",\"code\":\"-2\",\"msg\":\"参数无效，检查请求参数，修改后重新发起请求\",{0}"
                                 , PhoneCommon.GetRetPubParam(FParam));
            }
            catch (Exception err)
            {
                FMsg = string.Format("\"username\":\"\",\"code\":\"-1\",\"msg\":\"取消绑定失败({0})\",{1}"
                                 , err.Message, PhoneCommon.GetRetPubParam(FParam));
            }
            return "{" + FMsg + "}";
        }
    }
}
