/*
 * A page service that stops its setup unless the opening balances are closed, and saves records by
 * passing the client's parameters to BusinessManageDAL.
 */
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.DAL.BusinessManage;

namespace IndustryTradeServer.FAManage.BusinessManage
{
    public class RecordationAccountService : RecordationParentService
    {
        public override void Initialize()
        {
            // The check runs before base.Initialize, so when the system value iniover is anything
            // other than "1" the error is raised and no base setup happens.
            CommonFunc.CheckError(!GetSysValue("iniover").Equals("1"), "必须期初结账后才能使用此功能。");
            base.Initialize();
        }

        #region 存储过程

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="saveParams"></param>
        /// <returns></returns>
        [WebMethod]
        public Galbenia.Web.Script.IHashObject SaveAccount(Galbenia.Web.Script.IHashObject saveParams)
        {
            return BusinessManageDAL.SaveRecordationAccount(saveParams);
        }
        #endregion
    }
}
