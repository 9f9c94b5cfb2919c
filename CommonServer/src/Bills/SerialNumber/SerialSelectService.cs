/*
 * Builds the page that lists the serial numbers available for an item. Initialize copies the page
 * parameters, adds display names for the four attribute ids from tables custom1 to custom4, and
 * passes that copy with the connection string to SerialSelectDataSource. It also puts the
 * warehouse user code, batch number and unsigned quantity into Context for display. Each lookup
 * opens its own DbHelper and queries by a parameterized typeid.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Common;

namespace CommonServer.Bills.SerialNumber
{
    /// <summary>
    /// SerialSelectService
    /// </summary>
    public class SerialSelectService : PageService
    {
        /// <summary>
        /// Page listing serial numbers available for the chosen item, warehouse, batch and
        /// attributes.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            Context["Title"] = "可用序列号查看";
            IHashObject hash = PageParams.Clone();
            // Display names are added to a copy, leaving PageParams untouched for the data source
            // keys.
            hash["userdefined01"] = GetFZName(PageParams["FZtypeId"].ToString());//辅助属性
            hash["userdefined02"] = GetSZName(PageParams["SZtypeId"].ToString());//色组名称
            hash["userdefined03"] = GetC3Name(PageParams["custom3"].ToString());//自定义3名称
            hash["userdefined04"] = GetC4Name(PageParams["custom4"].ToString());//自定义4名称

            // The data source gets the copy, so it sees both the original ids and the added
            // userdefined names.
            Context["dataSource"] = new SerialSelectDataSource(AppUtils.ConnectionString, (HashObject)hash);
            // Shows the warehouse user code, or "" when the warehouse is not found.
            Context["kusercode"] = GetKCode(PageParams["KtypeId"].ToString()); //仓位
            Context["blockno"] = PageParams["BlockNo"].ToString(); //批号
            Context["qty"] = Math.Abs(Convert.ToDouble(PageParams["Qty"].ToString()));//数量
        }

        /// <summary>
        /// Returns the warehouse's UserCode, not its full name, from the first stock row whose
        /// typeid matches.
        /// </summary>
        private string GetKCode(string ktypeId)
        {
            using (DbHelper MyDBHelper = AppUtils.CreateDBHelper())
            {
                MyDBHelper.AddParameter("@typeid", ktypeId);
                DataRow row = MyDBHelper.ExecuteFirstRowSQL(
                        "SELECT TOP 1  UserCode FROM stock WHERE typeid = @typeid");
                if (row == null) return "";
                return row["UserCode"].ToString(); 
            }
        }

        private string GetFZName(string fztypeId)
        {
            // An empty id skips the query and yields "", and so does an unmatched id.
            if (fztypeId == "")
                return "";
            using (DbHelper myhelp = AppUtils.CreateDBHelper())
            {
                myhelp.AddParameter("@typeid", fztypeId);
                DataRow row = myhelp.ExecuteFirstRowSQL(
                    "SELECT TOP 1  fullname FROM custom1 WHERE typeid = @typeid");
                if (row == null) return "";
                return row["fullname"].ToString(); 
            }
        }

        private string GetSZName(string sztypeId)
        {
            // Same empty-id shortcut as GetFZName, so an unset color group costs no query.
            if (sztypeId == "")
                return "";
            using (DbHelper myhelp = AppUtils.CreateDBHelper())
            {
                myhelp.AddParameter("@typeid", sztypeId);
                DataRow row = myhelp.ExecuteFirstRowSQL(
                    "SELECT TOP 1  fullname FROM custom2 WHERE typeid = @typeid");
                if (row == null) return "";
                return row["fullname"].ToString(); 
            }
        }

        /// <summary>
        /// Reads table custom3. It behaves the same way as the other name lookups: an empty id or
        /// an unmatched id gives "".
        /// </summary>
        private string GetC3Name(string sztypeId)
        {
            if (sztypeId == "")
                return "";
            using (DbHelper myhelp = AppUtils.CreateDBHelper())
            {
                myhelp.AddParameter("@typeid", sztypeId);
                DataRow row = myhelp.ExecuteFirstRowSQL(
                    "SELECT TOP 1  fullname FROM custom3 WHERE typeid = @typeid");
                if (row == null) return "";
                return row["fullname"].ToString(); 
            }
        }

        private string GetC4Name(string sztypeId)
        {
            if (sztypeId == "")
                return "";
            using (DbHelper myhelp = AppUtils.CreateDBHelper())
            {
                myhelp.AddParameter("@typeid", sztypeId);
                // TOP 1 means that if a typeid is duplicated, one of its rows is taken without a
                // defined order.
                DataRow row = myhelp.ExecuteFirstRowSQL(
                    "SELECT TOP 1  fullname FROM custom4 WHERE typeid = @typeid");
                if (row == null) return "";
                return row["fullname"].ToString();
            }
        }
            
    }
}
