/*
 * Manages the announcement type list. Initialize reads permission flags from the powerdetail page
 * parameter and then fills the grid from the service. Add and edit open AnnouncementTypeEditAction
 * modally with a mode character in PageParams and reload on Ok. Delete, reorder, up and down call
 * the service and then reload through SetDataSource. Before binding, the boolean isshow value of
 * each row is replaced with display text, and the cell renderer matches that text to colour hidden
 * types red. EditTypeClick reads the powerDetail field that SetRight fills, so SetRight has to run
 * before any handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.WorkTable.BusinessManage.Announcement.Proxy;
using Carpa.Collections;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.WorkTable.BusinessManage.Announcement
{
    public partial class AnnouncementTypeAction : PageAction<AnnouncementTypeForm, AnnouncementTypeServiceProxy>
    {
        #region 构造方法

        /// <summary>
        /// 创建一个新实例
        /// </summary>
        public AnnouncementTypeAction(AnnouncementTypeForm form)
            : base(form)
        {
        }

        /// <summary>
        /// 创建一个新实例
        /// </summary>
        public AnnouncementTypeAction()
        {
        }
        #endregion

        #region [属性：权限处理对象]
        /// <summary>
        /// 权限处理对象
        /// </summary>
        ClientCommonLibrary.Common.PowerDetailRelations powerDetail = new ClientCommonLibrary.Common.PowerDetailRelations();
        #endregion


        public override void Initialize()
        {
            base.Initialize();
            // SetRight runs first so powerDetail holds this page's flags before the grid is filled
            // or any handler reads them.
            SetRight();
            SetDataSource();
        }
        /// <summary>
        /// 加载表单
        /// </summary>
        protected override AnnouncementTypeForm CreateForm()
        {
            return GamlReader.LoadForm<AnnouncementTypeForm>("WorkTable/BusinessManage/Announcement/AnnouncementType.gaml");
        }

        #region  [功能： 加载权限]
        private void SetRight()
        {
            // When the powerdetail parameter is absent, an empty string is passed to
            // GetDetailLimit.
            this.powerDetail = CommonFunc.GetDetailLimit(this.PageParams.GetValue<string>("powerdetail", ""));
            
            Form.btnAdd.IsVisible = this.powerDetail.Detail[FuncDetailPowers.AnnouncementTypeAdd];
            bool f;
            // The chained assignment gives the modify button, the top button and the order panel
            // one shared visibility taken from the edit permission.
            Form.btnModify.IsVisible = Form.btnTop.IsVisible = Form.OrderPanel.IsVisible = f = this.powerDetail.Detail[FuncDetailPowers.AnnouncementTypeEdit];
            Form.btnDelete.IsVisible = this.powerDetail.Detail[FuncDetailPowers.AnnouncementTypeDelete];
        }
        #endregion

        #region  [功能：加载数据]
        private void SetDataSource()
        {
            // The list is fetched with true as its argument and assigned straight to the grid, and
            // every handler below reloads through this method.
            Form.grid.DataSource = Service.GetAnnouncementTypeList(true);
        }
        #endregion

        #region  [事件：界面操作]
        /// <summary>
        /// 关闭界面
        /// </summary>
        internal void BtnCLose(object sender, EventArgs e)
        {
            Form.Close();
        }
        /// <summary>
        /// 增加新类别
        /// </summary>
        internal void AddTypeClick(object sender, EventArgs e)
        {
            var p = new HashObject();
            // 'A' and 'M' are char values, not strings, and the edit page receives them under the
            // key mode.
            p["mode"] = 'A';
            var ate = new AnnouncementTypeEditAction();
            ate.PageParams = p;
            // Reload happens on Ok only, so a cancelled edit leaves the grid unchanged.
            ate.Form.Ok += (se, ee) =>
                           SetDataSource();
            ate.ExecuteModal();
        }
        /// <summary>
        /// 编辑
        /// </summary>
        internal void EditTypeClick(object sender, EventArgs e)
        {
            // The edit permission is checked here as well as through button visibility, so any
            // other event wired to this handler is also blocked.
            if (!this.powerDetail.Detail[FuncDetailPowers.AnnouncementTypeEdit]) return;
            if (Form.grid.SelectedRowData == null) return;
            var p = new HashObject();
            p["mode"] = 'M';
            // Only the row's id is passed to the edit page, not the row itself.
            p["id"] = Form.grid.SelectedRowData["id"];
            var ate = new AnnouncementTypeEditAction();
            ate.PageParams = p;
            ate.Form.Ok += (se, ee) =>
                           SetDataSource();
            ate.ExecuteModal();
        }
        /// <summary>
        /// 删除
        /// </summary>
        internal void DeleteTypeClick(object sender, EventArgs e)
        {
            Galbenia.Windows.Common.MessageBox.ConfirmOk("数据删除后不能恢复，请确认删除。", () =>
            {
                var msg = new CommonClient.Message.MessageComm();
                // The selected items are processed when there are any; with none, the current row
                // is added to the list so the loop handles both cases the same way.
                var datas = Form.grid.SelectedItems;
                if (datas.Count == 0)
                    datas.Add(Form.grid.SelectedRowData);
                for (int i = 0; i < datas.Count; i++)
                {
                    var da = datas[i] as IHashObject;
                    if (da == null) return;

                    // Deletes are issued one id at a time, and for a result of 1 the type name is
                    // collected so that all refusals are shown together in one error after the
                    // loop.
                    int result = Service.DeleteAnnouncementType(da.GetValue<int>("id"));
                    if (result == 1)
                        msg.AddMsg(string.Format("栏目“{0}”已经存在公告记录，不能删除。", da["typename"]));
                }
                if (msg.HasMsg())
                    msg.ShowErrorMsg();
                // The grid reloads even when some deletes were refused, so the rows that were
                // removed still disappear.
                SetDataSource();
            });
        }

        /// <summary>
        /// 排序
        /// </summary>
        internal void OrderTypeClick(object sender, EventArgs e)
        {
            if (Form.grid.SelectedRowData == null) return;
            // Only the id is sent for ordering, and the grid reloads when the service calls back.
            Service.OrderAnnnouncementType(Form.grid.SelectedRowData.GetValue<int>("id"), () =>
                                                                              {
                                                                                  SetDataSource();
                                                                              });
        }

        internal void DoCellRendering(object sender, DataGridCellRenderingEventArgs e)
        {
            if (e.Column.DataField == "isshow")//不是直接改变文本，是因为不是字符类型，故直接更改数据源为字符类型，然后改变文本颜色
            {
                var a = e.RowData as IHashObject;
                if (a == null) return;
                // This matches the text that DoBeforeDataBind writes for a false flag, so only
                // hidden types turn red.
                if (a.GetValue<string>("isshow") == "隐藏")
                {
                    e.TextColor = "red";
                }
            }
        }

        internal void DoBeforeDataBind(object sender, EventArgs e)
        {
            // Each row's isshow is overwritten in place, so after binding the column holds text
            // instead of a bool and the original flag is no longer in the row.
            for(int i=0;i<Form.grid.DataSource.Count;i++)
            {
                var c = Form.grid.DataSource[i] as HashObject;
                if (c.GetValue<bool>("isshow"))
                    c["isshow"] = "显示";
                else
                    c["isshow"] = "隐藏";
            }
        }

        internal void BtnUpClick(object sender, EventArgs e)
        {
            if (Form.grid.SelectedRowData == null) return;
            // The first row cannot move up, and the index is saved so that the selection can
            // follow the row after the reload.
            if (Form.grid.SelectedRowIndex == 0) return;
            int rowindex = Form.grid.SelectedRowIndex;
            Service.UpAnnnouncementType(Form.grid.SelectedRowData.GetValue<int>("id"), () =>
                                                                                    {
                                                                                    SetDataSource();
                                                                                    // For example, moving the row at index 3 up
                                                                                    // reselects index 2 once SetDataSource has reloaded
                                                                                    // the grid.
                                                                                    Form.grid.SetSelectedRowIndex(rowindex - 1, false);
                                                                                    });
        }

        internal void BtnDownClick(object sender, EventArgs e)
        {
            if (Form.grid.SelectedRowData == null) return;
            // The last row, at RowCount - 1, cannot move down.
            if (Form.grid.SelectedRowIndex == Form.grid.RowCount - 1) return;
            int rowindex = Form.grid.SelectedRowIndex;
            Service.DownAnnnouncementType(Form.grid.SelectedRowData.GetValue<int>("id"), () =>
                                                                                    {
                                                                                        SetDataSource();
                                                                                        // The selection moves to rowindex + 1, for example
                                                                                        // from 3 to 4, to match the row's new position.
                                                                                        Form.grid.SetSelectedRowIndex(rowindex + 1, false);
                                                                                    });
        }
        #endregion
    }
}
