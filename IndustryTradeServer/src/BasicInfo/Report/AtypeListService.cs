/*
 * Serves a page that lists AtypeCW records. Initialize puts a paged data source, the
 * T_CW_AtypeClass rows used as TabList, a width and a caption of nine level lengths into Context.
 * The web methods answer lookups and checks on single records against AtypeCW and stored
 * procedures. ATypeDataSource keeps the parent id in its query parameters. On each query it hands
 * its DbHelper to AtypeHelper, which fetches the list for that parent and the current user, then
 * numbers the rows and indents the names by level.
 */
using System;
using System.Data;

using Carpa;

using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using Galbenia.XiWa;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.BasicInfo.Report
{
    public class AtypeListService : PageService
    {
        #region Override Member
        public override void Initialize()
        {
            base.Initialize();
            // The data source starts with parent id "00000".
            Context["dataSource"] = new ATypeDataSource(AppUtils.ConnectionString, "00000");

            Context["width"] = "900";

            Context["TabList"] = this.GetAtypeClass();

            // Joins the system values ATypeIDLength1 to ATypeIDLength9 with hyphens after a fixed
            // label, in level order.
            string s = string.Format("科目级长:{0}-{1}-{2}-{3}-{4}-{5}-{6}-{7}-{8}",
                               CommonFunc.GetSysValue("ATypeIDLength1"),
                               CommonFunc.GetSysValue("ATypeIDLength2"),
                               CommonFunc.GetSysValue("ATypeIDLength3"),
                               CommonFunc.GetSysValue("ATypeIDLength4"),
                               CommonFunc.GetSysValue("ATypeIDLength5"),
                               CommonFunc.GetSysValue("ATypeIDLength6"),
                               CommonFunc.GetSysValue("ATypeIDLength7"),
                               CommonFunc.GetSysValue("ATypeIDLength8"),
                               CommonFunc.GetSysValue("ATypeIDLength9"));
            Context["AtypeLength"] = s;
        }
        #endregion

        #region WebMethod
        [WebMethod]
        public DataTable GetAtypeClass()
        {
            // Returns every column of T_CW_AtypeClass; Initialize also stores this result as
            // TabList.
            string sql = "select * from dbo.T_CW_AtypeClass";

            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                return db.ExecuteSQL(sql);
            }
        }
        #endregion

        #region WebMethod
        [WebMethod, NeedSyncProxy]
        public bool CheckSysCon(int conId)
        {
            return CommonFunc.GetSysCon(conId);
        }
        #endregion

        #region WebMethod
        [WebMethod]
        public void DeleteAtype(string typeId)
        {
            // A new Atype instance is created only to get its table name, which the delete
            // procedure takes along with the id.
            Atype at = new Atype();
            BaseInfoProc.P_Bas_DeleteBaseInfo(typeId, at.GetTableName());
        }
        #endregion

        #region WebMethod
        [WebMethod]
        public string LocateAtype(string typeid)
        {
            string atypeId = "";
            int nIndex = 0;

            DataTable dt = new DataTable();
            // Drops the last five characters, so typeid must be at least five characters long. For
            // example, "0000100002" gives the prefix "00001", which matches every record not
            // marked deleted whose TypeID starts with it, and that can include typeid itself.
            string typePrefix = typeid.Substring(0, typeid.Length - 5);
            string sql = "Select TypeID From AtypeCW Where TypeID like @TypeId + '%' AND Deleted = 0 ORDER BY USERCODE";

            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@TypeId", typePrefix);
                dt = db.ExecuteSQL(sql);

                // With several matches, the record after typeid in USERCODE order is returned, or
                // the one before it when typeid is last. For rows A, B, C, B gives C and C gives
                // B. If typeid is not among the rows, nIndex stays 0 and the second row is
                // returned. With a single match, that row's id is returned.
                if (dt.Rows.Count > 1)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Looking up a DataRow column by name falls back to a case-insensitive
                        // match, so "typeid" finds the TypeID column.
                        if (typeid == dt.Rows[i]["typeid"].ToString())
                        {
                            nIndex = i;
                            break;
                        }
                    }

                    if (dt.Rows.Count - 1 > nIndex)
                        atypeId = dt.Rows[nIndex + 1]["typeid"].ToString();
                    else if (dt.Rows.Count - 1 == nIndex)
                        atypeId = dt.Rows[nIndex - 1]["typeid"].ToString();
                }
                else
                    atypeId = dt.Rows[0]["typeid"].ToString();

                return atypeId;
            }
        }
        #endregion

        #region WebMethod
        [WebMethod, NeedSyncProxy]
        public string GetUserCode(string typeid)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string sql = "Select USERCODE From AtypeCW Where TypeID = @TypeId";
                db.AddParameter("@TypeId", typeid);

                // Reads the usercode field from the first row of the result.
                return DbHelper.DataTableFirstRowToObject(db.ExecuteSQL(sql)).GetValue<string>("usercode");
            }
        }
        #endregion

        #region WebMethod
        [WebMethod]
        public DataTable CheckAtype(string atypeid)
        {
            return BaseInfoProc.P_BS_BAS_CheckAtype(atypeid);
        }
        #endregion

        #region WebMethod
        [WebMethod, NeedSyncProxy]
        public int GetLeveal(string atypeid)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@atypeid", atypeid);
                DataTable dtSource = db.ExecuteSQL("Select Leveal From AtypeCW Where typeid = @atypeid");

                // Takes the Leveal value of the first row; the -1 below means that no record has
                // this id.
                if (dtSource.Rows.Count > 0)
                    return int.Parse(dtSource.Rows[0][0].ToString());
            }
            return -1;
        }
        #endregion

        [WebMethod, NeedSyncProxy]
        public int GetAtypeSealUpKeep(string atypeid)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@atypeid", atypeid);
                // SealUpKeep is cast to int in SQL so that int.Parse gets numeric text. When no
                // row matches, the method returns 1.
                DataTable dtSource = db.ExecuteSQL("Select cast(SealUpKeep as int) SealUpKeep From AtypeCW Where typeid = @atypeid");

                if (dtSource.Rows.Count > 0)
                    return int.Parse(dtSource.Rows[0][0].ToString());
            }
            return 1;
        }

        #region WebMethod
        [WebMethod, NeedSyncProxy]
        public IHashObject CheckAtypeUsed(string AAtypeId)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                IHashObject outResult = new HashObject();
                // FullName comes from BaseLocalData, not from the procedure.
                outResult["FullName"] = BaseLocalData.GetAtypeFullName(AAtypeId);

                db.AddParameter("@AtypeId", AAtypeId);
                // AtypeUsed is true only when P_Base_CheckAtypeUsed returns exactly 1. The
                // procedure gets the id through the @AtypeId parameter added just before.
                outResult["AtypeUsed"] = db.ExecuteReturnValueProcedure("P_Base_CheckAtypeUsed") == 1;

                return outResult;
            }
        }
        #endregion
    }

    #region DataSource
    [Serializable]
    public class ATypeDataSource : XWDbPagerDataSource
    {
        /// <summary>
        /// parId is stored in queryParams and DoQuery reads it back from there, so each query uses
        /// whatever parent id queryParams holds at that moment.
        /// </summary>
        public ATypeDataSource(string dbConnection, string parId)
            : base(dbConnection)
        {
            queryParams["parId"] = parId;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // Each query wraps the DbHelper supplied by the base pager in a new AtypeHelper.
            AtypeHelper ath = new AtypeHelper(dbHelper);
            return ath.QueryAtypeData(queryParams.GetValue<string>("parId"));
        }
    }
    #endregion

    #region  DataHelper

    public class AtypeHelper
    {
        public AtypeHelper(DbHelper dbHelper)
        {
            this.dbHelper = dbHelper;
        }

        public DataTable QueryAtypeData(string parId)
        {
            // Gets the list for this parent and the current user from the stored procedure, then
            // changes that table in place before returning it.
            return SetIdInTable(BaseInfoProc.P_BS_Bas_GetAtypeList(parId, CurrentUser.GetCurrentUserId()));
        }

        private DataTable SetIdInTable(DataTable dt)
        {
            // A null or empty table is returned unchanged.
            if (null == dt || dt.Rows.Count == 0)
                return dt;
            int tmp = 0;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Sets id to the row's 1-based position, replacing any value from the procedure.
                dt.Rows[i]["id"] = i + 1;
                tmp = AppUtils.ToInt32(dt.Rows[i]["leveal"]);
                // Each level above 1 puts two more spaces before the name, so a level 3 row gets
                // four leading spaces.
                if (tmp > 1)
                    dt.Rows[i]["fullname"] = RepeatString("  ", tmp - 1) + dt.Rows[i]["fullname"].ToString();
            }
            return dt;
        }

        public string RepeatString(string str, int n)
        {
            char[] originalChars = str.ToCharArray();
            // The result holds str.Length * n characters, and an n of 0 gives an empty string.
            char[] repeatedChars = new char[originalChars.Length * n];
            for (int i = 0; i < n; i++)
            {
                // Buffer.BlockCopy counts in bytes, so offsets and lengths are multiplied by
                // sizeof(char). Copying "  " three times writes 4 bytes at byte offsets 0, 4 and
                // 8, which gives six spaces.
                Buffer.BlockCopy(originalChars, 0, repeatedChars, i * originalChars.Length * sizeof(char), originalChars.Length * sizeof(char));
            }
            return new string(repeatedChars);
        }
        private DbHelper dbHelper;
    }
    #endregion
}
