/*
 * Base for serial-number page services. On initialization it looks up the full name of the
 * position whose typeid arrives in the PStypeId page parameter and publishes it to the page
 * context as psfullname.
 */
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;

namespace CommonServer.Bills.SerialNumber
{
    public abstract class SerialNumberParentService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["psfullname"] = GetPSName(PageParams["PStypeId"].ToString());
        }

        private string GetPSName(string sztypeId)
        {
            // An empty id and an id with no matching position row both yield an empty name.
            if (sztypeId == "")
                return "";

            DbHelper db = AppUtils.CreateDBHelper();
            try
            {
                db.AddParameter("@TypeId", sztypeId);
                System.Data.DataRow rao = db.ExecuteFirstRowSQL("SELECT TOP 1  fullname FROM position WHERE typeid = @TypeId");
                if (rao == null)
                    return "";
                return rao["fullname"].ToString();
            }
            finally
            {
                if (db != null)
                    db.Dispose();
            }
        }
    }
}
