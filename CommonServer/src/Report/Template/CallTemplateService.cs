/*
 * Serves the template picker list for a bill type. Initialize sets the page title and the quantity
 * footer flag, and GetDataSource hands the grid a CallTemplateDataSource built from the current
 * query parameters. DeleteData removes the selected templates one by one through
 * P_Jxc_VchTemplateAssemble in "D" mode.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using System.Collections.Generic;
using System.Data.OleDb;
using CommonServer.Report;

namespace CommonServer.Report.Template
{
    public class CallTemplateService : BaseReportService
    {
        public override void Initialize()
        {
            base.Initialize();

            //打印预览标题需要变更
            if (PageParams.GetValue<int>("VchType") == 140 || PageParams.GetValue<int>("VchType") == 141)
                Context["title"] = "其他出入库单模板选择列表";
            else
                Context["title"] = GlobalStaticParams.GetBillName(PageParams.GetValue<int>("VchType")) + "模板选择列表";

            Context["IsShowQtyFooter"] = CommonFunc.IsShowQtyFooter();
        }
        public override void GetDataSource()
        {
            Context["dataSource"] = GetGridData1((HashObject)queryParams);
        }

        //删除数据
        private IHashObject hs;
        public static int retNdxId;
        [NeedSyncProxy]
        [WebMethod]
        public int DeleteData(int VchType, List<int> tids)
        {
            int count = 0;
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                // The full parameter set is added again for each tid; only @NdxId changes between
                // iterations, and the rest are fixed blanks, zeros or the given VchType.
                foreach (int tid in tids)
                {
                    dbHelper.AddParameter("@lMode", "D");          //@lMode检索类型
                    dbHelper.AddParameter("@DBName", "Ndx");          //@DBName商品单据表
                    dbHelper.AddParameter("@Vchtype", VchType);         //@VchType检索单据类型
                    dbHelper.AddInputOutputParameter("@NdxId", tid);  //@NdxId
                    dbHelper.AddParameter("@szFullName", "");   //@@@szFullName
                    dbHelper.AddParameter("@szUserCode", "");          //@szUserCode
                    dbHelper.AddParameter("@szComment", "");   //@szComment
                    dbHelper.AddInputOutputParameter("@DlyId", 0);    //@DlyId
                    dbHelper.AddParameter("@szPtypeID", "");   //@szPtypeID
                    dbHelper.AddParameter("@dQty", 0);   //@@Qty

                    int rs = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Jxc_VchTemplateAssemble", out hs);
                    retNdxId = hs.GetValue<int>("@NdxId");
                    // count rises once per tid after the procedure returns, whatever its return
                    // value, e.g. tids {3, 8, 12} gives 3 and an empty list gives 0.
                    count++;
                }


                return count;
            }
        }

        //获取查询的数据
        public CallTemplateDataSource GetGridData1(HashObject queryParams)
        {
            // The data source gets the application connection string plus the caller's query
            // parameters.
            return new CallTemplateDataSource(AppUtils.ConnectionString, queryParams);
        }
    }
}
