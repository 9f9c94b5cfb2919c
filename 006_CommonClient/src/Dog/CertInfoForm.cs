using Carpa.Client;
using Galbenia.Windows;
using Galbenia.Windows.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using System.Windows;
using Galbenia.Windows.Resources;
using Carpa.Net;
using Carpa.Data.Model.Query;
using Galbenia.Windows.Common;
using System.Windows.Controls;
using ClientCommonLibrary.Common;
using Carpa.CodeRule;

namespace CommonClient.Dog
{
    public partial class CertInfoForm : Form
    {

    }
}
