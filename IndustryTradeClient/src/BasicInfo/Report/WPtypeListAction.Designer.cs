namespace IndustryTradeClient.BasicInfo.Report {
    
    
    /// <summary>
    /// 工序形态报表类（注：本文件由Gaml编译器自动生成，请勿人工修改本文件）
    /// </summary>
    public class WPtypeListAction : CommonClient.Report.BaseListAction<WPtypeListForm, IndustryTradeServer.BasicInfo.Report.Proxy.WPtypeListServiceProxy> {
        
        public override void Initialize() {
            base.Initialize();
        }
        #region 类成员
        /// <summary>
        /// 设置添加界面
        /// </summary>
        /// <param name="dataRow">数据行</param>
        /// <param name="parId">父编码</param>
        /// <param name="typeId">编码</param>
        /// <param name="isAddChild">是否添加子级</param>
        protected override void SetAddPopup(Carpa.Collections.IHashObject  dataRow, string typeId, string parId, bool isAddChild, string  copyId, bool isCopy) {
            CommonClient.BaseTypeInfo.WPtypeInfoAction viewAction = new CommonClient.BaseTypeInfo.WPtypeInfoAction();
            viewAction.PageParams["typeId"] = typeId;
            viewAction.PageParams["parId"] = parId;
            viewAction.PageParams["copyId"] = copyId;
            viewAction.PageParams["cMode"] = ClientCommonLibrary.Common.OperationMode.Add;
            viewAction.PageParams["IsCopy"] = isCopy;
            viewAction.PageParams["baseData"] = dataRow;
            viewAction.PageParams["isAddChild"] = isAddChild;
            viewAction.PageParams["hasPrint"] = this.powerDetail.Detail[ClientCommonLibrary.Common.FuncDetailPowers.Print];
            viewAction.OnUpdateListAfterAdd += delegate(bool addChild, string newTypeID) {
                if (isAddChild)
                    parId = typeId;
                this.RefreshListAfterAdd(this.Form.grid, typeId, parId, addChild, newTypeID);
            };
            viewAction.ExecuteModal();
        }
        /// <summary>
        /// 设置修改界面
        /// </summary>
        /// <param name="dataRow">数据行</param>
        protected override void SetModifyPopup(Carpa.Collections.IHashObject  dataRow) {
            if (dataRow == null) return;
            string typeId = string.IsNullOrEmpty(dataRow["typeid"].ToString()) ? "00000" : dataRow["typeid"].ToString();
            CommonClient.BaseTypeInfo.WPtypeInfoAction viewAction = new CommonClient.BaseTypeInfo.WPtypeInfoAction();
            viewAction.PageParams["typeId"] = typeId;
            viewAction.PageParams["cMode"] = ClientCommonLibrary.Common.OperationMode.Modify;
            viewAction.PageParams["baseData"] = dataRow;
            viewAction.PageParams["hasPrint"] = this.powerDetail.Detail[ClientCommonLibrary.Common.FuncDetailPowers.Print];
            viewAction.OnUpdateListAfterModify += delegate(){
                base.RefreshListAfterModify(this.Form.grid);
            };
            viewAction.ExecuteModal();
        }
        #endregion
        #region Event Handlers
        internal void DoDelete(object sender, System.EventArgs e) {
            this.Delete(this.Form.grid.Name, "GX");
        }
        
        internal override void OnFormLoaded(object sender, System.EventArgs e) {
            base.OnFormLoaded(sender, e);
            Galbenia.Windows.Controls.Column col;
            col = this.Form.grid.FindColumn("typeid_gzfullname");
            if (col != null) col.ReportField = "工序工作组";
            col = this.Form.grid.FindColumn("typeid_gxunitsalary");
            if (col != null) col.ReportField = "工序单位工资";
            col = this.Form.grid.FindColumn("typeid_gxstandardhoure");
            if (col != null) col.ReportField = "工序标准工时";
        }
        
        internal void OnRowDblClick(object sender, System.EventArgs e) {
            Carpa.Collections.IHashObject rowData = this.Form.grid.SelectedRowData;
            if (rowData == null) return;
            if (this.CheckDataIsCategory(rowData))
                this.Category(this.Form.grid.Name);
            else
                this.Modify(this.Form.grid.Name);
        }
        
        internal void HClick(object sender, System.EventArgs e) {
            ClientCommonLibrary.Common.AppUtils.ExecHelp("系统初始化/工序", false);
        }
        #endregion
        #region 构造函数
        public WPtypeListAction(WPtypeListForm form) : base(form) {
        }
        
        public WPtypeListAction() {
        }
        #endregion
        protected override WPtypeListForm CreateForm() {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<WPtypeListForm>("BasicInfo/Report/WPtypeList.gaml");
        }
    }
}
