/*
 * Runs the foreign currency page, which has a currency grid (gridset) and a grid of the selected
 * currency's exchange rates (gridExchangeRate). "NotTc" picks the mode. In edit mode the select
 * button is hidden and Enter opens the currency editor. In select mode, picking a currency hands
 * it back to the caller as a BaseInfo. Currency add, edit and delete go through a modal
 * MoneySetAction plus the service, and rate edits go through ExchangeRateSetAction after a
 * server-side existence check. After each change the pager refreshes and the rate grid reloads for
 * the selected row through asynchronous GetWBRateData callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using CommonServer.Selector.Proxy;
using Carpa.Net;
using ClientCommonLibrary.Common;
using System.ComponentModel;
using CommonClient.BaseTypeInfo;
using MessageBox = Galbenia.Windows.Common.MessageBox;


namespace CommonClient.Selector
{
    public class UseForeignCurrencyAction :
        PageAction<UseForeignCurrencyForm, UseForeignCurrencyServiceProxy>
    {
        /// <summary>
        /// Passed back through Form.retRecords by DoSelectClick, and each selection appends one
        /// entry.
        /// </summary>
        protected List<BaseInfo> retRecords = new List<BaseInfo>();
        /// <summary>
        /// Defaults to true, so a page opened without parameters stays in edit mode.
        /// </summary>
        protected bool isnotTc = true;
        private bool showStandard = false;

        public UseForeignCurrencyAction(UseForeignCurrencyForm form)
            : base(form) { }

        public UseForeignCurrencyAction() { }

        protected override UseForeignCurrencyForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<UseForeignCurrencyForm>(
                "Selector/UseForeignCurrency.gaml");
        }

        public override void Initialize()
        {

            base.Initialize();
            // NotTc is read only when some page parameter was supplied.
            if (PageParams.Count > 0)
                isnotTc = PageParams.GetValue<bool>("NotTc"); //账务初始化直接修改外币
            if (isnotTc)
            {
                Form.btnSelect.IsVisible = false;
            }
            // Checks that the current year lies within 1900–2099 before the key and Enter handlers
            // are wired.
            UIUtils.CheckError(AppUtils.ToInt32(GlobalStaticParams.CurrentYear) < 1900
                            || AppUtils.ToInt32(GlobalStaticParams.CurrentYear) > 2099, "您输入的汇率年份不正确，不能小于1900年或大于2099年。");
            Form.gridset.RowEnterPress += new EventHandler<CancelEventArgs>(gridset_RowEnterPress);
            Form.gridExchangeRate.RowEnterPress += new EventHandler<CancelEventArgs>(gridExchangeRate_RowEnterPress);
            Form.KeyDown += new KeyEventHandler(DoFormKeyDown);
        }

        private void DoFormKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape) Form.DoCancel();
        }

        /// <summary>
        /// datagrid控件，回车键或双击即完成各种功能
        /// </summary>
        private void gridExchangeRate_RowEnterPress(object sender, CancelEventArgs e)
        {
            // Enter on a rate row edits that rate only when the isallowWb flag on the form is
            // true.
            if (Convert.ToBoolean(Form.isallowWb.Value))
                DoOnRowDoubleClick(sender, e);
        }

        /// <summary>
        /// datagrid控件，回车键或双击即完成各种功能
        /// </summary>
        private void gridset_RowEnterPress(object sender, CancelEventArgs e)
        {
            if (Form.gridset.SelectedRowData == null)
                return;

            // In select mode Enter returns the currency. In edit mode it opens the editor for the
            // selected row, and only when foreign currency is allowed.
            if (!isnotTc)
                DoSelectClick(sender, e);
            else
            {
                if (Convert.ToBoolean(Form.isallowWb.Value))
                {
                    CallMoneySet(false);
                }
            }
        }

        /// <summary>
        /// Used as the pager refresh callback. It moves the selection to the first row and loads
        /// that currency's rates asynchronously, and on an empty list it clears the rate grid.
        /// </summary>
        private void RefreshGridSet()
        {
            System.Collections.IList lst = Form.gridset.DataSource;
            if (lst.Count > 0)
            {
                Form.gridset.SelectedRowIndex = 0;
                IHashObject data = Form.gridset.SelectedRowData;
                Service.GetWBRateData(data.GetValue<int>("foreignid"), data.GetValue<string>("name"), delegate(System.Collections.IList result)
                    {
                        Form.gridExchangeRate.DataSource = result;
                    });
            }
            else
                Form.gridExchangeRate.DataSource = null;
        }

        internal void DoAddClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");

            // Adding starts the editor from an empty HashObject instead of the selected row.
            CallMoneySet(true);
        }


        internal void DoUpdateClick(object sender, EventArgs e)
        {
            if (Form.gridset.SelectedRowData == null)
                return;
            // The standard currency cannot be edited here. DoOnSelctionChange also disables the
            // edit buttons for it.
            if (Form.gridset.SelectedRowData.GetValue<bool>("standard"))
                return;
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");

            // The row position is captured so that the same position is selected again after the
            // refresh.
            var index = Form.gridset.SelectedRowIndex;
            var action = new MoneySetAction();
            action.PageParams["IsAdd"] = false;
            action.PageParams["DataRow"] = Form.gridset.SelectedRowData;
            action.Form.ShowModal();
            // The handler runs only when the editor confirms. It reloads the current pager data,
            // reselects the saved index and fetches that currency's rates.
            action.Form.Ok += delegate(object sender1, CancelEventArgs e1)
            {
                Form.gridset.Pager.Refresh(() =>
                        {
                            if (Form.gridset.DataSource.Count > 0)
                            {
                                Form.gridset.SelectedRowIndex = index;
                                IHashObject data = Form.gridset.SelectedRowData;
                                Service.GetWBRateData(data.GetValue<int>("foreignid"), data.GetValue<string>("name"), delegate(System.Collections.IList result)
                                {
                                    Form.gridExchangeRate.DataSource = result;
                                });
                            }
                            else
                                Form.gridExchangeRate.DataSource = null;
                        });
            };

        }

        /// <summary>
        /// Shared by Add and by Enter in edit mode. After a confirmed save it refreshes through
        /// RefreshGridSet, which returns the selection to the first row rather than the edited one.
        /// </summary>
        void CallMoneySet(bool isAdd)
        {
            var action = new MoneySetAction();
            action.PageParams["IsAdd"] = isAdd;
            action.PageParams["DataRow"] = isAdd ? new HashObject() : Form.gridset.SelectedRowData;
            action.Form.ShowModal();
            action.Form.Ok += delegate(object sender1, CancelEventArgs e1)
            {
                Form.gridset.Pager.Refresh(
                    RefreshGridSet
                    );
            };
        }

        internal void DoDeleteClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");

            if (Form.gridset.SelectedRowData == null)
                return;
            MessageBox.ConfirmOk("数据删除后不能恢复,请确认删除！", delegate
            {
                // The index is taken inside the confirmation so that the neighbouring row can be
                // selected after the page reloads.
                var index = Form.gridset.SelectedRowIndex;
                Service.Delete(Form.gridset.SelectedRowData, delegate(bool result)
                {
                    // In select mode, a deleted currency whose id is still held in the parent
                    // AtypeInfoForm's foreign currency box is cleared from it. SelectedRowData
                    // still points at the deleted row here because the grid has not been refreshed
                    // yet.
                    if (!isnotTc)
                    {
                        var id = Form.gridset.SelectedRowData.GetValue<int>("foreignid");
                        if (Form.ParentForm is AtypeInfoForm)
                        {
                            var tt = (Form.ParentForm as AtypeInfoForm).txtForeignCurrency;
                            if (tt != null)

                                if (!tt.Value.ToString().Equals(""))
                                    if (id == AppUtils.ToInt32(tt.Value))
                                    {
                                        tt.Text = "";
                                        tt.Value = "";
                                    }
                        }
                    }

                    // Reloads the current page and keeps the old position. If the list got
                    // shorter, it moves to the last row instead. For example, index 4 with 4
                    // records left selects row 3.
                    Form.gridset.Pager.RefreshPage(Form.gridset.Pager.PageIndex, delegate()
                    {
                        System.Collections.IList lst = Form.gridset.DataSource;
                        if (lst.Count > 0)
                        {


                            if (index < Form.gridset.RecordCount)
                                Form.gridset.SelectedRowIndex = index;

                            else if (Form.gridset.RecordCount > 0)
                                Form.gridset.SelectedRowIndex = Form.gridset.RecordCount - 1;

                            IHashObject data = Form.gridset.SelectedRowData;

                            Service.GetWBRateData(data.GetValue<int>("foreignid"), data.GetValue<string>("name"), delegate(System.Collections.IList r)
                            {
                                Form.gridExchangeRate.DataSource = r;
                            });
                        }
                        else
                            Form.gridExchangeRate.DataSource = null;
                    });
                });
            });
        }

        /// <summary>
        /// Before the rate editor opens, the server confirms the currency still exists. If another
        /// user has removed it, a message is shown and the currency list refreshes.
        /// </summary>
        internal void DoUpdateRateClick(object sender, EventArgs e)
        {
            if (Form.gridExchangeRate.SelectedRowData == null)
                return;
            if (Form.gridset.SelectedRowData.GetValue<bool>("standard"))
                return;
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");

            var index = Form.gridExchangeRate.SelectedRowIndex;
            var id = Form.gridset.SelectedRowData.GetValue<int>("foreignid");
            var name = Form.gridset.SelectedRowData.GetValue<string>("name");
            //调用webService检查该币种和汇率是不是已经被其他人删除
            Service.CheckIsWbDelete(id, name, delegate(bool ok)
            {
                if (!ok)
                {
                    string msg = string.Format("外币【{0}】已经被其他用户删除,请检查。", name);

                    MessageBox.Show(msg,
                        delegate()
                        {
                            Form.gridset.Pager.Refresh(RefreshGridSet);
                        });
                }
                else
                {
                    // The editor title is built as "name（flat）" and receives the selected rate
                    // row.
                    ExchangeRateSetAction action = new ExchangeRateSetAction();
                    action.PageParams["Name"] = Form.gridset.SelectedRowData.GetValue<string>("name")
                    + "（" + Form.gridset.SelectedRowData.GetValue<string>("flat") + "）";
                    action.PageParams["DataRow"] = Form.gridExchangeRate.SelectedRowData;
                    action.Form.ShowModal();
                    action.Form.Ok += delegate(object sender1, CancelEventArgs e1)
                    {
                        // After a confirmed edit the rates reload. The old rate index is restored
                        // through Dispatcher.BeginInvoke, so it is applied after the grid has
                        // taken the new data source.
                        Service.GetWBRateData(id, name, delegate(System.Collections.IList list)
                        {
                            Form.gridExchangeRate.DataSource = list;
                            Form.Dispatcher.BeginInvoke(delegate()
                            {
                                Form.gridExchangeRate.SelectedRowIndex = index;
                            });
                        });
                    };
                }
            });
        }

        /// <summary>
        /// Builds the returned record. TypeId is foreignid as a string, FullName is the name, and
        /// Comment is "1" for the standard currency and "0" otherwise. The form then closes with
        /// OK.
        /// </summary>
        internal void DoSelectClick(object sender, EventArgs e)
        {
            if (Form.gridset.SelectedRowData == null)
                return;

            BaseInfo bf = new BaseInfo();
            bf.TypeId = Form.gridset.SelectedRowData.GetValue<string>("foreignid");
            bf.FullName = Form.gridset.SelectedRowData.GetValue<string>("name");
            bf.Comment = Form.gridset.SelectedRowData.GetValue<bool>("standard") ? "1" : "0";
            retRecords.Add(bf);
            Form.retRecords.Value = retRecords;

            Form.DoOk(); 
        }

        /// <summary>
        /// A double-click on a currency returns it in select mode. In edit mode it opens the editor
        /// only while the update button is visible.
        /// </summary>
        internal void DoSetDoubleClick(object sender, EventArgs e)
        {
            if (!isnotTc)
                DoSelectClick(sender, e);
            else
            {
                if (Form.btnupdate.IsVisible)
                    DoUpdateClick(sender, e);
            }
        }


        internal void DoCloseCheck(object sender, EventArgs e)
        {
            Form.Close();
        }


        /// <summary>
        /// Applies the same isallowWb gate as the Enter handler before a rate can be edited.
        /// </summary>
        internal void DoOnRowDoubleClick(object sender, EventArgs e)
        {

            if (Form.gridExchangeRate.SelectedRowData == null)
                return;
            if (!Convert.ToBoolean(Form.isallowWb.Value))
                return;
            DoUpdateRateClick(sender, e);
        }

        /// <summary>
        /// Selecting a currency sets the update, delete and rate buttons from its standard flag and
        /// reloads its rates.
        /// </summary>
        internal void DoOnSelctionChange(object sender, EventArgs e)
        {
            if (Form.gridset.SelectedRowData == null)
                return;

            IHashObject data = Form.gridset.SelectedRowData;
            var name = data.GetValue<string>("name");
            Form.btnupdate.IsEnabled = !data.GetValue<bool>("standard");
            Form.btndelete.IsEnabled = Form.btnupdate.IsEnabled;
            Form.btnUpdateRate.IsEnabled = Form.btnupdate.IsEnabled;
            Service.GetWBRateData(data.GetValue<int>("foreignid"), name, delegate(System.Collections.IList result)
            {
                // A null result means the currency no longer exists, so the user is told and the
                // list is refreshed.
                if (result == null)
                {
                    string msg = string.Format("外币【{0}】已经被其他用户删除，请点击确定刷新数据。", name);
                    MessageBox.Show(msg,
                        delegate()
                        {
                            Form.gridset.Pager.Refresh(RefreshGridSet);
                        });
                }
                else
                {
                    Form.gridExchangeRate.Clear();
                    // An empty rate list for the current year offers to create a rate template.
                    // InsertWBRateData returns the new rows, which are shown in the grid.
                    if (result.Count == 0)
                    {
                        var msg = string.Format("系统还没有{0}{1}年的汇率数据。\r\n如果您需要添加汇率模板，请按[确定]按钮。\r\n如果您不需要添加汇率模板，请按[取消]按钮退出。", name, GlobalStaticParams.CurrentYear);
                        MessageBox.Confirm(msg, delegate(bool Ok)
                        {
                            if (Ok)
                                Service.InsertWBRateData(Form.gridset.SelectedRowData.GetValue<int>("foreignid"), name, delegate(System.Collections.IList list)
                                {

                                    Form.gridExchangeRate.DataSource = list;
                                });
                        });
                    }
                    else
                        Form.gridExchangeRate.DataSource = result;
                }
            });


        }
        internal void HClick(object sender, EventArgs e)
        {
            // Opens the help topic for the foreign currency settings page.
            AppUtils.ExecHelp("账务初始化/外币设置", false);
        }

        /// <summary>
        /// Closes through DoCancel, while DoCloseCheck calls Form.Close directly.
        /// </summary>
        internal void DoCloseClick(object sender, EventArgs e)
        {
            Form.DoCancel();
        }


    }
}
