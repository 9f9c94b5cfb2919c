/*
 * Lists and deletes saved common voucher headers for the current voucher-type group. Initialize
 * sets the title and puts the list from LoadDataAfterEdit into the page context, and the page can
 * call that method again after edits. Delete removes the chosen headers, then clears detail rows
 * left without a header. When system setting 150 is on, the list hides any voucher with a detail
 * line on an account the current user has no right to.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.BusinessManage.OftenVoucherService
{
    /// <summary>
    /// 编辑常用凭证
    /// </summary>
    public class OftenVoucherService : PageService 
    {
        /// <summary>
        /// 初始化。
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            Context["Title"] = "常用凭证";
            IHashObject pageParams = this.PageParams.Clone();
            Context["dataSource"] = LoadDataAfterEdit();
        }

        /// <summary>
        /// 删除选中的行。
        /// </summary>
        /// <param name="number">要删除的常用凭证ID列表。</param>
        [WebMethod, NeedSyncProxy]
        public void Delete(string number)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string strSql = "DELETE FROM T_CW_OftenVoucher WHERE id in {0}";
                // Accepts a list such as "(1, '2',)". The outer parentheses are stripped and the
                // rest is split on commas, giving "1", " '2'" and "".
                string[] ids = (number ?? string.Empty).Trim().TrimStart('(').TrimEnd(')').Split(',');
                List<string> paramNames = new List<string>();
                for (int index = 0; index < ids.Length; index++)
                {
                    // Spaces and single quotes are trimmed, so " '2'" becomes "2" and is bound as
                    // @Id1. Empty entries are skipped, and names keep the original index, so gaps
                    // such as @Id0,@Id2 can occur.
                    string id = ids[index].Trim(' ', '\'');
                    if (id.Length == 0)
                        continue;
                    string paramName = "@Id" + index;
                    dbHelper.AddParameter(paramName, id);
                    paramNames.Add(paramName);
                }
                // With no usable ID the clause becomes "in (NULL)". That matches no row, so the
                // statement still parses and deletes nothing.
                if (paramNames.Count == 0)
                    paramNames.Add("NULL");
                strSql = string.Format(strSql, "(" + string.Join(",", paramNames.ToArray()) + ")");
                dbHelper.ExecuteNonQuerySQL(strSql);
                // The cleanup statement takes no parameters, so the ID parameters are dropped
                // before it runs.
                dbHelper.Command.Parameters.Clear();

                //删除明细中没用到的凭证
                strSql = "Delete From T_CW_OftenVouchers Where not exists(Select 1 From T_CW_OftenVoucher Where Id = T_CW_OftenVouchers.Id)";
                dbHelper.ExecuteNonQuerySQL(strSql);
            }
        }

        [WebMethod, NeedSyncProxy]
        public DataTable LoadDataAfterEdit()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string strSql = "if exists(Select 1 From T_Gbl_SysCon Where Stats = 1 and ConId = 150) Select 1 Else Select 0";
                // The query yields 1 only when config 150 exists with Stats = 1.
                if (dbHelper.ExecuteIntSQL(strSql) == 1)
                {
                    // A voucher is kept only if none of its detail rows has an account missing
                    // from the user's rights function. The WHERE on b.GroupNo also drops vouchers
                    // with no matching voucher-type row. An attachment count of 0 is shown as an
                    // empty string.
                    strSql = @"SELECT a.id, a.number, a.explain, case when a.accessoryqty = 0 then '' else cast(a.accessoryqty as nvarchar) end as accessoryqty, a.vtid, b.vtName FROM T_CW_OftenVoucher a 
                         LEFT JOIN T_GBL_VoucherType b ON a.vtid = b.vtid 
                         WHERE b.GroupNo = @GroupId and 
                               NOT EXISTS (SELECT 1 FROM dbo.T_CW_OftenVouchers AS t LEFT JOIN dbo.GetUserARights(@OperatorId) AS t1 ON t.atypeid = t1.ATypeID 
                                           WHERE t.id = a.id AND t1.ATypeID IS NULL) 
                         ORDER BY a.id";
                    dbHelper.AddParameter("@GroupId", CommonFunc.GetSysValue("vtGroupNo"));
                    dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                }
                else
                {
                    strSql = @"SELECT a.id, a.number, a.explain, case when a.accessoryqty = 0 then '' else cast(a.accessoryqty as nvarchar) end as accessoryqty, a.vtid, b.vtName FROM T_CW_OftenVoucher a 
                         LEFT JOIN T_GBL_VoucherType b ON a.vtid = b.vtid 
                         WHERE b.GroupNo = @GroupId
                         ORDER BY a.id";
                    dbHelper.AddParameter("@GroupId", CommonFunc.GetSysValue("vtGroupNo"));
                }
                return dbHelper.ExecuteSQL(strSql);
            }
        }
    }
}
