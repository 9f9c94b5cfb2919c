/*
 * Runs a grid list screen whose form is loaded from a gaml file. A double-click on a row either
 * opens that row as a category or starts a modification. Add and edit open a modal RtypeInfoAction
 * popup that takes its settings through PageParams. When the popup reports a change, the grid is
 * refreshed through the base class refresh methods.
 */
using System;
using Carpa.Collections;
using CommonClient.Common;
using IndustryTradeServer.BasicInfo.Report.Proxy;
using System.ComponentModel;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.BaseTypeInfo;

namespace IndustryTradeClient.BasicInfo.Report
{
    public class RtypeListAction : CommonClient.Report.BaseListAction<RtypeListForm, RtypeListServiceProxy>
    {
        public RtypeListAction()
        {
        }

        public RtypeListAction(RtypeListForm form)
            : base(form)
        {
        }

        protected override RtypeListForm CreateForm()
        {
            return GamlReader.LoadForm<RtypeListForm>("BasicInfo/Report/RtypeList.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 删除
        /// </summary>
        internal void DoDelete(object sender, EventArgs e)
        {
            this.Delete(Form.grid.Name, "Z");
        }

        internal void OnRowDblClick(object sender, EventArgs e)
        {
            IHashObject dataRow = Form.grid.SelectedRowData;
            // A double-click with no selected row does nothing.
            if (dataRow == null)
            {
                return;
            }
            // Rows that CheckDataIsCategory accepts open as a category. Every other row goes
            // through Modify.
            if (this.CheckDataIsCategory(dataRow))
            {
                this.Category(Form.grid.Name);
            }
            else
            {
                this.Modify(Form.grid.Name);
            }
        }

        /// <summary>
        /// 设置增加的弹出窗体
        /// </summary>
        /// <param name="dataRow"></param>
        /// <param name="typeId"></param>
        /// <param name="parId"></param>
        /// <param name="isAddChild"></param>
        protected override void SetAddPopup(IHashObject dataRow, string typeId, string parId, bool isAddChild, string copyId, bool isCopy)
        {
            // All settings reach the popup through PageParams before ExecuteModal. BaseMode is
            // copied from this page, so the popup runs in the same mode as the list.
            RtypeInfoAction popup = new RtypeInfoAction();
            popup.PageParams["typeId"] = typeId;
            popup.PageParams["cMode"] = OperationMode.Add;
            popup.PageParams["parId"] = parId;
            popup.PageParams["copyId"] = copyId;
            popup.PageParams["IsCopy"] = isCopy;
            popup.PageParams["baseData"] = dataRow;
            popup.PageParams["BaseMode"] = this.PageParams["BaseMode"];
            popup.PageParams["isAddChild"] = isAddChild;
            popup.OnUpdateListAfterAdd += (addChild, newTypeID) =>
            {
                // The lambda captures parId, so this assignment changes the captured variable.
                // When adding a child, the row that was added under becomes the parent for the
                // refresh. For example, typeId "00001" with parId "00000" refreshes with parId
                // "00001".
                if (isAddChild)
                {
                    parId = typeId;
                }
                this.RefreshListAfterAdd(Form.grid, typeId, parId, addChild, newTypeID);
            };
            // The refresh handler is attached before ExecuteModal, so the popup's add notification
            // reaches this grid.
            popup.ExecuteModal();
        }

        /// <summary>
        /// 设置修改的弹出窗体
        /// </summary>
        /// <param name="dataRow"></param>
        protected override void SetModifyPopup(IHashObject dataRow)
        {
            if (dataRow == null)
            {
                return;
            }
            // An empty typeid falls back to "00000" before it is passed to the popup.
            string typeId = string.IsNullOrEmpty(dataRow["typeid"].ToString()) ? "00000" : dataRow["typeid"].ToString();
            RtypeInfoAction popup = new RtypeInfoAction();
            popup.PageParams["typeId"] = typeId;
            popup.PageParams["cMode"] = OperationMode.Edit;
            // HasChild is true only when sonnum converts to a number above zero. For example, "3"
            // gives true and "0" gives false.
            popup.PageParams["HasChild"] = (AppUtils.ToInt32(dataRow["sonnum"].ToString()) > 0 ? true : false);
            popup.PageParams["BaseMode"] = this.PageParams["BaseMode"];
            popup.PageParams["baseData"] = dataRow;

            // After an edit, only the grid refresh runs. No type or parent ids are passed, unlike
            // the add path.
            popup.OnUpdateListAfterModify += () => this.RefreshListAfterModify(Form.grid);
            popup.ExecuteModal();
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("系统初始化/地区", false);
        }
    }
}
