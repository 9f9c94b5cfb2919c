/*
 * Saves the virtual store settings chosen in a checkbox list through the service; once the save
 * completes it keeps the saved value on the form and closes it with OK.
 */
using System;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.StockManage.Report.Proxy;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    ///  表单逻辑类
    /// </summary>
    public class VirtualStoreConfigAction : PageAction<VirtualStoreConfigForm, VirtualStoreConfigServiceProxy>
    {
        public VirtualStoreConfigAction(VirtualStoreConfigForm form)
            : base(form)
        {
        }

        public VirtualStoreConfigAction()
        {
        }

        protected override VirtualStoreConfigForm CreateForm()
        {
            return GamlReader.LoadForm<VirtualStoreConfigForm>("StockManage/Report/VirtualStoreConfig.gaml");
        }

        /// <summary>初始化描述</summary>
        /// <remarks>页面操作初始化，此函数由页面调用管理自动调用</remarks>
        public override void Initialize()
        {
            base.Initialize();
        }
      
        /// <summary>
        /// 执行 “确定” 按钮事件
        /// </summary>
        internal void DoOKClick(object sender,EventArgs e)
        {
            // The checkbox list value is cast to object[] and sent as it is; the hidden field
            // update, the success message and DoOk run only in the completion callback, after the
            // update returns.
            Service.UpdateVirtualStoreConfig((object[])Form.cblParams.Value, () =>
                {
                    Form.hidlist.Value = Form.cblParams.Value;//修改完成后，把数据赋给值，以便再打开时读取
                    MessageBox.Show("保存成功。");
                    Form.DoOk();
                });
        }
    }
}
