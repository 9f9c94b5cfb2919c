/*
 * Edits stored query-condition settings from the client. One method swaps the display order of two
 * conditions, and the other writes custom captions for a list of conditions. Both use the
 * APlugInLoad flag to choose between the plug-in table and the global table, and both run
 * parameterised SQL through a helper that is disposed when the call ends.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace CommonServer.CommonBox
{
    public class QueryConditionConfigService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [WebMethod]
        public void SwapConditionOrder(bool APlugInLoad, int Id1, int Id2)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql;
                // The swap runs as one batch, and both OrderNo values are read into variables
                // before either update. For example, Id 5 with order 1 and Id 9 with order 3 end
                // as order 3 and order 1. If an Id matches no row, its variable stays NULL and the
                // other row's OrderNo is set to NULL.
                if (APlugInLoad)
                    sql = @"Declare @Order1 int, @Order2 int
                            Select @Order1 = OrderNo From T_PlugIn_QueryParams Where Id = @Id1
                            Select @Order2 = OrderNo From T_PlugIn_QueryParams Where Id = @Id2
                            Update T_PlugIn_QueryParams Set OrderNo = @Order2 Where Id = @Id1
                            Update T_PlugIn_QueryParams Set OrderNo = @Order1 Where Id = @Id2";
                else
                    sql = @"Declare @Order1 int, @Order2 int
                            Select @Order1 = OrderNo From T_Gbl_QueryParams Where Id = @Id1
                            Select @Order2 = OrderNo From T_Gbl_QueryParams Where Id = @Id2
                            Update T_Gbl_QueryParams Set OrderNo = @Order2 Where Id = @Id1
                            Update T_Gbl_QueryParams Set OrderNo = @Order1 Where Id = @Id2";

                dbHelper.AddParameter("@Id1", Id1);
                dbHelper.AddParameter("@Id2", Id2);
                dbHelper.ExecuteNonQuerySQL(sql);
            }
        }

        [WebMethod]
        public void SaveCustomCaption(bool APlugInLoad, System.Collections.IList ParamList)
        {
            // An empty list returns before any connection is opened.
            if (ParamList.Count <= 0)
                return;

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                foreach (object paramObj in ParamList)
                {
                    // Each item is cast to HashObject, and one helper and its connection serve the
                    // updates for every item in the list.
                    IHashObject param = paramObj as HashObject;
                    string sql;
                    if (APlugInLoad)
                        sql = "Update T_PlugIn_QueryParams Set CustomCaption = @CustomCaption Where Id = @Id";
                    else
                        sql = "Update T_Gbl_QueryParams Set CustomCaption = @CustomCaption Where Id = @Id";

                    // The Id is read as an int, and CustomCaption defaults to an empty string when
                    // it is absent, so an item without a caption stores an empty caption.
                    dbHelper.AddParameter("@Id", AppUtils.ToInt32(param.GetValue<int>("Id")));
                    dbHelper.AddParameter("@CustomCaption", param.GetValue<string>("CustomCaption", ""));
                    dbHelper.ExecuteNonQuerySQL(sql);
                }
            }
        }
    }

}
