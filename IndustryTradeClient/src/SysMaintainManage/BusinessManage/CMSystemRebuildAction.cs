/*
 * Collects system rebuild options from the form's checkboxes into public integer fields, with one
 * change handler per group. After a second confirmation it sends all nine values to the service.
 * Initialize shows or hides option groups by version, and the click handlers on the two order
 * checkboxes keep chkOrders from being checked without chkCheckedOrders. On success the app
 * navigates to Main.gaml and this form closes; an error code from the service only shows its
 * message.
 */
using System;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    /// <summary>
    ///  表单逻辑类
    /// </summary>
    public class CMSystemRebuildAction : PageAction<CMSystemRebuildForm, CMSystemRebuildServiceProxy>
    {
        public CMSystemRebuildAction(CMSystemRebuildForm form)
            : base(form)
        {
        }

        public CMSystemRebuildAction()
        {
        }

        protected override CMSystemRebuildForm CreateForm()
        {
            return GamlReader.LoadForm<CMSystemRebuildForm>("SysMaintainManage/BusinessManage/CMSystemRebuild.gaml");
        }

        /// <summary>初始化描述</summary>
        /// <remarks>页面操作初始化，此函数由页面调用管理自动调用</remarks>
        public override void Initialize()
        {
            base.Initialize();

            Check();
        }

        #region 用来接收参数的变量
        //期初
        public int clearStart = 1;
        /// <summary>
        /// clearStart and clearDraft hold 1 while their checkbox is clear and -1 when it is
        /// checked, so the defaults match the unchecked state.
        /// </summary>
        public int clearDraft = 1;

        //单据
        public int orderStore = 1;
        /// <summary>
        /// cash follows chkGMData the same way, -1 when checked and 1 when clear; orderStore is set
        /// by DoOrdersChange.
        /// </summary>
        public int cash = 1;
        //待办
        public int Apply = 3;
        /// <summary>
        /// Apply, Task and Msg use 0 for all or both sub-options, 1 for the undone or unread option
        /// alone, 2 for the done or read option alone, and 3 for none; Schedule uses only 0 and 3,
        /// and all four start at 3.
        /// </summary>
        public int Task = 3;
        public int Msg = 3;
        public int Schedule = 3;

        //成本调价跟踪表
        public int priceTrack = 0;

        #endregion

        /// <summary>
        /// 系统清空时的细分
        /// </summary>
        private void Check()
        {
            // The GM main version shows gm and hides cmsq. Otherwise, QINHAI hides GmManager and
            // the draft checkbox but leaves gm and cmsq as loaded, and any other edition shows
            // cmsq and hides gm.
            if (VersionSystem.PubMainVersion == "GM")
            {
                Form.cmsq.IsVisible = false;
                Form.gm.IsVisible = true;

            }
            else
            {
                if (VersionSystem.PubVersion2 == (int)EnumVersion2.QINHAI)
                {
                    Form.GmManager.IsVisible = false;
                    Form.chkDraft.IsVisible = false;
                }
                else
                {
                    Form.gm.IsVisible = false;
                    Form.cmsq.IsVisible = true;
                }
            }

        }

        /// <summary>
        /// 期初checktox改变时
        /// </summary>
        internal void DoIniDataChange(object sender, EventArgs e)
        {
            if (Form.chkIniData.IsChecked)
            {
                clearStart = -1;
            }
            else
                clearStart = 1;
        }

        /// <summary>
        /// 期初草稿改变时
        /// </summary>
        internal void DoDraftChange(object sender, EventArgs e)
        {
            if (Form.chkDraft.IsChecked)
            {
                clearDraft = -1;
            }
            else
                clearDraft = 1;
        }

        /// <summary>
        /// 单据
        /// </summary>
        internal void DoOrdersChange(object sender, EventArgs e)
        {
            // chkOrders takes precedence, giving -2; -1 means only chkCheckedOrders is checked,
            // and 1 means neither. The last test always holds once the first two fail.
            if (Form.chkOrders.IsChecked)
            {
                orderStore = -2;
            }
            else if (Form.chkCheckedOrders.IsChecked)
            {
                orderStore = -1;
            }
            else if (!Form.chkOrders.IsChecked && !Form.chkCheckedOrders.IsChecked)
            {
                orderStore = 1;
            }
        }

        /// <summary>
        /// 资金模块菜单数据
        /// </summary>
        internal void DoGMDataChange(object sender, EventArgs e)
        {
            if (Form.chkGMData.IsChecked)
            {
                cash = -1;
            }
            else
                cash = 1;
        }

        /// <summary>
        /// 执行系统重建按钮事件
        /// </summary>
        internal void btnOKClick(System.Object sender, System.EventArgs e)
        {
            // Nothing reaches the service until the user confirms; Cancel closes the form without
            // rebuilding.
            MessageCommonBox.ConfirmOKCancel("请再次确认‘系统重建’。", (bool isOk) =>
                {
                    if (isOk)
                        Service.SystemRebuildProc(clearStart, clearDraft, orderStore, cash, Apply, Task, Msg, Schedule, priceTrack,
                                retHash =>
                                {
                                    // A negative errCode shows the server's message and leaves the
                                    // form open.
                                    if (retHash.GetValue<int>("errCode") < 0)
                                        MessageBox.Show(retHash.GetValue<string>("errMsg"));
                                    else
                                    {
                                        string message = "系统重建已正确完成，确认退出。";
                                        MessageBox.Show(message, () =>
                                        {
                                            // After the message is dismissed the dialog is
                                            // confirmed, the app navigates to Main.gaml with show
                                            // set to false, and the form closes.
                                            Form.DoOk();
                                            IHashObject queryParams = new HashObject();
                                            queryParams["show"] = false;
                                            PageManager.Navigate("Main.gaml", queryParams);
                                            Form.Close();
                                        });
                                    }
                                });
                    else
                        Form.Close();
                });
        }

        /// <summary>
        /// 打开系统重建的帮助文档
        /// </summary>
        internal void HClick(System.Object sender, System.EventArgs e)
        {
            AppUtils.ExecHelp("文件/系统重建", false);
        }

        #region  改变单选按钮组的值

        /// <summary>
        /// 改变“公共信息”单选按钮组的值
        /// </summary>
        internal void DoApplyChange(System.Object sender, System.EventArgs e)
        {

            // Checking both sub-options counts the same as checking all and gives 0; Task and Msg
            // follow the same mapping.
            if (Form.chkAllApply.IsChecked || ((Form.chkApplyUnDone.IsChecked) && (Form.chkApplyDone.IsChecked)))
            {
                Apply = 0;
            }
            else if (Form.chkApplyUnDone.IsChecked)
            {
                Apply = 1;
            }
            else if (Form.chkApplyDone.IsChecked)
            {
                Apply = 2;
            }
            else
            {
                Apply = 3;
            }
        }

        /// <summary>
        /// 改变“公共信息”单选按钮组的值
        /// </summary>
        internal void DoTaskChange(System.Object sender, System.EventArgs e)
        {

            if (Form.chkAllTask.IsChecked || ((Form.chkTaskUnDone.IsChecked) && (Form.chkTaskDone.IsChecked)))
            {
                Task = 0;
            }
            else if (Form.chkTaskUnDone.IsChecked)
            {
                Task = 1;
            }
            else if (Form.chkTaskDone.IsChecked)
            {
                Task = 2;
            }
            else
            {
                Task = 3;
            }
        }

        /// <summary>
        /// 改变“公共信息”单选按钮组的值
        /// </summary>
        internal void DoMsgChange(System.Object sender, System.EventArgs e)
        {

            if (Form.chkAllMsg.IsChecked || ((Form.chkMsgUnRead.IsChecked) && (Form.chkMsgRead.IsChecked)))
            {
                Msg = 0;
            }
            else if (Form.chkMsgUnRead.IsChecked)
            {
                Msg = 1;
            }
            else if (Form.chkMsgRead.IsChecked)
            {
                Msg = 2;
            }
            else
            {
                Msg = 3;
            }
        }

        /// <summary>
        /// 改变“公共信息”单选按钮组的值
        /// </summary>
        internal void DoScheduleChange(System.Object sender, System.EventArgs e)
        {

            // Schedule has no sub-options: 0 when all is checked, otherwise 3.
            if (Form.chkAllSchedule.IsChecked)
                Schedule = 0;
            else
                Schedule = 3;
        }

        /// <summary>
        /// 审核过、未审核过的选择
        /// </summary>
        internal void DoOrdersClick(System.Object sender, System.EventArgs e)
        {
            // Checking chkOrders also checks chkCheckedOrders, and DoCheckedOrdersClick clears
            // chkOrders when chkCheckedOrders is cleared, so these handlers never leave chkOrders
            // checked alone.
            if (Form.chkOrders.IsChecked)
                Form.chkCheckedOrders.IsChecked = true;
        }

        /// <summary>
        /// 审核过、未审核过的选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoCheckedOrdersClick(System.Object sender, System.EventArgs e)
        {
            if (!Form.chkCheckedOrders.IsChecked)
                Form.chkOrders.IsChecked = false;
        }

        #endregion

        #region 成本调价跟踪表
        internal void DoPriceTrackChange(System.Object sender, System.EventArgs e)
        {
            // priceTrack is 0 when checked and 1 when clear, and it starts at 0, the same as
            // checked.
            if (Form.chkPriceTrack.IsChecked)
                priceTrack = 0;
            else
                priceTrack = 1;
        }

        #endregion
    }
}
