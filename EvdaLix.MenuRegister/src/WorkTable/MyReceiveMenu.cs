/*
 * Opens the sign-off list in mode "QS". It builds permission parameters, fetches the workshop
 * application types and builds the query condition through MyApprove, then loads everything with
 * MenuFunc.LoadMenuMul.
 */
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;

namespace EvdaLix.MenuRegister.WorkTable
{
    /// <summary>
    /// 需我签收入口加载
    /// </summary>
    public class MyReceiveMenu : IMenu
    {
        #region IMenu 成员
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject paramData = new HashObject();
            paramData["powerdetail"] = parameters.LoadParams.powerDetailStr; //权限
            // "QS" is both stored in paramData and passed to MyApprove; the two must stay matched.
            paramData["cMode"] = "QS";
            TBasicParams tbParam = new TBasicParams();
            CommonClient.Common.ReportQueryCondition q = new CommonClient.Common.ReportQueryCondition(tbParam);
            CommonClient.Common.MenuCheckAction c = new CommonClient.Common.MenuCheckAction();
            IList workShopApplictionTypes = c.GetWorkShopApplictionType();
            // MyReceive.gaml is also opened by DMyReceive with mode "DQS".
            CommonClient.Common.MenuFunc.LoadMenuMul(q.MyApprove(workShopApplictionTypes, "QS"), string.Format("{0}/WorkTable/BusinessManage/Application/MyReceive.gaml", "IndustryTrade"), paramData, parameters.LoadParams, false);
        }

        #endregion
    }
}
