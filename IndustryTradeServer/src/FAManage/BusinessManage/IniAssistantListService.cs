/*
 * Opening amounts screen for one account. Initialize loads the account label and sets isAccount
 * when iniover is "1". DeleteData calls P_CW_OperatAtodini in mode "D" and raises the returned
 * error message when the returned code is negative.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using IndustryTradeServer.FAManage.Common;
using IndustryTradeServer.FAManage.DAL.BusinessManage;

namespace IndustryTradeServer.FAManage.BusinessManage
{
    /// <summary>
    /// 会计初始金额界面。
    /// </summary>
    public class IniAssistantListService : FAManageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // PageParams must carry atypeId, because its value is converted with ToString before
            // the lookup.
            Context["IniLabel"] = IniDAL.GetAtypeInfo(PageParams["atypeId"].ToString());
            Context["isAccount"] = CommonFunc.GetSysValue("iniover") == "1";
        }

        [WebMethod]
        [NeedSyncProxy]
        public void DeleteData(HashObject param)
        {
            param["cMode"] = "D";
            IHashObject outBeanData = IniDataProc.P_CW_OperatAtodini(param);
            CommonFunc.CheckError(outBeanData.GetValue<int>("@prm_AppCode") < 0, outBeanData.GetValue<string>("@prm_ErrorMsg"));
        }
    }
}
