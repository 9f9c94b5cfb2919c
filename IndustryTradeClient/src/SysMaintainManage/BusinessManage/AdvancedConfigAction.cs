/*
 * Backs a system-settings page where each control writes one numbered setting on the server. After
 * the save callback returns, the same value goes into the client's local settings cache through
 * GlobalStaticParams.SetOneSysCon. Two radio groups save their selected index as the value of
 * settings 171 and 174. Checkboxes share one handler, carry their setting number in Tag, and save
 * 1 or 0.
 */
using Carpa.Net;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;
using System;
using System.Windows;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    
    
    /// <summary>
    /// 界面行动控制类。
    /// </summary>
    public partial class AdvancedConfigAction : PageAction<AdvancedConfigForm, AdvancedConfigServiceProxy>
    {
        
        public override void Initialize()
        {
            base.Initialize();
        }
        
        internal void DobtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }
        
        internal void DoDefaultStockChange(object sender, EventArgs e)
        {
			// The selected radio index is the stored value, so reordering the options changes what
			// each saved value means.
			var nStats = Form.rbDefaultStock.SelectedIndex;
            // The local cache changes only inside the callback, after the server save returns.
            Service.SaveOneCon(171, nStats , delegate  
                                       {GlobalStaticParams.SetOneSysCon(171,nStats);});
        }
        
        /// <summary>
        /// 销售开单凭证汇总
        /// </summary>  
        internal void DoVoucherSummaryChange(object sender, EventArgs e)
        {
			var nStats = Form.rbVoucherSummary.SelectedIndex;
            Service.SaveOneCon(174, nStats , delegate  
            {GlobalStaticParams.SetOneSysCon(174, nStats);});
        }
        
        
        /// <summary>
        /// Senders other than a CheckBox are ignored. Tag must convert to the setting number.
        /// Checked saves 1 and unchecked saves 0.
        /// </summary>
        internal void DochkConfigClick(object sender, EventArgs e)
        {
            if (sender is CheckBox)
            {
                var checkBox = sender as CheckBox;
                var nStats = checkBox.IsChecked ? 1 : 0;
                var nConId = AppUtils.ToInt32(checkBox.Tag);
                Service.SaveOneCon(nConId, nStats, delegate
                    {
                        GlobalStaticParams.SetOneSysCon(nConId, nStats);
                    });
            }
        }

        public AdvancedConfigAction(AdvancedConfigForm form)
            : base(form)
        {
        }

        public AdvancedConfigAction()
        {
        }

        protected override AdvancedConfigForm CreateForm()
        {
            return GamlReader.LoadForm<AdvancedConfigForm>("SysMaintainManage/BusinessManage/AdvancedConfig.gaml");
        }
    }
}
