/*
 * Lets the user pick one icon from a form of icon buttons and hands that icon's image path back to
 * the caller. DoButtonClick keeps at most one button checked by unchecking the previously
 * remembered SelectButton before checking the clicked one. DoSelectClick requires a selection,
 * copies that button's ImageUrl into SelectImage and then closes the form as OK, so SelectImage is
 * only filled on the OK path. DoCloseClick closes the form as cancelled and leaves SelectImage
 * untouched.
 */
using System;
using Carpa.Net;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

using IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo.Proxy;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Common;

namespace IndustryTradeClient.WorkTable.BusinessManage.OABaseInfo
{
    public class MySoftWareEditAction : PageAction<MySoftWareEditForm, MySoftWareEditServiceProxy>
    {
        //选中的按钮
        private CMCustomButton2 SelectButton;
        //选择图标路径
        public string SelectImage;

        #region 初始化
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            //首次加载时选中button按钮为空
            SelectButton = null;
        } 
        #endregion

        #region 事件
        #region 图标按钮点击
        /// <summary>
        /// 图标按钮点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoButtonClick(object sender, EventArgs e)
        {
            // On the first click there is no earlier button to uncheck.
            if (SelectButton != null)
                //取消选择样式
                SelectButton.IsCheck = false;
            (sender as CMCustomButton2).IsCheck = true;
            SelectButton = (sender as CMCustomButton2);
        } 
        #endregion

        /// <summary>
        /// 选择按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoSelectClick(object sender, EventArgs e)
        {
            // The null test comes before ImageUrl is read, so the user must click an icon before
            // confirming.
            UIUtils.CheckError(SelectButton == null, "请选择一个图标。");

            // SelectImage is set before DoOk so that a handler attached to the form's Ok event
            // sees the chosen path.
            SelectImage = SelectButton.ImageUrl;

            Form.DoOk();
        } 

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoCloseClick(object sender, EventArgs e)
        {
            Form.DoCancel();
        } 
        #endregion

        public MySoftWareEditAction(MySoftWareEditForm form)
            : base(form)
        {
        }

        public MySoftWareEditAction()
        {

        }

        protected override MySoftWareEditForm CreateForm()
        {
            // The layout comes from this gaml resource path, so the form and its buttons have to
            // be defined there.
            return GamlReader.LoadForm<MySoftWareEditForm>("WorkTable/BusinessManage/OABaseInfo/MySoftWareEdit.gaml");
        }
    }
}
