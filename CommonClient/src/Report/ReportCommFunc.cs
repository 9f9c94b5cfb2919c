/*
 * Builds a page-parameter table from a report query condition and opens the page at the given URL
 * through MenuFunc.ShowPage. Both methods start from the PageParams of a new BaseQueryFormAction
 * and then add one entry per condition set whose parameter name is not yet present. LoadMenuMul
 * first copies the caller's extra pairs, so these win over condition sets with the same name.
 * LoadMenu does the same fill without extras.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using CommonClient.CommonBox;
using ClientCommonLibrary.Common;
using System.Collections.Generic;
using CommonClient.Common;

namespace CommonClient.Report
{
    public static class ReportCommFunc
    {
        public static void LoadMenuMul(Condition pageParam, string url, IHashObject hs, bool calcCost)
        {
            BaseQueryFormAction action = new BaseQueryFormAction(pageParam);

            // Caller entries are written before the condition sets are read, so a key in hs blocks
            // the matching condition set below.
            foreach (KeyValuePair<string, object> kv in hs)
            {
                action.Form.PageParams[kv.Key] = kv.Value;
            }

            // A condition set is skipped when its name is already a key, so existing values and
            // earlier sets with the same name are kept.
            foreach (ConditionSet set in pageParam.conditionSetType)
            {
                if (!action.Form.PageParams.ContainsKey(set.paramName.ToString()))
                {
                    // Date parameters carry the set's text, and every other parameter carries its
                    // typeid; a set named "EndDate" therefore sends its text, not its id.
                    if (set.paramName.ToString() == "BeginDate" || set.paramName.ToString() == "EndDate")
                    {
                        action.Form.PageParams[set.paramName.ToString()] = set.text.ToString();
                    }
                    else
                        action.Form.PageParams[set.paramName.ToString()] = set.typeid.ToString();
                }
            }
            // calcCost is passed through unchanged.
            MenuFunc.ShowPage(url, action.Form.PageParams, calcCost);
        }

        public static void LoadMenu(Condition pageParam, string url, bool calcCost)
        {
            BaseQueryFormAction action = new BaseQueryFormAction(pageParam);

            foreach (ConditionSet set in pageParam.conditionSetType)
            {
                if (!action.Form.PageParams.ContainsKey(set.paramName.ToString()))
                {
                    if (set.paramName.ToString() == "BeginDate" || set.paramName.ToString() == "EndDate")
                    {
                        action.Form.PageParams[set.paramName.ToString()] = set.text.ToString();
                    }
                    else
                        action.Form.PageParams[set.paramName.ToString()] = set.typeid.ToString();
                }
            }
            MenuFunc.ShowPage(url, action.Form.PageParams, calcCost);
        }
    }
}
