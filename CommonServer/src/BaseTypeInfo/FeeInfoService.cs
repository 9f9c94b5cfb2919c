/*
 * Prepares the entry page for setting a fee or account item against a voucher type and serves the
 * page's web calls. Initialize reads the page parameters and fills Context with the record to
 * edit, the add flag, the drop-down rows and three title strings, calling BindDDL and GetVchName
 * along the way. AddOrModify runs CheckBeforeSave on the chosen account first, then hands the
 * whole parameter object to BaseInfoProc.P_Jxc_ModifyDiff and returns its result.
 */
using System;
using System.Text.RegularExpressions;
using Galbenia.Web.Ajax;
using Galbenia.Web;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using System.Data;


namespace CommonServer.BaseTypeInfo
{
    public class FeeInfoService:PageService
    {
        public override void Initialize()
        {
            base.Initialize();

            bool isAdd = PageParams.GetValue<bool>("IsAdd");

            // In add mode Context["Data"] gets a new object that carries only the grec value from
            // the passed Data. In edit mode it gets a Clone() of the passed Data.
            IHashObject DataOrg = new HashObject();

            IHashObject vchdata = PageParams.GetValue<IHashObject>("Data");
            DataOrg["grec"] = vchdata.GetValue<string>("grec");
            IHashObject data ;
            if (isAdd)
                Context["Data"] = DataOrg;
            else
            {
                data = PageParams.GetValue<IHashObject>("Data").Clone();
                Context["Data"] = data;
            }
            Context["IsAdd"] = isAdd;

            // Only the three fee voucher types set a table name and isFeeBill. 销售抹零 and every
            // other type keep tableName empty, so BindDDL is not called and an empty HashObject
            // goes into BindDDL instead.
            bool isFeeBill = false;
            int feekind= PageParams.GetValue<int>("vchtype");
            string tableName = string.Empty;
            string Title1 = string.Empty;
            switch (feekind)
            {
                case (int)Vchtype_enum.采购费用单:
                    tableName = "BuyFeeType";
                    Title1 = "费用项目设置录入";
                    isFeeBill = true;
                    break;
                case (int)Vchtype_enum.销售费用单:
                    tableName = "FeeType";
                    Title1 = "费用项目设置录入";
                    isFeeBill = true;
                    break;
                case (int)Vchtype_enum.委外加工费用:
                    tableName = "WeiWaiFeeType";
                    Title1 = "费用项目设置录入";
                    isFeeBill = true;
                    break;
                case (int)Vchtype_enum.销售抹零:
                    Title1 = "抹零项目设置录入 ";
                    break;
                default:
                    Title1 = "业务类型科目设置录入 ";
                    break;

            }
            Context["IsFeeBill"] = isFeeBill;
            if (tableName == string.Empty)
                Context["BindDDL"] = new HashObject();

            else
                Context["BindDDL"] = BindDDL(tableName);

            // 进口订单 has no case in the switch, so it takes the default title and is renamed here.
            // It still gets no drop-down table.
            if (feekind == (int)Vchtype_enum.进口订单)
                Title1 = "费用项目设置录入";

            Context["Title1"] = Title1;
            // Title2 uses realvchtype, not the vchtype that chose the table.
            Context["Title2"] = GetVchName(PageParams.GetValue<int>("realvchtype"));

            // title3 strips 设置录入 and 科目 from Title1 and trims the result, e.g. "业务类型科目设置录入 "
            // becomes 业务类型 and 费用项目设置录入 becomes 费用项目. The rounding type gets a fixed label
            // instead.
            if (feekind == (int)Vchtype_enum.销售抹零)
                Context["title3"] = "抹零类型";
            else
                Context["title3"] = Title1.Replace("设置录入", "").Replace("科目", "").Trim();
        }

        [WebMethod]
        public bool AddOrModify(IHashObject param)
        {
            // The account check runs before P_Jxc_ModifyDiff is called. The returned bool is
            // whatever that procedure reports.
            CheckBeforeSave(param.GetValue<int>("vchtype"), param.GetValue<string>("atypeid"), param.GetValue<string>("memoname"));
            return BaseInfoProc.P_Jxc_ModifyDiff(param);
        
        }


        /// <summary>
        /// Checks only 销售费用单, 销售抹零, 采购费用单 and 委外加工费用; any other voucher type passes with no check.
        /// The account id is compared by its first five characters against the ids that
        /// GetContrastAtypeId returns for SHOURU_ID, ZHICHU_ID and QUANYI_ID, so any id whose first
        /// five characters match one of them passes. menoname is used only to name the field in the
        /// message.
        /// </summary>
        private void CheckBeforeSave(int vchtype ,string atypeid ,string menoname)
        {
     
            if (vchtype == (int)Vchtype_enum.销售费用单
                || vchtype == (int)Vchtype_enum.销售抹零
                || vchtype == (int)Vchtype_enum.采购费用单
                || vchtype == (int)Vchtype_enum.委外加工费用
                )
            {
                string ShouruId = CommonFunc.GetContrastAtypeId("SHOURU_ID");
                string ZhichuId = CommonFunc.GetContrastAtypeId("ZHICHU_ID");
                string QuanyiId = CommonFunc.GetContrastAtypeId("QUANYI_ID");
                atypeid = atypeid.Substring(0, 5);

                // The condition is true when the prefix matches none of the three ids, which is
                // the error case.
                CommonFunc.CheckError(atypeid != ShouruId && atypeid != ZhichuId && atypeid != QuanyiId, String.Format("此单据的{0}只能选择收入、支出和所有者权益类科目。", menoname));


            }
        }

        [WebMethod]
        public DataTable BindDDL(string tablename)
        {
            DataTable DDLData = new DataTable();
            // The table name is formatted straight into the SQL text, so only a plain identifier
            // or schema.identifier that matches the pattern is queried. Null or anything else,
            // e.g. "FeeType;x", returns an empty DataTable with no columns.
            if (tablename == null || !Regex.IsMatch(tablename, @"^[A-Za-z_][A-Za-z0-9_]*(\.[A-Za-z_][A-Za-z0-9_]*)?$"))
                return DDLData;
            
            string Sql = string.Format("select type,fullname from {0}", tablename);
            using (var db = AppUtils.CreateDBHelper())
            {
                DDLData = db.ExecuteSQL(Sql);
            }

            return DDLData;
        }

        [WebMethod]
        public string GetVchName(int vchtype)
        {
            // Math.Abs maps a negative voucher type onto its positive one, so -11 and 11 read the
            // same name.
            string Sql = string.Format("select name from dbo.GetVchtype() where vchtype ={0}", Math.Abs(vchtype));
            using (var db = AppUtils.CreateDBHelper())
            {
                string strVchName = db.ExecuteScalerSQL(Sql).ToString();
                // A name without 单 gets 单 appended. Either way the result reads 业务单据：\ followed by
                // a name that contains 单.
                if (strVchName.IndexOf("单") < 0)
                    strVchName = string.Format("业务单据：\\{0}单",strVchName);
                else
                    strVchName = string.Format("业务单据：\\{0}",strVchName);

                return strVchName;
            }
        }
    }
}
