/*
 * Lists the current user's frequently used recipients. Initialize turns off double paging before
 * base initialization, and GetDataSource stores an EverUsedReceiverDataSource in the page context.
 * Both GetData and that source's DoQuery call P_BS_OA_EverUsedReceiver with the current user name.
 * DeleteItems removes recipients from T_OA_EverUsedReceiver by id.
 */
using System;
using Galbenia.Web.Ajax;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using Galbenia.Web;
using Galbenia.Web.Script;
using Galbenia.XiWa;
using Galbenia.XiWa.Script;
using CommonServer.Report;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.WorkTable.Report
{
    /// <summary>
    /// 常用收件人
    /// </summary>
    public class EverUsedReceiverService : BaseReportService
    {
        public override void Initialize()
        {
            // Set before base.Initialize, so any use of UseDoublePage during base initialization
            // sees false.
            UseDoublePage = false;
            base.Initialize();
        }

        public override void GetDataSource()
        {
            this.Context["dataSource"] = GetGridData((HashObject)queryParams);
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
        }

        public EverUsedReceiverDataSource GetGridData(HashObject queryParams)
        {
            return new EverUsedReceiverDataSource(AppUtils.ConnectionString, queryParams); 
        }

        /// <summary>
        /// 常用收件人数据
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetData()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                object[] paras = new object[1];
                paras[0] = CurrentUser.GetCurrentUserName();

                DataTable dataTable = dbHelper.ExecuteProcedure("P_BS_OA_EverUsedReceiver", paras);

               return dataTable;
            }
        }

        /// <summary>
        /// 删除多行
        /// </summary>
        [WebMethod]
        public int DeleteItems(ArrayList al)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Ids are deleted one at a time in list order. The first negative result from
                // ExecuteIntSQL returns -1 with earlier deletes already done; an empty list or a
                // full run returns 0.
                for (int i = 0; i < al.Count; i++)
                {
                    string sqlRight = "Delete from T_OA_EverUsedReceiver where id = @Id";
                    dbHelper.AddParameter("@Id", al[i]);
                    if (dbHelper.ExecuteIntSQL(sqlRight) < 0)
                    {
                        return -1;
                    }
                }
                return 0;
            }
        }

        [Serializable]
        public class EverUsedReceiverDataSource : XWDbPagerDataSource
        {
            public EverUsedReceiverDataSource(string value, HashObject queryParams) : base(value)
            {
                this.queryParams = queryParams;
            }

            protected override DataTable DoQuery(DbHelper dbHelper)
            {
                object[] paras = new object[1];
            // The user name is read when the query runs, not when the source is created.
            paras[0] = CurrentUser.GetCurrentUserName();

                DataTable dataTable = dbHelper.ExecuteProcedure("P_BS_OA_EverUsedReceiver", paras);

                
                return dataTable;
            }
        }
    }
}
