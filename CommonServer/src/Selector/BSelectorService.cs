/*
 * Serves a selector for btype records whose behaviour depends on the modeType page parameter.
 * Initialize turns modeType and SelectOption into Context flags for titles, columns and right
 * markers. SetQueryParams then copies the same values into queryParams, which CheckBaseRights,
 * GetDataFromDB and the pager source read. The class tree comes from GetDataFromDB and the leaf
 * rows under a class from GetSonData. Grid rows and footer sums come from BSelectorPagerSource,
 * which calls stored procedures and keeps an optional second result table as its summary source.
 */
using System;
using System.Data;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace CommonServer.Selector
{
    public class BSelectorService : BaseSelectorService
    {

        /// <summary>
        /// Set in Initialize when SelectOption contains "1" and not cleared afterwards; it is
        /// copied into queryParams as havaTotal.
        /// </summary>
        private bool havaTotal = false;

        /// <summary>
        /// The mode code: BC, BS, BW, B or any other value. Every switch below handles an unknown
        /// value the same way as B.
        /// </summary>
        private string modeType;
        


        public override void Initialize()
        {
            modeType = PageParams.Clone().GetValue<string>("modeType");
            // A missing SelectOption leaves havaTotal false and the footer flags unset at this
            // point.
            object[] selectoption = (PageParams.GetValue<object[]>("SelectOption"));
            if (selectoption != null)
            {
                for (int i = 0; i < selectoption.Length; i++)
                {
                    // Entries are compared by ToString(). The first entry equal to "1" enables the
                    // totals footer and ends the scan.
                    if (selectoption[i].ToString() == "1") //带应收应付金额
                    {
                        Context["totalVisible"] = true;
                        Context["footerVisible"] = true;
                        havaTotal = true;
                        break;
                    }
                }
            }
            // Every flag is reset to hidden and every right text to empty before SetClientType
            // turns on the ones for the mode.
            Context["arVisible"] = false;
            Context["apVisible"] = false;
            Context["wwVisible"] = false;
            Context["bVisible"] = false;
            Context["bcVisible"] = false;
            Context["bvVisible"] = false;
            Context["bwVisible"] = false;
            Context["totalRText"] = "";
            Context["arRText"] = "";
            Context["apRText"] = "";
            Context["wwRText"] = "";
            SetClientType();
            // Without totals, the ar, ap and ww flags that SetClientType just enabled are switched
            // off again. The mode then affects only Title, alltotal and the b, bc, bv and bw
            // flags. With totals, SetClientRight may mark amounts with "*".
            if (havaTotal)
            {
                SetClientRight();
            }
            else
            {
                Context["footerVisible"] = false;
                Context["totalVisible"] = false;
                Context["arVisible"] = false;
                Context["apVisible"] = false;
                Context["wwVisible"] = false;
                Context["totalRText"] = "";
                Context["arRText"] = "";
                Context["apRText"] = "";
                Context["wwRText"] = "";
            }
            // basicinfo is assigned before base.Initialize runs, so the base setup already sees
            // the Btype2 for this mode.
            basicinfo = new Btype2(modeType);
            
            base.Initialize();
            
        }

        protected override void InitContext()
        {
            base.InitContext();
        }

        protected override void SetQueryParams()
        {
            // These values are copied so that CheckBaseRights, GetDataFromDB and the pager source,
            // which all read queryParams rather than the fields, see the page's settings.
            base.SetQueryParams();
            queryParams["modeType"] = modeType;
            queryParams["SelectOption"] = PageParams.GetValue<object[]>("SelectOption");
            queryParams["IncludeDel"] = PageParams.GetValue<int>("IncludeDel");
            queryParams["havaTotal"] = havaTotal;
        }

        protected override bool CheckBaseRights()
        {
            // The base check runs first, and a false result is returned at once. After that, BS
            // and BW use the BV rights check, BC uses the BC check, and any other mode uses the
            // general B check. The mode is read from queryParams, so it depends on SetQueryParams
            // having run.
            bool result = base.CheckBaseRights();
            if (!result)
                return result;
            string btypeMode = queryParams.GetValue<string>("modeType");
            if (btypeMode == "BS" || btypeMode == "BW")
                result = CommonFunc.UseBVtypeRights();
            else if (btypeMode == "BC")
                result = CommonFunc.UseBCtypeRights();
            else
                result = CommonFunc.UseBtypeRights();
            return result;
        }

        /// <summary>
        /// 从数据库中获取数据
        /// </summary>
        /// <param name="tablename"></param>
        /// <returns></returns>
        public override DataTable GetDataFromDB(string tablename)
        {
            tablename = "btype";
            string isclient = "";
            // isclient feeds a LIKE filter. Tree mode 3 gives "%", which matches every isclient
            // value; otherwise BC gives "1" and any other mode "0". For example, BS with tree mode
            // 1 lists only rows with isclient 0.
            if (GlobalStaticParams.GetBtypeTreeMode(queryParams.GetValue<string>("modeType")) == 3)
                isclient = "%";
            else
                isclient = queryParams.GetValue<string>("modeType") == "BC" ? "1" : "0";

            using (DbHelper dbHelper = new DbHelper(AppUtils.ConnectionString))
            {
                string sql = "";
                if (queryParams.GetValue<string>("modeType") == "BW") //往来单位
                {
                    // The false condition returns the five columns with no rows, so BW gets an
                    // empty tree.
                    sql = "Select ParId, typeid, FullName, leveal, sonnum from btype where 1 = 0"; //调用查询判断有没有往来单位类型       
                }
                else
                {
                    //判断是否有往来单位管理权
                    if (CheckBaseRights())
                    {
                        // With management rights, rows come from GetUserHasRightsB for the current
                        // user. Both branches keep only rows with sonnum not 0, skip typeid
                        // '00000', and sort by isclient, usercode and typeid.
                        sql = @"Select ParId, typeid, FullName, leveal, sonnum from GetUserHasRightsB(@OperatorId)
                                             where sonnum <> 0 and typeid <> '00000' and isclient like '{0}' 
                                             order by isclient, usercode, typeid";
                        dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                    }
                    else
                    {
                        // Without management rights, the btype table is read directly with the
                        // same filters and order.
                        sql = @"Select ParId, typeid, FullName, leveal, sonnum from Btype
                                             where sonnum <> 0 and typeid <> '00000' and isclient like '{0}' 
                                             order by isclient, usercode, typeid";
                    }
                    // {0} receives one of "%", "1" or "0" chosen above, never request text.
                    sql = string.Format(sql, isclient);
                }
                return dbHelper.ExecuteSQL(sql);
            }
        }

        [WebMethod, NeedSyncProxy]
        public bool GetLimits(int functionno)
        {
            return CommonFunc.GetLimit(functionno);
        }

        [WebMethod, NeedSyncProxy]
        public bool GetDetailLimit(int functionno)
        {
            // GetDetailLimit is always called with a fixed 3 as its second argument.
            return CommonFunc.GetDetailLimit(functionno, 3);
        }

        //设置客户端绑定数据权权限
        private void SetClientRight()
        {
            // Called only when totals are shown. A failed check sets totalRText and the mode's own
            // right text to "*". For B and other modes both the 1949 and 1948 checks run, and
            // either failure stars the total.
            switch (modeType) //流程参数权限
            {
                case "BC": //客户
                    if (!CommonFunc.GetLimit(1948))
                    {
                        Context["totalRText"] = "*";
                        Context["arRText"] = "*";
                    }
                    break;
                case "BS": //供应商
                    if (!CommonFunc.GetLimit(1949))
                    {
                        Context["totalRText"] = "*";
                        Context["apRText"] = "*";
                    }
                    break;
                case "BW": //往来单位
                    if (!CommonFunc.GetLimit(1950))
                    {
                        Context["totalRText"] = "*";
                        Context["wwRText"] = "*";
                    }
                    break;
                default:  //B
                    if (!CommonFunc.GetLimit(1949))
                    {
                        Context["totalRText"] = "*";
                        Context["apRText"] = "*";
                    }
                    if (!CommonFunc.GetLimit(1948))
                    {
                        Context["totalRText"] = "*";
                        Context["arRText"] = "*";
                    }
                    break;
            }
        }

        //设置客户端数据绑定
        private void SetClientType()
        {
            // Sets Title, the alltotal summary key and the visibility flags for the mode. B and
            // unknown modes get identical values, including totalVisible false, which overrides a
            // true value set from SelectOption.
            switch (modeType)
            {
                case "BC": //客户
                    Context["Title"] = "客    户";
                    Context["alltotal"] = "allartotal";
                    Context["arVisible"] = true;
                    Context["bcVisible"] = true;
                    break;
                case "BS": //供应商
                    Context["Title"] = "供 应 商";
                    Context["alltotal"] = "allaptotal";
                    Context["apVisible"] = true;
                    Context["bvVisible"] = true;
                    break;
                case "BW": //往来单位
                    Context["Title"] = "加工单位";
                    Context["alltotal"] = "allweiwaiaptotal";
                    Context["wwVisible"] = true;
                    Context["bwVisible"] = true;
                    break;
                case "B": //B
                    Context["Title"] = "往来单位";
                    Context["alltotal"] = "allweiwaiaptotal";
                    Context["arVisible"] = true;
                    Context["apVisible"] = true;
                    Context["totalVisible"] = false;
                    Context["bVisible"] = true;
                    break;
                default:  //B
                    Context["Title"] = "往来单位";
                    Context["alltotal"] = "allweiwaiaptotal";
                    Context["arVisible"] = true;
                    Context["apVisible"] = true;
                    Context["totalVisible"] = false;
                    Context["bVisible"] = true;
                    break;
            }
        }

        public override BaseSelectorPagerSource GetGridData(HashObject queryParams)
        {
            // The rights result is stored in the parameters before the pager source is built, so
            // the source receives it as IsManageRights.
            queryParams["IsManageRights"] = CheckBaseRights();
            return new BSelectorPagerSource(AppUtils.ConnectionString, queryParams);
        }

        public override IHashObjectList GetSonData(string parid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Prefix match on typeid: parid "001" matches "001", "00105" and so on. A null
                // parid becomes "", which matches every row with sonnum 0 and deleted 0.
                string sql = "select * from btype where typeid like @ParId + '%' and sonnum = 0 and deleted = 0";
                dbHelper.AddParameter("@ParId", parid ?? "");
                return DbHelper.DataTableToObjectList(dbHelper.ExecuteSQL(sql));
            }
        }

        public override string GetFullPath(string parid)
        {
            return CommonFunc.GetBaseFullPath("btype", parid);
        }


        [WebMethod]
        public IHashObjectList GetSonData(HashObject param)
        {
            // Unlike the string overload, this web-callable version runs the
            // P_XIWA_GetBtypeClassSon procedure with the whole parameter object.
            return DbHelper.DataTableToObjectList(BaseInfoProc.P_XIWA_GetBtypeClassSon(param));
        }

        [WebMethod, NeedSyncProxy]
        public int HasWBType()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Returns 1 if at least one btype row has isweiwai = 1, otherwise 0.
                string sql = "if exists (select 1 from btype where isweiwai = 1) select 1 else select 0";
                return dbHelper.ExecuteIntSQL(sql);
            }
        }
    }

    /// <summary>
    /// Grid source for the btype selector. Its tree and list queries each call a procedure that may
    /// return a second table, which is kept in doSumTable.
    /// </summary>
    [Serializable]
    public class BSelectorPagerSource : BaseSelectorPagerSource
    {
        public BSelectorPagerSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {

        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Nothing is added when the sum data is null or empty. BC, BS and BW each add three
            // keys for their own totals. B and other modes add the four ar and ap keys and no
            // all-total key.
            IHashObject ih = GetSumData();
            if (ih != null && ih.Count > 0)
            {
                var astatus = queryParams.GetValue<string>("modeType");
                switch (astatus)
                {
                    case "BC":
                        items.Add("artotal", ih["artotal"]);
                        items.Add("preartotal", ih["preartotal"]);
                        items.Add("allartotal", ih["allartotal"]);
                        break;
                    case "BS":
                        items.Add("aptotal", ih["aptotal"]);
                        items.Add("preaptotal", ih["preaptotal"]);
                        items.Add("allaptotal", ih["allaptotal"]);
                        break;
                    case "BW":
                        items.Add("weiwaiaptotal", ih["weiwaiaptotal"]);
                        items.Add("weiwaipreaptotal", ih["weiwaipreaptotal"]);
                        items.Add("allweiwaiaptotal", ih["allweiwaiaptotal"]);
                        break;
                    case "B":
                        items.Add("artotal", ih["artotal"]);
                        items.Add("preartotal", ih["preartotal"]);
                        items.Add("aptotal", ih["aptotal"]);
                        items.Add("preaptotal", ih["preaptotal"]);
                        break;
                    default:
                        items.Add("artotal", ih["artotal"]);
                        items.Add("preartotal", ih["preartotal"]);
                        items.Add("aptotal", ih["aptotal"]);
                        items.Add("preaptotal", ih["preaptotal"]);
                        break;
                }
            }
        }
        protected override DataTable QueryTypeTree(DbHelper dbHelper)
        {
            // The first table is returned as the rows. A second table, when present, replaces
            // doSumTable; otherwise doSumTable keeps its earlier value.
            DataTable[] dt = BaseInfoProc.P_Base_GetBtypeTree(dbHelper, queryParams);
            if (dt.Length > 1)
                doSumTable = dt[1];

            return dt[0];
        }

        protected override DataTable QueryTypeList(DbHelper dbHelper)
        {
            // Same split as the tree query: rows first, then an optional sum table.
            DataTable[] dt = BaseInfoProc.P_Base_GetBtypeList(dbHelper, queryParams);
            if (dt.Length > 1)
                doSumTable = dt[1];

            return dt[0];
        }


        


    }
}
