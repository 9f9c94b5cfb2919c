/*
 * Selector page for bill types stored in T_Gbl_Vchtype. VchtypeSelectorService sets basicinfo to a
 * VchType before base initialisation, supplies a serialisable pager source, and resolves full
 * paths in T_Gbl_Vchtype. It does not override GetSonData.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;

namespace CommonServer.Selector
{
    public class VchtypeSelectorService : BaseSelectorService
    {
        public override void Initialize()
        {
            basicinfo = new VchType();
            base.Initialize();
        }

        public override BaseSelectorPagerSource GetGridData(HashObject queryParams)
        {
            return new VchtypeSelectorPagerSource(AppUtils.ConnectionString, queryParams);
        }

        public override string GetFullPath(string parid)
        {
            return CommonFunc.GetBaseFullPath("T_Gbl_Vchtype", parid);
        }
     
    }
    /// <summary>
    /// Serialisable pager source for bill types.
    /// </summary>
    [Serializable]
    public class VchtypeSelectorPagerSource : BaseSelectorPagerSource
    {
        public VchtypeSelectorPagerSource(string value, HashObject queryParams)
            : base(value, queryParams) { }


        protected override DataTable QueryTypeTree(DbHelper dbHelper)
        {
            object[] parms = new object[1];
            parms[0] = queryParams["parID"];

            // Both queries pass the whole stored queryParams to the bill-type procedures.
            return BaseInfoProc.P_Jxc_GetVchtypeTree(dbHelper, queryParams);
        }
        protected override DataTable QueryTypeList(DbHelper dbHelper)
        {
            object[] parms = new object[1];
            parms[0] = string.Format("%{0}%", queryParams["filterStr"].ToString());

            return BaseInfoProc.P_Jxc_GetVchtypeList(dbHelper, queryParams);
        }
    }
}
