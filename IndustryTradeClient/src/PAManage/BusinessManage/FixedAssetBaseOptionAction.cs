/*
 * Drives a grid form that lists fixed-asset base option records of the kind named by cMode.
 * Initialize reads cMode and ShowButton from the query parameters, builds the grid columns for
 * that kind and picks the panel and buttons to show. With ShowButton set, the add, update and
 * delete handlers open edit dialogs or call the service proxy, then reload the list through
 * GetSourceList and reselect a row on the grid's dispatcher. Without it, the update button returns
 * the selected row as the form's result instead of editing it.
 */
using System;

using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;


namespace IndustryTradeClient.PAManage.BusinessManage
{
    /// <summary>
    /// 自定义-固定资产基础信息
    /// </summary>
    public class FixedAssetBaseOptionAction : FixedAssetBase<FixedAssetBaseOptionForm, IndustryTradeServer.PAManage.BusinessManage.Proxy.FixedAssetBaseOptionServiceProxy>
    {
        #region 初始化
        /// <summary>
        /// 初始化数据
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // cMode has to be read before SetGrid runs, because SetGrid switches on it to choose
            // the columns.
            cMode = queryParams.GetValue<string>("cMode");
            ShowButton = queryParams.GetValue<bool>("ShowButton");
            SetGrid();
            // True gives the management layout, with HP1 and the print button. False gives the
            // picking layout, with HP2, and hides the add button when cMode is "ZCBH".
            if (ShowButton)
            {
                Form.HP1.IsVisible = true;
                Form.HP2.IsVisible = false;
                Form.btnPrint.IsVisible = true;
            }
            else
            {
                Form.HP1.IsVisible = false;
                Form.HP2.IsVisible = true;
                Form.btnAdd.IsVisible = (cMode != "ZCBH");
                Form.btnPrint.IsVisible = false;
            }
            
        }
        /// <summary>
        /// 设置grid显示列
        /// </summary>
        private void SetGrid()
        {
            // Each case replaces this instance before use. A cMode that matches no case, such as
            // the default empty string, leaves the grid with no columns.
            TextColumn c1 = new TextColumn();
            switch (cMode)
            {
                case "LB":
                    c1 = new TextColumn();
                    c1.Caption = "类别名称";
                    c1.DataField = "fullname";
                    Form.grid.Columns.Add(c1);
                    break;
                // "ZJFS" is the only mode with three columns, bound to the fullname, ntypename and
                // atypename fields.
                case "ZJFS":
                    c1 = new TextColumn();
                    c1.Caption = "名称";
                    c1.DataField = "fullname";
                    Form.grid.Columns.Add(c1);
                    c1 = new TextColumn();
                    c1.Caption = "方式";
                    c1.DataField = "ntypename";
                    Form.grid.Columns.Add(c1);
                    c1 = new TextColumn();
                    c1.Caption = "科目";
                    c1.DataField = "atypename";
                    Form.grid.Columns.Add(c1);
                    break;
                case "SYZK":
                    c1 = new TextColumn();
                    c1.Caption = "名称";
                    c1.DataField = "fullname";
                    Form.grid.Columns.Add(c1);
                    break;
                case "ZCBH":
                    c1 = new TextColumn();
                    c1.Caption = "资产编号";
                    c1.DataField = "usercode";
                    Form.grid.Columns.Add(c1);
                    c1 = new TextColumn();
                    c1.Caption = "资产名称";
                    c1.DataField = "fullname";
                    Form.grid.Columns.Add(c1);
                    break;
            }
        }
        #endregion
        #region 按钮事件
        #region 新增
        /// <summary>
        /// 新增按钮
        /// </summary>
        internal void btnAdd(object sender, EventArgs e)
        {
            // Checks VersionSystem.AccountFormally and reports the message about a query account
            // set when it is false. The update and delete handlers open with the same check.
            UIUtils.CheckError(!ClientCommonLibrary.Common.VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            //新建对象
            AddAndUpdateFixedBaseOptionAction AddAc = new AddAndUpdateFixedBaseOptionAction();
            // The dialog gets the same mode, so the record it adds is of the kind this grid lists.
            AddAc.PageParams["cMode"] = cMode;

            // The handler is subscribed before ExecuteModal so the list refresh runs once the
            // dialog reports an add.
            AddAc.DoAfterAdd += AddAc_DoAfterAdd;
            AddAc.ExecuteModal();
        }
        void AddAc_DoAfterAdd()
        {
            RefreshAfterAdd();
        }
        /// <summary>
        /// Reloads the list with the same queryParams the form uses, then selects the last row.
        /// With 5 records that is index 4, and if setting it throws, the catch selects 0.
        /// </summary>
        public void RefreshAfterAdd()
        {
            Service.GetSourceList(queryParams, result =>
            {
                Form.grid.Refresh(result);
                // BeginInvoke queues the selection on the grid's dispatcher so it runs after
                // Refresh has loaded the new data.
                Form.grid.Dispatcher.BeginInvoke(() =>
                {
                    if (Form.grid.RecordCount > 0)
                    {
                        try
                        {
                            Form.grid.SelectedRowIndex = Form.grid.RecordCount - 1;
                        }
                        catch (Exception)
                        {
                            Form.grid.SelectedRowIndex = 0;
                        }
                    }
                });
            });
        }
        #endregion
        #region 修改
        /// <summary>
        /// 修改按钮
        /// </summary>
        internal void btnUpdate(object sender, EventArgs e)
        {
            UIUtils.CheckError(!ClientCommonLibrary.Common.VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            // In management mode the selected row is edited in a dialog. In picking mode it is
            // handed back to the caller.
            if (ShowButton)
            {
                if (Form.grid.SelectedRowData == null) return;
                Carpa.Collections.IHashObject param = new Carpa.Collections.HashObject();
                param["cMode"] = cMode;
                param["data"] = Form.grid.SelectedRowData;
                // The index is captured before the dialog opens, so the same position can be
                // selected again after the reload.
                var row=Form.grid.SelectedRowIndex;
                var ff=Galbenia.Windows.Controls.PageManager.ShowModal(string.Format("{0}/PAManage/BusinessManage/AddAndUpdateFixedBaseOption.gaml", "IndustryTrade"), param);
                // The list is reloaded only when the dialog closes with OK.
                ff.Ok += (sd, ed) =>
                {
                    Service.GetSourceList(queryParams, result =>
                    {
                        Form.grid.Refresh(result);
                        Form.grid.Dispatcher.BeginInvoke(() =>
                        {
                            if (Form.grid.RecordCount > 0)
                            {
                                try
                                {
                                    Form.grid.SelectedRowIndex =row;
                                }
                                catch (Exception)
                                {
                                    Form.grid.SelectedRowIndex = 0;
                                }
                            }
                        });
                    });
                };
            }
            else
            {
                if (Form.grid.SelectedRowData == null) return;
                // The selected row becomes the form's result, and DoOk closes the form with it.
                Form.result.Value =Form.grid.SelectedRowData;
                base.Form.DoOk(); 
            }
        }
        #endregion
        #region 删除
        /// <summary>
        /// 删除按钮
        /// </summary>
        internal void btnDelete(object sender, EventArgs e)
        {
            UIUtils.CheckError(!ClientCommonLibrary.Common.VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            //数据未选中行，程序立即返回
            if (Form.grid.SelectedRowData == null) return;
            //提示用户是否删除
            
            Galbenia.Windows.Common.MessageBox.ConfirmOk("数据删除后不能恢复。", () =>
            {
                //执行删行的方法       
                Service.DeleteFixedAsset(cMode, Form.grid.SelectedRowData.GetValue<int>("orderno"), () =>
                {
                    // The index is read in the delete callback, before the reload. Selection then
                    // moves up by one: deleting row 3 selects row 2. Deleting row 0 asks for -1,
                    // and if that throws, the catch selects 0.
                    var row = Form.grid.SelectedRowIndex;
                    //将表格窗体的数据刷新
                    Service.GetSourceList(queryParams, result =>
                    {
                        Form.grid.Refresh(result);
                        Form.grid.Dispatcher.BeginInvoke(() =>
                        {
                            if (Form.grid.RecordCount > 0)
                            {
                                try
                                {
                                    Form.grid.SelectedRowIndex = row-1;
                                }
                                catch (Exception)
                                {
                                    Form.grid.SelectedRowIndex = 0;
                                }
                            }
                        });
                    });
                });

            });
        }
        #endregion
        #endregion
        /// <summary>
        /// Set by Initialize from the query parameters. It picks the grid columns, the add button's
        /// visibility and the delete key's mode.
        /// </summary>
        private string cMode = "";
        /// <summary>
        /// Set by Initialize. It chooses between the management layout and the picking layout, and
        /// what the update button does.
        /// </summary>
        private bool ShowButton = false;
        #region 自动生成的代码
        #region 构造函数
        /// <summary>
        /// Wraps an existing form instance by passing it to the base class.
        /// </summary>
        public FixedAssetBaseOptionAction(FixedAssetBaseOptionForm form) : base(form) { }

        /// <summary>
        /// Parameterless constructor. The form then comes from CreateForm.
        /// </summary>
        public FixedAssetBaseOptionAction() { }
        #endregion

        #region 创建form实例
        /// <summary>
        /// 创建form对象
        /// </summary>
        /// <returns>返回创建的Form实例对象</returns>
        protected override FixedAssetBaseOptionForm CreateForm() {
            // Builds the form from its GAML layout file, given by a path relative to the module.
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<FixedAssetBaseOptionForm>("PAManage/BusinessManage/FixedAssetBaseOption.gaml");
        }
        #endregion
        #endregion
    }
}
