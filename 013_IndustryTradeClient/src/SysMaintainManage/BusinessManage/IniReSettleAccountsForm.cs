using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
}
