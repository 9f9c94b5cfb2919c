/*
 * Adapts the generic base selector to the "CT1" custom-item list, split into two partial
 * declarations: one loads the form markup, and the other holds initialization and event code.
 * Initialize sets the editor path, keys, field names and function number, runs the base setup, and
 * then asks the service for the custom1 value tied to the "ptypeid" query parameter. When that
 * value is present, the parent is fixed at "00000" and adding is disabled. Loading reads the
 * select options from the page parameters, and loaded hides most grid columns. BtnAddClick opens a
 * modal editor after rights checks.
 */
namespace CommonClient.Selector
{
    #region Custom1SelectorAction - partial class
    /// <summary>
    /// 自定义项1选择界面的事件和方法等
    /// </summary>
    public partial class Custom1SelectorAction : BaseSelectorAction<Custom1SelectorForm,
    CommonServer.Selector.Proxy.Custom1SelectorServiceProxy>
    {
        public Custom1SelectorAction(Custom1SelectorForm form) : base(form) { }

        public Custom1SelectorAction() : base() { }

        protected override Custom1SelectorForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<Custom1SelectorForm>("Selector/Custom1Selector.gaml");
        }        
    }
    #endregion //Custom1SelectorAction

    #region Custom1SelectorAction - code behind events
    public partial class Custom1SelectorAction
    {
        public override void Initialize()
        {
            // The format uses a constant argument, so the result is always
            // "Common/BaseTypeInfo/CustomerInfo.gaml".
            editorUrl = string.Format("{0}/BaseTypeInfo/CustomerInfo.gaml", "Common");

            hashKey = "CT1";
            sonNumField = "ftypeid_fsonnum";
            fullNameField = "ftypeid_ffullname";
            // BtnAddClick passes this function number to Service.GetLimit to check the right to
            // add.
            TypeInfoFunction = 2205;

            // The fields above are assigned first so that the base setup sees them.
            base.Initialize();

            // Service is cast to the concrete proxy because GetPtypeCustom belongs to it. The
            // lookup key is the "ptypeid" value already present in queryParams.
            string custom1 =
                ((CommonServer.Selector.Proxy.Custom1SelectorServiceProxy)Service).GetPtypeCustom(
                    queryParams.GetValue<string>("ptypeid")).GetValue<string>("custom1");

            // An empty or null custom1 leaves the base setup unchanged. Otherwise the parent ID
            // and the previous-level state are both set to "00000", and adding is removed from
            // both the options and the button.
            if (!string.IsNullOrEmpty(custom1))
            {
                queryParams["parID"] = "00000";
                IsEnablePreLevel("00000");
                selectOption.Remove(ClientCommonLibrary.Common.BaseSelectOption.AddNew);
                btnAdd.IsVisible = false;
            }
        }

        /// <summary>
        /// 获取BaseHashKey
        /// </summary>
        protected override string GetBaseHashKey()
        {
            return "CT1";
        }

        protected override void DoSelectAll()
        {
            // Select-all does not collect grid rows. It returns a new list holding one synthetic
            // record with type ID "00000".
            retRecords = new System.Collections.Generic.List<ClientCommonLibrary.Common.BaseInfo>();
            ClientCommonLibrary.Common.BaseInfo baseInfo = new ClientCommonLibrary.Common.BaseInfo();
            baseInfo.TypeId = "00000";
            baseInfo.FullName = "全部自定义项";
            retRecords.Add(baseInfo);
        }

        protected override void AddOneBaseInfo(Carpa.Collections.IHashObject row)
        {
            ClientCommonLibrary.Common.BaseInfo baseInfo = new ClientCommonLibrary.Common.BaseInfo();
            // SetInitialValue copies the row first, and the explicit assignments after it override
            // those fields. Unlike the others, fullname has no default, and sonNumField is the
            // value Initialize set.
            baseInfo.SetInitialValue(row);
            baseInfo.TypeId = row.GetValue<string>(grid.TypeIdField, "");
            baseInfo.FullName = row["fullname"].ToString();
            baseInfo.UserCode = row.GetValue<string>("usercode", "");
            baseInfo.SonNum = row.GetValue<int>(sonNumField);
            baseInfo.NamePy = row.GetValue<string>("namepy", "");
            baseInfo.Comment = row.GetValue<string>("comment", "");
            retRecords.Add(baseInfo);
        }

        internal void BtnAddClick(object sender, System.EventArgs e)
        {
            Galbenia.Windows.Common.UIUtils.CheckError(
                ClientCommonLibrary.Common.VersionSystem.AccountFormally == false,
                "当前账套为查询账套，不能使用此功能。");

            // The rest of the method runs inside the GetLimit callback, so the editor opens only
            // after the rights result arrives and passes the check.
            Service.GetLimit(TypeInfoFunction, limit =>
            {
                Galbenia.Windows.Common.UIUtils.CheckError(limit == false,
                    "你没有增加该基础资料的权限，请先在权限设置中设置。");

                string parID = queryParams["parID"].ToString();

                // An empty parent ID falls back to "00000"; for example, "" becomes "00000", while
                // "00012" is kept.
                parID = string.IsNullOrEmpty(parID) ? "00000" : parID;

                var soc = new BaseTypeInfo.CustomerInfoAction();

                soc.PageParams["cMode"] = ClientCommonLibrary.Common.OperationMode.Create;
                // With no row selected, the type ID is "00000". The same ID is passed as typeId
                // and used to build baseData.
                string typeId = ((grid.SelectedRowData == null) ? "00000" :
                    grid.SelectedRowData.GetValue<string>("typeid"));

                soc.PageParams["typeId"] = typeId;
                soc.PageParams["parId"] = parID;
                soc.PageParams["baseData"] = GetBaseInfo(typeId);
                soc.PageParams["BaseMode"] = "CT1";
                soc.PageParams["isAddChild"] = false;
                soc.PageParams["BlankData"] = true;

                // Once the editor adds an entry, the grid refreshes on the new ID; the addChild
                // flag is ignored.
                soc.OnUpdateListAfterAdd += (addChild, newTypeID) => { DoRefreshGrid(newTypeID, false); };

                soc.ExecuteModal();
        });
        }      
        
        public override void OnFormLoaded(object sender, System.EventArgs e)
        {
            // The base handler runs first so that the grid exists before its columns are hidden.
            base.OnFormLoaded(sender, e);
            // Hides the listed columns. The next statement casts the user-code column to
            // TextColumn and stops the user from hiding it.
            ClientCommonLibrary.Common.UIUtitlity.DataGridHideColumn((Galbenia.Windows.Controls.DataGrid)(Form.grid),
                "ftypeid_fusercode", "finputcode", "ftypeid_fnamepy", "ftypeid_fparid", "ftypeid_ffullnamepy", "ftypeid_flevel", "ftypeid_fbrand",
                "ftypeid_fmodel", "ftypeid_founit", "ftypeid_fcompute", "ftypeid_fcube", "ftypeid_ftype", "ftypeid_fweight", "ftypeid_fuseperiodaly",
                "ftypeid_funit_id", "ftypeid_fclass", "ftypeid_fsecurity", "ftypeid_fsealmethod", "ftypeid_fkeepingnum", "ftypeid_fcheckmethod",
                "ftypeid_falarmday", "ftypeid_fplace", "ftypeid_fprovider", "ftypeid_fuselife", "ftypeid_fcapital", "ftypeid_fcontent", "ftypeid_fstandard",
                "ftypeid_fprop2", "ftypeid_fprop3", "ftypeid_fprop4", "ftypeid_fprop5", "ftypeid_fprop6", "ftypeid_fprop7", "ftypeid_fprop8", "ftypeid_fprop9",
                "ftypeid_fprop10", "ftypeid_fprop11", "ftypeid_fprop12", "ftypeid_fprop13", "ftypeid_fprop14", "ftypeid_fprop15", "ftypeid_fprop16",
                "ftypeid_fprop17", "ftypeid_fprop18", "ftypeid_fprop19", "ftypeid_fprop20", "ftypeid_forderid", "ftypeid_ftypeid",
                "ftypeid_finstant", "ftypeid_fbaseused", "ftypeid_ffullname");

            ((Galbenia.Windows.Controls.TextColumn)(Form.grid.FindColumn("ftypeid_fusercode"))).AllowHide = false;
        }

        public override void OnFormLoading(object sender, System.EventArgs e)
        {
            base.OnFormLoading(sender, e);

            // Options come from the "SelectOption" page parameter when present, otherwise from an
            // empty list. The parameter must be a List of BaseSelectOption for the cast to
            // succeed.
            selectOption = PageParams.ContainsKey("SelectOption") ?
                ((System.Collections.Generic.List<ClientCommonLibrary.Common.BaseSelectOption>)PageParams["SelectOption"]) :
                new System.Collections.Generic.List<ClientCommonLibrary.Common.BaseSelectOption>();
            // The SelectCols option switches the grid to a separate column configuration ID.
            if (selectOption.Contains(ClientCommonLibrary.Common.BaseSelectOption.SelectCols))
                Form.grid.ConfigID = 2205011;
        }
    }

    #endregion //Custom1SelectorAction
}
