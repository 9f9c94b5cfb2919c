/*
 * Exposes a grid element of the hosting page to managed code as a typed object, holding nothing
 * but the element reference, so every value is read live from the page. Row-level cell reads, cell
 * writes and commands go through Invoke, nearly always by the script member of the same name, with
 * the row index first and any value after it. Grid-level state goes the other way: getters read
 * text with GetAttribute and parse it into int, double, bool, DateTime or enum values, while
 * setters pass typed values to SetProperty. Some members combine calls. FocusToCol writes Col and
 * then calls SetFocus, and OutMoney and IsForeign share one page member. String writes turn null
 * into empty text, and a few also trim.
 */
using System;
using System.Windows.Browser;
using Carpa.Common;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.FAManage.Common
{
    /// <summary>
    /// Wraps one grid element in the hosting page and passes every read, write and command through
    /// the HTML Bridge. Script calls run synchronously, and an unknown member name or script error
    /// surfaces as an exception here unless a member catches it.
    /// </summary>
    public class AccountGrid
    {
        /// <summary>
        /// This is the only managed state. Two AccountGrid objects built over the same element
        /// therefore see each other's writes at once, because both read the page.
        /// </summary>
        private HtmlElement element;

        /// <summary>
        /// Public and settable, so the wrapper can be moved to another element after construction,
        /// and every later call then goes to that element. Nothing checks for null, so a null
        /// element only fails, with NullReferenceException, at the next member used.
        /// </summary>
        public HtmlElement Element
        {
            get { return element; }
            set { element = value; }
        }

        /// <summary>
        /// Assigns through the property. The element is not touched here, so an element without the
        /// expected script members only shows up as an exception at the first Invoke or attribute
        /// read.
        /// </summary>
        public AccountGrid(HtmlElement element)
        {
            Element = element;
        }

        /// <summary>
        /// Nothing is returned. The results are read separately through DebitTotal and LendTotal,
        /// and they only see what the page has written into those attributes.
        /// </summary>
        public void CalcTotal()
        {
            // The script member name is passed exactly as written, so this string has to match the
            // page's function name character for character.
            Element.Invoke("CalcaulateTotal");
        }

        /// <summary>
        /// The row is passed as given, with no range or sign check here. Any index rule, and any
        /// error for a bad index, comes from the script and reaches the caller as an exception,
        /// since this call is not wrapped in try/catch.
        /// </summary>
        public void InsertRow(int row)
        {
            Element.Invoke("InsertRow", row);
        }

        /// <summary>
        /// Same contract as InsertRow: no validation in managed code, and script errors propagate
        /// to the caller.
        /// </summary>
        public void DeleteRow(int row)
        {
            Element.Invoke("DeleteRow", row);
        }

        public string Get_Cells_Abstract(int row)
        {
            // A null return from the script makes ToString throw NullReferenceException. Every
            // string getter of this form therefore needs the page to return a value, even an empty
            // one, for each valid row.
            return Element.Invoke("Get_Cells_Abstract", row).ToString();
        }

        public void Set_Cells_Abstract(int row, string value)
        {
            // Null is sent as an empty string so the script never receives a null. The text is
            // passed untrimmed, unlike OutKind, Btype, BtypeCaption and Unit.
            Element.Invoke("Set_Cells_Abstract", row, value ?? string.Empty);
        }

        /// <summary>
        /// As with every string getter here, ToString runs on whatever the script returns. A number
        /// from the page arrives as a .NET double and is formatted by .NET in the current culture,
        /// so 1.5 reads as "1,5" under a comma-decimal culture.
        /// </summary>
        public string Get_Cells_OutKind(int row)
        {
            return Element.Invoke("Get_Cells_OutKind", row).ToString();
        }

        public void Set_Cells_OutKind(int row, string value)
        {
            // Null becomes empty, and other values lose leading and trailing white space before
            // they reach the grid. Reading the value back gives the trimmed text.
            Element.Invoke("Set_Cells_OutKind", row, value == null ? string.Empty : value.Trim());
        }

        /// <summary>
        /// Btype and BtypeCaption are separate script members with separate setters. This class
        /// never writes one when the other changes.
        /// </summary>
        public string Get_Cells_Btype(int row)
        {
            return Element.Invoke("Get_Cells_Btype", row).ToString();
        }

        public string Get_Cells_BtypeCaption(int row)
        {
            return Element.Invoke("Get_Cells_BtypeCaption", row).ToString();
        }

        public double Get_Cells_Debit(int row)
        {
            return Convert.ToDouble(Element.Invoke("Get_Cells_Debit", row));
        }

        public string Get_Cells_Department(int row)
        {
            return Element.Invoke("Get_Cells_Department", row).ToString();
        }

        /// <summary>
        /// A different script member from Get_Cells_Department. The two are read and written
        /// independently here and never kept in step by this class.
        /// </summary>
        public string Get_Cells_Dept(int row)
        {
            return Element.Invoke("Get_Cells_Dept", row).ToString();
        }

        public string Get_Cells_Item(int row)
        {
            return Element.Invoke("Get_Cells_Item", row).ToString();
        }

        /// <summary>
        /// Converted exactly like Get_Cells_Debit: null gives 0, a number passes through, and text
        /// is parsed in the current culture.
        /// </summary>
        public double Get_Cells_Lend(int row)
        {
            return Convert.ToDouble(Element.Invoke("Get_Cells_Lend", row));
        }

        /// <summary>
        /// The per-row amount. The grid-level OutMoney property is a separate boolean read from an
        /// attribute, not from this cell.
        /// </summary>
        public double Get_Cells_OutMoney(int row)
        {
            return Convert.ToDouble(Element.Invoke("Get_Cells_OutMoney", row));
        }

        /// <summary>
        /// Read as a double with the same null-to-0 rule. This class never computes OutMoney from a
        /// rate itself; CalcOutMoney hands that work to the page.
        /// </summary>
        public double Get_Cells_OutRate(int row)
        {
            return Convert.ToDouble(Element.Invoke("Get_Cells_OutRate", row));
        }

        public string Get_Cells_Person(int row)
        {
            return Element.Invoke("Get_Cells_Person", row).ToString();
        }

        public double Get_Cells_Price(int row)
        {
            return Convert.ToDouble(Element.Invoke("Get_Cells_Price", row));
        }

        /// <summary>
        /// Qty and Price are read independently, and no product of them is computed here, so any
        /// amount derived from them comes from the script.
        /// </summary>
        public double Get_Cells_Qty(int row)
        {
            return Convert.ToDouble(Element.Invoke("Get_Cells_Qty", row));
        }

        public string Get_Cells_Subject(int row)
        {
            return Element.Invoke("Get_Cells_Subject", row).ToString();
        }

        /// <summary>
        /// Subject and SubjectCode are distinct cells. Each setter writes only its own cell, so a
        /// caller changing one must set the other itself if both must agree.
        /// </summary>
        public string Get_Cells_SubjectCode(int row)
        {
            return Element.Invoke("Get_Cells_SubjectCode", row).ToString();
        }

        public string Get_Cells_Ticket(int row)
        {
            return Element.Invoke("Get_Cells_Ticket", row).ToString();
        }

        /// <summary>
        /// Returned as text, not parsed, unlike the grid-level VoucherDate property, which goes
        /// through DateTime.Parse.
        /// </summary>
        public string Get_Cells_TicketDate(int row)
        {
            return Element.Invoke("Get_Cells_TicketDate", row).ToString();
        }

        public string Get_Cells_Unit(int row)
        {
            return Element.Invoke("Get_Cells_Unit", row).ToString();
        }

        /// <summary>
        /// Pairs with SetRowEdit. If the script returns a number, Convert.ToBoolean treats any
        /// nonzero value as true and 0 as false.
        /// </summary>
        public bool GetRowEdit(int row)
        {
            // Convert.ToBoolean turns a null result into false. A string must be "True" or
            // "False", in any letter case, or it throws.
            return Convert.ToBoolean(Element.Invoke("GetRowEdit", row));
        }

        public void Set_Cells_Btype(int row, string value)
        {
            // Trimmed like OutKind, so a value read back can differ from the one passed in by its
            // surrounding spaces.
            Element.Invoke("Set_Cells_Btype", row, value == null ? string.Empty : value.Trim());
        }

        /// <summary>
        /// Trimmed on write in the same way as Btype, with null sent as empty text.
        /// </summary>
        public void Set_Cells_BtypeCaption(int row, string value)
        {
            Element.Invoke("Set_Cells_BtypeCaption", row, value == null ? string.Empty : value.Trim());
        }

        /// <summary>
        /// The double is sent unchanged, with no rounding, sign or range check. Totals are not
        /// recomputed here, so CalcTotal is still needed before DebitTotal or LendTotal can reflect
        /// the new value.
        /// </summary>
        public void Set_Cells_Debit(int row, double value)
        {
            Element.Invoke("Set_Cells_Debit", row, value);
        }

        /// <summary>
        /// Null becomes empty, but unlike the OutKind, Btype, BtypeCaption and Unit setters,
        /// surrounding spaces are kept.
        /// </summary>
        public void Set_Cells_Department(int row, string value)
        {
            Element.Invoke("Set_Cells_Department", row, value ?? string.Empty);
        }

        public void Set_Cells_Dept(int row, string value)
        {
            Element.Invoke("Set_Cells_Dept", row, value ?? string.Empty);
        }

        public void Set_Cells_Item(int row, string value)
        {
            Element.Invoke("Set_Cells_Item", row, value ?? string.Empty);
        }

        /// <summary>
        /// Writing a lend amount leaves the row's debit cell as it was on the managed side.
        /// ExchangeDebitLend and AutoBalance are separate script calls.
        /// </summary>
        public void Set_Cells_Lend(int row, double value)
        {
            Element.Invoke("Set_Cells_Lend", row, value);
        }

        /// <summary>
        /// Stores the value directly in the cell, unlike CalcOutMoney, which passes a row and value
        /// to the page's own calculation.
        /// </summary>
        public void Set_Cells_OutMoney(int row, double value)
        {
            Element.Invoke("Set_Cells_OutMoney", row, value);
        }

        /// <summary>
        /// Sent as a plain double. Nothing here recalculates OutMoney from the new rate.
        /// </summary>
        public void Set_Cells_OutRate(int row, double value)
        {
            Element.Invoke("Set_Cells_OutRate", row, value);
        }

        public void Set_Cells_Person(int row, string value)
        {
            Element.Invoke("Set_Cells_Person", row, value ?? string.Empty);
        }

        public void Set_Cells_Price(int row, double value)
        {
            Element.Invoke("Set_Cells_Price", row, value);
        }

        /// <summary>
        /// Like the other numeric setters, this sends the value without touching Price, OutMoney or
        /// the totals.
        /// </summary>
        public void Set_Cells_Qty(int row, double value)
        {
            Element.Invoke("Set_Cells_Qty", row, value);
        }

        public void Set_Cells_Subject(int row, string value)
        {
            Element.Invoke("Set_Cells_Subject", row, value ?? string.Empty);
        }

        /// <summary>
        /// Written without trimming, so a code with a trailing space is stored with that space and
        /// read back the same way.
        /// </summary>
        public void Set_Cells_SubjectCode(int row, string value)
        {
            Element.Invoke("Set_Cells_SubjectCode", row, value ?? string.Empty);
        }

        public void Set_Cells_Ticket(int row, string value)
        {
            Element.Invoke("Set_Cells_Ticket", row, value ?? string.Empty);
        }

        /// <summary>
        /// Sent as raw text with no date formatting, unlike VoucherDate, which is formatted through
        /// DateUtils.DateToStr.
        /// </summary>
        public void Set_Cells_TicketDate(int row, string value)
        {
            Element.Invoke("Set_Cells_TicketDate", row, value ?? string.Empty);
        }

        public void Set_Cells_Unit(int row, string value)
        {
            // Trimmed like OutKind and Btype.
            Element.Invoke("Set_Cells_Unit", row, value == null ? string.Empty : value.Trim());
        }

        /// <summary>
        /// The bool goes to the script as a boolean, and GetRowEdit reads back whatever the script
        /// then returns.
        /// </summary>
        public void SetRowEdit(int row, bool value)
        {
            Element.Invoke("SetRowEdit", row, value);
        }

        /// <summary>
        /// Takes no row index, unlike the cell setters, so the flag goes to the script member as a
        /// single grid-wide argument.
        /// </summary>
        public void SetOutMoneyEditEnable(bool AEnabled)
        {
            Element.Invoke("SetOutMoneyEditEnable", AEnabled);
        }
        
        /// <summary>
        /// Returns whatever object the script hands back. On any failure it returns an empty string
        /// instead, so callers get either the script's object or "".
        /// </summary>
        public object GetAccountFormImage()
        {
            try
            {
                return Element.Invoke("GetAccountFormImage");
            }
            catch
            {
                // Every exception is swallowed, and callers cannot tell a failed call from an
                // empty image.
                return string.Empty;
            }
        }

        /// <summary>
        /// Static, so it can be read without an element or an instance.
        /// </summary>
        public static string CLSID
        {
            // Fixed class identifier exposed as a constant. It is returned verbatim and never
            // built from other values.
            get { return "20D1C5AD-3637-418A-B509-EEE50239CEA2"; }
        }

        /// <summary>
        /// Read-only. Reading it does not trigger a recalculation; it only parses the attribute
        /// text as it stands.
        /// </summary>
        public double DebitTotal
        {
            get
            {
                // Totals are read as attributes. An empty or missing attribute counts as 0, for
                // example before the first CalcTotal.
                string str = Element.GetAttribute("DebitTotal");
                if (string.IsNullOrEmpty(str))
                    return 0;
                // double.Parse uses the current culture and throws on text it cannot read. With a
                // comma-decimal culture, "12.50" is read differently from "12,50".
                return double.Parse(str);
            }
        }

        /// <summary>
        /// Parsed like DebitTotal: a missing or empty attribute gives 0, and other text goes
        /// through culture-sensitive double.Parse.
        /// </summary>
        public double LendTotal
        {
            get
            {
                string str = Element.GetAttribute("LendTotal");
                if (string.IsNullOrEmpty(str))
                    return 0;
                return double.Parse(str);
            }
        }

        /// <summary>
        /// Properties below read with GetAttribute but write with SetProperty. A written value is
        /// only seen by the getter if the page reflects the property into the attribute.
        /// </summary>
        public int Row
        {
            get
            {
                string str = Element.GetAttribute("Row");
                // A missing attribute reads as 0. A non-integer value makes int.Parse throw.
                return string.IsNullOrEmpty(str) ? 0 : int.Parse(str);
            }
            set
            {
                // SetProperty sends the int as a number, while the getter parses attribute text,
                // so a stored "3" reads back as 3.
                Element.SetProperty("Row", value);
            }
        }

        /// <summary>
        /// FocusToCol writes this property before focusing, so the column chosen there is the value
        /// sent here.
        /// </summary>
        public int Col
        {
            get
            {
                string str = Element.GetAttribute("Col");
                return string.IsNullOrEmpty(str) ? 0 : int.Parse(str);
            }
            set
            {
                Element.SetProperty("Col", value);
            }
        }

        /// <summary>
        /// Both readable and writable. The setter hands the count to the page untouched, and a
        /// missing attribute reads as 0.
        /// </summary>
        public int RowCount
        {
            get
            {
                string str = Element.GetAttribute("RowCount");
                return string.IsNullOrEmpty(str) ? 0 : int.Parse(str);
            }
            set
            {
                Element.SetProperty("RowCount", value);
            }
        }

        /// <summary>
        /// A missing attribute reads as false, so automatic totals count as off until the page sets
        /// the attribute.
        /// </summary>
        public bool AutoCalcTotal
        {
            get
            {
                string str = Element.GetAttribute("AutoCalcTotal");
                // The value must be empty or "True"/"False" in any case. Anything else, such as
                // "1", makes bool.Parse throw FormatException.
                return !string.IsNullOrEmpty(str) && bool.Parse(str);
            }
            set
            {
                Element.SetProperty("AutoCalcTotal", value);
            }
        }

        public string EditText
        {
            get
            {
                string str = Element.GetAttribute("EditText");
                // Only null becomes empty here. An empty attribute already is empty, so both cases
                // yield "".
                return str == null ? string.Empty : str;
            }
            // Null is replaced before the call, so the page always receives a string for EditText.
            set
            {
                if (value == null)
                    value = string.Empty;
                Element.SetProperty("EditText", value);
            }
        }

        public bool ReadOnly
        {
            get
            {
                // Unlike the other boolean properties, a parse or bridge failure here yields true,
                // so the grid is treated as read-only when its state cannot be read.
                try
                {
                    string str = Element.GetAttribute("ReadOnly");
                    return !string.IsNullOrEmpty(str) && bool.Parse(str);
                }
                catch
                {
                    return true;
                }
            }
            // Writes a plain bool. The getter's fallback to true affects only reads, not what is
            // stored.
            set
            {
                Element.SetProperty("ReadOnly", value);
            }
        }

        /// <summary>
        /// Parsed without the try/catch that ReadOnly uses, so an unreadable attribute throws here
        /// instead of reading as true.
        /// </summary>
        public bool ReadOnlySummary
        {
            get
            {
                string str = Element.GetAttribute("ReadOnlySummary");
                return !string.IsNullOrEmpty(str) && bool.Parse(str);
            }
            set
            {
                Element.SetProperty("ReadOnlySummary", value);
            }
        }

        /// <summary>
        /// A grid-level flag, separate from the per-row OutMoney cell getters and setters.
        /// </summary>
        public bool OutMoney
        {
            get
            {
                string str = Element.GetAttribute("OutMoney");
                return !string.IsNullOrEmpty(str) && bool.Parse(str);
            }
            set
            {
                Element.SetProperty("OutMoney", value);
            }
        }

        /// <summary>
        /// The IsNullOrEmpty check maps only null to empty text in practice, since an empty
        /// attribute would already be returned as empty text.
        /// </summary>
        public string Title
        {
            get
            {
                string str = Element.GetAttribute("Title");
                return string.IsNullOrEmpty(str) ? string.Empty : str;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                Element.SetProperty("Title", value);
            }
        }

        public string Text
        {
            get
            {
                string str = Element.GetAttribute("Text");
                return string.IsNullOrEmpty(str) ? string.Empty : str;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                Element.SetProperty("Text", value);
            }
        }

        public int Docs
        {
            get
            {
                // No empty check: a missing attribute passes null to int.Parse, which throws
                // ArgumentNullException, and empty text throws FormatException.
                return int.Parse(Element.GetAttribute("Docs"));
            }
            set
            {
                // The setter takes an int and sends it as a number. The getter then needs the page
                // to expose a parsable attribute or it throws.
                Element.SetProperty("Docs", value);
            }
        }

        public DateTime VoucherDate
        {
            get
            {
                // No empty check: a missing or unparsable attribute throws. Parsing uses the
                // current culture.
                return DateTime.Parse(Element.GetAttribute("VoucherDate"));
            }
            set
            {
                // The only setter that writes an attribute instead of a property. It sends text
                // from DateUtils.DateToStr, so the getter reads back that same text.
                Element.SetAttribute("VoucherDate", DateUtils.DateToStr(value));
            }
        }

        /// <summary>
        /// A missing attribute reads as 0, so an unset number and an explicit "0" cannot be told
        /// apart.
        /// </summary>
        public int VoucherNo
        {
            get
            {
                string str = Element.GetAttribute("VoucherNo");
                return string.IsNullOrEmpty(str) ? 0 : int.Parse(str);
            }
            set
            {
                Element.SetProperty("VoucherNo", value);
            }
        }

        /// <summary>
        /// Maker, Master, Checker, Booker, Cashier, Sign and SignName all follow one rule: a null
        /// attribute reads as empty text and a null value is written as empty text.
        /// </summary>
        public string Maker
        {
            get
            {
                string str = Element.GetAttribute("Maker");
                return str == null ? string.Empty : str;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                Element.SetProperty("Maker", value);
            }
        }

        public string Master
        {
            get
            {
                string str = Element.GetAttribute("Master");
                return str == null ? string.Empty : str;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                Element.SetProperty("Master", value);
            }
        }

        public string Checker
        {
            get
            {
                string str = Element.GetAttribute("Checker");
                return str == null ? string.Empty : str;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                Element.SetProperty("Checker", value);
            }
        }

        public string Booker
        {
            get
            {
                string str = Element.GetAttribute("Booker");
                return str == null ? string.Empty : str;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                Element.SetProperty("Booker", value);
            }
        }

        public string Cashier
        {
            get
            {
                string str = Element.GetAttribute("Cashier");
                return str == null ? string.Empty : str;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                Element.SetProperty("Cashier", value);
            }
        }

        /// <summary>
        /// A plain text property. AddVoucherType also sends sign and signName values to the page,
        /// but this class does not link those list entries to this property.
        /// </summary>
        public string Sign
        {
            get
            {
                string str = Element.GetAttribute("Sign");
                return str == null ? string.Empty : str;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                Element.SetProperty("Sign", value);
            }
        }

        public string SignName
        {
            get
            {
                string str = Element.GetAttribute("SignName");
                return str == null ? string.Empty : str;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                Element.SetProperty("SignName", value);
            }
        }

        /// <summary>
        /// Missing reads as false, so a grid whose page never sets the attribute is treated as not
        /// a draft.
        /// </summary>
        public bool Draft
        {
            get
            {
                string str = Element.GetAttribute("Draft");
                return !string.IsNullOrEmpty(str) && bool.Parse(str);
            }
            set
            {
                Element.SetProperty("Draft", value);
            }
        }

        /// <summary>
        /// A missing or empty attribute and an explicit "0" both give 0. Non-integer text throws
        /// FormatException from int.Parse.
        /// </summary>
        public int VchCode
        {
            get
            {
                string str = Element.GetAttribute("VchCode");
                return string.IsNullOrEmpty(str) ? 0 : int.Parse(str);
            }
            set
            {
                Element.SetProperty("VchCode", value);
            }
        }

        /// <summary>
        /// Same rules as VchCode, read from its own attribute, and independent of VchCode in this
        /// class.
        /// </summary>
        public int OriginVchCode
        {
            get
            {
                string str = Element.GetAttribute("OriginVchCode");
                return string.IsNullOrEmpty(str) ? 0 : int.Parse(str);
            }
            set
            {
                Element.SetProperty("OriginVchCode", value);
            }
        }

        /// <summary>
        /// Canceler, Resumer and CheckError read null and empty both as empty text, and write null
        /// as empty text.
        /// </summary>
        public string Canceler
        {
            get
            {
                string str = Element.GetAttribute("Canceler");
                return string.IsNullOrEmpty(str) ? string.Empty : str;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                Element.SetProperty("Canceler", value);
            }
        }

        public string Resumer
        {
            get
            {
                string str = Element.GetAttribute("Resumer");
                return string.IsNullOrEmpty(str) ? string.Empty : str;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                Element.SetProperty("Resumer", value);
            }
        }

        public string CheckError
        {
            get
            {
                string str = Element.GetAttribute("CheckError");
                return string.IsNullOrEmpty(str) ? string.Empty : str;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                Element.SetProperty("CheckError", value);
            }
        }

        public bool IsForeign
        {
            get
            {
                // Reads and writes the same "OutMoney" member as the OutMoney property. Setting
                // either one changes what both return.
                string str = Element.GetAttribute("OutMoney");
                return !string.IsNullOrEmpty(str) && bool.Parse(str);
            }
            set
            {
                Element.SetProperty("OutMoney", value);
            }
        }

        public VoucherSignState VchSignState
        {
            get
            {
                string str = Element.GetAttribute("VchSignState");
                // Enum.Parse accepts either a member name, ignoring case, or a numeric string. An
                // empty value maps to None, and unknown names throw ArgumentException.
                return string.IsNullOrEmpty(str) ? VoucherSignState.None : (VoucherSignState)Enum.Parse(typeof(VoucherSignState), str, true);
            }
            set
            {
                // The setter writes the enum as its integer text, for example "2", which
                // Enum.Parse in the getter reads back as the same value.
                Element.SetProperty("VchSignState", AppUtils.ToInt32(value).ToString());
            }
        }

        /// <summary>
        /// Same round trip as VchSignState: written as integer text and read back through
        /// Enum.Parse, ignoring case. A numeric string that matches no member still parses, so "99"
        /// gives (VoucherRedState)99 without an error.
        /// </summary>
        public VoucherRedState VchRedState
        {
            get
            {
                string str = Element.GetAttribute("VchRedState");
                return string.IsNullOrEmpty(str) ? VoucherRedState.None : (VoucherRedState)Enum.Parse(typeof(VoucherRedState), str, true);
            }
            set
            {
                Element.SetProperty("VchRedState", AppUtils.ToInt32(value).ToString());
            }
        }

        /// <summary>
        /// The property shares its name with its enum type, so C# resolves VoucherState.None inside
        /// the getter to the enum member, not to the property.
        /// </summary>
        public VoucherState VoucherState
        {
            get
            {
                string str = Element.GetAttribute("VoucherState");
                return string.IsNullOrEmpty(str) ? VoucherState.None : (VoucherState)Enum.Parse(typeof(VoucherState), str, true);
            }
            set
            {
                Element.SetProperty("VoucherState", AppUtils.ToInt32(value).ToString());
            }
        }

        /// <summary>
        /// Empty reads as VoucherMark.None. Names are matched without regard to case, and an
        /// unknown name throws ArgumentException.
        /// </summary>
        public VoucherMark VoucherMark
        {
            get
            {
                string str = Element.GetAttribute("VoucherMark");
                return string.IsNullOrEmpty(str) ? VoucherMark.None : (VoucherMark)Enum.Parse(typeof(VoucherMark), str, true);
            }
            set
            {
                Element.SetProperty("VoucherMark", AppUtils.ToInt32(value).ToString());
            }
        }

        /// <summary>
        /// Same pattern as VoucherState: the enum is stored as integer text and parsed back, with
        /// empty meaning None.
        /// </summary>
        public VoucherType VoucherType
        {
            get
            {
                string str = Element.GetAttribute("VoucherType");
                return string.IsNullOrEmpty(str) ? VoucherType.None : (VoucherType)Enum.Parse(typeof(VoucherType), str, true);
            }
            set
            {
                Element.SetProperty("VoucherType", AppUtils.ToInt32(value).ToString());
            }
        }

        /// <summary>
        /// Missing reads as false, so row adding and deleting count as off until the page sets the
        /// attribute.
        /// </summary>
        public bool CanAddOrDel
        {
            get
            {
                string str = Element.GetAttribute("CanAddOrDel");
                return !string.IsNullOrEmpty(str) && bool.Parse(str);
            }
            set
            {
                Element.SetProperty("CanAddOrDel", value);
            }
        }

        /// <summary>
        /// Parsed like CanAddOrDel, from its own attribute. It is independent of ReadOnly and
        /// GetRowEdit in this class.
        /// </summary>
        public bool CanEdit
        {
            get
            {
                string str = Element.GetAttribute("CanEdit");
                return !string.IsNullOrEmpty(str) && bool.Parse(str);
            }
            set
            {
                Element.SetProperty("CanEdit", value);
            }
        }

        public bool MoneyHold
        {
            get
            {
                string str = Element.GetAttribute("MoneyHold");
                return !string.IsNullOrEmpty(str) && bool.Parse(str);
            }
            set
            {
                Element.SetProperty("MoneyHold", value);
            }
        }

        /// <summary>
        /// Writable, so a caller can clear the flag, but nothing in this class sets it on its own.
        /// </summary>
        public bool VoucherChanged
        {
            get
            {
                string str = Element.GetAttribute("VoucherChanged");
                return !string.IsNullOrEmpty(str) && bool.Parse(str);
            }
            set
            {
                Element.SetProperty("VoucherChanged", value);
            }
        }

        public string AssImgHint
        {
            get
            {
                string str = Element.GetAttribute("AssImgHint");
                return string.IsNullOrEmpty(str) ? string.Empty : str;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                Element.SetProperty("AssImgHint", value);
            }
        }

        /// <summary>
        /// Read-only, and the only boolean getter without a setter or an empty-value fallback.
        /// </summary>
        public bool CurrentRowDataAvail
        {
            get
            {
                // No empty check: a missing attribute makes bool.Parse throw ArgumentNullException
                // rather than return false.
                return bool.Parse(Element.GetAttribute("CurrentRowDataAvail"));
            }
        }

        public bool CanAutoAppendRow
        {
            get
            {
                string str = Element.GetAttribute("CanAutoAppendRow");
                return !string.IsNullOrEmpty(str) && bool.Parse(str);
            }
            set
            {
                Element.SetProperty("CanAutoAppendRow", value);
            }
        }

        /// <summary>
        /// A missing attribute reads as 0. Set_Cells_Abstract does not check text against this
        /// length, so any limit is up to the page.
        /// </summary>
        public int AbstractMaxLength
        {
            get
            {
                string str = Element.GetAttribute("AbstractMaxLength");
                return string.IsNullOrEmpty(str) ? 0 : int.Parse(str);
            }
            set
            {
                Element.SetProperty("AbstractMaxLength", value);
            }
        }

        /// <summary>
        /// Plain boolean flag with the usual rule: a missing attribute reads as false, and text
        /// other than True or False throws.
        /// </summary>
        public bool FreshQtyOutMoney
        {
            get
            {
                string str = Element.GetAttribute("FreshQtyOutMoney");
                return !string.IsNullOrEmpty(str) && bool.Parse(str);
            }
            set
            {
                Element.SetProperty("FreshQtyOutMoney", value);
            }
        }

        public void AddVoucherType(int signRec, string sign, string signName)
        {
            // Adds one entry to the grid's voucher-type list. The three values are passed to the
            // script unchanged.
            Element.Invoke("AddVoucherType", signRec, sign, signName);   
        }
        
        /// <summary>
        /// Takes no arguments. Together with AddVoucherType it lets a caller rebuild the
        /// voucher-type list from nothing.
        /// </summary>
        public void ClearVoucherType()
        {
            Element.Invoke("ClearVoucherType");
        }

        /// <summary>
        /// Not wrapped in try/catch, so a script error here reaches the caller, unlike the focus
        /// and redisplay methods.
        /// </summary>
        public void CalcOutMoney(int row, double value)
        {
            Element.Invoke("CalcOutMoney", row, value);
        }

        /// <summary>
        /// Any balancing is done in script. Afterwards DebitTotal and LendTotal still show only
        /// what the page has written to their attributes.
        /// </summary>
        public void AutoBalance()
        {
            Element.Invoke("AutoBalance");
        }

        /// <summary>
        /// A script-side command with no arguments. The managed side reads no values before or
        /// after the call.
        /// </summary>
        public void ExchangeDebitLend()
        {
            Element.Invoke("ExchangeDebitLend");
        }

        /// <summary>
        /// The enabled menu flags above the visible ones are write-only, so their state cannot be
        /// read back through this class.
        /// </summary>
        public bool MenuPrintEnabled
        {
            set
            {
                Element.SetProperty("MenuPrintEnabled", value);
            }
        }

        public bool MenuNewEnabled
        {
            set
            {
                Element.SetProperty("MenuNewEnabled", value);
            }
        }

        public bool MenuDeleteEnabled
        {
            set
            {
                Element.SetProperty("MenuDeleteEnabled", value);
            }
        }

        public bool MenuPriorEnabled
        {
            set
            {
                Element.SetProperty("MenuPriorEnabled", value);
            }
        }

        public bool MenuNextEnabled
        {
            set
            {
                Element.SetProperty("MenuNextEnabled", value);
            }
        }

        public bool MenuPrintVisible
        {
            get
            {
                string str = Element.GetAttribute("MenuPrintVisible");
                return !string.IsNullOrEmpty(str) && bool.Parse(str);
            }
            set
            {
                Element.SetProperty("MenuPrintVisible", value);
            }
        }

        public bool MenuNewVisible
        {
            get
            {
                string str = Element.GetAttribute("MenuNewVisible");
                return !string.IsNullOrEmpty(str) && bool.Parse(str);
            }
            set
            {
                Element.SetProperty("MenuNewVisible", value);
            }
        }

        public bool MenuDeleteVisible
        {
            get
            {
                string str = Element.GetAttribute("MenuDeleteVisible");
                return !string.IsNullOrEmpty(str) && bool.Parse(str);
            }
            set
            {
                Element.SetProperty("MenuDeleteVisible", value);
            }
        }

        /// <summary>
        /// Unlike the earlier Enabled flags, MenuRedEnabled, MenuInsertRowEnabled and
        /// MenuDeleteRowEnabled have getters, each parsed with the usual missing-is-false rule.
        /// </summary>
        public bool MenuRedEnabled
        {
            get
            {
                string str = Element.GetAttribute("MenuRedEnabled");
                return !string.IsNullOrEmpty(str) && bool.Parse(str);
            }
            set
            {
                Element.SetProperty("MenuRedEnabled", value);
            }
        }

        public bool MenuRedVisible
        {
            get
            {
                string str = Element.GetAttribute("MenuRedVisible");
                return !string.IsNullOrEmpty(str) && bool.Parse(str);
            }
            set
            {
                Element.SetProperty("MenuRedVisible", value);
            }
        }

        public bool MenuPriorVisible
        {
            get
            {
                string str = Element.GetAttribute("MenuPriorVisible");
                return !string.IsNullOrEmpty(str) && bool.Parse(str);
            }
            set
            {
                Element.SetProperty("MenuPriorVisible", value);
            }
        }

        public bool MenuNextVisible
        {
            get
            {
                string str = Element.GetAttribute("MenuNextVisible");
                return !string.IsNullOrEmpty(str) && bool.Parse(str);
            }
            set
            {
                Element.SetProperty("MenuNextVisible", value);
            }
        }

        /// <summary>
        /// Like every Visible flag here, a missing attribute reads as false, so the item counts as
        /// hidden until the page reports otherwise.
        /// </summary>
        public bool MenuCashFlowVisible
        {
            get
            {
                string str = Element.GetAttribute("MenuCashFlowVisible");
                return !string.IsNullOrEmpty(str) && bool.Parse(str);
            }
            set
            {
                Element.SetProperty("MenuCashFlowVisible", value);
            }
        }

        public bool MenuInsertRowVisible
        {
            get
            {
                string str = Element.GetAttribute("MenuInsertRowVisible");
                return !string.IsNullOrEmpty(str) && bool.Parse(str);
            }
            set
            {
                Element.SetProperty("MenuInsertRowVisible", value);
            }
        }

        public bool MenuDeleteRowVisible
        {
            get
            {
                string str = Element.GetAttribute("MenuDeleteRowVisible");
                return !string.IsNullOrEmpty(str) && bool.Parse(str);
            }
            set
            {
                Element.SetProperty("MenuDeleteRowVisible", value);
            }
        }

        public bool MenuAccountDetailVisible
        {
            get
            {
                string str = Element.GetAttribute("MenuAccountDetailVisible");
                return !string.IsNullOrEmpty(str) && bool.Parse(str);
            }
            set
            {
                Element.SetProperty("MenuAccountDetailVisible", value);
            }
        }

        public bool MenuBalanceVisible
        {
            get
            {
                string str = Element.GetAttribute("MenuBalanceVisible");
                return !string.IsNullOrEmpty(str) && bool.Parse(str);
            }
            set
            {
                Element.SetProperty("MenuBalanceVisible", value);
            }
        }

        public bool MenuInsertRowEnabled
        {
            get
            {
                string str = Element.GetAttribute("MenuInsertRowEnabled");
                return !string.IsNullOrEmpty(str) && bool.Parse(str);
            }
            set
            {
                Element.SetProperty("MenuInsertRowEnabled", value);
            }
        }

        public bool MenuDeleteRowEnabled
        {
            get
            {
                string str = Element.GetAttribute("MenuDeleteRowEnabled");
                return !string.IsNullOrEmpty(str) && bool.Parse(str);
            }
            set
            {
                Element.SetProperty("MenuDeleteRowEnabled", value);
            }
        }

        /// <summary>
        /// The focus methods swallow every exception, so a failed focus call leaves focus unchanged
        /// without telling the caller.
        /// </summary>
        public void DocsSetFocus()
        {
            try
            {
                Element.Invoke("DocsSetFocus");
            }
            catch
            {
            }
        }

        public void VoucherNoSetFocus()
        {
            try
            {
                Element.Invoke("VoucherNoSetFocus");
            }
            catch
            {
            }
        }

        public void VoucherTypeSetFocus()
        {
            try
            {
                Element.Invoke("VoucherTypeSetFocus");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Moves the current cell to column col of the current row and focuses the grid there.
        /// </summary>
        public void FocusToCol(int col)
        {
            // Order matters: the column is sent first, so by the time the focus call runs, the
            // page already holds the new Col.
            Col = col;
            SetFocus();
        }

        /// <summary>
        /// Because failures are swallowed here, FocusToCol can leave Col changed while focus stays
        /// where it was, and the caller is not told.
        /// </summary>
        public void SetFocus()
        {
            try
            {
                // The script member called is "VoucherSetFocus", not "SetFocus".
                Element.Invoke("VoucherSetFocus");
            }
            catch
            {
            }
        }

        public bool UseControlKey
        {
            get
            {
                string str = Element.GetAttribute("UseControlKey");
                return !string.IsNullOrEmpty(str) && bool.Parse(str);
            }
            set
            {
                Element.SetProperty("UseControlKey", value);
            }
        }

        public int TopRow
        {
            get
            {
                // Unlike the other integer properties, TopRow and OutCaptionClickRow convert with
                // AppUtils.ToInt32 rather than int.Parse.
                return AppUtils.ToInt32(Element.GetAttribute("TopRow"));
            }
            set
            {
                // Written as an int through SetProperty, while the getter converts attribute text
                // with AppUtils.ToInt32.
                Element.SetProperty("TopRow", value);
            }
        }

        public void ReDisplayData()
        {
            // Errors during redisplay are ignored, so a failed refresh does not stop the caller.
            try
            {
                Element.Invoke("ReDisplayData");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Parsed with the usual missing-is-false rule, and writable from managed code.
        /// </summary>
        public bool CashOver
        {
            get
            {
                string str = Element.GetAttribute("CashOver");
                return !string.IsNullOrEmpty(str) && bool.Parse(str);
            }
            set
            {
                Element.SetProperty("CashOver", value);
            }
        }

        /// <summary>
        /// Read-only, with no setter, so only the page updates this value.
        /// </summary>
        public int OutCaptionClickRow
        {
            get
            {
                return AppUtils.ToInt32(Element.GetAttribute("OutCaptionClickRow"));
            }
        }
    }
}
