/*
 * Selector paging source for the Custom2 base data. The tree and list overrides each run one
 * BaseInfoProc procedure, P_Base_GetCustom2Tree or P_Base_GetCustom2List, with the inherited query
 * parameters and return its table unchanged.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;
using System.Data;

namespace CommonServer.Selector
{
    [Serializable]
    public class Custom2SelectorPagerSource : BaseSelectorPagerSource
    {
        public Custom2SelectorPagerSource(string value, HashObject queryParams)
            : base(value, queryParams)
        { }

        protected override DataTable QueryTypeTree(DbHelper dbHelper)
        {
            return BaseInfoProc.P_Base_GetCustom2Tree(dbHelper, queryParams);
        }

        protected override DataTable QueryTypeList(DbHelper dbHelper)
        {
            return BaseInfoProc.P_Base_GetCustom2List(dbHelper, queryParams);
        }
    }
}
