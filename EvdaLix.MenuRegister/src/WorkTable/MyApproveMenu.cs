/*
 * Opens the approval query list in mode "SP". It builds permission parameters, fetches the
 * workshop application types and builds the query condition through MyApprove, then loads
 * everything with MenuFunc.LoadMenuMul.
 */
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;

namespace EvdaLix.MenuRegister.WorkTable
{
    /// <summary>
    /// 需我审批查询入口加载
    /// </summary>
    public class MyApproveMenu : IMenu
    {
        #region IMenu 成员
        public void LoadMenu(MenuParameters parameters)
        {           
            IHashObject paramData = new HashObject();
            paramData["powerdetail"] = parameters.LoadParams.powerDetailStr; //权限
            // "SP" is both stored in paramData and passed to MyApprove; the two must stay matched.
            paramData["cMode"] = "SP";
            TBasicParams tbParam = new TBasicParams();
            CommonClient.Common.ReportQueryCondition q = new CommonClient.Common.ReportQueryCondition(tbParam);
            CommonClient.Common.MenuCheckAction c = new CommonClient.Common.MenuCheckAction();
            IList workShopApplictionTypes = c.GetWorkShopApplictionType();
            // MyApprove.gaml is also opened by DMyApprove with mode "DSP".
            CommonClient.Common.MenuFunc.LoadMenuMul(q.MyApprove(workShopApplictionTypes, "SP"), string.Format("{0}/WorkTable/BusinessManage/Application/MyApprove.gaml", "IndustryTrade"), paramData, parameters.LoadParams, false);
        }

        #endregion
    }
}
