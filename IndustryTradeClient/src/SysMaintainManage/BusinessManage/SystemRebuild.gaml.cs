/*
 * Collects the options for a system rebuild and, after the user confirms, sends them to the server
 * in one call. The checkbox and dropdown handlers store their values in the public fields.
 * btnOKClick passes those fields, plus the selected indexes of four dropdowns, to
 * SystemRebuildProc. After a successful rebuild it navigates to Main.gaml with show set to false
 * and closes the form. Check shows or hides the panel and the buttons depending on the version
 * values.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Carpa.Net;
using ClientCommonLibrary;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;
using IndustryTradeServer;
using System.Windows.Controls;
using System.Web;
using Galbenia.Windows.Controls.Extensions;
using CommonClient.Selector;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{ 
    public class SystemRebuildAction : PageAction<SystemRebuildForm,SystemRebuildServiceProxy>
    {
        /// <summary>
        /// DoClearStartChange sets this to 1 while the checkbox is checked and to -1 otherwise; it
        /// is sent as the first rebuild argument.
        /// </summary>
        public int clearStart = -1;//清空开始启用日期为-1 清空 1不清空
        public int clearDraft = -1;//清空草稿信息
        /// <summary>
        /// Holds the dropdown value converted to an integer by DdlChange; -1 until the dropdown
        /// changes.
        /// </summary>
        public int orderStore = -1;//清空客户单位排序
        /// <summary>
        /// Set from ddlSelectionCash by DdlChangeCash; stays 0 if that dropdown is never changed.
        /// </summary>
        public int cash = 0;//现金流量
        public SystemRebuildAction(SystemRebuildForm form)
            :base(form)
        {
        }
        public SystemRebuildAction()
        {

        }
        //初始化
        public override void Initialize()
        {
            base.Initialize();
            Form.cmsq.Url = CommonFunc.GetSYSImageName("zt1副本.png", true);//企业日
            // Must run after the image URL is set, because it may hide the cmsq control that shows
            // it.
            Check();
            
        }

        private void Check()//检测
        {
            // In the GM branch the gm control is shown and the clearing panel is hidden; in the
            // 880 branch the gm and cmsq visibility are left as they are.
            if (VersionSystem.PubMainVersion == "GM")
            {
                //清除客户单位界面及按钮隐藏
                Form.hpnlCmsq.IsVisible = false;
                Form.cmsq.IsVisible = false;

                //重建  核算包 按钮显示
                Form.gm.IsVisible = true;
            }
            else
            {
                //初始化及清除 清除客户单位界面及按钮显示
                if (VersionSystem.PubVersion2 == 880)
                {
                    Form.hpnlCmsq.IsVisible = false;
                    Form.ckbClearDraft.IsVisible = false;//删除草稿信息按钮隐藏
                }
                else
                {
                    Form.hpnlCmsq.IsVisible = true;

                    //重建  核算包 按钮隐藏
                    Form.gm.IsVisible = false;
                    //初始化及清除 清除客户单位按钮显示
                    Form.cmsq.IsVisible = true;
                }
            }
        }


        internal void DoClearStartChange(object sender, EventArgs e)
        {
            if (Form.ckbClearStart.IsChecked)
            {
                clearStart = 1;
            }
            else
                clearStart = -1;
        }

        internal void DoClearDraftChange(object sender, EventArgs e)
        {
            if (Form.ckbClearDraft.IsChecked)
            {
                clearDraft = 1;
            }
            else
                clearDraft = -1;
        }

        internal void DdlChange(object sender, EventArgs e)
        {
            string FSelection;
            FSelection = Form.ddlSelection.Value.ToString();
            // The selected value is converted to an integer with AppUtils.ToInt32 before it is
            // stored.
            orderStore = AppUtils.ToInt32(FSelection);
        }


        //确定按钮
        internal void btnOKClick(object sender, EventArgs e)
        {
            MessageCommonBox.ConfirmOKCancel("请再次确认《系统重建》。", isOk =>
            {
                //帐套管理 只有系统重建
                if (isOk)
                {
                    // The four dropdowns are sent by their selected index, not by their value,
                    // unlike the ordering and cash dropdowns.
                    Service.SystemRebuildProc(clearStart, clearDraft, orderStore, cash,Form.ddlApp.SelectedIndex,Form.ddlTast.SelectedIndex,Form.ddlInfo.SelectedIndex,Form.ddlCalendar.SelectedIndex, () =>
                    {
                        Galbenia.Windows.Common.MessageBox.Show("系统重建已正确完成，确认退出。", () =>
                        {
                            
                            Form.DoOk();
                            // After OK, the page navigates to Main.gaml with show set to false,
                            // then the form closes.
                            HashObject hash = new HashObject();
                            hash["show"] = false;
                            PageManager.Navigate("Main.gaml", hash);
                            Form.Close();
                            //退出系统
                            
                        });
                    });
                }
                else
                    Form.Close();
            });
        }
        //现金流量
        internal void DdlChangeCash(object sender, EventArgs e)
        {
            string FSelection;
            FSelection = Form.ddlSelectionCash.Value.ToString();
            cash= AppUtils.ToInt32(FSelection);
        }
        //帮助
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("文件/系统重建",false);        
        }

        protected override SystemRebuildForm CreateForm()
        {
            return GamlReader.LoadForm<SystemRebuildForm>("SysMaintainManage/BusinessManage/SystemRebuild.gaml");
        }
    }
}
