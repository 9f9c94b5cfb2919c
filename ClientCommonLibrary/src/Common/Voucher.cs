/*
 * Holds one voucher on the client. The header covers code, number, type, date, period, summary,
 * maker, master, cashier, checker and booker strings, a set of id strings, and state, red and sign
 * enums, alongside a list of VoucherRow lines. DebitTotal and LendTotal are computed from the rows
 * on each read. Clear resets every header value to zero, empty or the enum default and refills the
 * rows with a requested number of new VoucherRow objects, and both constructors rely on it for
 * their starting state.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ClientCommonLibrary.Bills.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;


namespace ClientCommonLibrary.Common
{
    /// <summary>
    /// 凭证类（主直客户端）
    /// </summary>
    public class Voucher
    {
        /// <summary>
        /// 凭证类构造函数
        /// </summary>
        public Voucher()
        {
            // The list must exist before Clear runs, because Clear empties and refills
            // VoucherRows. This constructor leaves the voucher with no rows.
            rows = new List<VoucherRow>();            
            Clear();
        }

        /// <summary>
        /// Starts with defaultRows new VoucherRow objects; zero or a negative value gives an empty
        /// list.
        /// </summary>
        public Voucher(int defaultRow)
        {
            rows = new List<VoucherRow>();
            Clear( defaultRow);
        }

        /// <summary>
        /// Row list behind VoucherRows. The setter replaces it, and the totals and Clear work on
        /// whichever list is current.
        /// </summary>
        private List<VoucherRow> rows;
        private Int32 ivchcode;
        private Int32 ivchno;
        private Int32 ivchtype;
        private Int32 ioriginvchcode;
        private VoucherType vchcounttype;
        private DateTime datesingle;
        private Int32 ivchattch;
        private String sszsummary;
        private String szmaker;
        private String szmaster;
        private String szcashier;
        private String szchecker;
        private String szbooker;
        private String szcheckerror;
        private VoucherState state;
        private VoucherRedState red;
        private VoucherSignState sign;
        private Boolean bdraft;
        private Int32 iperiod;
        private Int32 imodeno;
        private String sinputid;
        private String scheckid;
        private String saccounterid;
        private String scasherid;
        private String scancelid;
        private String sresumeid;
        private String ssetsignerrorid;
        
        public Int32 VchCode
        {
            get { return ivchcode; }
            set { ivchcode = value; }
        }

        public Int32 VchNo
        {
            get { return ivchno; }
            set { ivchno = value; }
        }

        public Int32 VchType
        {
            get { return ivchtype; }
            set { ivchtype = value; }
        }

        public Int32 OriginVchCode
        {
            get { return ioriginvchcode; }
            set { ioriginvchcode = value; }
        }

        public VoucherType VchCountType
        {
            get { return vchcounttype; }
            set { vchcounttype = value; }
        }
        /// <summary>
        /// 单据日期
        /// </summary>
        public DateTime VchDate
        {
            get { return datesingle; }
            set { datesingle = value; }
        }

        public Int32 VchAttch
        {
            get { return ivchattch; }
            set { ivchattch = value; }
        }

        public String Summary
        {
            get { return sszsummary; }
            set { sszsummary = value; }
        }

        public String Maker
        {
            get { return szmaker; }
            set { szmaker = value; }
        }

        public String Master
        {
            get { return szmaster; }
            set { szmaster = value; }
        }

        public String Cashier
        {
            get { return szcashier; }
            set { szcashier = value; }
        }

        public String Checker
        {
            get { return szchecker; }
            set { szchecker = value; }
        }

        public String Booker
        {
            get { return szbooker; }
            set { szbooker = value; }
        }

        public String CheckError
        {
            get { return szcheckerror; }
            set { szcheckerror = value; }
        }

        public VoucherState VchState
        {
            get { return state; }
            set { state = value; }
        }

        public VoucherRedState VchRed
        {
            get { return red; }
            set { red = value; }
        }

        public VoucherSignState VchSign
        {
            get { return sign; }
            set { sign = value; }
        }

        public Boolean Draft
        {
            get { return bdraft; }
            set { bdraft = value; }
        }

        public Int32 Period
        {
            get { return iperiod; }
            set { iperiod = value; }
        }

        public Int32 ModeNo
        {
            get { return imodeno; }
            set { imodeno = value; }
        }

        public String VchInputID
        {
            get { return sinputid; }
            set { sinputid = value; }
        }

        public String VchCheckID
        {
            get { return scheckid; }
            set { scheckid = value; }
        }

        public String VchAccountID
        {
            get { return saccounterid; }
            set { saccounterid = value; }
        }
        public String VchCasherID
        {
            get { return scasherid; }
            set { scasherid = value; }
        }

        public String VchCancelID
        {
            get { return scancelid; }
            set { scancelid = value; }
        }

        public String VchResumeID
        {
            get { return sresumeid; }
            set { sresumeid = value; }
        }

        public String VchSetErrorID
        {
            get { return ssetsignerrorid; }
            set { ssetsignerrorid = value; }
        }

        public List<VoucherRow> VoucherRows
        {
            get { return rows; }
            set { rows = value; }
        }

        // 科目借方发生值总和
        public double DebitTotal
        {
            // Recomputed on every read by summing the DebitTotal of each row whose AtypeID is
            // non-empty. Example: rows with AtypeID set and debits 100 and 20, plus a row without
            // AtypeID and debit 50, give 120.
            get
            {
                double dDebit = 0;
                for (int i = 0; i < rows.Count; i++)
                {
                    if (!string.IsNullOrEmpty(rows[i].AtypeID))
                        dDebit += rows[i].DebitTotal;
                }

                return dDebit;
            }
        }
         
        // 科目贷方发生值总和
        public double LendTotal
        {
            // Same filter as DebitTotal applied to each row's LendTotal, so both totals cover the
            // same set of rows.
            get
            {
                double dLend = 0;
                for (int i = 0; i < rows.Count; i++)
                {
                    if (!string.IsNullOrEmpty(rows[i].AtypeID))
                        dLend += rows[i].LendTotal;
                }
                return dLend;
            }
        }

        /// <summary>
        /// 清空值，并补足指定行数的空行
        /// </summary>
        public void Clear( int defaultRows = 0)
        {
 
            // Each header property is reset through its setter: numbers to 0 and strings to empty
            // rather than null.
            VchCode = 0;
            VchNo = 0;
            VchType = 0;

            OriginVchCode = 0;

            VchCountType = VoucherType.None;

            // A fixed date is parsed here instead of using DateTime.MinValue, so a cleared voucher
            // reports that date as VchDate.
            VchDate = Convert.ToDateTime("1900-01-01");

            Period = 0;

            Summary = string.Empty; 
            VchAttch = 0;
            Maker = string.Empty; 
            Master = string.Empty;
            Cashier = string.Empty; 
            Checker = string.Empty; 
            Booker = string.Empty;

            VchInputID = string.Empty;
            VchCheckID = string.Empty;
            VchAccountID = string.Empty;
            VchCasherID = string.Empty;
            VchCancelID = string.Empty;
            VchResumeID = string.Empty;
            VchSetErrorID = string.Empty;

            CheckError = string.Empty;
            // The three state enums return to default, the member whose underlying value is 0.
            VchState = default(VoucherState);
            VchRed = default(VoucherRedState);
            VchSign = default(VoucherSignState);
            Draft = false;
            ModeNo = 0;

            // Existing rows are discarded before padding. After Clear the list holds exactly
            // defaultRows new rows, or none when defaultRows is zero or negative.
            VoucherRows.Clear();

            while (VoucherRows.Count < defaultRows)
                VoucherRows.Add(new VoucherRow());
        }
    }
}
