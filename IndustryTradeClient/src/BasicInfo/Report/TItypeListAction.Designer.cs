namespace IndustryTradeClient.BasicInfo.Report {
    
    
    /// <summary>
    /// 项目形态报表类（注：本文件由Gaml编译器自动生成，请勿人工修改本文件）
    /// </summary>
    public class TItypeListAction : CommonClient.Report.BaseListAction<TItypeListForm, IndustryTradeServer.BasicInfo.Report.Proxy.TItypeListServiceProxy> {
        
        public override void Initialize() {
            base.Initialize();
        }
        #region Event Handlers
        internal void DoDelete(object sender, System.EventArgs e) {
            this.Delete(this.Form.grid.Name, "TI");
        }
        
        internal void OnRowDblClick(object sender, System.EventArgs e) {
            Carpa.Collections.IHashObject rowData = this.Form.grid.SelectedRowData;
            if (rowData == null) return;
            if (this.CheckDataIsCategory(rowData))
                this.Category(this.Form.grid.Name);
            else
                this.Modify(this.Form.grid.Name);
        }
        #endregion
        #region 类成员
        /// <summary>
        /// 设置添加界面
        /// </summary>
        /// <param name="dataRow">数据行</param>
        /// <param name="parId">父编码</param>
        /// <param name="typeId">编码</param>
        /// <param name="isAddChild">是否添加子级</param>
        protected override void SetAddPopup(Carpa.Collections.IHashObject  dataRow, string typeId, string parId, bool isAddChild, string  copyId, bool isCopy) {
            CommonClient.BaseTypeInfo.TItypeInfoAction viewAction = new CommonClient.BaseTypeInfo.TItypeInfoAction();
            viewAction.PageParams["typeId"] = typeId;
            viewAction.PageParams["cMode"] = ClientCommonLibrary.Common.OperationMode.Add;
            viewAction.PageParams["parId"] = parId;
            viewAction.PageParams["copyId"] = copyId;
            viewAction.PageParams["IsCopy"] = isCopy;
            viewAction.PageParams["baseData"] = dataRow;
            viewAction.PageParams["BaseMode"] = this.PageParams["BaseMode"];
            viewAction.PageParams["isAddChild"] = isAddChild;
            viewAction.OnUpdateListAfterAddk += delegate(bool addChild, string newTypeID) {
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
            CommonClient.BaseTypeInfo.TItypeInfoAction viewAction = new CommonClient.BaseTypeInfo.TItypeInfoAction();
            viewAction.PageParams["typeId"] = typeId;
            viewAction.PageParams["cMode"] = ClientCommonLibrary.Common.OperationMode.Modify;
            viewAction.PageParams["HasChild"] = ClientCommonLibrary.Common.AppUtils.ToInt32(dataRow["sonnum"].ToString())>0;
            viewAction.PageParams["BaseMode"] = this.PageParams["BaseMode"];
            viewAction.PageParams["baseData"] = dataRow;
            viewAction.OnUpdateListAfterModifyK += delegate(){
                base.RefreshListAfterModify(this.Form.grid);
            };
            viewAction.ExecuteModal();
        }
        
        internal void HClick(object sender, System.EventArgs e) {
            ClientCommonLibrary.Common.AppUtils.ExecHelp("系统初始化/检验项目", false);
        }
        #endregion
        #region 构造函数
        public TItypeListAction(TItypeListForm form) : base(form) {
        }
        
        public TItypeListAction() {
        }
        #endregion
        protected override TItypeListForm CreateForm() {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<TItypeListForm>("BasicInfo/Report/TItypeList.gaml");
        }
    }
}
