/*
 * Sets up the foreign-currency edit page and runs currency operations. Initialize reads the
 * selected row from the page parameters. For an edit or copy, it first asks the database whether
 * that currency still exists and is not deleted, then exposes the row as Data. DoMoneyOperator
 * passes the form values straight to a stored-procedure wrapper.
 */
using System;
using System.Linq;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace CommonServer.BaseTypeInfo
{
    /// <summary>
    /// 外币设置
    /// </summary>
    public class MoneySetService : PageService
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            IHashObject DataRow = PageParams.GetValue<IHashObject>("DataRow");
            int Id = DataRow.GetValue<int>("foreignid");
            String name = DataRow.GetValue<string>("name");
            // Only non-add modes run the existence check, so an Add never touches the database
            // here.
            if (!PageParams.GetValue<bool>("IsAdd"))//修改或者复制
            {
                // CheckIsWbDelete returns true when a live row matches both id and name.
                // CheckError therefore receives true, with the "deleted by another user" message,
                // when the row is gone, flagged deleted, or renamed.
                CommonFunc.CheckError(!CheckIsWbDelete(Id, name), String.Format("外币【{0}】已经被其他用户删除,不能被修改。", name));
            }
            Context["Data"] = DataRow;
        }

        /// <summary>
        /// 外币操作
        /// </summary>
        /// <param name="pram"></param>
        /// <returns></returns>
        [WebMethod]
        public bool DoMoneyOperator(IHashObject pram)
        {
            // Name and flat default to "" and are trimmed, so a missing value goes out as an empty
            // string. The trailing false, 0 and "" fill the procedure's remaining positional
            // arguments.
            return BaseInfoProc.P_CW_OperatWaiBi(new object[] { pram["cmode"], pram.GetValue<int>("foreignid"), pram.GetValue<string>("name", "").Trim(), pram.GetValue<string>("flat", "").Trim(), pram.GetValue<string>("maxerror"), false,0,""});
        }

        /// <summary>
        /// 外币是否存在且未被删除
        /// </summary>
        /// <param name="id">外币ID</param>
        /// <param name="name">外币名</param>
        /// <returns></returns>
        private bool CheckIsWbDelete(int id, String name)
        {
            using (DbHelper DBHelper = AppUtils.CreateDBHelper())
            {
                // The IF EXISTS wrapper makes the batch return a single 1 or 0, so the method
                // reduces to comparing that scalar with 1.
                String sqlCommand = @"if exists(select 1 from T_CW_Waibi where foreignid = @ForeignId and name = @ForeignName and deleted <> 1)
                                    Select 1
                                Else
                                    Select 0";
                DBHelper.AddParameter("@ForeignId", id);
                DBHelper.AddParameter("@ForeignName", name);
                if (DBHelper.ExecuteIntSQL(sqlCommand) == 1)
                    return true;
                return false;
            }
        }
    }
}
