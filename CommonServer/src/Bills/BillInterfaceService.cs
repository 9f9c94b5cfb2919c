/*
 * Gives bill pages shared server checks keyed by vchtype or vchcode. The two permission methods
 * map a vchtype to a function number through GlobalStaticParams.GetBillFunctionNo. That call also
 * reports, through ref arguments, whether the type is a plug-in and its function name. Plug-in
 * types are sent to the plug-in variants in CommonFunc. Other methods check that an OA task or a
 * source bill still exists before it is opened or used to build a new bill. The remaining methods
 * look up bill names and plug-in page names, returning "" when no row matches.
 */
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;

namespace CommonServer.Bills
{
    /// <summary>
    /// 多个单据通用的接口
    /// 1 获取单据的明细过滤字符串
    /// </summary>
    public class BillInterFaceService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [NeedSyncProxy, WebMethod]
        public string GetDetailLimitString(int vchtype)
        {
            // Both variables must be initialised before being passed by ref; GetBillFunctionNo
            // fills them in.
            string billFunctionName = "";
            bool isPlugInVchtype = false;
            int functionno = GlobalStaticParams.GetBillFunctionNo(vchtype, ref billFunctionName, ref isPlugInVchtype);
            // Non-plug-in types need only the function number. Plug-in types also need the
            // function name that the lookup returned.
            if (!isPlugInVchtype)
                return CommonFunc.GetDetailLimitString(functionno);
            else
                return CommonFunc.GetPlugInDetailLimitString(billFunctionName, functionno);
        }

        [WebMethod, NeedSyncProxy]
        public bool GetBillLimit(int vchtype)
        {
            string billFunctionName = "";
            bool isPlugInVchtype = false;
            int functionno = GlobalStaticParams.GetBillFunctionNo(vchtype, ref billFunctionName, ref isPlugInVchtype);
            if (!isPlugInVchtype)
                return CommonFunc.GetLimit(functionno);
            else
                return CommonFunc.GetPlugInLimit(billFunctionName, functionno);
        }

        [WebMethod, NeedSyncProxy]
        public void CheckOABillCanOpen(int vchcode)
        {
            using (var db = AppUtils.CreateDBHelper())
            {
                var IsExistsSql = @"if exists(select 1 from T_OA_Task where vchcode = @VchCode)
                                    Select 1
                                Else
                                    Select 0";
                db.AddParameter("@VchCode", vchcode);
                // The condition handed to CheckError is that no T_OA_Task row has this vchcode.
                CommonFunc.CheckError(db.ExecuteIntSQL(IsExistsSql) == 0, "该单据已被删除，不能打开。");
            }
        }
        
        [WebMethod, NeedSyncProxy]
        public void CheckBeforeBuildBill(int sourcevchtype, int sourcevchcode, int dVchtype)
        {
            using (var db = AppUtils.CreateDBHelper())
            {
                var result = 0;
                // The source table name is derived from sourcevchtype. Both the name and
                // sourcevchcode are formatted into the SQL text, so the name must resolve to a
                // real table with a VchCode column.
                string ndxName = GlobalStaticParams.GetBillNdxName(sourcevchtype);
                var sqlSource = @"if exists(select 1 from {0} Where VchCode = {1})
                                    Select 1
                                Else
                                    Select 0";
                sqlSource = string.Format(sqlSource, ndxName, sourcevchcode);
                result = db.ExecuteIntSQL(sqlSource);

                // The message embeds the target bill's name, derived from dVchtype.
                CommonFunc.CheckError(result == 0, string.Format("单据已经被删除或反审核，不能生成{0}。", GlobalStaticParams.GetBillName(dVchtype)));

                // Only these three source tables get the completion checks; every other table
                // stops after the existence check.
                if (ndxName == "DlyNdxOrder" || ndxName == "T_XunJia_DlyNdx" || ndxName == "DlyNdxCheck")
                {
                    // Example: for DlyNdxOrder with orderover 1, the first check is true and gets
                    // the "already executed" message. For DlyNdxCheck with orderover 1, the second
                    // check is true instead, with the "no detail data" message.
                    sqlSource = string.Format("SELECT orderover FROM {0} WHERE Vchcode ={1}", ndxName, sourcevchcode);
                    result = db.ExecuteIntSQL(sqlSource);
                    CommonFunc.CheckError(result == 1 && ndxName != "DlyNdxCheck", string.Format("单据已经执行完毕，不能生成{0}。", GlobalStaticParams.GetBillName(dVchtype)));
                    CommonFunc.CheckError(result == 1 && ndxName == "DlyNdxCheck", string.Format("没有可以生成{0}的明细数据，不能生成{0}。", GlobalStaticParams.GetBillName(dVchtype)));

                    // userover is read only for the two tables other than DlyNdxCheck. A value of
                    // 1 gives the "terminated" message.
                    if (ndxName != "DlyNdxCheck")
                    {
                        sqlSource = string.Format("SELECT userover FROM {0} WHERE Vchcode ={1}", ndxName, sourcevchcode);
                        result = db.ExecuteIntSQL(sqlSource);
                        CommonFunc.CheckError(result == 1, string.Format("单据已被中止执行，不能生成{0}。", GlobalStaticParams.GetBillName(dVchtype)));
                    }
                }
            }
        }

        [WebMethod, NeedSyncProxy]
        public string GetBillName(int nVchtype)
        {
            using (var db = AppUtils.CreateDBHelper())
            {
                // The name comes from the table-valued function dbo.GetVchtype. When no row
                // matches, ExecuteFirstRowSQL's null leads to "".
                var sqlStr = "Select Name From dbo.GetVchtype() Where Vchtype = @Vchtype";
                db.AddParameter("@Vchtype", nVchtype);
                var dr = CommonFunc.ExecuteFirstRowSQL(db, sqlStr);
                return dr == null ? "" : dr["name"].ToString();
            }
        }

        [WebMethod, NeedSyncProxy]
        public string GetPlugInBillPage(int nVchtype)
        {
            using (var db = AppUtils.CreateDBHelper())
            {
                // Only rows whose MainVersion is 'BS' are considered. With no such row, the method
                // returns "".
                var sqlStr = "Select PageName From T_Inf_PlugIn_Vchtype Where Vchtype = @Vchtype And MainVersion = 'BS'";
                db.AddParameter("@Vchtype", nVchtype);
                var dr = CommonFunc.ExecuteFirstRowSQL(db, sqlStr);
                return dr == null ? "" : dr["pagename"].ToString();
            }
        }
    }
}
