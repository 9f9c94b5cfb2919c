/*
 * Serves the edit page for one frequently used voucher ("常用凭证") identified by the "id" page
 * parameter. Initialize puts the title, a clone of the page parameters, the voucher-type list for
 * the configured group, and that voucher's detail rows into Context. Ajax methods return the
 * voucher's current type, save the header and XML details through P_CW_OftenVoucherEdit, confirm
 * the voucher still exists when not editing, and check the XML's subjects against the current
 * operator through P_CW_JudgeATypeIsExist. Each method opens and disposes its own DbHelper.
 */
using System.Linq;
using System.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Common;
namespace IndustryTradeServer.FAManage.BusinessManage.OftenVoucherEditService
{
    public class OftenVoucherEditService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["title"] = "常用凭证";
            // A clone is stored, so later changes to PageParams do not show up in the page's
            // queryParams.
            Context["queryParams"] = PageParams.Clone();
            Context["initVoucherType"] = InitVoucherType();//常用凭证类型

            this.Context["dataSource"] = this.GridSource(this.PageParams.GetValue<int>("id"));
        }

        /// <summary>
        /// 常用凭证类型
        /// </summary>
        /// <returns></returns>
        private DataTable InitVoucherType()
        {
            using (DbHelper DB = AppUtils.CreateDBHelper())
            {
                // Only types in the group named by the "vtGroupNo" system value are listed, as
                // value/text pairs for a drop-down.
                string sql = @"Select a.vtid as value, a.vtName as text from T_GBL_VoucherType a where a.GroupNo = @GroupNo";

                DB.AddParameter("@GroupNo", CommonFunc.GetSysValue("vtGroupNo"));
                return DB.ExecuteSQL(sql);
            }
        }

        /// <summary>
        /// 取得下拉列表当前选中项
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public string GetSelectedIndex(int id)
        {
            using (DbHelper DB = AppUtils.CreateDBHelper())
            {
                string selIndex = "";
                string sql = @"Select a.vtid as value from T_CW_OftenVoucher a where a.id = @Id";
                DB.AddParameter("@Id", id);
                DataRow dr = DB.ExecuteFirstRowSQL(sql);
                // A voucher id with no row falls back to type "1".
                if (dr == null) selIndex = "1";
                else selIndex = dr["value"].ToString();
                return selIndex;
            }
        }

        ///  <summary>
        ///  保存数据
        /// </summary>
        ///  <param name="id">常用凭证ID</param>
        ///  <returns></returns>
        [WebMethod,NeedSyncProxy]
        public int SaveData(string number, string explain, int qty, int vtid, int id, string xml)
        {
            using (DbHelper DB = AppUtils.CreateDBHelper())
            {
                DB.AddParameter("@cnumber", number);
                DB.AddParameter("@cexplain", explain);
                DB.AddParameter("@iaccessoryqty", qty);
                DB.AddParameter("@ivtid", vtid);
                DB.AddParameter("@id", id);
                DB.AddParameter("@xml",xml);
                // The procedure's return value is passed straight to the caller, and its meaning
                // is decided by the procedure.
                return DB.ExecuteReturnValueProcedure("P_CW_OftenVoucherEdit");
            }
        }
        /// <summary>
        /// 检测常用凭证是否存在
        /// </summary>
        /// <param name="edit"></param>
        /// <param name="id"></param>
        [NeedSyncProxy,WebMethod]
        public void VoucherExistWhenIn(bool edit, int id)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string str = @"if exists(Select 1 From T_CW_OftenVoucher Where Id = @Id)
                                    Select 1
                                Else
                                    Select 0";
                db.AddParameter("@Id", id);
                // The error is raised only in non-edit mode and only when no row has that id. In
                // edit mode the query result is ignored.
                CommonFunc.CheckError(!edit && 0 == db.ExecuteIntSQL(str), "该条常用凭证记录已被其他操作员删除。");
            }
        }

        /// <summary>
        /// 验证常用凭证记录是否存在
        /// </summary>
        /// <param name="edit"></param>
        /// <param name="number"></param>
        /// <param name="id"></param>
        [NeedSyncProxy, WebMethod]
        public void ExistJudge(bool edit, string number, int id)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // In edit mode nothing is checked. Otherwise the call fails with the same message
                // as VoucherExistWhenIn when the id is gone.
                if (!edit)
                {
                    string str = @"if exists(Select 1 From T_CW_OftenVoucher Where Id = @Id)
                                        Select 1
                                    Else
                                        Select 0";
                    db.AddParameter("@Id", id);
                    CommonFunc.CheckError(0 == db.ExecuteIntSQL(str), "该条常用凭证记录已被其他操作员删除。");
                }
            }
        }

        /// <summary>
        /// 判断科目类别是否超出设置范围
        /// </summary>
        /// <returns></returns>
        [NeedSyncProxy, WebMethod]
        public DataTable AtypeIsExist(string xml)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                db.AddParameter("@xml", xml);
                return db.ExecuteProcedure("P_CW_JudgeATypeIsExist");
            }
        }

        private DataTable GridSource(int id)
        {
            using (DbHelper DB = AppUtils.CreateDBHelper())
            {
                // The LEFT JOIN keeps detail rows whose subject no longer matches atypecw, with
                // null names and codes. fullname is returned twice, once as afullname.
                string sql = @"SELECT a.dlyid, a.id, a.summary, a.atypeid, a.debittotal, a.lendtotal, b.fullname, b.usercode as ausercode, b.fullname as afullname  
                                FROM T_CW_OftenVouchers a 
                                    LEFT JOIN dbo.atypecw b ON a.atypeid = b.typeid 
                                WHERE id = @Id";
                DB.AddParameter("@Id", id);
                return DB.ExecuteSQL(sql);
            }
        }
    }
}
