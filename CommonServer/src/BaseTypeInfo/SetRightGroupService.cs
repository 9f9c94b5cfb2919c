/*
 * Exposes one web method that passes a mode and a type ID straight to a stored procedure.
 * Initialize adds nothing beyond the base page setup.
 */
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;

namespace CommonServer.BaseTypeInfo
{
    public class SetRightGroupService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [WebMethod]
        public void SetBaseRight(string cMode, string typeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@AMode", cMode);
                dbHelper.AddParameter("@TypeID", typeId);
                dbHelper.ExecuteNonQueryProcedure("P_BAS_SetBaseRight");
            }
        }
    }
}
