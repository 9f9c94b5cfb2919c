/*
 * Casts its paired Action to SetRightGroupAction, which throws if another action type is attached,
 * and subscribes no events.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Gaml;
using Carpa.Net;
using CommonServer.BaseTypeInfo.Proxy;

namespace CommonClient.BaseTypeInfo
{
	public class SetRightGroupForm : Form
	{
		protected override void InitializeAction()
		{
			SetRightGroupAction action = (SetRightGroupAction)Action;
		}
	}
}
