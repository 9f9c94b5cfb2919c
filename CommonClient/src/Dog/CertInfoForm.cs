using Galbenia.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using System.Windows;
using Carpa.Net;
using Galbenia.Windows.Common;
using System.Windows.Controls;
using ClientCommonLibrary.Common;

namespace CommonClient.Dog
{
    public partial class CertInfoForm : Form
    {

    }
}
