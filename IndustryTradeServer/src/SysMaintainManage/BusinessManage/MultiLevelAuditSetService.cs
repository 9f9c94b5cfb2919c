/*
 * Page service for multi-level audit settings. Web methods read a vchtype's default auditors and
 * its per-level auditors through SystemInfoProc, and write comma-joined id strings and
 * length-limited name strings into each row. Edits are saved back through a single procedure call.
 * The level table is padded to at least five rows, so the page always has levels 1 to 5 even when
 * fewer are stored.
 */
using System.Collections;
using System.Collections.Generic;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using System.Data;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// 多级审核设置
    /// </summary>
    public class MultiLevelAuditSetService : PageService
    {
        #region 手机版本
        public override void Initialize()
        {
            base.Initialize();
            base.Context["VSpacer"] = 20;
        }

        /// <summary>
        /// 检验多级审核是否存在
        /// </summary>
        /// <param name="avchtype"></param>
        /// <returns></returns>
        [WebMethod]
        public DataTable CheckAuditBillIsExists(int avchtype)
        {
            return SystemInfoProc.CheckAuditBillIsExists(avchtype);
        }

        /// <summary>
        /// 读取审核状态
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxyAttribute]
        public DataTable GetAuditOperation()
        {
            return SystemInfoProc.GetAuditOperation();
        }

        /// <summary>
        ///  获取默认审核人选项
        /// </summary>
        /// <param name="avchtype"></param>
        /// <param name="cndxmaxlen"></param>
        /// <returns></returns>
        [WebMethod]
        public DataTable GetAuditNdx(int avchtype, int cndxmaxlen)
        {
            // Every header row receives the same id list and name string, because both helpers
            // depend only on avchtype. Each helper still runs its own query once per row.
            DataTable dt = SystemInfoProc.GetAuditNdx(avchtype);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                dr["etypeid"] = GetAuditEmployeeID(avchtype);
                dr["efullname"] = GetAuditEmployee(avchtype, cndxmaxlen);
                dt.Rows[i].SetParentRow(dr);
            }
            return dt;
        }

        /// <summary>
        /// 获取审核设置
        /// </summary>
        /// <param name="avchtype"></param>
        /// <param name="amaxlen"></param>
        /// <returns></returns>
        [WebMethod]
        public DataTable GetAuditDetail(int avchtype, int amaxlen)
        {
            DataTable dt = SystemInfoProc.GetAuditDetail(avchtype);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                // The level number passed is the row position plus one, so the first returned row
                // is treated as level 1. This matches the stored levels only if the procedure
                // returns them in order starting at 1.
                dr["usercode"] = GetAuditDetailEmployeeID(avchtype, i + 1);
                dr["aduitors"] = GetAuditDetailEmployee(avchtype, i + 1, amaxlen);
                dt.Rows[i].SetParentRow(dr);
            }
            // Padding starts at the current row count. With 2 stored levels, rows for levels 3, 4
            // and 5 are added with empty strings and deleted false. With 5 or more stored levels,
            // nothing is added.
            for (int i = dt.Rows.Count; i < 5; i++)
            {
                DataRow dr = dt.NewRow();
                dr["leveal"] = i + 1;
                dr["fullname"] = "";
                dr["usercode"] = "";
                dr["aduitors"] = "";
                dr["deleted"] = false;
                dt.Rows.Add(dr);
            }
            return dt;
        }

        #region 获取审核详情

        /// <summary>
        /// 获取审核人ID
        /// </summary>
        /// <param name="avchtype"></param>
        /// <param name="alevel"></param>
        /// <returns></returns>
        private string GetAuditDetailEmployeeID(int avchtype, int alevel)
        {
            // Builds a comma-separated list with no trailing separator. A level with no auditors
            // yields an empty string.
            string ids = "";
            DataTable dt = SystemInfoProc.GetAuditDetailEmployee(avchtype, alevel);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                ids = ids == "" ? dr["typeid"].ToString() : string.Format("{0},{1}", ids, dr["typeid"].ToString());
            }
            return ids;
        }

        /// <summary>
        /// 获取审核人名称
        /// </summary>
        /// <param name="avchtype"></param>
        /// <param name="alevel"></param>
        /// <param name="amaxlen"></param>
        /// <returns></returns>
        private string GetAuditDetailEmployee(int avchtype, int alevel, int amaxlen)
        {
            string names = "";
            DataTable dt = SystemInfoProc.GetAuditDetailEmployee(avchtype, alevel);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                // Before each name is appended, the current length plus 3 must not exceed amaxlen;
                // otherwise ",..." is added and the loop stops. With amaxlen 6 and names "AB",
                // "CDE", "F": 0+3≤6 gives "AB", 2+3≤6 gives "AB,CDE", then 6+3>6 gives
                // "AB,CDE,...". The length of the name being added is not counted, so the result
                // can exceed amaxlen.
                if (names.Length + "...".Length <= amaxlen)
                    names = names == "" ? dr["fullname"].ToString() : string.Format("{0},{1}", names, dr["fullname"].ToString());
                else
                {
                    names = string.Format("{0},{1}", names, "...");
                    break;
                }
            }
            return names;
        }

        #endregion

        #region 获取默认人详情

        /// <summary>
        /// 获取默认人ID
        /// </summary>
        /// <param name="avchtype"></param>
        private string GetAuditEmployeeID(int avchtype)
        {
            // The same comma join as GetAuditDetailEmployeeID, but over the default-auditor query
            // for avchtype with no level.
            string ids = "";
            DataTable dt = SystemInfoProc.GetAuditEmployeeId(avchtype);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                ids = ids == "" ? dr["etypeid"].ToString() : string.Format("{0},{1}", ids, dr["etypeid"].ToString());
            }
            return ids;
        }

        /// <summary>
        /// 获取审核默认人
        /// </summary>
        private string GetAuditEmployee(int avchtype, int cndxmaxlen)
        {
            string names = "";
            DataTable dt = SystemInfoProc.GetAuditEmployee(avchtype);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                // The same truncation rule as GetAuditDetailEmployee, with cndxmaxlen as the limit
                // and the default-auditor names as input.
                if (names.Length + "...".Length <= cndxmaxlen)
                    names = names == "" ? dr["fullname"].ToString() : string.Format("{0},{1}", names, dr["fullname"].ToString());
                else
                {
                    names = string.Format("{0},{1}", names, "...");
                    break;
                }
            }
            return names;
        }

        #endregion

        /// <summary>
        /// 保存审核设置
        /// </summary>
        /// <param name="vchtype"></param>
        /// <param name="auditname"></param>
        /// <param name="etypeid"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        [WebMethod]
        public int OperationVchtypeAuditNdx(int vchtype, string auditname, int fsonleveal, int iaudittype, string etypeid, IList data)
        {
            // vchtype and auditname go to the procedure twice: once inside the array with
            // fsonleveal and iaudittype, and once as separate arguments beside etypeid and the
            // edited rows.
            return SystemInfoProc.OperationVchtypeAuditNdx(new object[] { vchtype, auditname, fsonleveal, iaudittype }, vchtype, etypeid, auditname, data);
        }
        #endregion
    }
}
