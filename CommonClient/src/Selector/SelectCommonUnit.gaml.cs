using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
 
namespace CommonClient.Selector
{
	public partial class SelectCommonUnitForm
	{
	}
}
