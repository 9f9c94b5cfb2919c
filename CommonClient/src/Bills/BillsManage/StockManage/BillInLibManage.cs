/*
 * Fetches a stored bill through BillInLibManageServiceProxy and copies it into the inherited
 * FBillData. The constructor installs a BillInLibXml helper and the proxy as Service, then calls
 * DoLoad. Load(TBillLoadParams) sends the load parameters as a hash and passes the reply to
 * Load(IHashObject) only when its openBill flag is true. That overload sets the header, including
 * vchtype from FVchType, from the first ndxData row, builds a BillDetail per details entry with
 * its serial fields, then passes serialdata to the inherited LoadSerialInfo.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using CommonServer.Bills.BillsManage.StockManage.Proxy;
using CommonClient.Bills.BillsXml.StockManage;
using Carpa.Collections;

namespace CommonClient.Bills.BillsManage.StockManage
{
    /// <summary>
    /// A BillBaseManage subclass that declares only a constructor and the two Load overrides;
    /// everything else is inherited.
    /// </summary>
    public class BillInLibManage : BillBaseManage
    {
        /// <summary>
        /// AVchType and AVchCode reach the base constructor before the body runs, and AVchType is
        /// also handed to BillInLibXml.
        /// </summary>
        public BillInLibManage(int AVchType, int AVchCode)
            : base(AVchType, AVchCode)
        {
            FBillXml = new BillInLibXml(AVchType);
            // Load casts Service to BillInLibManageServiceProxy, so Service must hold that type
            // before any load; another type makes the cast throw InvalidCastException.
            Service = new BillInLibManageServiceProxy();

            // Runs after FBillXml and Service are assigned, so whatever DoLoad reaches already has
            // this class's helper and proxy.
            DoLoad();
        }

        /// <summary>
        /// Requests one bill from the service; the reply carries the openBill flag along with the
        /// ndxData, details and serialdata entries the other overload reads.
        /// </summary>
        protected override void Load(TBillLoadParams FBillLoadParams)
        {
            // When openBill is false the method returns with FBillData unchanged.
            IHashObject FLoadData = ((BillInLibManageServiceProxy)Service).LoadBillData(FBillLoadParams.ToHash());
            //单据是否存在
            if (FLoadData.GetValue<bool>("openBill"))
                Load(FLoadData);
        }

        /// <summary>
        /// Fills FBillData from a reply hash, with the header first, then the detail rows, then the
        /// serial information.
        /// </summary>
        protected override void Load(IHashObject data)
        {
            // Only list[0] of ndxData is read, so further rows are ignored; an empty list fails at
            // the indexer before any header field is assigned.
            IList list = data.GetValue<IList>("ndxData");

            {
                //主表信息
                HashObject row = (HashObject)list[0];

                // vchtype is the one header field that does not come from the reply: it is copied
                // from FVchType, so it is set even when the row has no such key.
                FBillData.vchtype = FVchType;
                // Each header read passes "" or 0 as the default argument. Keys match property
                // names except date, number and summary, which feed billdate, billnumber and
                // ndxsummary.
                FBillData.btypeid = row.GetValue<string>("btypeid", "");
                FBillData.btypeid2 = row.GetValue<string>("btypeid2", "");
                FBillData.projectid = row.GetValue<string>("projectid", "");
                FBillData.projectid2 = row.GetValue<string>("projectid2", "");
                FBillData.etypeid = row.GetValue<string>("etypeid", "");
                FBillData.etypeid2 = row.GetValue<string>("etypeid2", "");
                FBillData.ktypeid = row.GetValue<string>("ktypeid", "");
                FBillData.ktypeid2 = row.GetValue<string>("ktypeid2", "");
                // The only header read with no default argument; the text is turned into a date by
                // AppUtils.ToDateTime.
                FBillData.billdate = AppUtils.ToDateTime(row.GetValue<string>("date"));
                FBillData.billnumber = row.GetValue<string>("number", "");
                // mtypeid is read as a string with "" as default, placed between billnumber and
                // the summary.
                FBillData.mtypeid = row.GetValue<string>("mtypeid", "");
                FBillData.ndxsummary = row.GetValue<string>("summary", "");
                FBillData.inputno = row.GetValue<string>("inputno", "");
                FBillData.draft = row.GetValue<int>("draft", 0);
                FBillData.appoint = row.GetValue<int>("appoint", 0);
                FBillData.period = row.GetValue<int>("period", 0);
                FBillData.canceltype = row.GetValue<int>("canceltype", 0);
                FBillData.attach = row.GetValue<int>("attach", 0);
                FBillData.total = row.GetValue<double>("total", 0);
                FBillData.billtotal = row.GetValue<double>("billtotal", 0);
                FBillData.notecode = row.GetValue<string>("notecode", "");
                // atypeid is a string with "" as default, while difatype is an integer with 0 as
                // default.
                FBillData.atypeid = row.GetValue<string>("atypeid", "");
                FBillData.difatype = row.GetValue<int>("difatype", 0);
                FBillData.sourcevchcode = row.GetValue<int>("sourcevchcode", 0);
                FBillData.sourcevchtype = row.GetValue<int>("sourcevchtype", 0);
                // userdefined01 to userdefined13 are strings and userdefined14 to userdefined16
                // doubles, so the read type must match the property type.
                FBillData.userdefined01 = row.GetValue<string>("userdefined01", "");
                FBillData.userdefined02 = row.GetValue<string>("userdefined02", "");
                FBillData.userdefined03 = row.GetValue<string>("userdefined03", "");
                FBillData.userdefined04 = row.GetValue<string>("userdefined04", "");
                FBillData.userdefined05 = row.GetValue<string>("userdefined05", "");
                FBillData.userdefined06 = row.GetValue<string>("userdefined06", "");
                FBillData.userdefined07 = row.GetValue<string>("userdefined07", "");
                FBillData.userdefined08 = row.GetValue<string>("userdefined08", "");
                FBillData.userdefined09 = row.GetValue<string>("userdefined09", "");
                FBillData.userdefined10 = row.GetValue<string>("userdefined10", "");
                FBillData.userdefined11 = row.GetValue<string>("userdefined11", "");
                FBillData.userdefined12 = row.GetValue<string>("userdefined12", "");
                FBillData.userdefined13 = row.GetValue<string>("userdefined13", "");
                FBillData.userdefined14 = row.GetValue<double>("userdefined14", 0);
                FBillData.userdefined15 = row.GetValue<double>("userdefined15", 0);
                FBillData.userdefined16 = row.GetValue<double>("userdefined16", 0);

                //从表
                IList details = data.GetValue<IList>("details");
                // A null details value makes foreach throw NullReferenceException; an empty list
                // adds no rows and the serial step after the loop still runs.
                foreach (object d in details)
                {
                    // Each entry must be a HashObject, because the as cast gives null for anything
                    // else and the next GetValue call would then throw NullReferenceException.
                    HashObject FDetailHash = d as HashObject;
                    BillDetail FNewBillDetail = new BillDetail();

                    // rowNo is fed by the lower-case key rowno; every other detail key below
                    // matches its property name.
                    FNewBillDetail.rowNo = FDetailHash.GetValue<int>("rowno", 0);
                    FNewBillDetail.ktypeid = FDetailHash.GetValue<string>("ktypeid", "");
                    FNewBillDetail.ktypeid2 = FDetailHash.GetValue<string>("ktypeid2", "");
                    FNewBillDetail.ptypeid = FDetailHash.GetValue<string>("ptypeid", "");
                    FNewBillDetail.blockno = FDetailHash.GetValue<string>("blockno", "");
                    FNewBillDetail.prodate = FDetailHash.GetValue<string>("prodate", "");
                    FNewBillDetail.ftypeid = FDetailHash.GetValue<string>("ftypeid", "");
                    FNewBillDetail.stypeid = FDetailHash.GetValue<string>("stypeid", "");
                    // c3typeid and c4typeid are copied as strings with "" as default, alongside
                    // ftypeid and stypeid.
                    FNewBillDetail.c3typeid = FDetailHash.GetValue<string>("c3typeid", "");
                    FNewBillDetail.c4typeid = FDetailHash.GetValue<string>("c4typeid", "");
                    FNewBillDetail.innumber = FDetailHash.GetValue<string>("innumber", "");
                    FNewBillDetail.unit = FDetailHash.GetValue<int>("unit", 0);
                    FNewBillDetail.costmode = FDetailHash.GetValue<int>("costmode", 0);
                    FNewBillDetail.dlyorder = FDetailHash.GetValue<int>("dlyorder", 0);
                    FNewBillDetail.sourcevchcode = FDetailHash.GetValue<int>("sourcevchcode", 0);
                    FNewBillDetail.sourcevchtype = FDetailHash.GetValue<int>("sourcevchtype", 0);
                    FNewBillDetail.sourcedlyorder = FDetailHash.GetValue<int>("sourcedlyorder", 0);
                    FNewBillDetail.invchcode = FDetailHash.GetValue<int>("invchcode", 0);
                    FNewBillDetail.invchtype = FDetailHash.GetValue<int>("invchtype", 0);
                    FNewBillDetail.indlyorder = FDetailHash.GetValue<int>("indlyorder", 0);
                    // Quantities, prices, discounts and taxes are copied as doubles with 0 as
                    // default and are not recalculated here; taxtotal and tax_total stay separate.
                    FNewBillDetail.qty = FDetailHash.GetValue<double>("qty", 0);
                    FNewBillDetail.qtyother = FDetailHash.GetValue<double>("qtyother", 0);
                    FNewBillDetail.price = FDetailHash.GetValue<double>("price", 0);
                    FNewBillDetail.discountprice = FDetailHash.GetValue<double>("discountprice", 0);
                    FNewBillDetail.taxprice = FDetailHash.GetValue<double>("taxprice", 0);
                    FNewBillDetail.total = FDetailHash.GetValue<double>("total", 0);
                    FNewBillDetail.discount = FDetailHash.GetValue<double>("discount", 0);
                    FNewBillDetail.discounttotal = FDetailHash.GetValue<double>("discounttotal", 0);
                    FNewBillDetail.tax = FDetailHash.GetValue<double>("tax", 0);
                    FNewBillDetail.taxtotal = FDetailHash.GetValue<double>("taxtotal", 0);
                    FNewBillDetail.tax_total = FDetailHash.GetValue<double>("tax_total", 0);
                    FNewBillDetail.comment = FDetailHash.GetValue<string>("comment", "");
                    // Each row also carries serialguid as a string and the manageserialno and
                    // manageposition flags as integers, all read with "" or 0 as default.
                    FNewBillDetail.serialguid = FDetailHash.GetValue<string>("serialguid", "");
                    FNewBillDetail.manageserialno = FDetailHash.GetValue<int>("manageserialno", 0);
                    FNewBillDetail.manageposition = FDetailHash.GetValue<int>("manageposition", 0);
                    // freedom01 to freedom13 are strings, freedom14 to freedom16 doubles and
                    // freedomdatedif an integer.
                    FNewBillDetail.freedom01 = FDetailHash.GetValue<string>("freedom01", "");
                    FNewBillDetail.freedom02 = FDetailHash.GetValue<string>("freedom02", "");
                    FNewBillDetail.freedom03 = FDetailHash.GetValue<string>("freedom03", "");
                    FNewBillDetail.freedom04 = FDetailHash.GetValue<string>("freedom04", "");
                    FNewBillDetail.freedom05 = FDetailHash.GetValue<string>("freedom05", "");
                    FNewBillDetail.freedom06 = FDetailHash.GetValue<string>("freedom06", "");
                    FNewBillDetail.freedom07 = FDetailHash.GetValue<string>("freedom07", "");
                    FNewBillDetail.freedom08 = FDetailHash.GetValue<string>("freedom08", "");
                    FNewBillDetail.freedom09 = FDetailHash.GetValue<string>("freedom09", "");
                    FNewBillDetail.freedom10 = FDetailHash.GetValue<string>("freedom10", "");
                    FNewBillDetail.freedom11 = FDetailHash.GetValue<string>("freedom11", "");
                    FNewBillDetail.freedom12 = FDetailHash.GetValue<string>("freedom12", "");
                    FNewBillDetail.freedom13 = FDetailHash.GetValue<string>("freedom13", "");
                    FNewBillDetail.freedom14 = FDetailHash.GetValue<double>("freedom14", 0);
                    FNewBillDetail.freedom15 = FDetailHash.GetValue<double>("freedom15", 0);
                    FNewBillDetail.freedom16 = FDetailHash.GetValue<double>("freedom16", 0);
                    FNewBillDetail.freedomdatedif = FDetailHash.GetValue<int>("freedomdatedif", 0);
                    // usedtype and pdetail get the fixed values 1 and 0 on every row instead of
                    // values from the reply.
                    FNewBillDetail.usedtype = 1;
                    FNewBillDetail.pdetail = 0;

                    // Details is not cleared in this method, so rows are appended after any
                    // existing ones in details-list order. Once the loop ends, serialdata goes to
                    // the inherited LoadSerialInfo with null as the default argument, after every
                    // row is in place.
                    FBillData.Details.Add(FNewBillDetail);
                }
                //序列管理表
                LoadSerialInfo(data.GetValue<IList>("serialdata", null));
            }

        }

    }
}
