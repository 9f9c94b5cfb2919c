/*
 * Binds the controls of a base configuration form to the handlers of its BaseConfigAction.
 * InitializeAction first fills each control field by looking it up by name, and then attaches the
 * action's methods to those controls' events. For that to work, Action must already be set and
 * must be a BaseConfigAction. The list box's focus and change events share one handler, and so do
 * the three mode radio buttons.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.BasicInfo.BusinessManage
{
	public class BaseConfigForm : Galbenia.Windows.Controls.Form
	{   
        /// <summary>
        /// These fields are internal, so other types in the assembly can reach them, and each one
        /// stays null until InitializeAction assigns it.
        /// </summary>
        internal Galbenia.Windows.Controls.ListBox listbox;
        internal Galbenia.Windows.Controls.HiddenField hdMode;
        internal Galbenia.Windows.Controls.HiddenField CurrentItemsIndex;
        internal Galbenia.Windows.Controls.Label lbExplain;
        internal Galbenia.Windows.Controls.Label lbUnitsExplain;
        internal Galbenia.Windows.Controls.RadioButton rdlMode_Zero;
        internal Galbenia.Windows.Controls.RadioButton rdlMode_One;
        internal Galbenia.Windows.Controls.RadioButton rdlMode_Two;
        internal Galbenia.Windows.Controls.Button HelpBt;
        internal Galbenia.Windows.Controls.Button OkBt;
        internal Galbenia.Windows.Controls.Button ExitBt;

        protected override void InitializeAction()
        {
            
            #region 添加事件处理函数
            // Every lookup must come before the subscriptions below, because each subscription
            // dereferences one of these fields. Moving a += above its lookup would act on a null
            // field.
            this.listbox = base.GetControl<Galbenia.Windows.Controls.ListBox>("listbox");
            this.hdMode = base.GetControl<Galbenia.Windows.Controls.HiddenField>("hdMode");
            this.CurrentItemsIndex = base.GetControl<Galbenia.Windows.Controls.HiddenField>("CurrentItemsIndex");
            this.lbExplain = base.GetControl<Galbenia.Windows.Controls.Label>("lbExplain");
            this.lbUnitsExplain = base.GetControl<Galbenia.Windows.Controls.Label>("lbUnitsExplain");
            this.rdlMode_Zero = base.GetControl<Galbenia.Windows.Controls.RadioButton>("rdlMode_Zero");
            this.rdlMode_One = base.GetControl<Galbenia.Windows.Controls.RadioButton>("rdlMode_One");
            this.rdlMode_Two = base.GetControl<Galbenia.Windows.Controls.RadioButton>("rdlMode_Two");
            this.HelpBt = base.GetControl<Galbenia.Windows.Controls.Button>("HelpBt");
            this.OkBt = base.GetControl<Galbenia.Windows.Controls.Button>("OkBt");
            this.ExitBt = base.GetControl<Galbenia.Windows.Controls.Button>("ExitBt");
            // If Action is not a BaseConfigAction, the as cast yields null and creating the
            // delegate throws, so every line from here on depends on that type.
            this.listbox.GotFocus += new System.EventHandler((this.Action as BaseConfigAction).OnListBoxGotFocus);
            this.listbox.Change += new System.EventHandler((this.Action as BaseConfigAction).OnListBoxGotFocus);
            // All three radio buttons feed one handler, which can tell them apart only by its
            // sender argument.
            this.rdlMode_Zero.Change += new System.EventHandler((this.Action as BaseConfigAction).RadioGroup_OnChange);
            this.rdlMode_One.Change += new System.EventHandler((this.Action as BaseConfigAction).RadioGroup_OnChange);
            this.rdlMode_Two.Change += new System.EventHandler((this.Action as BaseConfigAction).RadioGroup_OnChange);
            this.HelpBt.Click += new System.EventHandler((this.Action as BaseConfigAction).HClick);
            this.OkBt.Click += new System.EventHandler((this.Action as BaseConfigAction).DoSave);
            this.ExitBt.Click += new System.EventHandler((this.Action as BaseConfigAction).DoClose);
            #endregion

        }
	}
}
