/*
 * Lists the audit operators for a voucher type under a caption that defaults to 审核人, and marks the
 * ones already chosen. GetOperator loads the operators and adds a checked column. It sets that
 * column to 1 for each row whose typeid and operatortype both match an entry in the etypes page
 * parameter, and leaves unmatched rows unset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using System.Data;

namespace CommonServer.Selector
{
    public class MultiLevelSelectorService:PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            this.Context["caption"] = this.PageParams.GetValue<string>("caption", "审核人");
            this.Context["datasource"] = GetOperator(this.PageParams.GetValue<int>("VchType"));
        }

        [WebMethod]
        public DataTable GetOperator(int VchType)
        {
            // etypes must be a list of hashes in the page parameters; it is read here even when
            // GetOperator is called as a web method.
            var etypes = this.PageParams.GetValue<System.Collections.IList>("etypes").Cast<IHashObject>().ToList();
            var precheck = 0;
            DataTable tbl = ServerCommonLibrary.Proc.SystemInfoProc.GetAuditOperator(VchType);
            tbl.Columns.Add("checked");
            foreach (DataRow row in tbl.Rows)
            {
                precheck = etypes.Count(s => s.GetValue<string>("etypeid") == row["typeid"].ToString() && s.GetValue<string>("operatortype") == row["operatortype"].ToString());
               if(precheck>0)
               {
                   row["checked"] = 1;
               }
            }
            return tbl;
        }
    }
}
