/*
 * Setup looks up four named controls and routes their events to a BillSearchResultAction. The
 * form's Loaded event goes to DoLoad and re.Click goes to DoClick. The RefreshClick and
 * ButtonClick events of de go to DoRefreshClick and DoButtonClick.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// 表单窗口
    /// </summary>
    public class BillSearchResultForm : Form
    {
        internal VBlock TopVB;
        internal SearchAll re;
        internal HPanel HP;
        internal SearchResultIndex de;
        protected override void InitializeAction()
        {
            // 获取由 XAML 解析器创建的内部控件的实例
            
            this.TopVB = base.GetControl<VBlock>("TopVB");
            this.re = base.GetControl<SearchAll>("re");
            this.HP = base.GetControl<HPanel>("HP");
            this.de = base.GetControl<SearchResultIndex>("de");

            // 为内部控件设置事件或操作的绑定
            BillSearchResultAction action = this.Action as BillSearchResultAction;
            base.Loaded += new System.EventHandler(action.DoLoad);
            this.re.Click += new System.EventHandler(action.DoClick);
            this.de.RefreshClick += new System.EventHandler(action.DoRefreshClick);
            this.de.ButtonClick += new System.EventHandler(action.DoButtonClick);
        }
    }
}
