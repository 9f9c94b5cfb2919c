/*
 * Static helpers shared by the client pages. Most of them look up the open MDI pages in
 * PageManager.MDIForms or the main form in PageManager.MainForm, and forward a call to whichever
 * pages implement a page interface (IMainForm, IOAGuiderForm, NeedRefreshDataForm,
 * NeedReSizeForm). Others build display text: query-condition labels, multi-unit quantity strings,
 * truncated strings and period captions. A further group adjusts XWGrid columns, compares
 * IHashObject contents, and opens modal forms such as the voucher page and an attachment manager
 * built from inline XAML. The only mutable state is the MDI size pair, and setting the width
 * pushes the new size to open guider pages.
 */
#pragma warning disable 168
#pragma warning disable 219

using Carpa.Collections;
using Carpa.Common;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Markup;
using System.Windows.Media.Effects;
using Grasp.IndustryTrade.Controls.MultiFileUploadBox;
using Grasp.IndustryTrade.Controls.MultiFileUploadBox.Classes;
using System.Windows.Browser;
using MessageBox = Galbenia.Windows.Common.MessageBox;

namespace ClientCommonLibrary.Common
{
    public static class CommonFunc
    {
        /// <summary>
        /// 工业贸易默认类别显示值 "00000"
        /// </summary>
        public const string DefaultTypeValue = "00000";
        /// <summary>
        /// Backing value for MdiWidth; it stays 0 until something assigns the property.
        /// </summary>
        private static double mdiWidth = 0;
        public static double MdiWidth
        {
            get
            {
                return CommonFunc.mdiWidth;
            }
            // The width is stored first and then each open guider page (IOAGuiderForm) is asked to
            // RefreshFormSize, so a page that reads MdiWidth while resizing sees the new value;
            // null entries in the MDI list are skipped.
            set
            {
                CommonFunc.mdiWidth = value;
                foreach (Form form in PageManager.MDIForms)
                {
                    if (form == null)
                        continue;
                    if (form.Action is IOAGuiderForm)
                    {
                        (form.Action as IOAGuiderForm).RefreshFormSize();
                    }
                }
            }
        }
        private static double mdiHeight;

        /// <summary>
        /// Unlike MdiWidth, setting the height only stores the value and notifies no page.
        /// </summary>
        public static double MdiHeight
        {
            get { return CommonFunc.mdiHeight; }
            set { CommonFunc.mdiHeight = value; }
        }

        /// <summary>
        /// 抛出异常
        /// </summary>
        /// <param name="message"></param>
        public static void ThrowErrorMsg(string message)
        {
            // Always throws an AbortException carrying the message, so no code after a call to
            // this method runs.
            throw new AbortException(message);
        }

        /// <summary>
        /// 编号中不许有的字符（逗号分隔；CheckSpecialChar 用它）
        /// </summary>
        public const string SpecialChar = "',~,`,!,@,#,$,%,^,&,*,\",<";

        /// <summary>
        /// 判断当前界面是否有打开单据
        /// </summary>
        /// <returns></returns>
        public static bool HasBillFormOpen()
        {
            // Stops at the first open page whose Action is a BillForm; null slots are skipped, and
            // an empty MDI list gives false.
            foreach (Form match in PageManager.MDIForms)
            {
                if (match == null)
                    continue;
                if (match.Action is BillForm)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// After a bill is saved or deleted, the open pages that list bills (NeedRefreshDataForm
        /// actions) refresh themselves.
        /// </summary>
        public static void RefreshBillData(BillMode billMode)
        {
            // Loops over a copy of the MDI list, so pages opened or closed inside a RefreshData
            // call cannot disturb the enumeration; every non-null page whose Action is a
            // NeedRefreshDataForm receives the same bill mode.
            foreach (Form match in new List<Form>(PageManager.MDIForms))
            {
                NeedRefreshDataForm page = match == null ? null : match.Action as NeedRefreshDataForm;
                if (page != null)
                    page.RefreshData(billMode);
            }
        }

        /// <summary>
        /// 判断当前界面是否有打开流程单据
        /// </summary>
        /// <returns></returns>
        public static bool HasOAGuiderFormOpen()
        {
            // Same scan as HasBillFormOpen, but looks for a page whose Action is an IOAGuiderForm.
            foreach (Form match in PageManager.MDIForms)
            {
                if (match == null)
                    continue;
                if (match.Action is IOAGuiderForm)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 刷新首页期间
        /// </summary>
        public static void RefreshMainFormPeriod()
        {
            // Does nothing when there is no main form or its Action is not an IMainForm; the
            // helpers below down to RefreshPlugInMenu use the same guard before forwarding to
            // IMainForm.
            if (PageManager.MainForm == null)
                return;
            if (PageManager.MainForm.Action is IMainForm)
                (PageManager.MainForm.Action as IMainForm).RefreshPeriod();
        }

        /// <summary>
        /// Forwards to IMainForm.ReSetSearchButton under the same null and type guard.
        /// </summary>
        public static void ReSetSearchButton()
        {
            if (PageManager.MainForm == null)
                return;
            if (PageManager.MainForm.Action is IMainForm)
                (PageManager.MainForm.Action as IMainForm).ReSetSearchButton();
        }

        /// <summary>
        /// Counterpart of ReSetSearchButton, forwarded the same way.
        /// </summary>
        public static void ForbSearchButton()
        {
            if (PageManager.MainForm == null)
                return;
            if (PageManager.MainForm.Action is IMainForm)
                (PageManager.MainForm.Action as IMainForm).ForbSearchButton();
        }

        /// <summary>
        /// 刷新菜单权限
        /// </summary>
        public static void RefreshPlugInMenu()
        {
            if (PageManager.MainForm == null)
                return;
            if (PageManager.MainForm.Action is IMainForm)
                (PageManager.MainForm.Action as IMainForm).RefreshPlugInMenu();
        }

        /// <summary>
        /// Returns the main form's left bar width, or 0 when there is no main form or it is not an
        /// IMainForm, so callers get a usable number in every case.
        /// </summary>
        public static double LeftBarWidth()
        {
            if (PageManager.MainForm == null)
                return 0;
            else if (PageManager.MainForm.Action is IMainForm)
                return (PageManager.MainForm.Action as IMainForm).LeftBarWidth();
            return 0;
        }

        /// <summary>
        /// 刷新界面大小
        /// </summary>
        public static void RefreshFormSize()
        {
            // Asks each open page whose Action is a NeedReSizeForm to ResetSize; other pages are
            // left alone.
            foreach (Form match in PageManager.MDIForms)
            {
                if (match == null)
                    continue;
                if (match.Action is NeedReSizeForm)
                    (match.Action as NeedReSizeForm).ResetSize();
            }
        }

        /// <summary>
        /// 关闭所有显示界面
        /// </summary>
        /// <param name="afterPageClose"></param>
        public static void CloseAllPage(AfterPageClose afterPageClose)
        {
            // With no main form the callback runs at once; otherwise IMainForm.CloseAllPage runs
            // it after closing. When a main form exists but is not an IMainForm, neither branch
            // runs and the callback is never called. A null callback is accepted in every branch.
            if (PageManager.MainForm == null)
            {
                if (afterPageClose != null)
                    afterPageClose();
            }
            else if (PageManager.MainForm.Action is IMainForm)
                (PageManager.MainForm.Action as IMainForm).CloseAllPage(() =>
                {
                    if (afterPageClose != null)
                        afterPageClose();
                });
        }

        /// <summary>
        /// 关闭不在自己页面上的所有显示界面
        /// </summary>
        /// <param name="afterPageClose"></param>
        public static void CloseAllBillPage(AfterPageClose afterPageClose)
        {
            // Same callback rules as CloseAllPage, but the call is forwarded to
            // IMainForm.CloseAllBillPage.
            if (PageManager.MainForm == null)
            {
                if (afterPageClose != null)
                    afterPageClose();
            }
            else if (PageManager.MainForm.Action is IMainForm)
                (PageManager.MainForm.Action as IMainForm).CloseAllBillPage(() =>
                {
                    if (afterPageClose != null)
                        afterPageClose();
                });
        }

        /// <summary>
        /// 关闭主界面页面
        /// </summary>
        /// <param name="afterPageClose"></param>
        public static void CloseMainForm(AfterPageClose afterPageClose)
        {
            // The callback runs only through the Closed event, so nothing is called when there is
            // no main form whose Action is an IMainForm.
            if (PageManager.MainForm != null && PageManager.MainForm.Action is IMainForm)
            {
                // The handler is attached before Close(true), so it is already in place if Close
                // raises Closed straight away.
                PageManager.MainForm.Closed += (ss, ee) =>
                {
                    if (afterPageClose != null)
                        afterPageClose();
                };
                PageManager.MainForm.Close(true);
            }
        }

        /// <summary>
        /// 打开凭证单据
        /// </summary>
        /// <param name="vchcode"></param>
        public static void LoadVoucher(int vchcode, bool canEdit = false, bool loadFromBiz = false, bool checkATypeRights = true, EventHandler formClosed = null)
        {
            // When the accounting grid ActiveX check fails, the voucher is not opened. formClosed
            // is still invoked with a null sender and null args, so the caller's after-close
            // continuation runs in either case.
            if (!AccountGridCommon.CheckAccountGridInfoActiveXInstall())
            {
                if (formClosed != null)
                    formClosed(null, null);
                return;
            }

            // These parameters are read by the voucher page: an existing voucher (New false)
            // identified by VchCode, editable only when canEdit is true. CanLoadVch is the inverse
            // of loadFromBiz.
            IHashObject formParam = new HashObject();
            formParam["CheckATypeRights"] = checkATypeRights;
            formParam["New"] = false;
            formParam["Edit"] = canEdit;
            formParam["VchCode"] = vchcode;
            formParam["CanLoadVch"] = !loadFromBiz;
            // formClosed is attached to the Closed event of the form that ShowModal returns.
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/BusinessManage/Voucher.gaml", "IndustryTrade"), formParam);
            if (formClosed != null)
                form.Closed += formClosed;
        }

        public static void MakeVoucher(Voucher voucher, bool checkATypeRights = true, EventHandler formClosed = null)
        {
            // Same ActiveX guard and null-argument callback as LoadVoucher.
            if (!AccountGridCommon.CheckAccountGridInfoActiveXInstall())
            {
                if (formClosed != null)
                    formClosed(null, null);
                return;
            }

            // Opens the same voucher page in new mode, with IsMakeVoucher set and the prepared
            // Voucher object passed in place of a VchCode.
            IHashObject formParam = new HashObject();
            formParam["CheckATypeRights"] = checkATypeRights;
            formParam["New"] = true;
            formParam["IsMakeVoucher"] = true;
            formParam["Voucher"] = voucher;
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/BusinessManage/Voucher.gaml", "IndustryTrade"), formParam);
            if (formClosed != null)
                form.Closed += formClosed;
        }

        /// <summary>
        /// 判断行中的金额方向是否一样
        /// </summary>
        /// <param name="value1"></param>
        /// <param name="value2"></param>
        /// <returns></returns>
        public static bool DoubleValueSameDirection(double value1, double value2)
        {
            // True only when both values are strictly positive or both strictly negative, so any
            // zero gives false. For example, (3, -2) and (0, 5) both give false, while (-1, -4)
            // gives true.
            return value1 > 0 && value2 > 0 || value1 < 0 && value2 < 0;
        }

        /// <summary>
        /// 设置类别显示值
        /// </summary>
        /// <param name="conParams"></param>
        /// <param name="pageParams"></param>
        public static string SetQueryCondLabel(TBasicParams basicParam, Condition conParams, IHashObject pageParams, string exceptContent)
        {
            string Caption = string.Empty;
            string Field = string.Empty;
            string FieldValue = string.Empty;
            // The label always starts with the period as BeginDate--EndDate; caption：value pairs
            // are appended after it.
            string conditionLableStr = basicParam.BeginDate + "--" + basicParam.EndDate;

            for (int i = 0; i < conParams.conditionSetType.Count; i++)
            {
                // Two spaces are appended before any skip test, so skipped conditions still leave
                // their spacing in the label.
                conditionLableStr += "  ";

                Caption = conParams.conditionSetType[i].caption;
                Field = conParams.conditionSetType[i].paramName.ToString();
                // Every condition's parameter name is looked up in pageParams and converted with
                // ToString before the skip tests run.
                FieldValue = pageParams[Field].ToString();

                // The date names are appended to exceptContent on every pass. Contains is a
                // substring test, so a field is skipped whenever its name occurs anywhere in that
                // text, not only as a whole comma-separated entry.
                exceptContent += "BeginDate,EndDate";
                if (exceptContent.Contains(Field))
                {
                    continue;
                }

                // Blank values and the default category value "00000" add nothing to the label.
                if (FieldValue == string.Empty || FieldValue == DefaultTypeValue)
                    continue;


                conditionLableStr += Caption + "：" + FieldValue;
            }

            return conditionLableStr;
        }

        /// <summary>
        /// Builds the same label as the overload above, but excludes only BeginDate and EndDate,
        /// matched by exact name.
        /// </summary>
        public static string SetQueryCondLabel(TBasicParams basicParam, Condition conParams, IHashObject pageParams)
        {
            string Caption = string.Empty;
            string Field = string.Empty;
            string FieldValue = string.Empty;
            string conditionLableStr = basicParam.BeginDate + "--" + basicParam.EndDate;

            for (int i = 0; i < conParams.conditionSetType.Count; i++)
            {
                conditionLableStr += "  ";

                Caption = conParams.conditionSetType[i].caption;
                Field = conParams.conditionSetType[i].paramName.ToString();
                FieldValue = pageParams[Field].ToString();

                if (Field == "BeginDate" || Field == "EndDate")
                {
                    continue;
                }

                if (FieldValue == string.Empty || FieldValue == DefaultTypeValue)
                    continue;


                conditionLableStr += Caption + "：" + FieldValue;
            }

            return conditionLableStr;
        }

        /// <summary>
        /// Splits a base-unit quantity across up to three units. A zero quantity gives an empty
        /// string, and when both extra rates are 1 the quantity is shown in the base unit. When
        /// exactly one rate is 1, the two-unit overload pairs the other unit with the base unit.
        /// </summary>
        public static string ComputeFz2(string baseUnit, string unit1, string unit2, double qty, double unitrate1, double unitrate2)
        {
            if (qty == 0)
                return "";
            if (unitrate1 == 1 && unitrate2 == 1)
                return qty.ToString() + baseUnit;

            if (unitrate1 == 1 && unitrate2 != 1)
                return ComputeFz2(baseUnit, unit2, qty, unitrate2);

            if (unitrate1 != 1 && unitrate2 == 1)
                return ComputeFz2(baseUnit, unit1, qty, unitrate1);

            // Index 0 is the base unit with rate 1; each rate is the number of base units in that
            // unit, as the divisions below use it.
            double[] unitRate = new double[3];
            string[] unitName = new string[3];

            unitRate[0] = 1;
            unitRate[1] = unitrate1;
            unitRate[2] = unitrate2;

            unitName[0] = baseUnit;
            unitName[1] = unit1;
            unitName[2] = unit2;
            
            // The nested loop compares each index with all three and swaps when the left rate is
            // smaller. This leaves the arrays in ascending rate order, so index 2 holds the
            // largest unit and index 0 the smallest; each name moves with its rate.
            int i = 0;
            int j = 0;
            double temp;
            string tempstr;
            
            //从大到小排序
            for (i = 0; i <= 2; i++)
                for (j = 0; j <= 2; j++)
                    if (unitRate[i] < unitRate[j])
                    {
                        temp = unitRate[i];
                        tempstr = unitName[i];
                        unitRate[i] = unitRate[j];
                        unitName[i] = unitName[j];
                        unitRate[j] = temp;
                        unitName[j] = tempstr;
                    }
            // A negative quantity gets a leading minus sign, and the rest of the method works on
            // the absolute value.
            string Result = "";
            if (qty < 0)
                Result = "-";
            qty = System.Math.Abs(qty);
            // Whole counts of the largest unit are taken first, then of the middle unit, and the
            // remainder goes to the smallest unit. Example: with rates 12 and 144 and qty 150, one
            // 144-unit is taken, leaving 6; 6/12 gives no whole middle unit, so the result is 1
            // large unit followed by 6 base units.
            double qty1 = qty / unitRate[2];
            // The cast truncates after Func.ToQty, so only whole units are counted here; a zero
            // count adds nothing to the text.
            int qtyInt = (int)Func.ToQty(qty1);
            if (qtyInt > 0)
            {
                Result = Result + qtyInt.ToString() + unitName[2];
                // The remainder goes through Func.ToQty again before the next unit is tried.
                qty = Func.ToQty(qty - qtyInt * unitRate[2]);
            }

            qty1 = qty / unitRate[1];
            qtyInt = (int)Func.ToQty(qty1);
            if (qtyInt > 0)
            {
                Result = Result + qtyInt.ToString() + unitName[1];
                qty = Func.ToQty(qty - qtyInt * unitRate[1]);
            }

            // The smallest unit may show a fractional count, because no cast is applied at this
            // step.
            if (qty > 0)
                Result = Result + Func.ToQty(qty / unitRate[0]).ToString() + unitName[0];

            return Result;
        }

        /// <summary>
        /// Two-unit split: unit1 is the base unit and unitrate is the number of base units per
        /// unit2. A rate of 0 or 1 goes to the last branch, which prints the raw quantity in unit1
        /// unless the quantity is zero.
        /// </summary>
        private static string ComputeFz2(string unit1, string unit2, double qty, double unitrate)
        {
            if (unitrate != 0 && unitrate != 1)
            {
                string Result = "";
                if (qty < 0)
                    Result = "-";
                double qty1 = System.Math.Abs(qty);
                int qty3;
                double qty2;
                // With a rate above 1, unit2 is the larger unit. For example, qty 25 at rate 12
                // gives 2 of unit2, and the remainder of 1 is shown in unit1 after rounding to
                // four places.
                if (unitrate > 1) //比率大的单位在前
                {

                    double qty4 = qty1 / unitrate;
                    qty3 = (int)Func.ToQty(qty4);
                    qty2 = Func.Round(qty1 - (qty3 * unitrate), 4);

                    if (qty3 > 0)
                        Result = Result + qty3.ToString() + unit2;
                    if (qty2 > 0)
                        Result = Result + qty2.ToString() + unit1;

                }
                else //比率大的单位在后
                {
                    // With a rate below 1, unit1 is the larger unit. The whole part of
                    // Func.ToQty(qty) is counted in unit1; what is left is divided by the rate,
                    // rounded to four places and counted in unit2.
                    qty3 = (int)Func.ToQty(qty1);
                    qty2 = Func.Round((qty1 - qty3) / unitrate, 4);

                    if (qty3 > 0)
                        Result = Result + qty3.ToString() + unit1;
                    if (qty2 > 0)
                        Result = Result + qty2.ToString() + unit2;
                }
                return Result;
            }
            else
            {
                if (System.Math.Abs(qty) > 0)
                    return (qty.ToString() + unit1);
                else
                    return "";
            }
        }
        /// <summary>
        /// 检查是否是定制版本
        /// </summary>
        /// <returns></returns>
        public static bool IsRENMETRA()
        {
            // Compares the main version string exactly, so case matters; IsGM below works the same
            // way.
            return VersionSystem.PubMainVersion == "RENMETRA";
        }

        /// <summary>
        /// 检查是否是定制版本
        /// </summary>
        /// <returns></returns>
        public static bool IsGM()
        {
            return VersionSystem.PubMainVersion == "GM";
        }

        /// <summary>
        /// 检查Hash对象键值是否相等
        /// </summary>
        /// <param name="i"></param>
        /// <param name="j"></param>
        /// <returns></returns>
        public static bool CheckHashEquality(IHashObject i, IHashObject j)
        {
            // Different key counts mean the objects are unequal, and no values are compared.
            if (i.Keys.Count != j.Keys.Count)
                return false;

            foreach (string i_key in i.Keys)
            {
                // When the typed comparison throws, the values are compared as strings instead;
                // two values that both read as null or empty count as equal.
                try
                {
                    if (!CommonFunc.CheckHashKeyEquality(i, j, i_key))
                        return false;
                }
                catch (Exception)
                {
                    if (!string.IsNullOrEmpty(i.GetValue<string>(i_key)) || !string.IsNullOrEmpty(j.GetValue<string>(i_key)))
                        if (i.GetValue<string>(i_key) != j.GetValue<string>(i_key))
                            return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Chooses the comparison type from the lower-cased runtime type name of i's value. It
        /// checks "string" first, then "double", "int", "bool" and "decimal"; for example,
        /// System.Int32 contains "int" and is compared as long. Any other type is compared as a
        /// string, and a key absent from i gives false.
        /// </summary>
        private static bool CheckHashKeyEquality(IHashObject i, IHashObject j, string key)
        {
            object container;
            if (i.TryGetValue(key, out container))
            {
                string dynamicType = container.GetType().ToString().ToLower();
                if (dynamicType.Contains("string"))
                    return i.GetValue<string>(key) == j.GetValue<string>(key);
                else if (dynamicType.Contains("double"))
                    return i.GetValue<double>(key) == j.GetValue<double>(key);
                else if (dynamicType.Contains("int"))
                    return i.GetValue<long>(key) == j.GetValue<long>(key);
                else if (dynamicType.Contains("bool"))
                    return i.GetValue<bool>(key) == j.GetValue<bool>(key);
                else if (dynamicType.Contains("decimal"))
                    return i.GetValue<decimal>(key) == j.GetValue<decimal>(key);
                else
                    return i.GetValue<string>(key) == j.GetValue<string>(key);
            }
            return false;
        }

        /// <summary>
        /// 检查Hash对象地址是否相等
        /// </summary>
        /// <param name="i"></param>
        /// <param name="j"></param>
        /// <returns></returns>
        public static bool CheckHashObjectEquality(IHashObject i, IHashObject j)
        {
            // Values are compared as object with !=, which tests references. Two equal strings
            // held in different instances therefore count as different; the result is true only
            // when key counts match and every key holds the same reference in both objects.
            if (i.Keys.Count != j.Keys.Count)
                return false;

            foreach (string i_key in i.Keys)
                if (i.GetValue<object>(i_key) != j.GetValue<object>(i_key))
                    return false;

            return true;
        }

        /// <summary>
        /// 获取详细权限由字符串转化来的类
        /// </summary>
        /// <param name="detailString">详细权限字符串</param>
        /// <returns></returns>
        public static PowerDetailRelations GetDetailLimit(string detailString)
        {
            // Reads up to 150 characters of the permission string, and position i (counting from
            // 1) maps to FuncDetailPowers value i. A "0" turns that permission off, and any other
            // character leaves the default set by PowerDetailRelations. The loop stops at the end
            // of a shorter string; for example, "101" turns off only value 2.
            PowerDetailRelations Result = new PowerDetailRelations();
            for (int i = 1; i < 151; i++)
            {
                if (detailString.Length > i - 1)
                {
                    string TemStr = detailString.Substring(i - 1, 1);
                    if (TemStr.Equals("0"))
                        Result.Detail[(FuncDetailPowers)i] = false;
                }
                else
                {
                    break;
                }
            }
            return Result;
        }

        /// <summary>
        /// 财贸双全版 (VersionSystem.PubMainVersion "CMSQ"), as the server's CommonFunc.IsCMSQ.
        /// </summary>
        public static bool IsCMSQ()
        {
            return VersionSystem.PubMainVersion == "CMSQ";
        }

        /// <summary>
        /// 标准版页面所在的目录 (CommonClient's pages, as "{0}/BaseTypeInfo/PtypeInfo.gaml")
        /// </summary>
        public const string StandardPath = "Common";

        /// <summary>
        /// 将基本信息新增页面的数据初始化：窗体上绑定的编辑框回到初始值（调用方随后再设各自的默认值）
        /// </summary>
        public static void InitBasicFormData(Form form)
        {
            form.ResetControls();
        }

        /// <summary>
        /// Builds a component resource path inside ClientCommonLibrary; for example, "Save.png"
        /// gives /ClientCommonLibrary;component/Images/CMImages/Save.png. Passing false picks the
        /// GMImages folder instead.
        /// </summary>
        public static string GetSYSImageName(string imageName, bool isReadCMImage = true)
        {
            if (isReadCMImage)
            {
                return string.Format("{0}Images/CMImages/{1}", "/ClientCommonLibrary;component/", imageName);
            }
            else
            {
                return string.Format("{0}Images/GMImages/{1}", "/ClientCommonLibrary;component/", imageName);
            }
        }

        public static string GetCustomImageName(string imageName)
        {
            // Returns a relative path under Img/ rather than a component resource path.
            return string.Format("Img/{0}", imageName);
        }

        /// <summary>
        /// 查询关键字 . , ' ; ‘ 、
        /// 特殊字符校验 $ ^ ( ) | & / * " ＊
        /// </summary>
        /// <param name="customName"></param>
        /// <returns></returns>
        public static bool CheckSpecialChar(string specialList, string customName)
        {
            // The list is comma-separated, so a comma cannot itself be one of the checked
            // characters. An empty entry (two commas in a row) matches every name, because
            // Contains("") is true. The method returns true on the first entry found.
            string[] spechialChars = specialList.Split(',');
            foreach (string spechial in spechialChars)
                if (customName.Contains(spechial))
                    return true;
            return false;
        }

        public static bool CheckFileSize(long size, long maxSize, bool isMb)
        {
            if (isMb)
            {
                // size / 1048576 is integer division on longs, so the size is truncated to whole
                // megabytes before the cast and Floor; for example, 1,572,864 bytes counts as 1
                // MB. The result is true only when that whole count exceeds maxSize, so a size
                // equal to the limit gives false.
                return Math.Floor((double)(size / 1048576)) > maxSize;
            }
            else
            {
                // The same truncation applies in kilobytes, dividing by 1024.
                return Math.Floor((double)(size / 1024)) > maxSize;
            }
        }

        public static void SetControlEffect(Control c)
        {
            // Each call adds another pair of handlers, so calling it twice on one control
            // subscribes twice. A new shadow effect is created on every mouse enter and removed on
            // leave.
            c.MouseEnter += (s, e) =>
            {
                c.Effect = new DropShadowEffect
                {
                    ShadowDepth = 5,
                    BlurRadius = 8,
                    Direction = -50,
                    Opacity = 0.3
                };
            };
            c.MouseLeave += (s, e) =>
            {
                c.Effect = null;
            };
        }

        public static void SetImageButtonPNG(Form form)
        {
            ImageButton imageBtn;
            foreach (IControl control in form.Controls)
            {
                // Buttons are matched by runtime type name, so any type whose name contains
                // "ImageButton" is treated as one, and the cast expects such a control to be an
                // ImageButton. The image name comes from the button's Label; for example, Label
                // "Save" loads Save.png from CMImages.
                if (control.GetType().ToString().Contains("ImageButton"))
                {
                    imageBtn = control as ImageButton;
                    CommonFunc.SetControlEffect(imageBtn);
                    imageBtn.Image = CommonFunc.GetSYSImageName(imageBtn.Label + ".png");
                }
            }
        }

        public static void SetImageButtonJpg(Form form)
        {
            ImageButton imageBtn;
            foreach (IControl control in form.Controls)
            {
                // Same matching as SetImageButtonPNG, but sets a .jpg image plus a hover image
                // named Label + "_PITCH.jpg", and adds no shadow effect.
                if (control.GetType().ToString().Contains("ImageButton"))
                {
                    imageBtn = control as ImageButton;
                    imageBtn.Image = CommonFunc.GetSYSImageName(imageBtn.Label + ".jpg");
                    imageBtn.HoverImage = CommonFunc.GetSYSImageName(imageBtn.Label + "_PITCH.jpg");
                }
            }
        }

        /// <summary>
        /// 查询条件组合字符串
        /// </summary>
        /// <param name="queryFields"></param>
        /// <returns></returns>
        public static string GetQueryCond(List<QueryFields> queryFields)
        {
            // Builds the query summary from the QueryFields in list order; items whose trimmed
            // text is empty are dropped before any other test.
            string queryStr = "";
            string beginDate = "";
            string endDate = "";
            foreach (QueryFields item in queryFields)
            {
                if (item.text.Trim().Equals(string.Empty))
                    continue;

                switch (item.labelQueryType)
                {
                    // Standard items whose value is empty or "00000" are also dropped; the others
                    // append label：text, with two spaces between entries.
                    case LabelQueryType.Standard:
                        if (string.IsNullOrEmpty(item.value.ToString()) || item.value.ToString() == CommonFunc.DefaultTypeValue)
                            continue;
                        queryStr += (queryStr != "" ? "  " : queryStr) + item.label + "：" + item.text.Trim();
                        break;
                    // HideLabel items prepend their bare text, so a later HideLabel item ends up
                    // before earlier ones.
                    case LabelQueryType.HideLabel:
                        queryStr = item.text.Trim() + (queryStr != "" ? "  " + queryStr : queryStr);
                        break;
                    // Dates are only collected inside the loop. They are prefixed at the end as
                    // begin--end, and only when both are present, so a single date is left out.
                    case LabelQueryType.BeginDate:
                        beginDate = item.text.Trim();
                        break;
                    case LabelQueryType.EndDate:
                        endDate = item.text.Trim();
                        break;
                    default:
                        break;
                }
            }
            if (beginDate != "" && endDate != "")
                queryStr = beginDate + "--" + endDate + "  " + queryStr;
            return queryStr;
        }

        /// <summary>
        /// 设置网格所有数量类型列的小数位数（数量，数量3，数量4）
        /// </summary>
        /// <param name="grid"></param>
        public static void SetXWGridNumber(XWGrid grid)
        {
            // Decimal places by column TypeName, matched in lower case: qty 4, total 2, price 4,
            // tax 4, taxprice 6 and taxtotal 2; any other name falls back to 4.
            HashObject gridDecimalDigits = new HashObject();
            gridDecimalDigits["qty"] = 4; gridDecimalDigits["total"] = 2; gridDecimalDigits["price"] = 4; gridDecimalDigits["tax"] = 4; gridDecimalDigits["taxprice"] = 6; gridDecimalDigits["taxtotal"] = 2;
            foreach (Column column in grid.Columns)
            {
                // Number columns are recognised by type name, and only those with a non-empty
                // TypeName are changed; the others keep their current DecimalDigits.
                string cName = column.GetType().ToString();
                if (cName.Contains("XWExpressionNumberColumn") || cName.Contains("XWNumberColumn"))
                {
                    //若表格保存了用户的网格配置后另一张表通过目录模式打开引用了和此表相同的主数据，会有可能因为其他表设置了配置的不同，引起控件无法有初始值
                    if ((column as XWNumberColumn).TypeName != null && (column as XWNumberColumn).TypeName != "")
                    {
                        (column as NumberColumn).DecimalDigits = gridDecimalDigits.GetValue((column as XWNumberColumn).TypeName.ToLower(), 4);
                    }
                }
            }

        }

        /// <summary>
        /// 设置只读网格不编辑的列样式
        /// </summary>
        /// <param name="grid"></param>
        public static void SetXWGridRightDisableFields(XWGrid grid)
        {
            if (grid == null)
                return;
        }

        /// <summary>
        /// 设置本地化行数据
        /// </summary>
        /// <param name="rowData"></param>
        /// <param name="typeName">基础信息类型</param>
        /// <param name="keyField">基础信息关键字名称</param>
        /// <param name="keyValue">基础信息关键字值</param>
        /// <returns></returns>
        public static bool SetBaseLocalRowData(IHashObject rowData, string typeName, string keyField, string keyValue)
        {
            // Copies every field of the cached base-info row into rowData under the key keyField +
            // "_" + field; for example, keyField "K" and cached field "name" give "K_name".
            // Existing rowData entries with those keys are overwritten. When the cache has no row
            // for keyValue, nothing changes and false is returned.
            bool ret = false;
            IHashObject FNewRow = XWClientBaseInfoCache.GetRowData(typeName, keyValue);
            if (FNewRow != null)
            {
                foreach (string rowObj in FNewRow.Keys)
                {
                    rowData[keyField + "_" + rowObj] = FNewRow[rowObj];
                }
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// 反选
        /// </summary>
        /// <param name="grid"></param>
        public static void CounterSelect(this XWGrid grid)
        {
            // The loop variable is a row index despite its name; the selection of every row from 0
            // to DataSource.Count - 1 is flipped.
            for (int column = 0; column < grid.DataSource.Count; column++)
            {
                if (grid.GetRowSelected(column))
                    grid.SetRowSelected(column, false);
                else
                    grid.SetRowSelected(column, true);

            }
        }

        /// <summary>
        /// 截取字符串
        /// </summary>
        /// <param name="str"></param>
        /// <param name="length">截取长度</param>
        /// <param name="add">截取后追加的字符</param>
        public static string SubString(string str, int length, params string[] add)
        {
            // A length of 0 means no limit. The limit is doubled because the pattern below
            // replaces each matched character with two characters, so matched characters count
            // twice and others once. For example, length 3 allows 6 units, which is three matched
            // characters or six unmatched ones.
            if (length == 0)
                return str;

            length *= 2;
            string reg = @"[\-,\/,\|,\$,\+,\%,\&,\',\(,\),\*,\x20-\x2f,\x3a-\x40,\x5b-\x60,\x7b-\x7e,\x80-\xff" +
                @",\u3000-\u3002,\u300a,\u300b,\u300e-\u3011,\u2014,\u2018,\u2019,\u201c,\u201d,\u2026,\u203b,\u25ce,\uff01-\uff5e,\uffe5,\u4e00-\u9fa5]";

            // A string already within the limit is returned unchanged, without the suffix.
            if (System.Text.RegularExpressions.Regex.Replace(str, reg, "zz", System.Text.RegularExpressions.RegexOptions.IgnoreCase).Length <= length)
                return str;

            // Starts from at most length characters, since a longer prefix can never fit, then
            // drops one character at a time until the weighted length fits; only then is the first
            // optional suffix appended. Example: "abcdefg" with length 3 weighs 7, which exceeds
            // 6, so it is cut to "abcdef".
            int len = str.Length > length ? length : str.Length;

            for (int i = len; i >= 0; i--)
            {
                str = str.Substring(0, i);
                if (System.Text.RegularExpressions.Regex.Replace(str, reg, "zz", System.Text.RegularExpressions.RegexOptions.IgnoreCase).Length <= length)
                    return str + (add.Length > 0 ? add[0] : "");
            }

            return "";
        }

        /// <summary>
        /// 字符串拼接，类似Oracle函数StringOfChar
        /// </summary>
        /// <param name="c">需要拼接的值</param>
        /// <param name="length">拼接的长度</param>
        /// <returns></returns>
        public static string StringOfChar(string c, int length)
        {
            string reg = string.Empty;
            // Repeats c length times by concatenation; a length of 0 or less gives an empty
            // string.
            for (int i = 0; i < length; i++)
            {
                reg += c;
            }
            return reg;
        }

        /// <summary>
        /// 显示IE下载提示信息
        /// </summary>
        public static void ShowIEDownloadErrorPrompt()
        {
            MessageBox.Show("IE附件下载失败解决办法：\n\t\t\tInternet选项--安全--自定义级别--下载--启用“文件下载的自动提示”");
        }

        public static T GetHashValue<T>(IHashObject obj, string key, T defaultValue)
        {
            // ContainsKey is checked first, so a missing key returns defaultValue without calling
            // GetValue.
            if (obj.ContainsKey(key))
                return obj.GetValue(key, defaultValue);
            return defaultValue;
        }

        ///<summary> 
        /// 去除特殊字符,如(：) 
        ///</summary> 
        public static string ReplaceSpecialChar(string aTitle)
        {
            // Removes both the ASCII colon and the full-width colon, then trims; null or empty
            // input gives an empty string.
            string dValue = string.IsNullOrEmpty(aTitle) ? "" : aTitle.Replace(":", "");
            dValue = dValue.Replace("：", "");
            return dValue.Trim();
        }

        /// <summary>
        /// 复制源集合到新集合中
        /// </summary>
        /// <param name="sourceData">Carpa.Windows.Controls.UI.XWGrid数据源</param>
        /// <returns></returns>
        public static IList CopyList(IList sourceData)
        {
            // Each source item must be a HashObject, because the foreach casts to it. Every item
            // is added as its Clone, so adding or removing rows in the new list leaves the source
            // list untouched.
            IList list = new List<HashObject>();
            foreach (HashObject dr in sourceData)
            {
                list.Add(dr.Clone());
            }
            return list;
        }

        #region 附件管理器
        /// <summary>
        /// 显示附件管理器
        /// </summary>
        /// <param name="onSuccess"></param>
        public static void LoadAttachmentManager(WebServiceSucceedEventHandler<FileCollection> onSuccess)
        {
            // This overload and the two below all call the four-argument version, passing null for
            // whichever of files and initParams is left out.
            LoadAttachmentManager(null, null, onSuccess);
        }

        public static void LoadAttachmentManager(FileCollection files, WebServiceSucceedEventHandler<FileCollection> onSuccess)
        {
            LoadAttachmentManager(files, null, onSuccess);
        }

        public static void LoadAttachmentManager(IDictionary<string, string> initParams, WebServiceSucceedEventHandler<FileCollection> onSuccess)
        {
            LoadAttachmentManager(null, initParams, onSuccess);
        }

        /// <summary>
        /// 显示附件管理器
        /// </summary>
        public static void LoadAttachmentManager(FileCollection files, IDictionary<string, string> initParams, WebServiceSucceedEventHandler<FileCollection> onSuccess)
        {
            // The host form is created from inline XAML as a full-window MainForm with an empty
            // RootPanel; the code below fills it with the upload control.
            string xaml = "<__app:MainForm xmlns:__app='clr-namespace:MainFaceClient;assembly=MainFaceClient'\r\n                                " +
                                @"xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'
                                xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'
                                xmlns:c='clr-namespace:Carpa.Windows.Controls;assembly=Carpa.Windows.Controls'
                                xmlns:cx='clr-namespace:Carpa.Windows.Controls;assembly=Carpa.Windows.Controls.Extensions'
                                Title='附件管理器' FullWindow='true'>
                                <c:RootPanel Background='LightBlue' HAlign='Stretch' VAlign='Stretch'>
                                </c:RootPanel>
                                </__app:MainForm>";
            var form = (Form)XamlReader.Load(xaml);
            var mfu = new MultiFileUpload(files, initParams);
            // The OK action depends on the upload state. With no files, or with all uploads
            // finished, the form completes. With files still pending, the user confirms first.
            // With uploads running, uploading is suspended while the question is shown and resumed
            // if the user declines.
            mfu.OK = (sender, e) =>
            {
                switch (mfu.State)
                {
                    case Constants.AllFileStates.NO_ONES:
                    case Constants.AllFileStates.ALL_THE_END:
                        form.DoOk();
                        break;
                    case Constants.AllFileStates.SOME_PEDDINGS:
                        MessageBox.ConfirmOk("有未上传的文件，确定完成吗？", () => form.DoOk());
                        break;
                    case Constants.AllFileStates.SOME_UPLOADINGS:
                        mfu.Files.SuspendUpload();
                        MessageBox.Confirm("有正在上传的文件，确定完成吗？", ok => { if (ok) form.DoOk(); else mfu.Files.UploadFiles(); });
                        break;
                    default:
                        break;
                }
            };
            // The upload control's close action closes the form without running the Ok handler;
            // the form's own close button is hidden below.
            mfu.Close = (sender, e) => form.Close();

            var c = form.CreateControl<HPanel>();
            c.Items.Add(mfu);

            form.Controls.Add(c);
            form.ShowCloseButton = false;
            // On completion, pending files are cleared from mfu.Files before the collection is
            // passed to onSuccess.
            form.Ok += (sender, e) =>
            {
                mfu.Files.ClearPeddingFiles();
                onSuccess(mfu.Files);
            };
            form.ShowModal();
        }
        #endregion
        /// <summary>
        /// 根据节点的某字段值查找子节点
        /// </summary>
        /// <param name="rootNode"></param>
        /// <param name="dataField"></param>
        /// <returns></returns>
        public static TreeNode FindNodeByDataField(TreeNodeCollection rootNode, string dataField, string vaule)
        {
            // Searches depth-first, checking each node before its children, and returns the first
            // match; a null collection or no match gives null. Each node's Data is read as an
            // IHashObject, and its dataField value is compared as a string.
            if (rootNode != null)
            {
                IHashObject hashData;

                foreach (TreeNode nodeData in rootNode)
                {
                    hashData = nodeData.Data as IHashObject;
                    if (hashData.GetValue<string>(dataField) == vaule)
                        return nodeData;

                    if (nodeData.ChildNodes.Count > 0)
                    {
                        TreeNode node = FindNodeByDataField(nodeData.ChildNodes, dataField, vaule);
                        if (node != null)
                            return node;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 检查是否是总账凭证类型
        /// </summary>
        /// <param name="vchnum"></param>
        /// <returns></returns>
        public static bool CheckCostTotalVchNum(TBillColumnNumField vchnum)
        {
            // True only for the Tb_Fee_ fields listed; every other column number gives false.
            bool Result = false;

            switch (vchnum)
            {
                case TBillColumnNumField.Tb_Fee_VchhCode:
                case TBillColumnNumField.Tb_Fee_Endqty:
                case TBillColumnNumField.Tb_Fee_Endfirstqty:
                case TBillColumnNumField.Tb_Fee_Bigunit:
                case TBillColumnNumField.Tb_Fee_Middleunit:
                case TBillColumnNumField.Tb_Fee_SubBillQty:
                case TBillColumnNumField.Tb_Fee_BillQty:
                case TBillColumnNumField.Tb_Fee_BillUnit:
                case TBillColumnNumField.Tb_Fee_BillSum:
                case TBillColumnNumField.Tb_Fee_BillDate:
                case TBillColumnNumField.Tb_Fee_BusinessQty:
                case TBillColumnNumField.Tb_Fee_ABillCode:
                case TBillColumnNumField.Tb_Fee_BillResult:
                case TBillColumnNumField.Tb_Fee_VchClass:
                case TBillColumnNumField.Tb_Fee_VchNumber:
                case TBillColumnNumField.Tb_Fee_ABussinessCode:
                    Result = true;
                    break;
            }

            return Result;
        }

        /// <summary>
        /// 将basic 返回值转变成百分比
        /// </summary>
        public static string ChangeBasicVaule(string vaule)
        {
            // Appends a percent sign; an empty value or the default "00000" gives just "%". For
            // example, "12" gives "12%".
            if (string.IsNullOrEmpty(vaule) || vaule == CommonFunc.DefaultTypeValue)
                return "%";
            else
                return vaule + "%";
        }

        /// <summary>
        /// Hash对象检查值是否为空
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool HashObjectIsNull(IHashObject data)
        {
            // True when every value reads as null or empty through GetValue<string> with an empty
            // default, including when data has no keys; the loop stops at the first non-empty
            // value.
            bool hashObjectIsNull = true;
            foreach (string i_key in data.Keys)
                if (!string.IsNullOrEmpty(data.GetValue<string>(i_key, string.Empty)))
                {
                    hashObjectIsNull = false;
                    break;
                }

            return hashObjectIsNull;
        }

        /// <summary>
        /// 读取日期
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        public static DateTime ToDateTime(object sValue)
        {
            // Falls back to the current time when the value cannot be converted. A null value does
            // not fail, because Convert.ToDateTime returns DateTime.MinValue for null.
            DateTime d = DateTime.Now;
            try
            {
                d = Convert.ToDateTime(sValue);
            }
            catch
            {
                return DateTime.Now;
            }

            return d;
        }

        /// <summary>
        /// 循环弹出提示框
        /// </summary>
        /// <param name="msg">提示内容集合</param>
        /// <param name="index">循环计数器</param>
        /// <param name="action">循环结束后执行内容</param>
        public static void BatchShowMessageBox(IList<string> msg, int index, Action action)
        {
            // Shows one message at a time: the next box is opened from the previous box's close
            // callback by recursing with index + 1, and action runs once index reaches the end.
            // Callers start with index 0; an empty list runs action immediately.
            if (index < msg.Count)
            {
                MessageBox.Show(msg[index], () =>
                {
                    index++;
                    BatchShowMessageBox(msg, index, action);
                });
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// 返回定长字符串，多余的以“...”结尾
        /// </summary>
        /// <param name="value"></param>
        /// <param name="maxLeng"></param>
        /// <returns></returns>
        public static string GetMaxString(string value, int maxLeng)
        {
            // A longer value is cut to maxLeng - 3 characters plus "...", so the result is exactly
            // maxLeng long; for example, "abcdefghij" with 8 gives "abcde...". In that case
            // maxLeng must be at least 3, or Substring throws.
            if (value.Length > maxLeng)
            {
                return value.Substring(0, maxLeng - 3) + "...";
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// 表格中这一组存货属性（如数量）的列的数据字段：单据表格（CMXWGrid）按单据列设置给出；没有时为空
        /// </summary>
        public static string GetPropertyGroupColumnName(DataGrid grid, object rowData, TPtypePropertyGroup group)
        {
            // A name is returned only for the quantity group on a CMXWGrid that has a qty column
            // mapping, and it is that column's szDataBaseName; every other case gives an empty
            // string.
            CMXWGrid billGrid = grid as CMXWGrid;
            BillColumn column;
            if (group != TPtypePropertyGroup.Qty || billGrid == null || billGrid.CMVchNumbers.TryGetValue(TBillColumnNumField.qty, out column) == false) return string.Empty;
            return column.szDataBaseName;
        }

        /// <summary>
        /// 返回定长字符串，多余的截取
        /// </summary>
        /// <param name="value"></param>
        /// <param name="maxLeng"></param>
        /// <returns></returns>
        public static string CutMaxString(string value, int maxLeng)
        {
            // Keeps only the first maxLeng characters and adds no marker.
            if (value.Length > maxLeng)
            {
                return value.Substring(0, maxLeng);
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// 使silverlight 插件获得焦点
        /// </summary>
        public static void SilverlightFocus()
        {
            // Focuses the browser window first, then the plugin element; an exception from either
            // call is swallowed, so a failure is silent.
            try
            {
                HtmlPage.Window.Invoke("focus");
                HtmlPage.Plugin.Focus();
            }
            catch { }
        }

        public static bool DateCheckString(string szDate)
        {
            try
            {
                // Null or empty text gives false; otherwise the result is true when DateTime.Parse
                // accepts the text under the current culture.
                if (string.IsNullOrEmpty(szDate))
                {
                    return false;
                }
                DateTime.Parse(szDate);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 改变Grid多选列是否能隐藏
        /// </summary>
        public static void HideGridSelectColumn(XWGrid grid)
        {
            if (grid == null)
                return;

            // Checkbox and multi-select columns get AllowHide false so they cannot be hidden;
            // other columns are left untouched.
            foreach (Column column in grid.Columns)
            {
                if (column is CheckBoxColumn)
                    (column as CheckBoxColumn).AllowHide = false;

                if (column is MultiSelectColumn)
                    (column as MultiSelectColumn).AllowHide = false;
            }
        }

        /// <summary>
        /// 获取简单账期
        /// </summary>
        /// <param name="APeriod"></param>
        /// <returns></returns>
        public static string GetSimplePeriodCaption(string APeriod)
        {
            // Expects a yyyymm number: the year part (value / 100) must be between 1900 and 9999,
            // and the month part (value % 100) between 1 and 12. Anything else, including text
            // that AppUtils.ToInt32 turns into 0 or less, is returned unchanged.
            int nPeriod = AppUtils.ToInt32(APeriod);

            if (nPeriod <= 0 || nPeriod / 100 < 1900 || nPeriod / 100 > 9999 || nPeriod % 100 < 1 || nPeriod % 100 > 12)
                return APeriod;

            return FormatSimplePeriod(nPeriod);
        }

        public static string FormatSimplePeriod(int nPeriod)
        {
            // Writes the year, then the month padded to two digits, with 年 and 月 markers; 0
            // formats as 0年00月 and is returned as an empty string.
            string Result = (nPeriod / 100).ToString() + "年" + string.Format("{0:D2}", nPeriod % 100) + "月";

            if (Result.Equals("0年00月"))
                return "";

            return Result;
        }

        public static string FormatPointPeriod(this int nPeriod)
        {
            // Same split as FormatSimplePeriod, with a dot between the year and the two-digit
            // month; 0 gives an empty string.
            string Result = (nPeriod / 100).ToString() + "." + string.Format("{0:D2}", nPeriod % 100);

            if (Result.Equals("0.00"))
                return "";

            return Result;
        }

        /// <summary>
        /// 替换打印中特殊字符
        /// </summary>
        /// <param name="AText"></param>
        /// <returns></returns>
        public static string ReplacePrintSpecialChar(string AText)
        {
            // Removes the percent sign and the full-width parentheses entirely.
            AText = AText.Replace("%", string.Empty);
            AText = AText.Replace("（", string.Empty);
            AText = AText.Replace("）", string.Empty);

            return AText;
        }

        /// <summary>
        /// 替换特殊符合
        /// </summary>
        /// <param name="AText"></param>
        /// <param name="value">自定义内容1</param>
        /// <param name="spaceStr">自定义内容2</param>
        /// <returns></returns>
        public static string ReplaceSpecialChar(string AText, object value, string spaceStr)
        {
            // The format runs first, so value and spaceStr (placeholders {0} and {1}) are escaped
            // along with the template. & is replaced before <, so the ampersand in each new &lt;
            // is not escaped a second time.
            AText = string.Format(AText, value, spaceStr);
            AText = AText.Replace("&", "&amp;");
            AText = AText.Replace("<", "&lt;");
            // Only a doubled apostrophe becomes &apos;.
            AText = AText.Replace("''", "&apos;");

            return AText;
        }

        /// <summary>
        /// 设置Grid默认显示指定的列，用Grid中列的Caption或者DisplayCaption判断
        /// </summary>
        /// <param name="grid">Grid</param>
        /// <param name="displayCaptions">需要指定的Grid中列的Caption，例如（收发：，单据多级类别，单据多级类名称）</param>
        /// <param name="displayBaseInfoFields">需要指定的Grid中列的类型列（库存商品助记名称）</param>
        /// <param name="captionFullMatch">是否需要全匹配，如"调整单,调整单多级摘要,数量"，其中"数量"要全匹配开启（true），
        /// 否则"入库数量(调整单)","出库数量(调整单)"都返回会显示</param>
        public static void SetGridDefaultColumns(CMXWGrid grid, List<string> displayCaptions, List<string> displayBaseInfoFields, bool captionFullMatch = false)
        {
            // With both lists empty, nothing is hidden. Otherwise every visible column not named
            // in the lists is hidden by default, except multi-select columns.
            if (displayCaptions.Count == 0 && displayBaseInfoFields.Count == 0)
                return;

            string ExpandFields = grid.ExpandFields;

            foreach (Column column in grid.Columns)
            {
                if (!column.IsVisible)
                    continue;

                if (column is MultiSelectColumn)
                {
                    continue;
                }

                // Base-info columns are never hidden. A listed one only gets AllowExpand; an
                // unlisted one has its display fields and captions cleared and also gets
                // AllowExpand.
                if (column is XWBaseInfoColumn)
                {
                    if ((displayBaseInfoFields.IndexOf(column.DataField.Trim()) >= 0))
                    {
                        (column as XWBaseInfoColumn).AllowExpand = true;
                        continue;
                    }
                    else
                    {
                        (column as XWBaseInfoColumn).DisplayFields = "";
                        (column as XWBaseInfoColumn).DisplayCaptions = "";
                        (column as XWBaseInfoColumn).AllowExpand = true;
                        continue;
                    }
                }
                else
                {
                    // Without full match, a column is kept when its trimmed Caption or
                    // DisplayCaption equals a list entry.
                    if (!captionFullMatch
                        && (displayCaptions.IndexOf(column.Caption.Trim()) >= 0 || displayCaptions.IndexOf(column.DisplayCaption.Trim()) >= 0))
                    {
                        continue;
                    }

                    // With full match, the parent's caption is put in front of the column's
                    // caption before the lookup. A column with parent caption 入库 and caption 数量
                    // needs the entry 入库数量, so a plain 数量 entry keeps only columns that have no
                    // parent.
                    if (captionFullMatch
                       && (displayCaptions.IndexOf((column.Parent == null ? "" : column.Parent.Caption.Trim()) + (string.IsNullOrEmpty(column.Caption) ? "" : column.Caption.Trim())) >= 0
                       || displayCaptions.IndexOf((column.Parent == null ? "" : column.Parent.DisplayCaption.Trim()) + (string.IsNullOrEmpty(column.DisplayCaption) ? "" : column.DisplayCaption.Trim())) >= 0))
                    {
                        continue;
                    }
                }

                // A hidden column stays available in design and report views, and its hidden state
                // is saved as the initial configuration; its data field is recorded in
                // AllDefaultHideColumn.
                column.IsVisible = false;
                column.DesignVisible = true;
                column.ReportVisible = true;
                column.SaveInitConfig = true;
                column.SaveInitVisible = true;
                grid.AllDefaultHideColumn.Add(column.DataField);
            }
        }

        public static void SetGridDefaultColumns(CMXWGrid grid, string displayCaptions, string displayBaseInfoFields, bool captionFullMatch = false)
        {
            // Splits both comma-separated strings and drops empty entries, so "a,,b" yields two
            // names.
            SetGridDefaultColumns(grid, new List<string>(displayCaptions.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)), new List<string>(displayBaseInfoFields.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)), captionFullMatch);
        }
    }
}
