/*
 * Connects a message-sending form to a SendMessageAction. Members listed for the selected group
 * can be added to or removed from a receiver list, and a message is sent through the buttons.
 * InitializeAction looks up the controls, casts Action to SendMessageAction and attaches its
 * handlers. The images and buttons are held only as locals, so their handlers are reachable only
 * through these subscriptions.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.OAMessage
{
	public class SendMessageForm : Galbenia.Windows.Controls.Form
	{
		internal Galbenia.Windows.Controls.HiddenField CurrentUserName;

		internal Galbenia.Windows.Controls.DropDownEdit selectGroup;

		internal Galbenia.Windows.Controls.VPanel historyPanel;

		internal Galbenia.Windows.Controls.MemoEdit inputEdit;

		internal Galbenia.Windows.Controls.ListBox memberList;

		internal Galbenia.Windows.Controls.ListBox mReceiver;

		protected override void InitializeAction()
		{
			this.CurrentUserName = base.GetControl<HiddenField>("CurrentUserName");
			this.selectGroup = base.GetControl<DropDownEdit>("selectGroup");
			// This button, the four images and the other two buttons are kept as locals used only
			// for the event wiring below.
			Button button = base.GetControl<Button>("__button1");
			this.historyPanel = base.GetControl<VPanel>("historyPanel");
			this.inputEdit = base.GetControl<MemoEdit>("inputEdit");
			this.memberList = base.GetControl<ListBox>("memberList");
			Image image = base.GetControl<Image>("__image1");
			Image image2 = base.GetControl<Image>("__image2");
			Image image3 = base.GetControl<Image>("__image3");
			Image image4 = base.GetControl<Image>("__image4");
			this.mReceiver = base.GetControl<ListBox>("mReceiver");
			Button button2 = base.GetControl<Button>("__button2");
			Button button3 = base.GetControl<Button>("__button3");
			SendMessageAction action = (SendMessageAction)this.Action;
			// DoCloseing receives CancelEventArgs, so it can stop the form from closing.
			base.Closing += new EventHandler<System.ComponentModel.CancelEventArgs>(action.DoCloseing);
			base.Loaded += new EventHandler(action.DoLoaded);
			// Changing the group and pressing a key in it go to separate handlers, DoDropQuery and
			// DoGroupKeyDown.
			this.selectGroup.Change += new EventHandler(action.DoDropQuery);
			this.selectGroup.KeyDown += new EventHandler<KeyEventArgs>(action.DoGroupKeyDown);
			button.Click += new EventHandler(action.DoQuery);
			// Double-clicking a member and clicking the first image both run DoAddClick, so both
			// gestures add a member the same way.
			this.memberList.DoubleClick += new EventHandler(action.DoAddClick);
			image.Click += new EventHandler(action.DoAddClick);
			image2.Click += new EventHandler(action.DoAddAllClick);
			image3.Click += new EventHandler(action.DoDelClick);
			image4.Click += new EventHandler(action.DoDelAllClick);
			// Double-clicking a receiver and clicking the third image both run DoDelClick.
			this.mReceiver.DoubleClick += new EventHandler(action.DoDelClick);
			button2.Click += new EventHandler(action.DoSendMessageClick);
			button3.Click += new EventHandler(action.DoCloseClick);
		}
	}
}
