/*
 * Backs the page for choosing which account subject categories are in use. Initialize fills the
 * page context with the current category type, the unselected list and the selected list. Each is
 * read through a BaseInfoProc procedure and turned into a HashObjectList. SaveAtype replaces the
 * saved selection by clearing it first and then writing each submitted item back.
 */
using Galbenia.Web.Ajax;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Galbenia.Web;
using Galbenia.Web.Script;
using Galbenia.XiWa;
using Galbenia.XiWa.Script;

namespace IndustryTradeServer.BasicInfo.BusinessManage
{
    public class SetATypeService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();

            Context["delSingle"] = "<";
            Context["delDouble"] = "<<";
            Context["currAtypeType"] = GetCurrAtypeType();
            Context["notSelectAtype"] = GetNotSelectAtypeList();
            Context["useSelectAtype"] = GetUseSelectAtypeList();
        }

        /// <summary>
        /// 科目类别
        /// </summary>
        [WebMethod]
        public HashObjectList GetNotSelectAtypeList()
        {
            return DbHelper.DataTableToObjectList(BaseInfoProc.P_CW_GetAtypeList());
        }
        /// <summary>
        /// 科目类别
        /// </summary>
        [WebMethod]
        public HashObjectList GetCurrAtypeType()
        {
            return DbHelper.DataTableToObjectList(BaseInfoProc.P_CW_GetSetAtypeType());
        }
        /// <summary>
        /// 科目类别
        /// </summary>   
        [WebMethod]
        public HashObjectList GetUseSelectAtypeList()
        {
            return DbHelper.DataTableToObjectList(BaseInfoProc.P_CW_GetSetAtypeList("0"));            
        }    

        /// <summary>
        /// 保存科目
        /// </summary>
        [WebMethod]
        public void SaveAtype(HashObjectList atypeList)
        {
            // The whole stored list is cleared before any item is written, so items left out of
            // atypeList are no longer selected after the save.
            BaseInfoProc.P_CW_SetAtypeListClear();
            string err = "";
            int rc = 0;
            foreach (Galbenia.Web.Script.HashObject ht in atypeList)
            {
                rc = BaseInfoProc.P_CW_UpSetAtypeList(ht["atypeid"].ToString(), ht["propertyid"].ToString());
                // A negative return marks an item that could not be saved because it is in use.
                // Its usercode and name are appended as one line, and saving continues with the
                // next item.
                if (rc < 0)
                    err = string.Format("{0}{1}  {2}\n", err, ht["usercode"], ht["atypename"]);
            }
            // The condition is true only when at least one item failed. The message lists those
            // items after a note that the rest of the save completed.
            CommonFunc.CheckError(err.Length > 0, string.Format("保存完成，但下面科目被使用不能保存修改。\n {0}", err));
        }
    }
}
