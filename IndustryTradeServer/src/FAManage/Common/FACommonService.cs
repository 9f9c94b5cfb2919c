using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data;



using System.Web;


using System.Data.SqlClient;

using ServerCommonLibrary.Common;
using IndustryTradeServer.FAManage.DAL.BusinessManage;
using IndustryTradeServer.FAManage.DAL.Report;
namespace IndustryTradeServer.FAManage.Common
{
    /// <summary>
    /// 财务公用方法
    /// </summary>
    public class FACommonService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 根据ID从后台取类别的全路径名
        /// </summary>
        /// <param name="atypeId">会计科目ID</param>
        /// <param name="sign">分割符号：“.”、“\\” 等等。</param>
        /// <returns>类别的全路径名</returns>
        [WebMethod, NeedSyncProxy]
        public string GetATypeFullPath(string atypeId, string sign)
        {
            return  FACommonDAL.GetATypeFullPath(atypeId, sign);
        }



        /// <summary>
        ///  判断会计科目是否已存在
        /// </summary>
        /// <param name="atypeId">会计科目ID</param>
        /// <returns>存在返回True，否则返回False</returns>
        [WebMethod, NeedSyncProxy]
        public bool ATypeIsExists(string atypeId)
        {
            return FACommonDAL.ATypeIsExists(atypeId);
        }



        /// <summary>
        /// 检查某月是否已结账
        /// </summary>
        /// <param name="period"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckPeriodIsCheckOut(int period)
        {
            // Periods whose month part is outside 1 to 12 are reported as closed, so callers treat them as unusable
            // without asking the database.
            if (period <= 0 || period % 100 < 1 || period % 100 > 12)
            {
                return true;
            }

            return FACommonDAL.CheckPeriodIsCheckOut(period);
        }


        /// <summary>
        /// 获取科目类别
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public DataTable GetAtypeClass()
        {
            return AtypeBalanceDAL.GetAtypeClass();
        }

    }
}
