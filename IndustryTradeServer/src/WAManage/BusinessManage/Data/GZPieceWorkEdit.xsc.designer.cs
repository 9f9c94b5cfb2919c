using System.Data;
using Galbenia.XiWa.Script;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.WAManage.BusinessManage.Data
{
    public class GZPieceWorkEditService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
             
        }

        /// <summary>
        /// 取得当前会计期间
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public int GetCWPeriod()
        {
            return ServerCommonLibrary.Common.CommonFunc.GetPeriod();
        }
        /// <summary>
        /// 工序存货
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public DataRow GetWorkProcessById(string typeid)
        {
            return GZDbHelp.GetWorkProcessById(typeid);
        }

        #region 检查员工编码是否存在或是非末级科目
        /// <summary>
        /// 检查员工编码是否存在或是非末级科目
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool CheckEmployee(string etypeid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "Select count(*) From Employee Where Sonnum = 0 and TypeID = @TypeID";
                dbHelper.AddParameter("@TypeID", etypeid ?? string.Empty);

                return dbHelper.ExecuteIntSQL(sql) > 0;
            }
        }
        #endregion

        #region 检查工序是否存在或是非末级科目
        /// <summary>
        /// 检查工序是否存在或是非末级科目
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool CheckWorkProcess(string gxtypeid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "Select count(*) From WorkProcess Where Sonnum = 0 and TypeID = @TypeID";
                dbHelper.AddParameter("@TypeID", gxtypeid ?? string.Empty);

                return dbHelper.ExecuteIntSQL(sql) > 0;
            }
        }
        #endregion

        #region 获取计件工资单信息
        [WebMethod, NeedSyncProxy]
        public DataRow GetSalaryPieceByID(int id)
        {
            return GZDbHelp.GetSalaryPieceByID(id);
        }
        #endregion

        #region 取得当前会计期间日期
        /// <summary>
        /// 取得当前会计期间日期
        /// </summary>
        [WebMethod]
        public string GetNowDateTime(int nPeriod)
        {
            string sCurrentDate = ServerCommonLibrary.Common.CurrentUser.GetCurrentLogOnDate();

            if (ServerCommonLibrary.Common.CommonFunc.DateToPeriod(sCurrentDate) == nPeriod)
            {
                return sCurrentDate;
            }
            else
            {
                return ServerCommonLibrary.Common.CommonFunc.GetPeriodToStartDate(nPeriod);
            }
        }

        #endregion
        #region 新增计件工资单据
        /// <summary>
        /// 新增计件工资单据
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public int AddSalaryPiece(object[] param,int period)
        {
            ServerCommonLibrary.Common.CommonFunc.CheckError(CheckAllot(period),"当月工资已分配，不允许保存。");
            return GZDbHelp.AddSalaryPiece(param);
        }
            #endregion
        /// <summary>
        /// 检查该月份计件工资是否已核算
        /// </summary>
        public bool CheckAllot(int period)
        {
            string szDateBegin = ServerCommonLibrary.Common.CommonFunc.GetPeriodToStartDate(period), szDateEnd = ServerCommonLibrary.Common.CommonFunc.GetPeriodToEndDate(period);
            DataTable dset = GZDbHelp.GetSalaryDly(szDateBegin, szDateEnd);
            return dset.Rows.Count > 0;
        }
    }
}
