/*
 * Supplies bill-picker pages with column metadata: the captions and slot numbers of a bill type's
 * user-defined fields and of its free data items. Both web methods open their own DbHelper and
 * bind the bill type as a parameter. They read the t_jxc tables when vchtype is below 10000 and
 * the T_Inf_PlugIn tables otherwise. In both cases a caption falls back from FieldNameo to the
 * stored title or field name when FieldNameo is empty.
 */
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using System.Data;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Bills;

namespace CommonServer.Bills.BillByVchTypeSelecor
{
    /// <summary>
    /// 选择单据的通用页面类
    /// </summary>
    public class SelectBillCommonService : PageService
    {
        /// <summary>
        /// 获取自定义字段列表
        /// </summary>
        /// <param name="vchtype"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetBillUserDefinedList(int vchtype)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchtype", vchtype);
                // Both branches keep only rows whose datatype lies in 62–70 or 111–117, sorted by
                // slot. For types under 10000 the slot is TitleNumber minus 20, so TitleNumber 23
                // gives UseDefinedIndex 3. For other types the slot is what remains after the text
                // 自定义字段 is stripped from titlename, so 自定义字段5 gives 5. That remainder must be an
                // integer, or the INT cast raises a SQL error.
                if (vchtype < 10000)
                    return dbHelper.ExecuteSQL(@"SELECT  t.Caption, t.UseDefinedIndex
                                             FROM    ( SELECT  CASE FieldNameo
                                                                 WHEN '' THEN titlename
                                                                 ELSE FieldNameo
                                                               END AS Caption ,
                                                               ( TitleNumber - 20 ) AS UseDefinedIndex
                                                       FROM    dbo.t_jxc_vchtitle
                                                       WHERE   vchtype = @Vchtype
                                                               AND ( datatype BETWEEN 62 AND 70
                                                                     OR datatype BETWEEN 111 AND 117 ) ) t
                                             ORDER BY t.UseDefinedIndex");
                else
                    return dbHelper.ExecuteSQL(@"SELECT t.Caption, Cast(REPLACE(titlename,'自定义字段','') as INT) as usedefinedindex FROM 
                                                (SELECT CASE FieldNameo WHEN '' THEN titlename ELSE FieldNameo END AS Caption, 
                                                titlename
                                                FROM dbo.T_Inf_PlugIn_VchTitle 
                                                WHERE vchtype = @Vchtype
                                                AND ( datatype BETWEEN 62 AND 70 
                                                OR datatype BETWEEN 111 AND 117 ) ) t 
                                                ORDER BY Cast(REPLACE(titlename,'自定义字段','') as INT)");                   
            }
        }      

        //获取自由数据项列表
        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetBillFreedomList(int vchtype,int dataArea)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchtype", vchtype);
                dbHelper.AddParameter("@DataArea", dataArea);
                // Only free data items in the requested data area with FreeDomIndex 1 to 16 are
                // returned, ordered by that index. The two branches differ only in the table they
                // read.
                if (vchtype < 10000)
                    return dbHelper.ExecuteSQL(@"SELECT  columnname, FreeDomIndex, CASE fieldnameo WHEN '' THEN fieldname ELSE fieldnameo END AS Caption
                                             FROM    dbo.t_jxc_vchcolumn
                                             WHERE   vchtype = @Vchtype
                                                     AND dataarea = @DataArea
                                                     AND FreeDomIndex BETWEEN 1 AND 16
                                             ORDER BY FreeDomIndex");
                else
                    return dbHelper.ExecuteSQL(@"SELECT  columnname, FreeDomIndex, CASE fieldnameo WHEN '' THEN fieldname ELSE fieldnameo END AS Caption
                                             FROM    dbo.T_Inf_PlugIn_VchColumn
                                             WHERE   vchtype = @Vchtype
                                                     AND dataarea = @DataArea
                                                     AND FreeDomIndex BETWEEN 1 AND 16
                                             ORDER BY FreeDomIndex");
            }
        }
    }
}
