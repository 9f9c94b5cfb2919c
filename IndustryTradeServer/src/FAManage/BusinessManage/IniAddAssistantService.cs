/*
 * Serves the page for entering opening balances of one accounting subject. Initialize loads the
 * subject's assistant-accounting label and its existing opening data, choosing the "p" or "R"
 * query by whether the subject has assistant accounting. It also flags income or expense subjects
 * and whether opening entry is already closed. Ajax methods save assistant or plain opening data,
 * re-read subject info, report the initial-setup state, and fetch the subject's foreign-currency
 * name and id.
 */
using System;
using System.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using IndustryTradeServer.FAManage.DAL.BusinessManage;

namespace IndustryTradeServer.FAManage.BusinessManage
{
    public class IniAddAssistantService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            string atypeid = PageParams["atypeId"].ToString();
            DataTable dt;
            Context["IniLabel"] = IniDAL.GetAtypeInfo(atypeid);
            // With assistant accounting, the "p" query is scoped by hstypeid and the current user.
            // Otherwise the "R" query passes 0 and an empty user.
            if (PageParams.GetValue<bool>("IsHasAssistant"))
                dt = IniDAL.GetBeginData("p", atypeid, AppUtils.ToInt32(PageParams["hstypeid"]), CurrentUser.GetCurrentUserId());
            else
                dt = IniDAL.GetBeginData("R", atypeid, 0, "");

            // An empty result is handed to the page as null rather than as an empty table.
            Context["controlData"] = (dt.Rows.Count > 0 ? dt : null);

            // 收入/支出科目
            Context["IsInOutAtype"] = (atypeid.Substring(0, 5) == CommonFunc.GetZhiChuId() || atypeid.Substring(0, 5) == CommonFunc.GetShouRUId());

            // 是否已经结存
            Context["isAccount"] = (CommonFunc.GetSysValue("iniover") == "1");
        }

        // 保存辅助核算数据
        [WebMethod,NeedSyncProxy]
        public void SaveAssistantData(IHashObject param)
        {
            IHashObject hash = IniDataProc.P_CW_OperatAtodini((HashObject)param);
            // A negative @prm_AppCode raises an error carrying the procedure's @prm_ErrorMsg. Zero
            // or positive codes count as success.
            CommonFunc.CheckError(hash.GetValue<int>("@prm_AppCode") < 0, hash.GetValue<string>("@prm_ErrorMsg"));
        }

        // 取得科目辅助核算信息
        [NeedSyncProxy, WebMethod]
        public IHashObject GetAtypeAssistantInfo(string atypeId)
        {
            return IniDAL.GetAtypeInfo(atypeId);
        }

        // 保存不带辅助核算的数据
        [NeedSyncProxy, WebMethod]
        public void SaveNotHaveAssistantData(HashObject para)
        {
            int retValue = IniDataProc.P_CW_GetBeginData(para);
            // Only the return codes -101 and -102 are turned into an exception, and every other
            // value is accepted.
            if (-101 == retValue || -102 == retValue)
                throw new Exception("保存数据失败，会计科目可能已被删除或分类。");
        }

        // 是否已经建账
        [WebMethod,NeedSyncProxy]
        public bool CheckIniover()
        {
            return CommonFunc.CheckIniOver();
        }

        // 取得科目的外币信息
        [WebMethod, NeedSyncProxy]
        public DataRow GetAtypeForeignInfo(string AtypeId)
        {
            using (DbHelper DB = AppUtils.CreateDBHelper())
            {
                // Because of the inner join, a subject with no matching currency row yields no row
                // at all. IsNull only covers null columns within a matched row.
                string sql = @"Select IsNull(tw.Name, '') as ForeignName, IsNull(tw.ForeignId, 0) as ForeignId
                               From AtypeCw a
	                               Inner Join T_CW_Waibi tw On a.CheckWaibiId = tw.ForeignId
                               Where a.TypeId = @TypeId";
                DB.AddParameter("@TypeId", AtypeId);
                return CommonFunc.ExecuteFirstRowSQL(DB, sql);
            }
        }
    }
}
