/*
 * Drives a fixed-asset list page that serves both opening-balance assets and later additions, with
 * the page parameter ib_Initial choosing the mode. The add, edit, copy and delete handlers first
 * check that the account set is a formal one and where the opening-period closing stands, through
 * the service proxy. Add, edit and copy then open FixAssetAdd.gaml as a modal detail form, passing
 * a hash of ReadOnly, IpubCode, ib_Initial, is_Mode and title. Once that form reports Ok, the grid
 * pager reloads with queryParams and the affected row is selected again by its vchcode. A vchcode
 * of 0 marks a total row, and edit and delete ignore it.
 */
using System;
using System.Windows;
using System.Windows.Browser;
using ClientCommonLibrary.Common;
using IndustryTradeServer.PAManage.BusinessManage.Proxy;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

namespace IndustryTradeClient.PAManage.BusinessManage
{
    /// <summary>
    /// 固定资产期初及增加
    /// </summary>
    public class FixedAssetBeginTimeAndBeMoreAction : FixedAssetBase<FixedAssetBeginTimeAndBeMoreForm, FixedAssetBeginTimeAndBeMoreServiceProxy>
    {
        #region --方法--

        public override void Initialize()
        {
            // Base initialization runs first so the form and its query parameters are in place
            // before the column check below.
            base.Initialize();
            
           
            // When the query parameter name is "ZCZJ", the stagename column is hidden.
            if (queryParams.GetValue<string>("name").Equals("ZCZJ"))
            {
                Form.grid.FindColumn("stagename").IsVisible = false;
            }
        }

        /// <summary>
        /// 显示固定资产详细资料
        /// </summary>
        /// <param name="baseParams"></param>
        private void ShowDetail(IHashObject baseParams)
        {
            // The vchcode is read before the Ok handler is attached, so the handler can reselect
            // that asset after the reload.
            var resultForm = PageManager.ShowModal(string.Format("{0}/PAManage/BusinessManage/FixAssetAdd.gaml", "IndustryTrade"), baseParams);
            int vchcode = baseParams.GetValue<int>("IpubCode", 0);
            resultForm.Ok += (sd, ed) =>
            {
                // The second argument is a callback passed to the refresh, so LocateInGrid is
                // handed the reloaded rows.
                Form.grid.Pager.Refresh(queryParams,
                    () => LocateInGrid(vchcode)); 
                };
        }

        internal void HClick(object sender, EventArgs e)
        {
            // Opens the help topic for this page by its path.
            AppUtils.ExecHelp("固定资产/业务处理/固定资产增加", false);
        }

        internal void btnAdd(object sender, EventArgs e)
        { 
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            // Each CheckError call gets the condition that blocks the action. In opening mode the
            // opening period must still be open, and in normal mode it must already be closed.
            if (PageParams.GetValue<bool>("ib_Initial"))
                UIUtils.CheckError(Service.CheckIniOver(), "期初已结账，不能增加期初固定资产。");
            else
                UIUtils.CheckError(!Service.CheckIniOver(), "期初结账后才能使用此功能。");

            IHashObject baseParams = new HashObject();

            baseParams["ReadOnly"] = false;
            // An IpubCode of 0 tells the detail form to create a new asset instead of loading one.
            baseParams["IpubCode"] = 0;
            baseParams["ib_Initial"] = PageParams.GetValue<bool>("ib_Initial");
            baseParams["is_Mode"] = PageParams.GetValue<string>("is_Mode");
            baseParams["title"] = "固定资产详细资料";
            ShowDetail(baseParams);
        }

        /// <summary>
        /// Opens the selected asset for editing. The open period, approval, depreciation and change
        /// or impairment states decide whether the form opens editable or read-only.
        /// </summary>
        internal void Update(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            IHashObject baseParams = new HashObject();//传入后台验证用的
            IHashObject selectedRowData = Form.grid.SelectedRowData;
            if (selectedRowData == null) return;
            int vchcode = selectedRowData.GetValue<int>("vchcode");
            if (vchcode == 0) return; //不允许修改合计行记录
            bool ib_Initial = PageParams.GetValue<bool>("ib_Initial");
            string is_Mode = PageParams.GetValue<string>("is_Mode");

            baseParams["ReadOnly"] = false;
            baseParams["IpubCode"] = vchcode;
            baseParams["ib_Initial"] = ib_Initial;
            baseParams["is_Mode"] = is_Mode;
            baseParams["title"] = "固定资产详细资料";
            // If the asset no longer exists, the user is asked whether to reload. Button index 1
            // ("取消") leaves the grid alone, and any other choice refreshes it.
            if (!Service.CheckGDExist(vchcode))
            {
                MessageBox.Ask("固定资产数据已变更，是否重新读取数据？", new string[] { "确定", "取消" }, (result) =>
                {
                    if (result == 1)
                        return;
                    Form.grid.Pager.Refresh(queryParams);
                });
                return;
            }
            //常规提示
            if (ib_Initial)
            {//期初 
                //期初已结账，不能修改期初固定资产。
                if (Service.CheckIniOver())
                {
                    // Once the opening period is closed, an opening asset can still be viewed, but
                    // only read-only and after the user confirms the message.
                    MessageBox.ConfirmOk("期初已结账，不能修改期初固定资产。", () =>
                    {
                        baseParams["ReadOnly"] = true;
                        ShowDetail(baseParams);
                    });
                    return;
                }
                else
                {
                    ShowDetail(baseParams);
                    return;
                }
            }
            else
            {//正常增加
                UIUtils.CheckError(!Service.CheckIniOver(), "期初结账后才能使用此功能。");
                // Three checks run in order. The first that matches sets ReadOnly and shows a
                // message whose callback opens the form read-only. Each later check first tests
                // ReadOnly, so it is skipped once ReadOnly is set. The form opens editable only
                // when none of them match.
                if (Service.CheckQz(is_Mode, selectedRowData.GetValue<int>("vchcode")))
                {
                    baseParams["ReadOnly"] = true;
                    MessageBox.Show("选择的固定资产已审核，签字或已计提折旧，资料不能修改。资产资料以只读方式打开。",
                        () => ShowDetail(baseParams));
                }
                if (!baseParams.GetValue<bool>("ReadOnly"))
                {
                    if (Service.CheckGDYZJ(vchcode))
                    {
                        baseParams["ReadOnly"] = true;
                        MessageBox.Show("选择的固定资产已折旧，资料不能修改。资产资料以只读方式打开。",
                            () => ShowDetail(baseParams));
                    }
                }
                if (!baseParams.GetValue<bool>("ReadOnly"))
                {
                    if (Service.CheckGDJZ(vchcode))
                    {
                        baseParams["ReadOnly"] = true;
                        MessageBox.Show("选择的固定资产变更或减值，资料不能修改。资产资料以只读方式打开。",
                            () => ShowDetail(baseParams));
                    }
                }
                // Reached with ReadOnly still false only when CheckQz, CheckGDYZJ and CheckGDJZ
                // all returned false.
                if (!baseParams.GetValue<bool>("ReadOnly"))
                    ShowDetail(baseParams);
            }

        }

        /// <summary>
        /// 删除操作可能存在的常规检查
        /// </summary>
        /// <param name="vchcode"></param>
        /// <param name="ib_Initial"></param>
        private void CheckGDCanDelete(int vchcode,bool ib_Initial)
        {
            // Mode-specific rules come first. Opening assets only need an open opening period.
            // Added assets need a closed opening period and must not be approved, cashier-signed
            // or changed.
            if (ib_Initial)
            {//期初
                //期初已结账，不能删除期初固定资产。
                UIUtils.CheckError(Service.CheckIniOver(), "期初已结账，不能删除期初固定资产。");
            }
            else
            {
                UIUtils.CheckError(!Service.CheckIniOver(), "期初结账后才能使用此功能。");
                UIUtils.CheckError(Service.CheckSH(vchcode), "选择的固定资产已审核，资料不能删除。");
                UIUtils.CheckError(Service.CheckCNQZ(vchcode), "选择的固定资产对应的凭证已经出纳签字，资料不能删除。");
                UIUtils.CheckError(Service.CheckGDChange(vchcode), "选择的固定资产已变更，资料不能删除。");
            }
            // These four usage checks apply in both modes: work process, work plan detail,
            // production task bill and task bill draft.
            UIUtils.CheckError(Service.CheckGDInWorkProcess(vchcode), "该固定资产在工序中被使用过，不能删除。");
            UIUtils.CheckError(Service.CheckGDInWorkPlanDetail(vchcode), "该固定资产在工序计划单中被使用过，不能删除。");
            UIUtils.CheckError(Service.CheckGDInSCBill(vchcode), "该固定资产被生产任务单选择过，不能删除。");
            UIUtils.CheckError(Service.CheckGDInSCBillDraft(vchcode), "该固定资产被任务单草稿选择过，不能删除。");
        }
        /// <summary>
        /// Deletes the selected asset. It runs the same existence check as edit, then
        /// CheckGDCanDelete, then asks for a final confirmation before calling the service.
        /// </summary>
        internal void Delete(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            IHashObject selectedRowData = Form.grid.SelectedRowData;
            if (selectedRowData == null) return;
            int vchcode = selectedRowData.GetValue<int>("vchcode"); //得到Id
            if (vchcode == 0) return; //不允许删除合计行记录
            if (!Service.CheckGDExist(vchcode))
            {
                MessageBox.Ask("固定资产数据已变更，是否重新读取数据？", new string[] { "确定", "取消" }, (result) =>
                {
                    if (result == 1)
                        return;
                    Form.grid.Pager.Refresh(queryParams);
                });
                return;
            }
            bool ib_Initial = PageParams.GetValue<bool>("ib_Initial");
            string is_Mode = PageParams.GetValue<string>("is_Mode");
            CheckGDCanDelete(vchcode, ib_Initial);
            MessageBox.ConfirmOk("数据删除后不能恢复，请确认删除。", () =>
            {
                // DeleteGD reports through a callback. A result of -102 means depreciation was
                // already taken, -1 means the delete failed, and the grid is reloaded afterwards.
                Service.DeleteGD(is_Mode,vchcode,"",result =>
                    {
                        UIUtils.CheckError(result == -102, "选择的固定资产已计提折旧，资料不能删除。");
                        UIUtils.CheckError(result == -1, "固定资产删除失败，可能需要先删除该固定资产对应的凭证信息。");
                        Form.grid.Pager.Refresh(queryParams);
                    });
            });
        }
        
        

        /// <summary>
        /// Scans the rows the grid currently holds in order, selects the first row whose vchcode
        /// matches and stops. If no row matches, the selection stays unchanged.
        /// </summary>
        private void LocateInGrid(int vchcode)
        {
            for (int i = 0; i < Form.grid.RowCount; i++)
            {
                IHashObject row = Form.grid.GetRowData(i);
                if (row.GetValue<int>("vchcode") == vchcode)
                {
                    Form.grid.SetSelectedRowIndex(i, true);
                    break;
                }
            }
        }

        /// <summary>
        /// Copies the selected asset through the same detail form. The open-period rules are those
        /// of add, with "copy" in the messages.
        /// </summary>
        internal void btnCopyClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            if (PageParams.GetValue<bool>("ib_Initial"))
                UIUtils.CheckError(Service.CheckIniOver(), "期初已结账，不能复制期初固定资产。");
            else
                UIUtils.CheckError(!Service.CheckIniOver(), "期初结账后才能使用此功能。");
            if (Form.grid.SelectedRowData == null) return;
            IHashObject baseParams = new HashObject();//传入后台验证用的

            int vchcode = Form.grid.SelectedRowData.GetValue<int>("vchcode");
            // Unlike edit and delete, this uses CheckIsdel, where true means the asset is gone and
            // triggers the reload prompt.
            if (Service.CheckIsdel(vchcode))
            {
                MessageBox.Ask("固定资产数据已变更，是否重新读取数据？", new string[] { "确定", "取消" }, (result) =>
                {
                    if (result == 1)
                        return;
                    Form.grid.Pager.Refresh(queryParams);
                });
                return;
            }

            baseParams["ReadOnly"] = false;
            baseParams["IpubCode"] = vchcode;
            baseParams["ib_Initial"] = PageParams.GetValue<bool>("ib_Initial");
            // Mode "C" is passed in place of the page's is_Mode, so the detail form receives the
            // mode "C" and the selected asset's vchcode as IpubCode.
            baseParams["is_Mode"] = "C";
            baseParams["title"] = "固定资产详细资料";

            Form ResultForm = PageManager.ShowModal(string.Format("{0}/PAManage/BusinessManage/FixAssetAdd.gaml", "IndustryTrade"), baseParams);
            ResultForm.Ok += (sd, ed) =>
            {
                Form.grid.Pager.Refresh(queryParams, () =>
                    {
                        // The detail form puts the new asset's vchcode into its PageParams as
                        // newVchcode, and that value is used to select the copy after the reload.
                        int newVchcode = ResultForm.PageParams.GetValue<int>("newVchcode");
                        LocateInGrid(newVchcode);
                    });
                // The success message is shown right after the refresh call, without waiting for
                // its callback.
                MessageBox.Show("已经成功复制。");
            };
        }
        /// <summary>
        /// Builds the action around a form that already exists.
        /// </summary>
        public FixedAssetBeginTimeAndBeMoreAction(FixedAssetBeginTimeAndBeMoreForm form)
            : base(form)
        { }

        /// <summary>
        /// Builds the action without a form. CreateForm below loads the form from its layout.
        /// </summary>
        public FixedAssetBeginTimeAndBeMoreAction()
        { }
        protected override FixedAssetBeginTimeAndBeMoreForm CreateForm()
        {

            // Loads the list page layout and returns it as the typed form.
            return GamlReader.LoadForm<FixedAssetBeginTimeAndBeMoreForm>("PAManage/BusinessManage/FixedAssetBeginTimeAndBeMore.gaml");
        }

        #endregion
    }

}
