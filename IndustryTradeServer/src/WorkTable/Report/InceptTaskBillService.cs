/*
 * Report service for task bills (Vchtype 501). It sets default query parameters, using the current
 * user's name as InputNo, and hands the grid a TaskBillDataSource. Its web methods delete a task
 * together with its related rows and attachment files, look up urgency types and partakers, and
 * check whether a task still exists. TaskBillDataSource loads rows through
 * OASystemProc.P_OA_TaskBill, then fills two added columns with comma-joined partaker names.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa;
using CommonServer.Report;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using System.IO;

namespace IndustryTradeServer.WorkTable.Report
{
    public class InceptTaskBillService : BaseReportService
    {
        public override void Initialize()
        {
            //不能改为双表头
            UseDoublePage = false;
            base.Initialize();
        }
        /// <summary>
        /// These assignments come after base.SetQueryParams, so they override any base values for
        /// the same keys.
        /// </summary>
        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            queryParams["Number"] = "";
            queryParams["Vchtype"] = 501;
            queryParams["oMode"] = 0;
            queryParams["InputNo"] = CurrentUser.GetCurrentUserName();
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new TaskBillDataSource(AppUtils.ConnectionString, queryParams);
        }

        /// <summary>
        /// 点击工具栏删除按钮时触发
        /// </summary>
        /// <param name="hs"></param>
        [WebMethod, NeedSyncProxy]
        public void DeleteTask(HashObject hs)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The result is 1 when any Vchtype 501 task row with this Vchcode has a nonzero
                // EState. That value is passed to CheckError together with the "cannot delete"
                // message.
                string istate = string.Format("if exists (select 1 from T_OA_Task where Vchcode={0} and Vchtype=501 and EState <> 0) select 1 else select 0", hs.GetValue<int>("Vchcode"));
                dbHelper.ExecuteIntSQL(istate);
                CommonFunc.CheckError(dbHelper.ExecuteIntSQL(istate) == 1, "任务单正在执行或者执行完毕，不能删除！");
                string sql = string.Format("delete from T_OA_Task where Vchcode={0}" + "and Vchtype=501", hs.GetValue<int>("Vchcode"));
                dbHelper.ExecuteIntSQL(sql);
                string tisql = string.Format("delete from T_OA_TimingCall where Vchcode={0}", hs.GetValue<int>("Vchcode"));
                dbHelper.ExecuteIntSQL(tisql);
                string sql2 = string.Format("delete from T_OA_Partaker where Vchcode={0} and Vchtype=501", hs.GetValue<int>("Vchcode"));
                dbHelper.ExecuteIntSQL(sql2);
                // The attachment names and urls are read before the T_OA_Affix delete below,
                // because DeleteAffix needs those rows to remove the stored files.
                string sql3 = string.Format("select affixname,url from T_OA_Affix where Vchcode={0} and Vchtype=501", hs.GetValue<int>("Vchcode"));
                DataTable dt = dbHelper.ExecuteSQL(sql3);
                //删除文件维护表中附件信息，并删除服务器存储目录中对应的文件
                OASystemProc.DeleteAffix(dt);
                string sql4 = string.Format("delete from T_OA_Affix where Vchcode={0} and Vchtype=501", hs.GetValue<int>("Vchcode"));
                dbHelper.ExecuteIntSQL(sql4);
            }
        }

        /// <summary>
        /// 获取紧急类型(发送组件时获取紧急类型引用)
        /// </summary>
        /// <param name="hs"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public DataTable GetExigenceType(HashObject hs)
        {
            return OASystemProc.T_OA_EditType(hs);
        }

        /// <summary>
        /// 获取接收人员信息或抄送人员信息
        /// </summary>
        /// <param name="Vchcode"></param>
        /// <param name="PartakerType">人员类型 1为接收人员 2为抄送人员</param>
        /// <returns>人员信息数据</returns>
        [WebMethod, NeedSyncProxy]
        public DataTable GetPartaker(int Vchcode, int PartakerType)
        {
            return OASystemProc.GetPartaker(Vchcode, PartakerType);
        }

        /// <summary>
        /// 此处为点击接收按钮前，判断该任务单在执行中是否已被接受，上游接收前判断一遍，防止数据出错而造成错误数据的产生，并生成相应的提示，通知下游纠正
        /// </summary>
        /// <param name="vchcode"></param>
        /// <returns>返回真，则调用方法继续执行，返回假，则调用方法return</returns>
        [WebMethod, NeedSyncProxy]
        public bool DoJudge(int vchcode)
        {
            // This returns true while any Vchtype 501 task row with this vchcode exists, for
            // example one that has not been deleted.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = ""; //判断该条该条销售订单在执行表中是否存在的sql
                sql = string.Format("if exists ( select * from t_oa_task where vchtype=501 and vchcode = {0}) select 1 else select 0", vchcode);

                return dbHelper.ExecuteIntSQL(sql) == 1;
            }
        }
    }

    [Serializable]
    public class TaskBillDataSource : BaseReportPagerSource
    {
        public TaskBillDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        /// <summary>
        /// The partaker and header columns are added before DoQuery(dt) fills them row by row.
        /// </summary>
        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable dt = OASystemProc.P_OA_TaskBill(dbHelper, (HashObject)queryParams);
            dt.Columns.Add("partaker");  //增加抄送人列
            dt.Columns.Add("header");  //增加接收人列
            dt = DoQuery(dt);
            return dt;
        }

        /// <summary>
        /// For each task row it calls GetPartaker twice: type 2 for partaker and type 1 for header.
        /// Names are joined with commas, so "A" and "B" give "A,B" and a task with no partakers
        /// gets "".
        /// </summary>
        public DataTable DoQuery(DataTable dt)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataTable dtable = OASystemProc.GetPartaker(AppUtils.ToInt32(dt.Rows[i]["vchcode"]), 2);//抄送人员信息
                string str = "";
                // The counter puts a comma only before the second and later names.
                int a = 0;
                for (int j = 0; j < dtable.Rows.Count; j++)
                {
                    if (a != 0)
                    {
                        str += ",";
                    }
                    a++;//增加序号
                    str += dtable.Rows[j]["fullname"].ToString();

                }
                dt.Rows[i]["partaker"] = str;

                DataTable partakertype = OASystemProc.GetPartaker(AppUtils.ToInt32(dt.Rows[i]["vchcode"]), 1);//接收人员信息
                str = "";
                int aa = 0;
                for (int j = 0; j < partakertype.Rows.Count; j++)
                {
                    if (aa != 0)
                    {
                        str += ",";
                    }
                    aa++;//增加序号
                    str += partakertype.Rows[j]["fullname"].ToString();

                }
                dt.Rows[i]["header"] = str;
            }

            return dt;



        }
    }
}
