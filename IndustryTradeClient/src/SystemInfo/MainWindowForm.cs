/*
 * Looks up the main window's frame controls (layout blocks, images, text runs, three labels and
 * two popup menus) and connects the three labels to MainWindowAction. Every lookup runs before the
 * cast and the wiring, so all fields, including both popup menus, are set before any label click
 * can reach the action. Only the three labels get handlers here. The images, blocks and runs are
 * only held in internal fields, which any type in the same assembly can read.
 */
using System;
using Galbenia.Windows.Controls;
namespace IndustryTradeClient.SystemInfo
{
    /// <summary>
    /// 系统框架性界面
    /// </summary>
    public class MainWindowForm : Form
    {
#region 组件初始化定义

        /// <summary>
        /// gridBlock, topBlock1 and bottomBlock are GridBlocks, and leftVBlock, funcVBlock and
        /// childVBlock are VBlocks. None of them gets a handler here.
        /// </summary>
        internal Galbenia.Windows.Controls.GridBlock gridBlock;
        internal Galbenia.Windows.Controls.Image topImage1;
        internal Galbenia.Windows.Controls.Image logoImage;
        internal Galbenia.Windows.Controls.GridBlock topBlock1;
        internal Galbenia.Windows.Controls.Image topImage2;
        internal Galbenia.Windows.Controls.Run topRun;
        internal Galbenia.Windows.Controls.VBlock leftVBlock;
        internal Galbenia.Windows.Controls.Image leftImage1;
        internal Galbenia.Windows.Controls.Image navImage1;
        /// <summary>
        /// 功能类型的导航菜单集合
        /// </summary>
        internal Galbenia.Windows.Controls.VBlock funcVBlock;
        /// <summary>
        /// The fourteen images from buyImage to updateImage are looked up one by one, and none is
        /// given a Click handler in this class.
        /// </summary>
        internal Galbenia.Windows.Controls.Image buyImage;
        internal Galbenia.Windows.Controls.Image saleImage;
        internal Galbenia.Windows.Controls.Image stockImage;
        internal Galbenia.Windows.Controls.Image conImage;
        internal Galbenia.Windows.Controls.Image bookImage;
        internal Galbenia.Windows.Controls.Image expenseImage;
        internal Galbenia.Windows.Controls.Image storeImage;
        internal Galbenia.Windows.Controls.Image cashiImage;
        internal Galbenia.Windows.Controls.Image payImage;
        internal Galbenia.Windows.Controls.Image fixImage;
        internal Galbenia.Windows.Controls.Image guidImage;
        internal Galbenia.Windows.Controls.Image basisImage;
        internal Galbenia.Windows.Controls.Image sysImage;
        internal Galbenia.Windows.Controls.Image updateImage;
        internal Galbenia.Windows.Controls.Image navImage3;
        internal Galbenia.Windows.Controls.Image navImage2;
        internal Galbenia.Windows.Controls.VBlock childVBlock;
        internal Galbenia.Windows.Controls.Image childImage1;
        internal Galbenia.Windows.Controls.HPanel childPanel;
        internal Galbenia.Windows.Controls.Run childRun;
        /// <summary>
        /// repVBlock is typed as an HBlock despite its name. Its field type and the type argument
        /// of its GetControl call are both HBlock and should stay matched.
        /// </summary>
        internal Galbenia.Windows.Controls.HBlock repVBlock;
        internal Galbenia.Windows.Controls.Image repImage1;
        internal Galbenia.Windows.Controls.Label repLabel;
        internal Galbenia.Windows.Controls.Run repRun;
        internal Galbenia.Windows.Controls.Image xxtImage;
        internal Galbenia.Windows.Controls.GridBlock bottomBlock;
        internal Galbenia.Windows.Controls.Image bottomImage;
        /// <summary>
        /// pomDataCenter and pomWaterAccount are fetched, but no handler is attached to either menu
        /// in this class.
        /// </summary>
        internal Galbenia.Windows.Controls.PopupMenu pomDataCenter;
        internal Galbenia.Windows.Controls.PopupMenu pomWaterAccount;
        /// <summary>
        /// The subscriptions must stay after the lookups: a label local used before its assignment
        /// will not compile, and a field used before it is set is still null.
        /// </summary>
        protected override void InitializeAction()
        {
            this.gridBlock = this.GetControl<Galbenia.Windows.Controls.GridBlock>("gridBlock");
            this.topImage1 = this.GetControl<Galbenia.Windows.Controls.Image>("topImage1");
            this.logoImage = this.GetControl<Galbenia.Windows.Controls.Image>("logoImage");
            this.topBlock1 = this.GetControl<Galbenia.Windows.Controls.GridBlock>("topBlock1");
            this.topImage2 = this.GetControl<Galbenia.Windows.Controls.Image>("topImage2");
            this.topRun = this.GetControl<Galbenia.Windows.Controls.Run>("topRun");
            this.leftVBlock = this.GetControl<Galbenia.Windows.Controls.VBlock>("leftVBlock");
            this.leftImage1 = this.GetControl<Galbenia.Windows.Controls.Image>("leftImage1");
            this.navImage1 = this.GetControl<Galbenia.Windows.Controls.Image>("navImage1");
            this.funcVBlock = this.GetControl<Galbenia.Windows.Controls.VBlock>("funcVBlock");
            this.buyImage = this.GetControl<Galbenia.Windows.Controls.Image>("buyImage");
            this.saleImage = this.GetControl<Galbenia.Windows.Controls.Image>("saleImage");
            this.stockImage = this.GetControl<Galbenia.Windows.Controls.Image>("stockImage");
            this.conImage = this.GetControl<Galbenia.Windows.Controls.Image>("conImage");
            this.bookImage = this.GetControl<Galbenia.Windows.Controls.Image>("bookImage");
            this.expenseImage = this.GetControl<Galbenia.Windows.Controls.Image>("expenseImage");
            this.storeImage = this.GetControl<Galbenia.Windows.Controls.Image>("storeImage");
            this.cashiImage = this.GetControl<Galbenia.Windows.Controls.Image>("cashiImage");
            this.payImage = this.GetControl<Galbenia.Windows.Controls.Image>("payImage");
            this.fixImage = this.GetControl<Galbenia.Windows.Controls.Image>("fixImage");
            this.guidImage = this.GetControl<Galbenia.Windows.Controls.Image>("guidImage");
            this.basisImage = this.GetControl<Galbenia.Windows.Controls.Image>("basisImage");
            this.sysImage = this.GetControl<Galbenia.Windows.Controls.Image>("sysImage");
            this.updateImage = this.GetControl<Galbenia.Windows.Controls.Image>("updateImage");
            this.navImage3 = this.GetControl<Galbenia.Windows.Controls.Image>("navImage3");
            this.navImage2 = this.GetControl<Galbenia.Windows.Controls.Image>("navImage2");
            this.childVBlock = this.GetControl<Galbenia.Windows.Controls.VBlock>("childVBlock");
            this.childImage1 = this.GetControl<Galbenia.Windows.Controls.Image>("childImage1");
            this.childPanel = this.GetControl<Galbenia.Windows.Controls.HPanel>("childPanel");
            this.childRun = this.GetControl<Galbenia.Windows.Controls.Run>("childRun");
            this.repVBlock = this.GetControl<Galbenia.Windows.Controls.HBlock>("repVBlock");
            this.repImage1 = this.GetControl<Galbenia.Windows.Controls.Image>("repImage1");
            this.repLabel = this.GetControl<Galbenia.Windows.Controls.Label>("repLabel");
            this.repRun = this.GetControl<Galbenia.Windows.Controls.Run>("repRun");
            this.xxtImage = this.GetControl<Galbenia.Windows.Controls.Image>("xxtImage");
            this.bottomBlock = this.GetControl<Galbenia.Windows.Controls.GridBlock>("bottomBlock");
            this.bottomImage = this.GetControl<Galbenia.Windows.Controls.Image>("bottomImage");
            // The three labels are kept only in locals, so no field exposes them, and after this
            // method no member of the class refers to them.
            Galbenia.Windows.Controls.Label __label1 = this.GetControl<Galbenia.Windows.Controls.Label>("__label1");
            Galbenia.Windows.Controls.Label __label2 = this.GetControl<Galbenia.Windows.Controls.Label>("__label2");
            Galbenia.Windows.Controls.Label __label3 = this.GetControl<Galbenia.Windows.Controls.Label>("__label3");
            this.pomDataCenter = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pomDataCenter");
            this.pomWaterAccount = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pomWaterAccount");
            // Throws InvalidCastException unless this.Action is a MainWindowAction.
            MainWindowAction xAction = (MainWindowAction)this.Action;
            //事件的定义
            __label1.Click += xAction.DoGuiderClick;
            // Each label has its own handler: __label1 goes to DoGuiderClick, __label2 to
            // DoDataCenterClick and __label3 to DoWaterAccountClick.
            __label2.Click += xAction.DoDataCenterClick;
            __label3.Click += xAction.DoWaterAccountClick;
        }
#endregion
    }

}
