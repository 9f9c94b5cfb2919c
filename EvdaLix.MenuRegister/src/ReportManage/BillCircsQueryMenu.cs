/*
 * Opens the invoicing-status query for documents through MenuFunc.LoadDynamicCondReport, with a
 * parameter table holding the permission string and a fixed mode. The class implements IMenu
 * directly, so no setup checks run first.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Common;
using Carpa;

namespace EvdaLix.MenuRegister.ReportManage
{
    /// <summary>
    /// 单据开票情况查询
    /// </summary>
    public class BillCircsQueryMenu : IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {
            // A new table is built on every call, so values set here never carry over between
            // openings; QMode is always "S".
            var param = new HashObject();
            param["powerdetail"] = parameters.LoadParams.powerDetailStr;
            param["QMode"] = "S";
            MenuFunc.LoadDynamicCondReport("单据开票情况查询", true, "IndustryTrade/ReportManage/Report/BillCircsQuery.gaml", param, parameters.LoadParams);
        }

        #endregion
    }



}
