/*
 * Backs the opening-balance entry page for trading partners. Initialize copies display settings
 * and totals from the page parameters into Context as strings, renaming a few keys. The web
 * methods pass their arguments straight to IniDataProc or CommonFunc and return the result
 * unchanged. They save an edit, check that a partner id exists, check whether opening entry is
 * finished and read a partner's total.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using IndustryTradeServer.FAManage.Common;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.CAManage.IniData
{
    /// <summary>
    /// 往来单位期初录入
    /// </summary>
    public class iniArApEditService : PageService 
    {
        #region 初始化
        public override void Initialize()
        {
            base.Initialize();
            // Each value is read as a string and stored without conversion. Lowercase parameter
            // names such as totallabel land under mixed-case keys such as TotalLabel.
            Context["Title"] = PageParams.GetValue<string>("title");
            Context["isVisible"] = PageParams.GetValue<string>("isvisible");
            Context["isweiwai"] = PageParams.GetValue<string>("isweiwai");
            Context["total"] = PageParams.GetValue<string>("total");
            Context["pretotal"] = PageParams.GetValue<string>("pretotal");
            Context["weiwaitotal"] = PageParams.GetValue<string>("weiwaitotal");
            Context["weiwaipretotal"] = PageParams.GetValue<string>("weiwaipretotal");
            Context["TotalLabel"] = PageParams.GetValue<string>("totallabel");
            Context["PreTotalLabel"] = PageParams.GetValue<string>("pretotallabel");
        }
        #endregion

        [WebMethod]
        public bool ModifyArAp(IHashObject param)
        {
            // The whole parameter object goes to the save procedure as received, and its boolean
            // reports success.
            return IniDataProc.p_XiWa_ModifyAbsIniDbf(param);
        }
        [WebMethod,NeedSyncProxy]
        public bool CheckBtypeExist(string btypeid)
        {
            return IniDataProc.CheckBtypeExist(btypeid);
        }
        /// <summary>
        /// 判断期初余额录入是否已结束
        /// </summary>
        /// <returns></returns>
        [NeedSyncProxy, WebMethod]
        public bool CheckIniOver()
        {
            return ServerCommonLibrary.Common.CommonFunc.CheckIniOver();
        }

        [NeedSyncProxy, WebMethod]
        public string GetBtypeARAPTotal00(string btypeid)
        {
            return IniDataProc.GetBtypeARAPTotal00(btypeid);
        }

    }
}
