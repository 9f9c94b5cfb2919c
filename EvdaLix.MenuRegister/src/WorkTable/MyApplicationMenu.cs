/*
 * Opens the "my submitted applications" list in mode "WDSQ". It builds permission parameters,
 * fetches the workshop application types and builds the query condition through MyApprove, then
 * loads everything with MenuFunc.LoadMenuMul.
 */
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;

namespace EvdaLix.MenuRegister.WorkTable
{
    /// <summary>
    /// 我提交的申请入口加载
    /// </summary>
    public class MyApplicationMenu : IMenu
    {
        #region IMenu 成员
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject paramData = new HashObject();
            paramData["powerdetail"] = parameters.LoadParams.powerDetailStr; //权限
            // "WDSQ" is both stored in paramData and passed to MyApprove; the two must stay
            // matched.
            paramData["cMode"] = "WDSQ";
            TBasicParams tbParam = new TBasicParams();
            CommonClient.Common.ReportQueryCondition q = new CommonClient.Common.ReportQueryCondition(tbParam);
            CommonClient.Common.MenuCheckAction c = new CommonClient.Common.MenuCheckAction();
            IList workShopApplictionTypes = c.GetWorkShopApplictionType();
            // Resolves to "IndustryTrade/WorkTable/BusinessManage/Application/MyApplication.gaml".
            CommonClient.Common.MenuFunc.LoadMenuMul(q.MyApprove(workShopApplictionTypes, "WDSQ"), string.Format("{0}/WorkTable/BusinessManage/Application/MyApplication.gaml", "IndustryTrade"), paramData, parameters.LoadParams, false);
        }

        #endregion
    }
}
