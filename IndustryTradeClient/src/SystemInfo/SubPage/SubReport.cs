/*
 * Builds a report menu page whose groups, label texts and function numbers come from whichever
 * menu-builder method the "Method" page parameter names. Initialize finds that method by
 * reflection and calls it. Every builder clears the shared listStyle, fills it with ReportStyle
 * groups, then hands it to SetFormStyle. SetFormStyle rebuilds the main panel as one
 * image-plus-labels block per group. Clicking a label reads the function number stored in its Tag
 * and passes it to MenuCheckAction.OpenFunctionFrom.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using IndustryTradeServer.SystemInfo.SubPage.Proxy;

namespace IndustryTradeClient.SystemInfo.SubPage
{
    /// <summary>
    /// One block of the report menu: one image shown beside a column of clickable labels.
    /// </summary>
    public class ReportStyle
    {
        /// <summary>
        /// Short image file name, turned into a full image URL by GetSYSImageName in SetFormStyle.
        /// </summary>
        public string ImageName = "";
        /// <summary>
        /// Parallel to funNos: entry i of each list describes the same label, so both lists must
        /// always have equal length.
        /// </summary>
        public List<string> LabelTexts = new List<string>();
        public List<int> funNos = new List<int>();
        /// <summary>
        /// The only place entries are appended; it adds to both lists together so SetFormStyle can
        /// index them with one counter.
        /// </summary>
        public void Add(string text, int funNo)
        {
            LabelTexts.Add(text);
            funNos.Add(funNo);
        }
    }
	/// <summary>
	/// Each public parameterless builder method describes one menu page; the caller picks one by
	/// name through the "Method" page parameter.
	/// </summary>
	public class SubReportAction : PageAction<SubReportForm, SubReportServiceProxy>
	{
        /// <summary>
        /// The group currently being filled; each builder reassigns it before every group and adds
        /// it to listStyle when the group is done.
        /// </summary>
        private ReportStyle reportStyle;
        /// <summary>
        /// Groups for the page being built, shared by all builder methods and read by SetFormStyle
        /// in list order.
        /// </summary>
        List<ReportStyle> listStyle = new List<ReportStyle>();
         public override void Initialize()
         {
            base.Initialize();
            // The parameter value must exactly name a public method of this class that takes no
            // arguments, because Invoke passes an empty argument array. GetMethod returns null for
            // an unknown name, and the Invoke call then throws. Without the parameter,
            // BillBuyManage is used.
            GetType().GetMethod(PageParams.GetValue<string>("Method", 
                #region BillBuyManage
                "BillBuyManage"
                #endregion
                )).Invoke(this, new object[] { });
         }
         /// <summary>
         /// Default page: two groups, with 5 and 7 labels, and a spacing of 20.
         /// </summary>
         public void BillBuyManage()
         {
             // Clearing first keeps groups from piling up if a builder runs more than once on the
             // same instance.
             listStyle.Clear();
             reportStyle = new ReportStyle();
             reportStyle.ImageName = "repimage1.JPG";
             reportStyle.Add("", 1090);
             reportStyle.Add("", 1827);
             reportStyle.Add("", 1957);
             reportStyle.Add("采购成本明细表", ClientCommonLibrary.Common.CommonFunc.IsGM() ? 1970 : 1970);
             reportStyle.Add("", 1721);
             listStyle.Add(reportStyle);
             reportStyle = new ReportStyle();
             reportStyle.ImageName = "repimage2.JPG";
             reportStyle.Add("", 1674);
             reportStyle.Add("", 1711);
             reportStyle.Add("", 1712);
             reportStyle.Add("", 1818);
             // IsGM() chooses which function number this label opens, and the label text stays the
             // same either way.
             reportStyle.Add("采购费用汇总表", ClientCommonLibrary.Common.CommonFunc.IsGM() ? 1969 : 1968);
             reportStyle.Add("", 1717);
             reportStyle.Add("", 1719);
             listStyle.Add(reportStyle);
             // The spacing value becomes the height of the VSpacer placed after each group.
             SetFormStyle(listStyle, 20);
         }
         /// <summary>
         /// Three groups, with 3, 6 and 8 labels, using a tighter spacing of 10. The main panel
         /// then holds six items: each block followed by its 10-high spacer.
         /// </summary>
         public void BillSaleManage()
         {
             listStyle.Clear();
             reportStyle = new ReportStyle();
             reportStyle.ImageName = "repimage1.JPG";
             reportStyle.Add("", 1341);
             reportStyle.Add("", 1688);
             reportStyle.Add("", 1689);
             listStyle.Add(reportStyle);
             reportStyle = new ReportStyle();
             reportStyle.ImageName = "repimage2.JPG";
             reportStyle.Add("", 1154);
             reportStyle.Add("", 1654);
             reportStyle.Add("", 1706);
             reportStyle.Add("", 1707);
             reportStyle.Add("", 1658);
             reportStyle.Add("", 1826);
             listStyle.Add(reportStyle);
             reportStyle = new ReportStyle();
             reportStyle.ImageName = "repimage3.JPG";
             reportStyle.Add("", 1646);
             reportStyle.Add("", 1648);
             reportStyle.Add("", 1684);
             reportStyle.Add("", 1650);
             reportStyle.Add("", 1686);
             reportStyle.Add("", 1652);
             reportStyle.Add("", 1690);          
             reportStyle.Add("", 1694);
             listStyle.Add(reportStyle);
             SetFormStyle(listStyle, 10);
         }
         public void StockManage()
         {
             listStyle.Clear();
             reportStyle = new ReportStyle();
             reportStyle.ImageName = "repimage1.JPG";
             reportStyle.Add("", 1117);          
             reportStyle.Add("", 1638);          
             listStyle.Add(reportStyle);
             reportStyle = new ReportStyle();
             reportStyle.ImageName = "repimage2.JPG";
             reportStyle.Add("", 1144);
             reportStyle.Add("", 1343);
             listStyle.Add(reportStyle);
             reportStyle = new ReportStyle();
             reportStyle.ImageName = "repimage3.JPG";
             reportStyle.Add("", 1057);
             reportStyle.Add("", 1633);
             reportStyle.Add("", 1822);
             // IsGM() chooses between two different function numbers for this entry.
             reportStyle.Add("虚拟库存状况表", ClientCommonLibrary.Common.CommonFunc.IsGM() ? 2003 : 1951);
             reportStyle.Add("", 1059);
             reportStyle.Add("", 1964);
             reportStyle.Add("", 1709);
             reportStyle.Add("", 1546);
             listStyle.Add(reportStyle);
             SetFormStyle(listStyle, 20);
         }
         public void DealingsManage()
         {
             listStyle.Clear();
             reportStyle = new ReportStyle();
             reportStyle.ImageName = "repimage1.JPG";
             reportStyle.Add("", 1070);
             reportStyle.Add("", 1071);
             listStyle.Add(reportStyle);
             reportStyle = new ReportStyle();
             reportStyle.ImageName = "repimage2.JPG";
             reportStyle.Add("", 1068);
             reportStyle.Add("", 1102);
             listStyle.Add(reportStyle);
             reportStyle = new ReportStyle();
             reportStyle.ImageName = "repimage3.JPG";
             reportStyle.Add("", 1069);
             reportStyle.Add("", 1614);
             listStyle.Add(reportStyle);
             SetFormStyle(listStyle, 20);
         }
         /// <summary>
         /// Three groups, with 7, 4 and 4 labels, using spacing 10 like BillSaleManage; most other
         /// builders use 20.
         /// </summary>
         public void AccountsManage()
         {
             listStyle.Clear();
             reportStyle = new ReportStyle();
             reportStyle.ImageName = "repimage1.JPG";
             reportStyle.Add("", 1812);
             reportStyle.Add("", 1665);
             reportStyle.Add("", 1224);
             reportStyle.Add("", 1222);
             reportStyle.Add("", 1223);
             reportStyle.Add("", 1584);
             reportStyle.Add("", 1589);
             listStyle.Add(reportStyle);
             reportStyle = new ReportStyle();
             reportStyle.ImageName = "repimage2.JPG";
             reportStyle.Add("", 1227);
             reportStyle.Add("", 1225);
             reportStyle.Add("", 1567);
             reportStyle.Add("", 1831);
             listStyle.Add(reportStyle);
             reportStyle = new ReportStyle();
             reportStyle.ImageName = "repimage3.JPG";
             reportStyle.Add("", 1288);
             reportStyle.Add("", 1289);
             reportStyle.Add("", 1290);
             reportStyle.Add("", 1292);
             listStyle.Add(reportStyle);
             SetFormStyle(listStyle, 10);
         }
         /// <summary>
         /// One group only. The panel gets a single block and a single spacer.
         /// </summary>
         public void StoreManage()
         {
             listStyle.Clear();
             reportStyle = new ReportStyle();
             reportStyle.ImageName = "repimage1.JPG";
             reportStyle.Add("", 1990);
             reportStyle.Add("", 1991);
             reportStyle.Add("", 1992);
             reportStyle.Add("", 2017);
             listStyle.Add(reportStyle);
             SetFormStyle(listStyle, 20);
         }
         public void GeneralManage()
         {
             listStyle.Clear();
             reportStyle = new ReportStyle();
             reportStyle.ImageName = "repimage1.JPG";
             reportStyle.Add("", 1247);
             reportStyle.Add("", 1248);
             listStyle.Add(reportStyle);
             reportStyle = new ReportStyle();
             reportStyle.ImageName = "repimage2.JPG";
             reportStyle.Add("", 1244);
             reportStyle.Add("", 1245);
             listStyle.Add(reportStyle);
             reportStyle = new ReportStyle();
             reportStyle.ImageName = "repimage3.JPG";
             reportStyle.Add("", 1251);      
             listStyle.Add(reportStyle);
             SetFormStyle(listStyle, 20);
         }
         public void PayManage()
         {
             listStyle.Clear();
             reportStyle = new ReportStyle();
             reportStyle.ImageName = "repimage1.JPG";
             reportStyle.Add("", 1279);
             listStyle.Add(reportStyle);
             reportStyle = new ReportStyle();
             reportStyle.ImageName = "repimage2.JPG";
             reportStyle.Add("", 1284);
             reportStyle.Add("", 1285);
             reportStyle.Add("", 1287);
             listStyle.Add(reportStyle);
             reportStyle = new ReportStyle();
             reportStyle.ImageName = "repimage3.JPG";
             reportStyle.Add("", 1283);
             reportStyle.Add("", 1897);
             listStyle.Add(reportStyle);
             SetFormStyle(listStyle, 20);
         }
         public void FixedManage()
         {
             listStyle.Clear();
             reportStyle = new ReportStyle();
             reportStyle.ImageName = "repimage1.JPG";
             reportStyle.Add("", 1265);
             listStyle.Add(reportStyle);
             reportStyle = new ReportStyle();
             reportStyle.ImageName = "repimage2.JPG";
             reportStyle.Add("", 1266);
             reportStyle.Add("", 1267);
             listStyle.Add(reportStyle);
             SetFormStyle(listStyle, 20);
         }
         /// <summary>
         /// Single group of two labels. The builders differ only in group count, image names,
         /// function numbers and spacing.
         /// </summary>
         public void SystemManage()
         {
             listStyle.Clear();
             reportStyle = new ReportStyle();
             reportStyle.ImageName = "repimage1.JPG";
             reportStyle.Add("", 1342);
             reportStyle.Add("", 1314);
             listStyle.Add(reportStyle);
             SetFormStyle(listStyle, 20);
         }
         public void ExpenseManage()
         {
             listStyle.Clear();
             reportStyle = new ReportStyle();
             reportStyle.ImageName = "repimage1.JPG";
             reportStyle.Add("", 2012);
             reportStyle.Add("", 2013);
             reportStyle.Add("", 2014);
             reportStyle.Add("", 2015);
             listStyle.Add(reportStyle);
             SetFormStyle(listStyle, 20); 
         }
         public void WorkManage()
         {
             listStyle.Clear();
             reportStyle = new ReportStyle();
             reportStyle.ImageName = "repimage1.JPG";
             reportStyle.Add("", 2093);
             reportStyle.Add("", 2094);
             reportStyle.Add("", 2095);
             listStyle.Add(reportStyle);
             reportStyle = new ReportStyle();
             reportStyle.ImageName = "repimage2.JPG";
             reportStyle.Add("", 2028);
             reportStyle.Add("", 2033);
             reportStyle.Add("", 2036);
             reportStyle.Add("", 2031);
             listStyle.Add(reportStyle);
             SetFormStyle(listStyle, 20);
         }
         /// <summary>
         /// Replaces everything in Form.mainPanel. Groups appear top to bottom in repList order,
         /// and within a block the image comes first, then the label column.
         /// </summary>
         public void SetFormStyle(List<ReportStyle> repList, int space)
         {
             // Clearing first lets a second call replace the page instead of appending to it.
             Form.mainPanel.Items.Clear();
             foreach (ReportStyle repstyle in repList)
             {
                 HBlock hblock = new HBlock();
                 Image image = new Image();
                 // The second argument, true, is passed through to GetSYSImageName unchanged.
                 image.Url = ClientCommonLibrary.Common.CommonFunc.GetSYSImageName(repstyle.ImageName, true);
                 hblock.Items.Add(image);
                 VPanel vpanel = new VPanel();
                 // Uses LabelTexts.Count as the bound and indexes funNos with the same counter,
                 // which relies on both lists being filled together by Add.
                 for (int i = 0; i < repstyle.LabelTexts.Count; i++)
                 {
                     Label label = new Label();
                     label.Text = repstyle.LabelTexts[i];
                     // The function number is kept on the label itself, so one shared click
                     // handler can serve every label.
                     label.Tag = repstyle.funNos[i];
                     label.Click += new System.EventHandler(DoLabelClick);
                     vpanel.Items.Add(label);
                 }
                 hblock.Items.Add(vpanel);
                 Form.mainPanel.Items.Add(hblock);
                 //设置间距
                 VSpacer vspacer = new VSpacer();
                 // A spacer is added after every group, including the last one, so the panel ends
                 // with a gap of the same height.
                 vspacer.Height = space;
                 Form.mainPanel.Items.Add(vspacer);
             }
         }
         /// <summary>
         /// Attached only to labels created in SetFormStyle, which is why the sender is treated as
         /// a Label.
         /// </summary>
         public void DoLabelClick(object sender, EventArgs e)
         {
             Galbenia.Windows.Controls.Label lab = sender as Galbenia.Windows.Controls.Label;
             // Tag holds a boxed int. ToString followed by int.Parse turns it back into the
             // number. Example: a label built with 1090 opens function 1090.
             CommonClient.Common.MenuCheckAction.OpenFunctionFrom(int.Parse(lab.Tag.ToString()));
         }
        
		public SubReportAction(SubReportForm form) : base(form) { }
		public SubReportAction() { }
		/// <summary>
		/// Loads the page layout from its GAML file; the layout supplies mainPanel, which
		/// SetFormStyle fills.
		/// </summary>
		protected override SubReportForm CreateForm()
		{
			return Galbenia.Windows.Gaml.GamlReader.LoadForm<SubReportForm>("SystemInfo/SubPage/SubReport.gaml");
		}
	}
}
