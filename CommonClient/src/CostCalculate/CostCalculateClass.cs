/*
 * Works out unit costs and totals for stock movements by pairing outgoing quantities with incoming
 * ones first-in first-out and then pricing each pairing. Records are grouped per key in
 * AllStockList. An in record can be linked to the out record that feeds it, so its cost depends on
 * that out record's cost. The steps run in order: link in and out records, build match records
 * from each in-record queue, propagate known costs over repeated passes, solve the remaining
 * interdependent costs as a linear system, then write prices, totals and matches into an XML
 * string. Every step changes the shared record objects in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Linq.Expressions;
using ClientCommonLibrary.Common;

namespace CommonClient.CostCalculate
{
    /// <summary>
    /// 入库记录
    /// </summary>
    class InRecord
    {
        public int ID = 0;
        public string Table = "";
        public int Vchtype = 0;
        public int Vchcode = 0;
        public int Dlyorder = 0;
        /// <summary>
        /// Only in records with Appoint 0 and a nonzero OutDlyorder are linked to an out record by
        /// SetInOutRelationship.
        /// </summary>
        public int Appoint = 0;
        public double Qty = 0;
        public double Price = 0;
        public double Total = 0;
        /// <summary>
        /// Extra cost added on top of the feeding out record's total when this record's Price and
        /// LeftTotal are derived.
        /// </summary>
        public double FeeTotal = 0;
        public double LeftQty = 0;
        public double LeftTotal = 0;
        /// <summary>
        /// Once true, match records drawn from this record can be priced from its Price and
        /// LeftTotal.
        /// </summary>
        public bool CostCacled = false;

        /// <summary>
        /// OutTable and OutDlyorder identify the feeding out record by its Table and Dlyorder,
        /// searched across all lists.
        /// </summary>
        public string OutTable = "";
        public int OutDlyorder = 0;

        public OutRecord OutRecord = null;

        public string Stock = "";

        public StockInOutList StockInOutList = null;
    }

    /// <summary>
    /// 出库记录
    /// </summary>
    class OutRecord
    {
        public int ID = 0;
        public string Table = "";
        public int Vchtype = 0;
        public int Vchcode = 0;
        public int Dlyorder = 0;
        /// <summary>
        /// Appoint 1 marks an out record with a preset cost: CreateMatchRecord prices its matches
        /// from NoFeePrice and LeftTotal, and UpdateOutRecordCost skips it.
        /// </summary>
        public int Appoint = 0;
        public double Qty = 0;
        public double Price = 0;
        public double NoFeePrice = 0;
        public double Total = 0;
        public double FeeTotal = 0;
        /// <summary>
        /// For Appoint 1 records, LeftQty and LeftTotal shrink as matches are priced, so the last
        /// match takes exactly the remaining total.
        /// </summary>
        public double LeftQty = 0;
        public double LeftTotal = 0;
        public bool CostCacled = false;
        /// <summary>
        /// Column of this record's unknown price in the system built by CalcUnknownCost; -1 means
        /// it is not an unknown there.
        /// </summary>
        public int Index = -1;

        /// <summary>
        /// Must be non-null before CreateMatchRecord, which appends this record's matches here in
        /// consumption order.
        /// </summary>
        public List<MatchRecord> MatchRecordList = null;

        /// <summary>
        /// The in record this out record feeds, set by SetInOutRelationship.
        /// </summary>
        public InRecord InRecord = null;

        public string Stock = "";

        /// <summary>
        /// Owning list, used by UpdateOutRecordCost to drop this record from its
        /// UnknownCostOutRecordList.
        /// </summary>
        public StockInOutList StockInOutList = null;
    }

    /// <summary>
    /// 匹配记录
    /// </summary>
    class MatchRecord
    {
        public OutRecord OutRecord = null;
        public InRecord InRecord = null;
        public double Qty = 0;
        public double Price = 0;
        public double Total = 0;
        /// <summary>
        /// True when the match emptied an in record whose cost was already known; the match is then
        /// given all of that record's remaining LeftTotal instead of Qty times Price, so any
        /// remainder left by rounding of earlier matches lands in it.
        /// </summary>
        public bool QtyOver = false;
        public bool CostCacled = false;

        public string Stock = "";
    }

    /// <summary>
    /// 实物销售或实物采购列表
    /// </summary>
    class StockInOutList
    {
        public string KtypeID = "";

        public List<InRecord> InRecordList = new List<InRecord>();
        public List<OutRecord> OutRecordList = new List<OutRecord>();
        public List<MatchRecord> MatchRecordList = new List<MatchRecord>();
        /// <summary>
        /// Consumed front to back by CreateMatchRecord; an in record is dequeued once its LeftQty
        /// is used up.
        /// </summary>
        public Queue<InRecord> InRecordQueue = new Queue<InRecord>();

        /// <summary>
        /// Out records whose cost is not yet known; CalcCost removes entries as costs resolve, and
        /// CalcUnknownCost solves those that remain.
        /// </summary>
        public List<OutRecord> UnknownCostOutRecordList = new List<OutRecord>();
    }


    /// <summary>
    /// 所有实物采购或实物销售列表
    /// </summary>
    class AllStockList : Dictionary<string, StockInOutList>
    {
        /// <summary>
        /// 建立出入库对应关系
        /// </summary>
        public void SetInOutRelationship()
        {
            //建立出入库记录对应关系
            foreach (StockInOutList p in this.Values)
            {
                // Only in records with Appoint 0 and a set OutDlyorder take their cost from an out
                // record; a link that finds no out record aborts with an exception.
                IQueryable<InRecord> iInRecordList = p.InRecordList.AsQueryable<InRecord>().Cast<InRecord>().Where(q => q.Appoint == 0 && q.OutDlyorder != 0);
                foreach (InRecord inrecord in iInRecordList)
                {
                    // The out record may belong to any list in the dictionary, not only to p.
                    OutRecord outrecord = this.GetOutRecord(inrecord.OutTable, inrecord.OutDlyorder);
                    inrecord.OutRecord = outrecord;
                    if (outrecord != null)
                        outrecord.InRecord = inrecord;
                    else
                        throw (new Exception(string.Format("找不到对应出库记录。表:{0},Dlyorder:{1}", inrecord.OutTable, inrecord.OutDlyorder)));
                }
            }
        }

        /// <summary>
        /// Returns the out record with the given Table and Dlyorder from the first list that has
        /// one, or null; Single throws if one list holds more than one such record.
        /// </summary>
        private OutRecord GetOutRecord(string table,int dlyorder)
        {
            IQueryable<OutRecord> iOutRecord;
            foreach(StockInOutList p in this.Values)
            {
                iOutRecord = p.OutRecordList.AsQueryable<OutRecord>().Cast<OutRecord>().Where(q => q.Table == table && q.Dlyorder == dlyorder);
                if (iOutRecord.Count() == 0)
                    continue;
                else
                    return iOutRecord.Single();
            }
            return null;
        }

        /// <summary>
        /// 建立匹配记录列表
        /// </summary>
        /// <returns>成功返回true,库存不足失败返回false</returns>
        public bool CreateMatchRecord() 
        {
            double iQty;
            InRecord inrecord;
            MatchRecord matchrecord;
            double tempdd;

            //建立匹配记录
            foreach (StockInOutList p in this.Values)
            {
                // Out records are handled in list order, and each draws its quantity from the head
                // of the list's in-record queue, so the earliest in records are consumed first. A
                // false return leaves the matches built so far in place.
                foreach (OutRecord outrecord in p.OutRecordList)
                {
                    iQty = outrecord.Qty;
                    while (iQty > 0)
                    {
                        // The queue ran out while quantity remains, so stock is short and the
                        // whole build fails.
                        if (p.InRecordQueue.Count == 0)
                            return false;

                        inrecord = p.InRecordQueue.Peek();

                        matchrecord = new MatchRecord()
                        {
                            InRecord = inrecord,
                            OutRecord = outrecord,
                            QtyOver = false,
                            CostCacled = false,
                            Stock = outrecord.Stock
                        };
                        outrecord.MatchRecordList.Add(matchrecord);


                        tempdd = inrecord.LeftQty;
                        // Example: in LeftQty 10, out needs 6: the match takes 6, the in record
                        // keeps 4 and stays queued. With in LeftQty 4 and a need of 6: the match
                        // takes 4, the in record is dequeued and 2 remain for the next one. Equal
                        // quantities take the else branch, so the in record is dequeued.
                        if (tempdd > iQty)
                        {
                            matchrecord.Qty = iQty;
                            inrecord.LeftQty = Func.ToQty(inrecord.LeftQty - iQty);
                            iQty = 0;
                        }
                        else
                        {
                            matchrecord.Qty = tempdd;
                            inrecord.LeftQty = 0;
                            iQty = Func.ToQty(iQty - tempdd);

                            // An emptied in record that already has a cost is flagged, so pricing
                            // gives this match the record's whole remaining total.
                            if (inrecord.CostCacled)
                                matchrecord.QtyOver = true;

                            p.InRecordQueue.Dequeue();
                        }

                        // Preset-cost out records price their matches at once; the match that uses
                        // up the remaining quantity takes the remaining total, so the matches sum
                        // exactly to the out total. Example: LeftQty 3, LeftTotal 10, NoFeePrice
                        // 3.33: a match of 1 gets 3.33, leaving 2 and 6.67; a following match of 2
                        // gets 6.67.
                        if (matchrecord.OutRecord.Appoint == 1)
                        {
                            if (matchrecord.Qty == matchrecord.OutRecord.LeftQty)
                            {
                                matchrecord.Total = matchrecord.OutRecord.LeftTotal;
                                matchrecord.Price = Func.ToPrice(matchrecord.Total / matchrecord.Qty);
                                matchrecord.OutRecord.LeftTotal = 0;
                                matchrecord.OutRecord.LeftQty = 0;
                            }
                            else
                            {
                                matchrecord.Price = matchrecord.OutRecord.NoFeePrice;
                                matchrecord.Total = Func.ToTotal(matchrecord.Qty * matchrecord.Price);
                                matchrecord.OutRecord.LeftQty = Func.ToQty(matchrecord.OutRecord.LeftQty - matchrecord.Qty);
                                matchrecord.OutRecord.LeftTotal = Func.ToTotal(matchrecord.OutRecord.LeftTotal - matchrecord.Total);
                            }
                            // The in record's LeftTotal is reduced here even if its own cost is
                            // not known yet; later cost propagation adds its total to LeftTotal
                            // with +=, so both amounts count.
                            matchrecord.InRecord.LeftTotal = Func.ToTotal(matchrecord.InRecord.LeftTotal - matchrecord.Total);
                            matchrecord.CostCacled = true;
                        }
                        p.MatchRecordList.Add(matchrecord);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Count of unknown-cost out records over all lists; CalcCost compares it across passes to
        /// detect progress.
        /// </summary>
        private int AllUnknownOutCostRecordCount() 
        {
            int res = 0;
            foreach (StockInOutList p in this.Values)
                res = res + p.UnknownCostOutRecordList.Count;
            return res;
        }

        //更新一条出库记录
        private void UpdateOutRecordCost(OutRecord outRecord)
        {
            // Sums match totals into the out record only when every match is priced; otherwise the
            // record stays unknown for a later pass.
            if (outRecord.Appoint == 1 || outRecord.CostCacled)
                return;

            double tempTotal = 0;

            foreach(MatchRecord record in outRecord.MatchRecordList)
            {
                if (!record.CostCacled)
                    return ;
                tempTotal += record.Total;
            }

            outRecord.Total = tempTotal;
            outRecord.Price = Func.ToPrice(tempTotal / outRecord.Qty);
            outRecord.CostCacled = true;

            // Removing the record here lowers the unknown count that ends CalcCost's loop.
            outRecord.StockInOutList.UnknownCostOutRecordList.Remove(outRecord);

            // Passing the cost on to the fed in record makes matches drawn from it priceable in
            // the next pass. Example: out Total 100, in FeeTotal 20, in Qty 10: in Price 12, and
            // LeftTotal grows by 120.
            if (outRecord.InRecord != null)
            {
                outRecord.InRecord.Total = outRecord.Total;
                if(outRecord.InRecord.FeeTotal==0)//无运费
                    outRecord.InRecord.Price = outRecord.Price;
                else
                    outRecord.InRecord.Price = Func.ToPrice((outRecord.Total+outRecord.InRecord.FeeTotal) / outRecord.InRecord.Qty);
                outRecord.InRecord.LeftTotal += outRecord.Total + outRecord.InRecord.FeeTotal;
                outRecord.InRecord.CostCacled = true;
            }
        }

        /// <summary>
        /// Same summation as UpdateOutRecordCost, for records whose Price CalcUnknownCost has
        /// already set. It neither recomputes the price nor removes the record from
        /// UnknownCostOutRecordList, which its caller is iterating.
        /// </summary>
        private void UpdateOutRecordCostOnlyTotal(OutRecord outRecord)
        {
            double tempTotal = 0;

            foreach (MatchRecord record in outRecord.MatchRecordList)
            {
                if (!record.CostCacled)
                    return;
                tempTotal += record.Total;
            }

            outRecord.Total = tempTotal;
            outRecord.CostCacled = true;

            if (outRecord.InRecord != null)
            {
                outRecord.InRecord.Total = outRecord.Total;
                outRecord.InRecord.LeftTotal += outRecord.Total + outRecord.InRecord.FeeTotal;
                outRecord.InRecord.CostCacled = true;
            }
        }

        /// <summary>
        /// 计算成本
        /// </summary>
        public void CalcCost()
        {
            int unknownOutCostRecordCount;

            // Repeats passes until no unknown remains or a pass resolves nothing. Records still
            // unknown then depend on each other through linked records, for example two out
            // records that each feed an in record the other draws from.
            do
            {
                unknownOutCostRecordCount = this.AllUnknownOutCostRecordCount();
                //已无未知出库成本的出库记录
                if (unknownOutCostRecordCount == 0)
                    return;

                OutRecord outRecord;
                foreach (StockInOutList p in this.Values)
                {
                    if (p.UnknownCostOutRecordList.Count == 0)
                        continue;

                    outRecord = null;
                    // Matches of one out record sit next to each other in MatchRecordList, so a
                    // change of OutRecord means all matches of the previous record have been
                    // visited and its total can be attempted.
                    foreach(MatchRecord record in p.MatchRecordList)
                    {
                        if (record.OutRecord != outRecord && outRecord != null)
                            this.UpdateOutRecordCost(outRecord);

                        if (!record.CostCacled)
                        {
                            // A match is priced only once its in record's cost is known; otherwise
                            // it waits for a later pass.
                            if (record.InRecord.CostCacled)
                            {
                                if (!record.QtyOver)
                                {
                                    record.Price = record.InRecord.Price;
                                    record.Total = Func.ToTotal(record.Qty * record.Price);
                                    record.InRecord.LeftTotal = Func.ToTotal(record.InRecord.LeftTotal - record.Total);
                                }
                                else
                                {
                                    // Example: in LeftTotal 31, match Qty 3: the match Total is
                                    // 31, its Price is 31/3 rounded by Func.ToPrice, and the in
                                    // record is left at zero.
                                    record.Total = record.InRecord.LeftTotal;
                                    record.Price = Func.ToPrice(record.Total / record.Qty);
                                    record.InRecord.LeftTotal = 0;
                                }
                                record.CostCacled = true;
                            }
                        }

                        outRecord = record.OutRecord;
                    }

                    if(outRecord!=null)
                        this.UpdateOutRecordCost(outRecord);
                }
            } while (unknownOutCostRecordCount != this.AllUnknownOutCostRecordCount());
        }

        /// <summary>
        /// Gauss elimination with row pivoting on an n x (n+1) augmented matrix; both a and x are
        /// changed in place. Returns false only when the result holds a NaN or an infinity, for
        /// example after dividing by a zero pivot.
        /// </summary>
        private bool SolveEquation(int n,double[,] a,double[] x)
        {
            double d;
            for (int k = 0; k < n; k++)
            {
                this.selectMainElement(n, k, a);

                d = a[k, k];
                // Normalizing the pivot row to 1 lets back substitution read each x from the last
                // column, less the terms already known.
                for (int j = k; j <= n; j++)
                    a[k, j] = a[k, j] / d;
                for (int i = k + 1; i < n; i++)
                {
                    d = a[i, k];
                    for (int j = k; j <= n; j++)
                        a[i, j] = a[i, j] - d * a[k, j];
                }
            }

            x[n - 1] = a[n - 1, n];
            // Back substitution from the last row; each x[i] subtracts a[i,j]*x[j] for the already
            // solved j > i.
            for (int i = n - 1; i >= 0; i--)
            {
                x[i] = a[i, n];
                for (int j = i + 1; j < n; j++)
                    x[i] = x[i] - a[i, j] * x[j];
            }

            for (int i = 0; i < n; i++)
                if (double.IsNaN(x[i]) || double.IsInfinity(x[i]))
                    return false;

            return true;
        }

        /// <summary>
        /// Finds the row at or below k whose column-k entry has the largest absolute value and
        /// swaps it with row k from column k through the right-hand side; earlier columns are
        /// already zero in those rows, so they need no swap.
        /// </summary>
        private void selectMainElement(int n, int k, double[,] a)
        {
            double temp;
            double maxValue = Math.Abs(a[k, k]);
            int index = k;

            for (int i = k + 1; i < n; i++)
                if (maxValue < Math.Abs(a[i, k]))
                {
                    maxValue = Math.Abs(a[i, k]);
                    index = i;
                }

            if (index != k)
                for (int j = k; j <= n; j++)
                {
                    temp = a[k, j];
                    a[k, j] = a[index, j];
                    a[index, j] = temp;
                }
        }


        /// <summary>
        /// Sets up one equation per remaining unknown out record, with its unit price as the
        /// unknown. Returns false when a match cannot be expressed, when the caller gives no
        /// fallback cost, or when no solution is found.
        /// </summary>
        public bool CalcUnknownCost(OnGetFIFOZeroCost onGetFIFOZeroCost)
        {
            int unknownCostOutRecordCount = this.AllUnknownOutCostRecordCount();

            if (unknownCostOutRecordCount == 0)
                return true;

            double[,] mat = new double[unknownCostOutRecordCount, unknownCostOutRecordCount + 1];
            double[] xval = new double[unknownCostOutRecordCount];

            int i = 0;
            OutRecord firstOutRecord = null;


            //对记录建立索引
            foreach(StockInOutList p in this.Values)
            {
                foreach(OutRecord outRecord in p.UnknownCostOutRecordList)
                {
                    outRecord.Index = i;
                    if (i == 0)
                        firstOutRecord = outRecord;
                    i++;
                }
            }

            //建立方程组
            foreach (StockInOutList p in this.Values)
            {
                // Row i states: Qty_i times x_i, minus each unpriced match's Qty times the price
                // x_j of the out record feeding its in record, equals the priced match totals plus
                // each such match's share of FeeTotal. Example: A (Qty 10) has a priced match of
                // 40 and 6 units fed by B; B (Qty 5) takes 5 fed by A: 10x0-6x1=40 and 5x1-5x0=0,
                // so both prices are 10.
                foreach (OutRecord outRecord in p.UnknownCostOutRecordList)
                {
                    mat[outRecord.Index, outRecord.Index] = outRecord.Qty;

                    // An unpriced match whose in record is not fed by an indexed unknown cannot be
                    // expressed, so the method gives up.
                    foreach (MatchRecord matchRecord in outRecord.MatchRecordList)
                    {
                        if (matchRecord.CostCacled)
                            mat[outRecord.Index, unknownCostOutRecordCount] += matchRecord.Total;
                        else if (matchRecord.InRecord.OutRecord != null 
                            && matchRecord.InRecord.OutRecord.Index >= 0)
                        {
                            mat[outRecord.Index, matchRecord.InRecord.OutRecord.Index] += -matchRecord.Qty;
                            if (matchRecord.InRecord.FeeTotal != 0)
                                mat[outRecord.Index, unknownCostOutRecordCount] += matchRecord.Qty * matchRecord.InRecord.FeeTotal / matchRecord.InRecord.Qty;
                        }
                        else
                            return false;
                    }
                }
            }

            // SolveEquation overwrites its arguments, so untouched copies are kept for the
            // retries.
            double[] tempxval=(double[])xval.Clone();
            double[,] tempmat = (double[,])mat.Clone();

            //解方程
            if (!this.SolveEquation(unknownCostOutRecordCount,mat,xval))
            {
                double fifoCost = 0;
                // Singular system (a NaN or infinity in the solution): ask the caller for a FIFO cost for the
                // first indexed record, then pin one unknown at a time to that cost.
                if (!onGetFIFOZeroCost(firstOutRecord.Vchtype,firstOutRecord.Qty,out fifoCost))
                    return false;
                // Each retry replaces one more row with x_j = fifoCost and keeps the earlier
                // replacements, since tempmat is changed cumulatively; every attempt solves fresh
                // clones.
                int j = 0;
                bool solved = false;
                do
                {
                    for (int n = 0; n < unknownCostOutRecordCount; n++)
                        tempmat[j,n] = 0;
                    tempmat[j, j] = 1;
                    tempxval[j] = fifoCost;
                    tempmat[j, unknownCostOutRecordCount] = fifoCost;
                    xval = (double[])tempxval.Clone();
                    mat = (double[,])tempmat.Clone();
                    j++;
                } while (!(solved = this.SolveEquation(unknownCostOutRecordCount, mat, xval)) && j<unknownCostOutRecordCount);
                if (!solved)
                    return false;
            }

            //获取运费
            foreach (StockInOutList p in this.Values)
            {
                foreach (OutRecord outRecord in p.UnknownCostOutRecordList)
                {
                    // Prices come from the solution; fed in records get the out record's rounded
                    // total plus fee, spread over their own quantity.
                    outRecord.Price = Func.ToPrice(xval[outRecord.Index]);
                    if (outRecord.InRecord != null)
                    {
                        if (outRecord.InRecord.FeeTotal == 0)
                            outRecord.InRecord.Price = outRecord.Price;
                        else
                            outRecord.InRecord.Price = Func.ToPrice((Func.ToTotal(outRecord.Qty * outRecord.Price) + outRecord.InRecord.FeeTotal) / outRecord.InRecord.Qty);
                    }
                }
            }

            // With in-record prices now set, the unpriced matches are costed and taken off their
            // in records' LeftTotal before out totals are summed.
            foreach (StockInOutList p in this.Values)
            {
                foreach (OutRecord outRecord in p.UnknownCostOutRecordList)
                {
                    foreach (MatchRecord matchRecord in outRecord.MatchRecordList)
                    {
                        if(!matchRecord.CostCacled)
                        {
                            matchRecord.Price = matchRecord.InRecord.Price;
                            matchRecord.Total = Func.ToTotal(matchRecord.Qty * matchRecord.Price);
                            matchRecord.InRecord.LeftTotal = Func.ToTotal(matchRecord.InRecord.LeftTotal - matchRecord.Total);
                            matchRecord.CostCacled = true;
                        }
                    }
                }
            }

            // Out records stay in UnknownCostOutRecordList after this; only their totals and
            // CostCacled flags change.
            foreach (StockInOutList p in this.Values)
            {
                foreach (OutRecord outRecord in p.UnknownCostOutRecordList)
                {
                    this.UpdateOutRecordCostOnlyTotal(outRecord);
                }
            }

            return true;
        }

        /// <summary>
        /// Serializes every in, out and match record, with its computed Price and Total and with
        /// Stock as Dest, under one Root element; match lines carry the identifiers of both sides.
        /// </summary>
        public string GetUpdateXML()
        {
            //生成XML文档结构和总出库记录数据
            StringBuilder dataStr = new StringBuilder();

            //文档开始
            dataStr.Append("<Root>");
            dataStr.Append("<InList>");
            foreach (StockInOutList p in this.Values)
                foreach (InRecord record in p.InRecordList)
                    dataStr.Append(string.Format("<Record ID=\"{0}\" Price=\"{1}\" Total=\"{2}\" Dest=\"{3}\"/>", record.ID, record.Price, record.Total, record.Stock));
            dataStr.Append("</InList>");

            dataStr.Append("<OutList>");
            foreach (StockInOutList p in this.Values)
                foreach (OutRecord record in p.OutRecordList)
                    dataStr.Append(string.Format("<Record ID=\"{0}\" Price=\"{1}\" Total=\"{2}\" Dest=\"{3}\"/>", record.ID, record.Price, record.Total, record.Stock));
            dataStr.Append("</OutList>");

            dataStr.Append("<MatchList>");
            // Comment holds the fixed text only for QtyOver matches of out records without a
            // preset cost, and is empty otherwise.
            foreach (StockInOutList p in this.Values)
                foreach (MatchRecord record in p.MatchRecordList)
                    dataStr.Append(string.Format("<Record InTable=\"{0}\" InVchtype=\"{1}\" InVchcode=\"{2}\" InDlyorder=\"{3}\" OutTable=\"{4}\" OutVchtype=\"{5}\" OutVchcode=\"{6}\" OutDlyorder=\"{7}\" Qty=\"{8}\" Price=\"{9}\" Total=\"{10}\" Dest=\"{11}\" Comment=\"{12}\"/>",
                        record.InRecord.Table, record.InRecord.Vchtype, record.InRecord.Vchcode, record.InRecord.Dlyorder,
                        record.OutRecord.Table, record.OutRecord.Vchtype,record.OutRecord.Vchcode,record.OutRecord.Dlyorder,record.Qty,record.Price,record.Total,record.Stock,record.QtyOver && record.OutRecord.Appoint == 0 ? "倒扎" : ""));
            dataStr.Append("</MatchList>");
            //文档结束
            dataStr.Append("</Root>");

            return dataStr.ToString();
        }
    }
}
