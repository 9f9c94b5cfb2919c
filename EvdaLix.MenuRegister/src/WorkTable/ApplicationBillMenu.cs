/*
 * Opens the application bill list in mode "SQ" with ShowUpdate set to false. It builds page
 * parameters carrying the user's permission detail, fetches the workshop application types and
 * turns them into a query condition with MyApprove. It then hands the condition, the page path and
 * the parameters to MenuFunc.LoadMenuMul.
 */
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;

namespace EvdaLix.MenuRegister.WorkTable
{
    /// <summary>
    /// 申请单管理入口加载
    /// </summary>
    public class ApplicationBillMenu : IMenu
    {
        #region IMenu 成员
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject paramData = new HashObject();
            paramData["powerdetail"] = parameters.LoadParams.powerDetailStr; //权限
            // The same mode string "SQ" goes into paramData and into the MyApprove call below, so
            // change the two together.
            paramData["cMode"] = "SQ";
            paramData["ShowUpdate"] = false;
            TBasicParams tbParam = new TBasicParams();
            CommonClient.Common.ReportQueryCondition q = new CommonClient.Common.ReportQueryCondition(tbParam);
            CommonClient.Common.MenuCheckAction c = new CommonClient.Common.MenuCheckAction();
            IList workShopApplictionTypes = c.GetWorkShopApplictionType();
            // The formatted path is
            // "IndustryTrade/WorkTable/BusinessManage/Application/MyBill.gaml". It resolves
            // through the "IndustryTrade" path map that App registers.
            CommonClient.Common.MenuFunc.LoadMenuMul(q.MyApprove(workShopApplictionTypes, "SQ"), string.Format("{0}/WorkTable/BusinessManage/Application/MyBill.gaml", "IndustryTrade"), paramData, parameters.LoadParams, false);
        }
        #endregion
    }
}
