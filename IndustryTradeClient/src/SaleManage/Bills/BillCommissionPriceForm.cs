/*
 * Gives the commission-price bill window's generated controls readable names, so the action class
 * can reach the grid, header editors, labels, images and panels through typed properties. Every
 * property is read-only and returns its underlying control. The only behaviour is the footer
 * handler, which picks the tab page from a toggle.
 */
#region using

using System;
using System.Windows;
using System.Windows.Controls;

using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;

using Carpa.Collections;
using Galbenia.Windows.Gaml;
using Galbenia.Windows;
using modules = Grasp.ModuleResources;

using CommonClient.Common;
using CommonClient.CommonBox;

using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using Grasp.IndustryTrade.Controls.CMControls;

using IndustryTradeClient.SaleManage.Bills.BillSelector;
#endregion

namespace IndustryTradeClient.SaleManage.Bills
{
    /// <summary>
    /// 佣金单开单窗体
    /// </summary>
    public partial class BillCommissionPriceForm : ParentForm
    {
        #region property

        #region main grid

        /// <summary>
        /// 主单据表格
        /// </summary>
        public CMXWGrid MainGrid
        {
            // The action uses this grid as its main bill grid for loading, saving and row editing.
            get { return this.gridxwm; }
        }

        #endregion

        #region foot grid

        /// <summary>
        /// The footer tab title and tab content controls are returned as plain ContentControl.
        /// </summary>
        public ContentControl tabTitle1
        {
            get { return this.idtabTitle1; }
        }

        public ContentControl tabItem1
        {
            get { return this.idtabItem1; }
        }

        #endregion

        #region panel

        /// <summary>
        /// The page footer panel is exposed as a StackPanelEx.
        /// </summary>
        public StackPanelEx plpageFooter
        {
            get { return this.pageheaderbarex; }
        }

        #endregion
        /// <summary>
        /// 单据日期
        /// </summary>
        public XWEditBase edtBillDate
        {
            // The date editor is typed as XWEditBase, so callers read and set it through Text.
            get { return this.xweditbase1; }
        }
        /// <summary>
        /// 单据编号
        /// </summary>
        public TextEdit edtBillNumber
        {
            get { return this.xwTextEdit; }
        }
        /// <summary>
        /// 往来单位
        /// </summary>
        public XWSelectorEdit edtBType
        {
            // The three selector editors each keep an id in Value and a name in Text. The action
            // keeps the two in step when loading and importing.
            get { return this.xwSelectorEdit1; }
        }
        /// <summary>
        /// 往来团体
        /// </summary>
        public XWSelectorEdit edtEType
        {
            get { return this.xwSelectorEdit2; }
        }
        /// <summary>
        /// 往来项目
        /// </summary>
        public XWSelectorEdit edtDType
        {
            get { return this.xwSelectorEdit3; }
        }
        /// <summary>
        /// 摘要
        /// </summary>
        public XWTextEdit edtSummary
        {
            get { return this.xwSummaryEdit; }
        }
        /// <summary>
        /// 用户自定义1
        /// </summary>
        public XWTextEdit edtUserDefined01
        {
            // These are the sixteen user-defined text editors. The action ties them in order to
            // title properties 01 to 16 and sets their labels.
            get { return this.xwUD01; }
        }
        /// <summary>
        /// 用户自定义2
        /// </summary>
        public XWTextEdit edtUserDefined02
        {
            get { return this.xwUD02; }
        }
        /// <summary>
        /// 用户自定义3
        /// </summary>
        public XWTextEdit edtUserDefined03
        {
            get { return this.xwUD03; }
        }
        /// <summary>
        /// 用户自定义4
        /// </summary>
        public XWTextEdit edtUserDefined04
        {
            get { return this.xwUD04; }
        }
        /// <summary>
        /// 用户自定义5
        /// </summary>
        public XWTextEdit edtUserDefined05
        {
            get { return this.xwUD05; }
        }
        /// <summary>
        /// 用户自定义6
        /// </summary>
        public XWTextEdit edtUserDefined06
        {
            get { return this.xwUD06; }
        }
        /// <summary>
        /// 用户自定义7
        /// </summary>
        public XWTextEdit edtUserDefined07
        {
            get { return this.xwUD07; }
        }
        /// <summary>
        /// 用户自定义8
        /// </summary>
        public XWTextEdit edtUserDefined08
        {
            get { return this.xwUD08; }
        }
        /// <summary>
        /// 用户自定义9
        /// </summary>
        public XWTextEdit edtUserDefined09
        {
            get { return this.xwUD09; }
        }
        /// <summary>
        /// 用户自定义10
        /// </summary>
        public XWTextEdit edtUserDefined10
        {
            get { return this.xwUD10; }
        }
        /// <summary>
        /// 用户自定义11
        /// </summary>
        public XWTextEdit edtUserDefined11
        {
            get { return this.xwUD11; }
        }
        /// <summary>
        /// 用户自定义12
        /// </summary>
        public XWTextEdit edtUserDefined12
        {
            get { return this.xwUD12; }
        }
        /// <summary>
        /// 用户自定义13
        /// </summary>
        public XWTextEdit edtUserDefined13
        {
            get { return this.xwUD13; }
        }
        /// <summary>
        /// 用户自定义14
        /// </summary>
        public XWTextEdit edtUserDefined14
        {
            get { return this.xwUD14; }
        }
        /// <summary>
        /// 用户自定义15
        /// </summary>
        public XWTextEdit edtUserDefined15
        {
            get { return this.xwUD15; }
        }
        /// <summary>
        /// 用户自定义16
        /// </summary>
        public XWTextEdit edtUserDefined16
        {
            get { return this.xwUD16; }
        }
        /// <summary>
        /// 审核状态图像
        /// </summary>
        public Image imgAudit
        {
            // The audit and bill-mark images are handed to base fields in SetControlRelation.
            get { return this.imageb1; }
        }
        /// <summary>
        /// 单据标记图像
        /// </summary>
        public Image imgBillMark
        {
            get { return this.image3; }
        }

        #region page Label

        /// <summary>
        /// 制单人Label
        /// </summary>
        public TextBlock lbInputName
        {
            // The maker, auditor and print count labels are TextBlocks. The action stores the
            // auditor and print count labels in base fields.
            get { return this.textblock9; }
        }

        /// <summary>
        /// 审核人Label
        /// </summary>
        public TextBlock lbAuditor
        {
            get { return this.textblock6; }
        }

        /// <summary>
        /// 打印次数
        /// </summary>
        public TextBlock lbPrintCount
        {
            get { return this.textblock10; }
        }

        #endregion
        #region  xbColumn

        /// <summary>
        /// 列配置字段集选择列表
        /// </summary>
        public CMXWColumnSelect columnSelect
        {
            // The column-configuration field-set selector is exposed for column setup.
            get { return this.xbColumn; }
        }
        #endregion
        #region CheckBox
        /// <summary>
        /// 勾选要一直显示批号录入框 复选框
        /// </summary>
        public CheckBox ckbShowPopTip
        {
            // The checkbox that keeps the batch-number entry box showing is stored as ckShowPopTip
            // in the action.
            get { return this.checkbox1; }
        }
        #endregion
        #region blkUserDefined
        /// <summary>
        /// 用户自定义块
        /// </summary>
        public ColumnPanel blkUserDefined
        {
            // This panel becomes the action's user-defined block in IniSetControl.
            get { return this.blockpanel19; }
        }
        #endregion
        #endregion

        /// <summary>
        /// PageLoad
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pgLoad(object sender, EventArgs e)
        {

        }

        #region ClickMethod

        //存货按钮
        private void bInvtory_Click(object sender, RoutedEventArgs e)
        {

        }
        //修订按钮
        private void bReversion_Click(object sender, RoutedEventArgs e)
        {

        }

       

        #endregion

        private void slipPageFooter_ResponsePanelHandle(object sender, RoutedEventArgs e)
        {
            // A checked tab1 shows tab page 0. An unchecked toggle, or an IsChecked of null, shows
            // page 1.
            tabControl1.SelectedIndex = tab1.IsChecked == true?0:1;
        }
    }
}
