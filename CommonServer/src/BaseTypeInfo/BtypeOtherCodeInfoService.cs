/*
 * Serves the page that edits extra codes attached to a btype record, keyed by the index row number
 * "rec". Initialize puts a caption, form data and grid rows into the page context. GetFormData
 * reads "rec" and "mode" from the page parameters itself, so both values must be present before it
 * runs. The web methods let the client check that btype or ptype records exist, map a btypeid to
 * its index rec, query permissions, and save index and detail XML through BaseInfoProc.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;
using System.Data;

namespace CommonServer.BaseTypeInfo
{
    public class BtypeOtherCodeInfoService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            base.Context["baseInfoCaption"] = "存货多编码设置";
            // rec defaults to 0 when the page parameter is absent, and GetGridData uses that value
            // for its list.
            int rec = base.PageParams.GetValue<int>("rec", 0);
            // The context key is spelled "FromData", so client code that reads the context must
            // use the same spelling.
            base.Context["FromData"] = GetFormData();
            base.Context["dataSource"] = GetGridData(rec);
        }

        public IHashObject GetFormData()
        {
            IHashObject formData = new HashObject();
            int rec = base.PageParams.GetValue<int>("rec", 0);
            // mode defaults to "A". Only "M" and "C" query the database; any other mode returns an
            // empty hash.
            string mode = base.PageParams.GetValue<string>("mode", "A");
            if (mode == "M" || mode == "C")
            {
                using (DbHelper db=AppUtils.CreateDBHelper())
                {
                    db.AddParameter("@rec", rec);
                    // The left join keeps the index row even when no btype matches it, in which
                    // case fullname comes back as DBNull.
                    DataTable dt = db.ExecuteSQL("select n.btypeid, b.fullname from BtypeOtherCodeNdx n left join btype b on n.btypeid = b.typeid where n.rec = @rec");
                    // In both M and C modes the empty-result condition goes to CheckError, so a
                    // missing row is caught before any value is read.
                    CommonFunc.CheckError((dt.Rows.Count <= 0), "该记录被删除或有误,请刷新数据后重新操作。");
                    // The row count is tested again so that row 0 is read only when it exists. C
                    // mode only validates the row and leaves the form empty.
                    if (dt.Rows.Count > 0 && mode == "M")
                    {
                        formData["btypeid"] = dt.Rows[0]["btypeid"];
                        formData["bfullname"] = dt.Rows[0]["fullname"];
                    }
                }
            }

            return formData;
        }

        [WebMethod]
        public DataTable GetGridData(int rec)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // The procedure gets IsPaging 0 together with a fixed page size, page index and
                // total.
                db.AddParameter("@IsPaging", 0);
                db.AddParameter("@PageSize", 50);
                db.AddParameter("@PageIndex", 0);
                db.AddParameter("@PageTotal", 0);
                // Only the first table of the procedure's result is returned to the caller.
                return BaseInfoProc.P_BAS_GetBtypeOtherCodeList(db, rec)[0];
            }
        }
        
        [WebMethod, NeedSyncProxy]
        public bool CheckBtypeExists(string btypeid)
        {
            using (var db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@btypeid", btypeid);
                // Returns true only for a btype row with this typeid and sonnum 0. A row with the
                // same typeid but a non-zero sonnum gives false.
                return db.ExecuteIntSQL("if exists(select * from btype where typeid = @btypeid and sonnum=0 ) select 1 else select 0") == 1;
            }
        }
        
        [WebMethod, NeedSyncProxy]
        public bool CheckPtypeExists(string ptypeid)
        {
            using (var db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@ptypeid", ptypeid);
                return db.ExecuteIntSQL("if exists(select * from ptype where typeid = @ptypeid and sonnum=0 ) select 1 else select 0") == 1;
            }
        }

        [WebMethod, NeedSyncProxy]
        public int GetBtypeOtherCodeRec(string btypeid)
        {
            using (var db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@btypeid", btypeid);
                // If several index rows share the btypeid, the Rec of the first row returned is
                // used. A result of 0 means there is no index row.
                DataTable dt = db.ExecuteSQL("SELECT * FROM BtypeOtherCodeNdx WHERE BtypeId = @btypeid");
                if (dt.Rows.Count > 0)
                    return int.Parse(dt.Rows[0]["Rec"].ToString());
                else
                    return 0;
            }
        }
        
        [WebMethod, NeedSyncProxy]
        public bool GetLimit(int functionno)
        {
            return CommonFunc.GetLimit(functionno);
        }

        [WebMethod, NeedSyncProxy]
        public bool GetModifyLimit()
        {
            // Passes a fixed function number and detail value, so the client cannot choose which
            // limit is checked.
            return CommonFunc.CheckDetailLimit(2184, 4);
        }
        
        [WebMethod]
        public int SaveData(int rec, string ndxxml, string detailxml)
        {
            // Packs the three arguments under the keys Rec, NdxXml and DetailXml for the procedure
            // wrapper, and returns its int result unchanged.
            HashObject param = new HashObject();
            param["Rec"] = rec;
            param["NdxXml"] = ndxxml;
            param["DetailXml"] = detailxml;

            return BaseInfoProc.P_BAS_SaveBtypeOtherCode(param);
        }
    }
}
