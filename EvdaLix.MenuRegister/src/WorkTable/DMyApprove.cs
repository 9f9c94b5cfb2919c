/*
 * Opens the "awaiting my approval" list in mode "DSP". It builds permission parameters, fetches
 * the workshop application types and builds the query condition through DMyApprove rather than
 * MyApprove, then loads everything with MenuFunc.LoadMenuMul.
 */
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;

namespace EvdaLix.MenuRegister.WorkTable
{
    /// <summary>
    /// 需我审批入口加载
    /// </summary>
    public class DMyApprove : IMenu
    {
        #region IMenu 成员
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject paramData = new HashObject();
            paramData["powerdetail"] = parameters.LoadParams.powerDetailStr; //权限
            // "DSP" is both stored in paramData and passed to DMyApprove; the two must stay
            // matched.
            paramData["cMode"] = "DSP";
            TBasicParams tbParam = new TBasicParams();
            CommonClient.Common.ReportQueryCondition q = new CommonClient.Common.ReportQueryCondition(tbParam);
            CommonClient.Common.MenuCheckAction c = new CommonClient.Common.MenuCheckAction();
            IList workShopApplictionTypes = c.GetWorkShopApplictionType();
            // MyApprove.gaml is the same page that MyApproveMenu opens with mode "SP"; here the
            // mode and the condition method differ.
            CommonClient.Common.MenuFunc.LoadMenuMul(q.DMyApprove(workShopApplictionTypes, "DSP"), string.Format("{0}/WorkTable/BusinessManage/Application/MyApprove.gaml", "IndustryTrade"), paramData, parameters.LoadParams, false);
        }

        #endregion
    }
}
