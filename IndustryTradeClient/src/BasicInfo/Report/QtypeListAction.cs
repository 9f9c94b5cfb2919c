/*
 * Drives a list window of Q type records. It loads its form from QtypeList.gaml and routes the
 * form's delete, double-click and help events into the shared list behaviour of BaseListAction. It
 * also supplies the add and edit popups that the base class asks for. Both popups are
 * QTypeInfoAction pages shown modally. Each popup gets its inputs through PageParams and, when it
 * reports a save, calls back into this class to refresh Form.grid. The page's BaseMode parameter
 * is handed to each popup unchanged.
 */
using System;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;
using Carpa.Collections;
using CommonClient.BaseTypeInfo;
using CommonClient.Report;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.BasicInfo.Report.Proxy;

namespace IndustryTradeClient.BasicInfo.Report
{
    public class QtypeListAction :
        BaseListAction<QtypeListForm, QtypeListServiceProxy>
    {
        /// <summary>
        /// 初始化模块
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        #region 按钮方法

        /// <summary>
        /// 删除按钮响应方法
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        internal void DoDelete(object sender, EventArgs e)
        {
            // Deletion goes through the base class using the grid's name; the "Q" argument is
            // passed as it stands.
            Delete(Form.grid.Name, "Q");
        }

        /// <summary>
        /// 表格行双击响应函数
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        internal void OnRowDblClick(object sender, EventArgs e)
        {
            Carpa.Collections.IHashObject dataRow = Form.grid.SelectedRowData;
            // With no row selected, a double-click does nothing.
            if (dataRow == null) return;
            // Rows that CheckDataIsCategory accepts are handed to Category, and every other row
            // goes to Modify.
            if (CheckDataIsCategory(dataRow))
                Category(Form.grid.Name);
            else
                Modify(Form.grid.Name);
        }

        /// <summary>
        /// 新增、复制弹出框
        /// </summary>
        /// <param name="dataRow">数据行</param>
        /// <param name="typeId">typeid</param>
        /// <param name="parId">父分类编码</param>
        /// <param name="isAddChild">是否新增下级</param>
        /// <param name="copyId">复制对象id</param>
        /// <param name="isCopy">是否为复制</param>
        protected override void SetAddPopup(IHashObject dataRow, string typeId, string parId, bool isAddChild, string copyId, bool isCopy)
        {

            // A new popup instance is filled on each call. cMode is Add for both plain adds and
            // copies, and IsCopy and copyId tell the two apart.
            QTypeInfoAction qInfo = new QTypeInfoAction();
            qInfo.PageParams["typeId"] = typeId;
            qInfo.PageParams["cMode"] = OperationMode.Add;
            qInfo.PageParams["parId"] = parId;
            qInfo.PageParams["copyId"] = copyId;
            qInfo.PageParams["IsCopy"] = isCopy;
            qInfo.PageParams["baseData"] = dataRow;
            qInfo.PageParams["BaseMode"] = this.PageParams["BaseMode"];
            qInfo.PageParams["isAddChild"] = isAddChild;
            // The callback runs once the popup reports a new row. When a child was being added,
            // parId is reassigned to the clicked row's typeId before the refresh, because the new
            // record sits under that row; otherwise the original parent is kept. Example: adding a
            // child under typeid 00001 refreshes with parId 00001.
            qInfo.OnUpdateListAfterAdd += (addChild, newTypeID) =>
            {
                if (isAddChild)
                    parId = typeId;
                RefreshListAfterAdd(Form.grid, typeId, parId, addChild, newTypeID);
            };
            // The handler is attached before ExecuteModal, so it is already in place when the
            // popup raises it.
            qInfo.ExecuteModal();
        }


        /// <summary>
        /// 修改类别
        /// </summary>
        /// <param name="dataRow">数据行</param>
        protected override void SetModifyPopup(IHashObject dataRow)
        {
            if (dataRow == null) return;

            // An empty typeid falls back to "00000", the value the report code treats as the top
            // level.
            string typeId = string.IsNullOrEmpty(dataRow["typeid"].ToString()) ? "00000" : dataRow["typeid"].ToString();

            QTypeInfoAction qInfo = new QTypeInfoAction();
            qInfo.PageParams["typeId"] = typeId;
            qInfo.PageParams["cMode"] = OperationMode.Edit;
            // HasChild tells the popup whether the row has sub-items: a sonnum of "3" gives true,
            // and "0" gives false.
            qInfo.PageParams["HasChild"] = AppUtils.ToInt32(dataRow["sonnum"].ToString()) > 0 ? true : false;
            qInfo.PageParams["BaseMode"] = this.PageParams["BaseMode"];
            qInfo.PageParams["baseData"] = dataRow;
            // After a save, the popup triggers RefreshListAfterModify on the same grid.
            qInfo.OnUpdateListAfterModify += () =>
            {
                RefreshListAfterModify(Form.grid);
            };
            qInfo.ExecuteModal();

        }
        #endregion

        #region Form事件
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("系统初始化/品牌", false);
        }

        public QtypeListAction()
        {
        }

        public QtypeListAction(QtypeListForm form)
            : base(form)
        {
        }

        protected override QtypeListForm CreateForm()
        {
            return GamlReader.LoadForm<QtypeListForm>("BasicInfo/Report/QtypeList.gaml");
        }
        #endregion
    }
}
