using System.Windows;
using System.Windows.Controls;
using Carpa.Core;
using Carpa.Collections;
using Galbenia.Windows.FullTextFilter;
using Galbenia.Windows;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using Grasp.IndustryTrade.Common.Controls;
using Grasp.IndustryTrade.Common.Services;
using Carpa.Aop;
 
using Carpa.Services;
namespace CommonClient.Selector
{
	public partial class SelectCommonUnitForm
	{
	}
}
