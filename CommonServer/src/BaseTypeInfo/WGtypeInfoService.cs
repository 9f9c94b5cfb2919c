/*
 * Serves the page that edits a gz type entry together with its employee rows. Initialize stores
 * the passed base data and loads the grid for the typeId and cMode page parameters.
 * InsertWGtypeInfo checks every employee row against the Employee table, saves through
 * BaseInfoProc.SaveGZtypeInfo, then invalidates the cached "gztype" base info. It also invalidates
 * "gxtype" when cMode is "M". GetNextUserCode delegates to GZtype.
 */
using System;
using System.Data;
using System.Collections;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Bills;
using System.Collections.Generic;

namespace CommonServer.BaseTypeInfo
{
    public class WGtypeInfoService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["GZTypeDetail"] = PageParams.GetValue<IHashObject>("baseData");
            Context["dataSource"] = GetGridData(PageParams.GetValue<string>("typeId"), PageParams.GetValue<string>("cMode"));
        }

        [WebMethod]
        public DataTable GetGridData(string gztypeid,string cMode)
        {
            return BaseInfoProc.GetGZGridData(gztypeid,cMode);
        }

        [WebMethod]
        public IHashObject InsertWGtypeInfo(HashObject hashObject, IList list, string parid,string cMode)
        {
            CheckEtype(list);
            IHashObject result = BaseInfoProc.SaveGZtypeInfo(hashObject, list, parid, cMode);
            // The cache is cleared only after the save returns, so later reads reload the changed
            // types.
            XWProfileCache.Current.InvalidateBaseInfoCache("gztype");
            if (cMode == "M")
                XWProfileCache.Current.InvalidateBaseInfoCache("gxtype");
            return result;
        }

        private void CheckEtype(IList list)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string strSQL;
                foreach (IHashObject row in list)
                {
                    // Null rows are skipped rather than checked.
                    if (row == null)
                        continue;
                    // An employee passes only if a row with that typeid and sonnum=0 exists. A
                    // null etypeid becomes an empty string, and quotes are doubled to keep the
                    // value a literal, so O'Neil becomes O''Neil.
                    strSQL = string.Format(@"if exists(select * from Employee where typeid = '{0}' and sonnum=0 )
                                                         select 1 
                                                     else 
                                                         select 0", (row.GetValue<string>("etypeid") ?? "").Replace("'", "''"));
                    // The message names the employee by efullname, which defaults to an empty
                    // string.
                    CommonFunc.CheckError(dbHelper.ExecuteIntSQL(strSQL) == 0, string.Format("职员\"{0}\"已被分类或者删除，请重新选择。", row.GetValue<string>("efullname", "")));
                }
            }
        }

        /// <summary>
        /// 获取下一可用编码
        /// </summary>
        /// <param name="parTypeId"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetNextUserCode(string parTypeId)
        {
            // Passes an empty string as the second argument.
            return new GZtype().GetNextUserCode(parTypeId, "");
        }
    }
}
