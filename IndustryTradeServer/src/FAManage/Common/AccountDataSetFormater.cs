/*
 * Turns a flat DataTable of account rows into a report table. Source rows are copied in order into
 * a writable clone of the source schema while running balances and summed amount fields are kept,
 * and opening, day, month, year, subtotal and grand total rows are inserted between them. A caller
 * sets column names and options through the Set methods (names are lowercased), may sort, then
 * calls DoFormat, which writes an optional opening row and dispatches on DataSetFormatType to one
 * layout method; ResultDataSet then holds the output. Most output rows are added by
 * AppendResultSet before they are filled, and the fill helpers write into resultSetNewRow, so the
 * order of append and fill calls decides where each total lands. Balances, summed fields and
 * opening balances live in lists split into bands (detail or subtotal, group or month, grand or
 * year), which each total method reads and resets at its own level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Carpa.Common;
using Galbenia.Common;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.Common
{
        /// <summary>
        /// Holds one source table, its result table and all running totals for a run of DoFormat.
        /// DoFormat does not reset the accumulators, so a second call starts from the totals the
        /// first one left.
        /// </summary>
        public class AccountDataSetFormater
        {
            /// <summary>
            /// Chosen at construction; it selects the layout method in DoFormat and changes labels
            /// and branches inside the shared total helpers.
            /// </summary>
            private DataSetFormatType formatType;
            /// <summary>
            /// Column names set by the Set methods, all lowercased. hejiPosition1 receives the
            /// labels of total rows, directionField and iniDirectionField receive 借, 贷 or 平, and
            /// assField1 to assField3 are the grouping columns compared between consecutive rows.
            /// atypeCode and atypeName hold values of the account being formatted, not column
            /// names, and subtotalName1 and subtotalName2 are label text.
            /// </summary>
            private string periodField,
                           dayField,
                           hejiPosition1,
                           hejiPosition2,
                           directionField, 
                           iniDirectionField,
                           defaultDirectionField,
                           assField1,
                           assField2,
                           assField3,
                           iniFlagField,
                           subtotalName1,
                           subtotalName2,
                           atypeCodeField,
                           atypeNameField,
                           atypeCode,
                           atypeName,
                           endField,
                           foreignName,
                           foreignDebitField,
                           foreignLendField,
                           foreignBalanceField;

            /// <summary>
            /// isUseInitFlag, isUseDirection, isUseSecAss and isUseThirdAss are turned on by the
            /// setters of the matching columns, and isNeedIniBalance by SetIniBalances; the other
            /// flags are set by their own setters or properties or by Init.
            /// </summary>
            private bool isNeedBalance,
                         isNeedIniBalance,
                         isUseThirdAss,
                         isUseSecAss,
                         isUseSubtotal,
                         isUseInitFlag,         //增加初始化行标志
                         isUseDetail,
                         isCalcForeignTotal,
                         isUseDirection,
                         displayIniCalcFieldValue,      // 是否显示初始化数据统计字段值
                         displayYearTotal,
                         dailyNeedBalanceDown,
                         CheckOut12;            //是否结转12期
            
            /// <summary>
            /// Lengths of the name arrays given to SetNeedCalcField, SetBalanceFields and
            /// SetIniBalanceFields; they are the band widths used to index calcVariants, balances
            /// and iniBalances.
            /// </summary>
            private int calcFieldCount,
                        balanceFieldCount,
                        iniBalanceFieldCount,
                        curPeriod;  
            /// <summary>
            /// calcVariants has three bands of calcFieldCount sums, entry i + k * calcFieldCount
            /// for band k: band 0 collects day or inner subtotal sums, band 1 month or group sums,
            /// band 2 year or grand sums. balances has the same three-band layout per balance
            /// field, and iniBalances two bands (subtotal, total) of opening balances. All three
            /// hold signed values, positive meaning debit.
            /// </summary>
            private List<decimal> calcVariants = new List<decimal>(),
                                  balances = new List<decimal>(),
                                  iniBalances = new List<decimal>();
            /// <summary>
            /// Column-name lists with matching value lists. The value lists are refreshed from each
            /// detail row and copied onto total rows, so a total row repeats the display values of
            /// the last row before it.
            /// </summary>
            private List<string> balanceFields = new List<string>(),
                                 iniBalanceFields = new List<string>(),
                                 needCalcFields = new List<string>(),
                                 hejiDisplayFields = new List<string>(),
                                 hejiDisplayValues = new List<string>(),
                                 subTotalDisplayFields1 = new List<string>(),
                                 subTotalDisplayFields2 = new List<string>(),
                                 subTotalDisplayValues1 = new List<string>(),
                                 subTotalDisplayValues2 = new List<string>();
            /// <summary>
            /// plusFields[i] and minusFields[i] hold the columns added and subtracted to get
            /// balance field i, as parsed by SplitExpression; CalcBalance applies them to a row.
            /// </summary>
            private List<List<string>> plusFields = new List<List<string>>(),
                                       minusFields = new List<List<string>>();
            /// <summary>
            /// Optional bounds on the first balance field as shown on a row, checked by
            /// ProcessBalance; null means no bound on that side.
            /// </summary>
            private System.Nullable<decimal> minBalance,
                                maxBalance;
            /// <summary>
            /// dataSet is the input, which SetSortFields may replace with a sorted copy; resultSet
            /// is the output table with the same columns.
            /// </summary>
            private DataTable dataSet,
                              resultSet;
            /// <summary>
            /// Row most recently added by AppendResultSet; almost every helper writes into it
            /// instead of taking a row argument, so calls must be ordered with care.
            /// </summary>
            private DataRow resultSetNewRow;
            /// <summary>
            /// Direction filter for ProcessBalance; All keeps rows of every direction.
            /// </summary>
            private BalanceDirection balanceDirection;
            /// <summary>
            /// Per-currency totals keyed by currency name, each an inner map from the foreign
            /// debit, lend and balance column names to sums. The day, month and year total methods
            /// emit them and clear the debit and lend sums at their own level. JoinSameAss and
            /// FormatAssBalance2 instead reuse foreignDayTotal with the summed column names as
            /// inner keys.
            /// </summary>
            private Dictionary<string, Dictionary<string, decimal>> foreignDayTotal = new Dictionary<string, Dictionary<string, decimal>>(),
                                                                    foreignPeriodTotal = new Dictionary<string, Dictionary<string, decimal>>(),
                                                                    foreignYearTotal = new Dictionary<string,Dictionary<string,decimal>>();
            /// <summary>
            /// Foreign-currency columns summed per currency by FormatDaily and written by
            /// FormatAssBalance2, in this order. Entry 0 is signed by the opening direction and
            /// entry 5 by the closing direction, because the rows show them as magnitudes; entries
            /// 1 to 4 are summed as they are.
            /// </summary>
            private string[] NEED_CALC_FIELD = new string[] { "finibalance_f", "fdebittotal_f", "flendtotal_f", "faddupdebittotal_f", "fadduplendtotal_f", "fbalance_f" };

            /// <summary>
            /// Filled by DoFormat; before that it has the cloned columns but no rows.
            /// </summary>
            public DataTable ResultDataSet
            {
                get
                {
                    return resultSet;
                }
            }

            /// <summary>
            /// Leaves dataSet and resultSet null and does not run Init, so DoFormat needs a table
            /// given through one of the other constructors.
            /// </summary>
            public AccountDataSetFormater()
            {
            }

            /// <summary>
            /// Splits a lowercased, spaceless balance expression such as a+b-c-d+e into the plus
            /// and minus lists of balance field index. The text before the first '-' is all plus
            /// terms; after it, the term up to the next operator is a minus term, a following '-'
            /// is kept at the front of the rest so the next pass takes the next term as minus too,
            /// and a following '+' is dropped so the rest goes back to plus. Trace of a-b-c+d: plus
            /// a; rest b-c+d gives minus b, rest -c+d; empty plus part, rest c+d gives minus c,
            /// rest d; the loop ends and d is added as plus.
            /// </summary>
            private void SplitExpression(int index, string expression)
            {
                while (expression.Contains("-"))
                {
                    int iTag = expression.IndexOf("-");
                    string plusFieldStr = expression.Substring(0, iTag);
                    AddPlusField(plusFieldStr, index);
                    expression = expression.Substring(iTag + 1, expression.Length - iTag - 1);
                    if (expression.Contains("-") && (!expression.Contains("+") || (expression.IndexOf("+") > expression.IndexOf("-"))))
                    {
                        minusFields[index].Add(expression.Substring(0, expression.IndexOf("-")).Trim());
                        // The leading '-' left in the rest makes the next loop pass find an empty
                        // plus part, which AddPlusField ignores, and then take the following term
                        // as a minus term.
                        expression = expression.Substring(expression.IndexOf("-"), expression.Length - expression.IndexOf("-"));
                    }
                    else if (expression.Contains("+") && (!expression.Contains("-") || expression.IndexOf("+") < expression.IndexOf("-")))
                    {
                        minusFields[index].Add(expression.Substring(0, expression.IndexOf("+")).Trim());
                        expression = expression.Substring(expression.IndexOf("+") + 1, expression.Length - expression.IndexOf("+") - 1);
                    }
                    else
                    {
                        // No operator is left, so the last term is a minus term and the final
                        // AddPlusField receives an empty string.
                        minusFields[index].Add(expression.Trim());
                        expression = string.Empty;
                    }
                }

                // Whatever follows the last minus term, or the whole expression when it has no
                // '-', is a run of plus terms.
                AddPlusField(expression, index);
            }

            /// <summary>
            /// Splits a run such as a+b+c on '+', dropping empty pieces from doubled or leading
            /// signs, and adds each trimmed term to the plus list of balance index; an empty or
            /// null run adds nothing.
            /// </summary>
            private void AddPlusField(string exp, int index)
            {
                if (!string.IsNullOrEmpty(exp))
                {
                    string[] arr = exp.Split(new char[] { '+' }, StringSplitOptions.RemoveEmptyEntries);                    
                    foreach (string str in arr)
                        plusFields[index].Add(str.Trim());
                }                    
            }

            /// <summary>
            /// Copies all column values of a source row into the current result row by position,
            /// which works because resultSet is cloned from the same schema; it overwrites anything
            /// a total method wrote into that row before.
            /// </summary>
            private void CopyCurrentRecord(DataRow dr)
            {
                resultSetNewRow.ItemArray = dr.ItemArray;
            }

            /// <summary>
            /// Adds each plus column and subtracts each minus column of row dr into all three bands
            /// of balances for its balance field, with DBNull counted as 0. Example with fbalance =
            /// fdebittotal-flendtotal and a row of debit 100 and lend 30: balances[0], balances[n]
            /// and balances[2n] each grow by 70. Callers zero or seed the bands they want fresh
            /// before calling; passing a total row instead of a source row recomputes a balance
            /// from the totals just written into it.
            /// </summary>
            private void CalcBalance(DataRow dr)
            {
                for (int i = 0; i < plusFields.Count; i++)
                    for (int j = 0; j < plusFields[i].Count; j++)
                    {
                        decimal temp = Convert.ToDecimal(dr[plusFields[i][j]] == DBNull.Value ? 0 : dr[plusFields[i][j]]);
                        balances[i] = balances[i] + temp;
                        balances[i + balanceFieldCount] = balances[i + balanceFieldCount] + temp;
                        balances[i + balanceFieldCount * 2] = balances[i + balanceFieldCount * 2] + temp;
                    }

                for (int i = 0; i < minusFields.Count; i++)
                    for (int j = 0; j < minusFields[i].Count; j++)
                    {
                        decimal temp = Convert.ToDecimal(dr[minusFields[i][j]] == DBNull.Value ? 0 : dr[minusFields[i][j]]);
                        balances[i] = balances[i] - temp;
                        balances[i + balanceFieldCount] = balances[i + balanceFieldCount] - temp;
                        balances[i + balanceFieldCount * 2] = balances[i + balanceFieldCount * 2] - temp;
                    }
            }

            /// <summary>
            /// Drops a row whose direction does not match the direction filter or whose first
            /// balance field lies outside minBalance and maxBalance; the values are read as shown
            /// on the row, that is after the sign flip to a magnitude. Delete on a row that was
            /// just added removes it from its table at once, so callers skip all further work on it
            /// when false is returned.
            /// </summary>
            private bool ProcessBalance(DataRow dr)
            {
                if ((balanceDirection == BalanceDirection.Debit && dr[directionField].ToString() != "借") ||
                    (balanceDirection == BalanceDirection.Lend && dr[directionField].ToString() != "贷") ||
                    (minBalance != null && Convert.ToDecimal(dr[balanceFields[0]]) < minBalance) ||
                    (maxBalance != null && Convert.ToDecimal(dr[balanceFields[0]]) > maxBalance))
                {
                    dr.Delete();
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Writes the opening direction and opening balances of source row dr into the current
            /// result row. The first opening field decides 平 (zero by BasicFun.TotalIsZero), 借
            /// (positive) or 贷 (negative), and every opening field is negated when the first is
            /// negative, so the row shows magnitudes; for example -200 and -5 become 贷, 200 and 5.
            /// A DBNull first field counts as zero.
            /// </summary>
            private void FormatIniDirectionAndBalance(DataRow dr)
            {
                decimal iniValue = dr[iniBalanceFields[0]] is System.DBNull ? 0 : Convert.ToDecimal(dr[iniBalanceFields[0]]);
                if (BasicFun.TotalIsZero(iniValue))
                    resultSetNewRow[iniDirectionField] = "平";
                else if (iniValue > 0)
                    resultSetNewRow[iniDirectionField] = "借";
                else
                    resultSetNewRow[iniDirectionField] = "贷";

                for (int i = 0; i < iniBalanceFields.Count; i++)
                {
                    if (BasicFun.TotalIsZero(iniValue))
                    {
                        // With a zero first field, the sign of the other fields follows the row's
                        // default-direction column: a value of l in any case negates them,
                        // anything else or no such column keeps them. Example: opening amount 0,
                        // quantity -5 and default direction L show a quantity of 5.
                        string str = !string.IsNullOrEmpty(defaultDirectionField) && resultSetNewRow[defaultDirectionField] != null ? resultSetNewRow[defaultDirectionField].ToString().ToLower() : string.Empty;
                        resultSetNewRow[iniBalanceFields[i]] = (!string.IsNullOrEmpty(str) && str == "l") ? -Convert.ToDecimal(dr[iniBalanceFields[i]]) : Convert.ToDecimal(dr[iniBalanceFields[i]]);
                    }
                    else
                        resultSetNewRow[iniBalanceFields[i]] = iniValue < 0 ? -Convert.ToDecimal(dr[iniBalanceFields[i]]) : Convert.ToDecimal(dr[iniBalanceFields[i]]);
                }
            }

            /// <summary>
            /// Same rule as FormatIniDirectionAndBalance, but the values come from the subtotal
            /// band of iniBalances instead of a source row; used on subtotal and total rows.
            /// </summary>
            private void FormatIniDirectionAndBalance1()
            {
                decimal iniValue = iniBalances[0];
                if (BasicFun.TotalIsZero(iniValue))
                    resultSetNewRow[iniDirectionField] = "平";
                else if (iniValue > 0)
                    resultSetNewRow[iniDirectionField] = "借";
                else
                    resultSetNewRow[iniDirectionField] = "贷";

                for (int i = 0; i < iniBalanceFields.Count; i++)
                {
                    if (BasicFun.TotalIsZero(iniValue))
                    {
                        string str = !string.IsNullOrEmpty(defaultDirectionField) && resultSetNewRow[defaultDirectionField] != null ? resultSetNewRow[defaultDirectionField].ToString().ToLower() : string.Empty;
                        resultSetNewRow[iniBalanceFields[i]] = (!string.IsNullOrEmpty(str) && str == "l") ? -iniBalances[i] : iniBalances[i];
                    }
                    else
                        resultSetNewRow[iniBalanceFields[i]] = iniValue < 0 ? -iniBalances[i] : iniBalances[i];
                }
            }

            /// <summary>
            /// Uses the total band of iniBalances (entry i + iniBalanceFieldCount) and has no
            /// default-direction case, so a zero total keeps the signs of the other fields as they
            /// are.
            /// </summary>
            private void FormatIniDirectionAndBalance2()
            {
                decimal iniValue = iniBalances[iniBalanceFieldCount];
                if (BasicFun.TotalIsZero(iniValue))
                    resultSetNewRow[iniDirectionField] = "平";
                else if (iniValue > 0)
                    resultSetNewRow[iniDirectionField] = "借";
                else
                    resultSetNewRow[iniDirectionField] = "贷";

                for (int i = 0; i < iniBalanceFields.Count; i++)
                {
                    resultSetNewRow[iniBalanceFields[i]] = iniValue < 0 ? -iniBalances[i + iniBalanceFieldCount] : iniBalances[i + iniBalanceFieldCount];
                }
            }

            /// <summary>
            /// Writes the direction and balances of band 0 into the current row, and writes nothing
            /// when isNeedBalance is false (SynthColumnar). With a direction column, the sign of
            /// balances[0] decides 借, 贷 or 平 and all fields are shown as magnitudes relative to it,
            /// e.g. band 0 values of -120 and -3 show 贷, 120 and 3. Without a direction column the
            /// signed values are written unchanged.
            /// </summary>
            private void FormatDirectionAndBanlance1()
            {
                if (!isNeedBalance)
                    return;

                if (isUseDirection)
                {
                    if (BasicFun.TotalIsZero(balances[0]))
                        resultSetNewRow[directionField] = "平";
                    else if (balances[0] > 0)
                        resultSetNewRow[directionField] = "借";
                    else
                        resultSetNewRow[directionField] = "贷";
                }

                for (int i = 0; i < balanceFields.Count; i++)
                {
                    if (isUseDirection)
                    {
                        if (BasicFun.TotalIsZero(balances[0]))
                        {
                            string str = !string.IsNullOrEmpty(defaultDirectionField) && resultSetNewRow[defaultDirectionField] != null ? resultSetNewRow[defaultDirectionField].ToString().ToLower() : string.Empty;
                            resultSetNewRow[balanceFields[i]] = (!string.IsNullOrEmpty(str) && str == "l") ? -balances[i] : balances[i];
                        }
                        else
                            resultSetNewRow[balanceFields[i]] = balances[0] < 0 ? -balances[i] : balances[i];
                    }
                    else
                        resultSetNewRow[balanceFields[i]] = balances[i];
                }
            }

            /// <summary>
            /// Band 1 version for group and grand total rows; unlike FormatDirectionAndBanlance1 it
            /// always writes the direction column and ignores isNeedBalance and the
            /// default-direction rule.
            /// </summary>
            private void FormatDirectionAndBanlance2()
            {
                if (BasicFun.TotalIsZero(balances[balanceFieldCount]))
                    resultSetNewRow[directionField] = "平";
                else if (balances[balanceFieldCount] > 0)
                    resultSetNewRow[directionField] = "借";
                else
                    resultSetNewRow[directionField] = "贷";

                for (int i = 0; i < balanceFields.Count; i++)
                    resultSetNewRow[balanceFields[i]] = balances[balanceFieldCount] < 0 ? -balances[i + balanceFieldCount] : balances[i + balanceFieldCount];
            }

            /// <summary>
            /// Band 2 version, used only for the grand total of FormatTwoSubtotal.
            /// </summary>
            private void FormatDirectionAndBanlance3()
            {
                if (BasicFun.TotalIsZero(balances[balanceFieldCount * 2]))
                    resultSetNewRow[directionField] = "平";
                else if (balances[balanceFieldCount * 2] > 0)
                    resultSetNewRow[directionField] = "借";
                else
                    resultSetNewRow[directionField] = "贷";

                for (int i = 0; i < balanceFields.Count; i++)
                    resultSetNewRow[balanceFields[i]] = balances[balanceFieldCount * 2] < 0 ? -balances[i + balanceFieldCount * 2] : balances[i + balanceFieldCount * 2];
            }

            /// <summary>
            /// Fills the current row as the opening row of a new year inside FormatItemAtypeDetail.
            /// The period column gets period / 100 * 100, so 202501 gives 202500. Summed fields
            /// show 0 and bands 0 and 2 of calcVariants are cleared so the new year's sums start
            /// from zero, while band 1 is left as it is. With foreign totals, one row per currency
            /// shows its year balance as the opening amount, and the year debit and lend sums are
            /// cleared.
            /// </summary>
            private void AppendIniTotalRow(int period)
            {
                if (resultSet.Columns.Contains("cmonth") || formatType == DataSetFormatType.ItemClassMulti)
                    resultSetNewRow[hejiPosition1] = "期初余额";
                else
                    resultSetNewRow[hejiPosition1] = "期    初";

                if (formatType == DataSetFormatType.DetailOther)
                {
                    resultSetNewRow[iniFlagField] = 3;
                    resultSetNewRow[atypeCodeField] = atypeCode;
                    resultSetNewRow[atypeNameField] = atypeName;
                }

                for (int i = 0; i < hejiDisplayFields.Count; i++)
                    resultSetNewRow[hejiDisplayFields[i]] = hejiDisplayValues[i];

                if (formatType != DataSetFormatType.Ledger && formatType != DataSetFormatType.ColumnBalance)
                    FormatDirectionAndBanlance1();

                if (!string.IsNullOrEmpty(period.ToString()))
                    resultSetNewRow[periodField] = period / 100 * 100;

                // The opening row shows no year or month in the split date columns.
                if (resultSet.Columns.Contains("cmonth"))
                {
                    resultSetNewRow["year"] = "";
                    resultSetNewRow["cmonth"] = "";
                }
                for (int i = 0; i < needCalcFields.Count; i++)
                {
                    resultSetNewRow[needCalcFields[i]] = 0;
                    calcVariants[i] = 0;
                    calcVariants[i + calcFieldCount * 2] = 0;
                }

                if (isCalcForeignTotal)
                {
                    // Foreign balances are kept signed; multiplying by -1 when this row shows 贷
                    // turns them into magnitudes that match the row's direction.
                    int iniM = (resultSetNewRow[directionField].ToString() == "贷") ? -1 : 1;
                    foreach (string key in foreignYearTotal.Keys)
                    {
                        // These per-currency rows are added with resultSet.Rows.Add directly, so
                        // they follow the opening row and resultSetNewRow still points to the
                        // opening row.
                        DataRow newRow = resultSet.NewRow();
                        newRow[hejiPosition1] = string.Format("  {0}", key);
                        newRow[foreignDebitField] = 0;
                        newRow[foreignLendField] = 0;
                        newRow[foreignBalanceField] = iniM * foreignYearTotal[key][foreignBalanceField];
                        resultSet.Rows.Add(newRow);
                        foreignYearTotal[key][foreignDebitField] = 0;
                        foreignYearTotal[key][foreignLendField] = 0;
                    }
                }
            }

            /// <summary>
            /// Fills the current row as the year-to-date total (本年累计) for period. Summed fields
            /// come from band 2 of calcVariants, which the layout methods add to on every row and
            /// AppendPeriodTotal never clears. With a cmonth column, 202405 gives year 2024 and
            /// cmonth 05. It clears nothing itself, so each later year total keeps growing until
            /// AppendIniTotalRow starts a new year.
            /// </summary>
            private void AppendYearTotal(object period)
            {
                resultSetNewRow[hejiPosition1] = "本年累计";

                if (formatType == DataSetFormatType.DetailOther)
                {
                    resultSetNewRow[iniFlagField] = 3;
                    resultSetNewRow[atypeCodeField] = atypeCode;
                    resultSetNewRow[atypeNameField] = atypeName;
                }

                for (int i = 0; i < hejiDisplayFields.Count; i++)
                    resultSetNewRow[hejiDisplayFields[i]] = hejiDisplayValues[i];

                // Ledger and ColumnBalance skip this, so their year row gets no direction or
                // balance of its own.
                if (formatType != DataSetFormatType.Ledger && formatType != DataSetFormatType.ColumnBalance)
                    FormatDirectionAndBanlance1();

                if (!string.IsNullOrEmpty(period.ToString()))
                    resultSetNewRow[periodField] = period;

                if (resultSet.Columns.Contains("cmonth"))
                {
                    resultSetNewRow["year"] = AppUtils.ToInt32(period) / 100;
                    resultSetNewRow["cmonth"] = string.Format("{0:D2}", AppUtils.ToInt32(period) % 100);
                }

                for (int i = 0; i < needCalcFields.Count; i++)
                    resultSetNewRow[needCalcFields[i]] = calcVariants[i + calcFieldCount * 2];

                // Currency rows repeat the foreign debit and lend sums of the whole year; nothing
                // is cleared here.
                if (isCalcForeignTotal)
                {
                    int iniM = (resultSetNewRow[directionField].ToString() == "贷") ? -1 : 1;
                    foreach (string key in foreignYearTotal.Keys)
                    {
                        DataRow newRow = resultSet.NewRow();
                        newRow[hejiPosition1] = string.Format("  {0}", key);
                        newRow[foreignDebitField] = foreignYearTotal[key][foreignDebitField];
                        newRow[foreignLendField] = foreignYearTotal[key][foreignLendField];
                        newRow[foreignBalanceField] = iniM * foreignYearTotal[key][foreignBalanceField];
                        resultSet.Rows.Add(newRow);
                    }
                }
            }

            /// <summary>
            /// Formats a period as an integer with at least two digits through AppUtils.ToInt32: 5
            /// gives 05 and 202405 stays 202405; null or an empty string gives an empty string.
            /// </summary>
            private string FormatPeriod(object period)
            {
                if (period != null && !string.IsNullOrEmpty(period.ToString()))
                    return AppUtils.ToInt32(period).ToString("00");
                else
                    return string.Empty;
            }

            /// <summary>
            /// Overload with no group name, for layouts that do not label the group column on month
            /// totals.
            /// </summary>
            private void AppendPeriodTotal(object period)
            {
                AppendPeriodTotal(period, "");
            }

            /// <summary>
            /// Fills the current row as the month total: summed fields come from band 1, then bands
            /// 0 and 1 are cleared so the next month starts at zero while band 2 keeps running for
            /// the year total. Direction and balance come from band 0 of balances, which is not
            /// cleared, so the row shows the running balance at that point. For AtypeAssDetail the
            /// group name goes into the first group column.
            /// </summary>
            private void AppendPeriodTotal(object period, string name)
            {
                if (formatType == DataSetFormatType.DetailOther)
                {
                    // The DetailOther label carries the month net amount, the first summed field
                    // minus the second, both from band 1; sums of 500 and 320 give 180, and a
                    // value BasicFun.TotalIsZero treats as zero prints as 0.00.
                    var result = calcVariants[calcFieldCount] - calcVariants[1 + calcFieldCount];
                    var strResult = BasicFun.TotalIsZero(result) ? "0.00" : NumberUtils.Format(result, 18, 2, true, false);
                    resultSetNewRow[hejiPosition1] = string.Format("当前合计(月净额:{0})", strResult);
                    resultSetNewRow[iniFlagField] = 2;
                }
                else
                {
                    resultSetNewRow[hejiPosition1] = "本月合计";
                }

                if (!string.IsNullOrEmpty(period.ToString()))
                    resultSetNewRow[periodField] = period;

                if (resultSet.Columns.Contains("cmonth"))
                {
                    resultSetNewRow["year"] = AppUtils.ToInt32(period) / 100;
                    resultSetNewRow["cmonth"] = string.Format("{0:D2}", AppUtils.ToInt32(period) % 100);
                }

                if (formatType == DataSetFormatType.AtypeAssDetail)
                    resultSetNewRow[assField1] = name;
                else if (formatType == DataSetFormatType.DetailOther)
                {
                    resultSetNewRow[atypeCodeField] = atypeCode;
                    resultSetNewRow[atypeNameField] = atypeName;
                }

                for (int i = 0; i < hejiDisplayFields.Count; i++)
                    resultSetNewRow[hejiDisplayFields[i]] = hejiDisplayValues[i];

                FormatDirectionAndBanlance1();

                for (int i = 0; i < needCalcFields.Count; i++)
                {
                    resultSetNewRow[needCalcFields[i]] = calcVariants[i + calcFieldCount];
                    calcVariants[i] = 0;
                    calcVariants[i + calcFieldCount] = 0;
                }

                // Currency rows show the month's foreign debit and lend sums, which are then
                // cleared; the balance is not cleared, so it carries into the next month.
                if (isCalcForeignTotal)
                {
                    int iniM = (resultSetNewRow[directionField].ToString() == "贷") ? -1 : 1;
                    foreach (string key in foreignPeriodTotal.Keys)
                    {
                        DataRow newRow = resultSet.NewRow();
                        newRow[hejiPosition1] = string.Format("  {0}", key);
                        newRow[foreignDebitField] = foreignPeriodTotal[key][foreignDebitField];
                        newRow[foreignLendField] = foreignPeriodTotal[key][foreignLendField];
                        newRow[foreignBalanceField] = iniM * foreignPeriodTotal[key][foreignBalanceField];
                        resultSet.Rows.Add(newRow);
                        foreignPeriodTotal[key][foreignDebitField] = 0;
                        foreignPeriodTotal[key][foreignLendField] = 0;
                    }
                }
            }

            /// <summary>
            /// Fills the current row as the day total (本日合计) for the day just finished, takes the
            /// summed fields from band 0 and clears it. month is the cmonth value, or the period
            /// when the source has no cmonth column.
            /// </summary>
            private void AppendDayTotal(object period, object month, object day)
            {
                resultSetNewRow[hejiPosition1] = "本日合计";
                resultSetNewRow[periodField] = period;

                if (resultSet.Columns.Contains("cmonth"))
                    resultSetNewRow["cmonth"] = month;

                resultSetNewRow[dayField] = day;

                FormatDirectionAndBanlance1();

                for (int i = 0; i < needCalcFields.Count; i++)
                {
                    resultSetNewRow[needCalcFields[i]] = calcVariants[i];
                    calcVariants[i] = 0;
                }

                // As in the month total, the currency debit and lend sums are cleared after being
                // shown and the currency balance carries over.
                if (isCalcForeignTotal)
                {
                    int iniM = (resultSetNewRow[directionField].ToString() == "贷") ? -1 : 1;
                    foreach (string key in foreignDayTotal.Keys)
                    {
                        DataRow newRow = resultSet.NewRow();
                        newRow[hejiPosition1] = string.Format("  {0}", key);
                        newRow[foreignDebitField] = foreignDayTotal[key][foreignDebitField];
                        newRow[foreignLendField] = foreignDayTotal[key][foreignLendField];
                        newRow[foreignBalanceField] = iniM * foreignDayTotal[key][foreignBalanceField];
                        resultSet.Rows.Add(newRow);
                        foreignDayTotal[key][foreignDebitField] = 0;
                        foreignDayTotal[key][foreignLendField] = 0;
                    }
                }
            }

            /// <summary>
            /// Overload for subtotals that are not tied to a currency.
            /// </summary>
            private void AppendSubtotal()
            {
                AppendSubtotal("");
            }

            /// <summary>
            /// Fills the current row as a group subtotal of the AssDetail family: summed fields
            /// come from band 0, which is cleared, and band 0 of balances is cleared after being
            /// shown so the next group's running balance starts at zero; bands 1 and 2 keep running
            /// for the grand total. With foreign totals in AssDetail the label names the group's
            /// currency, or 人民币 when the row has none. The parameter is a currency value and hides
            /// the field of the same name, which holds a column name.
            /// </summary>
            private void AppendSubtotal(string foreignName)
            {
                if (formatType == DataSetFormatType.AssDetail && isCalcForeignTotal)
                {
                    if (string.IsNullOrEmpty(foreignName))
                        resultSetNewRow[hejiPosition1] = "小计:人民币";
                    else
                        resultSetNewRow[hejiPosition1] = string.Format("小计:{0}", foreignName);
                }
                else
                    resultSetNewRow[hejiPosition1] = string.Format("{0}小计", subtotalName1);

                for (int i = 0; i < hejiDisplayFields.Count; i++)
                    resultSetNewRow[hejiDisplayFields[i]] = hejiDisplayValues[i];

                FormatDirectionAndBanlance1();

                for (int i = 0; i < needCalcFields.Count; i++)
                {
                    resultSetNewRow[needCalcFields[i]] = calcVariants[i];
                    calcVariants[i] = 0;
                }

                for (int i = 0; i < balanceFields.Count; i++)
                    balances[i] = 0;
            }

            /// <summary>
            /// Overload for month and year totals without a group name.
            /// </summary>
            private void AppendPeriodAndYear(object period)
            {
                AppendPeriodAndYear(period, "");
            }

            /// <summary>
            /// Expects an empty current row: fills it with the month total, appends and fills the
            /// year total, and appends one more empty row for the caller to fill. The month total
            /// clears only bands 0 and 1, so the year total still reads a full band 2.
            /// </summary>
            private void AppendPeriodAndYear(object period, string name)
            {
                AppendPeriodTotal(period, name);
                AppendResultSet();
                AppendYearTotal(period);
                AppendResultSet();
            }

         #region 格式化多种类型
            /// <summary>
            /// Ledger and ColumnBalance layout: each source row is copied with a running balance,
            /// and a year-to-date total row is inserted whenever the period changes and after the
            /// last row. Band 2 of calcVariants is never cleared here, so each year total covers
            /// every row so far plus any values given to SetIniBalances. The table must not be
            /// empty, since Rows[0] is read first.
            /// </summary>
            private void FormatYear()
            {
                DataRow firstRow = dataSet.Rows[0];
                object iPeriod = firstRow[periodField];
                // Without an opening balance from SetIniBalances, a first row whose period
                // converts to 0 through BasicFun.StrToIntDef seeds the balances from its own
                // balance columns: band 0 adds to what is there, bands 1 and 2 are overwritten.
                if (!isNeedIniBalance && (iPeriod == null || BasicFun.StrToIntDef(iPeriod.ToString(), 0) == 0))
                {
                    for (int i = 0; i < balanceFields.Count; i++)
                    {
                        decimal balance = Convert.ToDecimal(firstRow[balanceFields[i]]);
                        balances[i] = balances[i] + balance;
                        balances[i + balanceFieldCount] = balance;
                        balances[i + balanceFieldCount * 2] = balance;
                    }
                }

                foreach (DataRow dr in dataSet.Rows)
                {
                    // The row is appended before the test so that, when the period changed, it
                    // becomes the year total of the previous period and the next AppendResultSet
                    // creates the row for this record; iPeriod starts at the first row's period,
                    // so nothing is inserted before the first record.
                    AppendResultSet();
                    if (iPeriod != null && !object.Equals(iPeriod, dr[periodField]))
                    {
                        AppendYearTotal(iPeriod);
                        AppendResultSet();
                    }

                    CopyCurrentRecord(dr);
                    CalcBalance(dr);
                    FormatDirectionAndBanlance1();

                    // Only band 2 is summed, since this layout produces only year totals.
                    for (int i = 0; i < needCalcFields.Count; i++)
                        calcVariants[i + calcFieldCount * 2] = calcVariants[i + calcFieldCount * 2] + Convert.ToDecimal(dr[needCalcFields[i]]);

                    iPeriod = dr[periodField];
                }

                // A final row is appended for the year total of the last period.
                AppendResultSet();
                AppendYearTotal(iPeriod);
            }

            /// <summary>
            /// Layout for Detail, Columnar and SynthColumnar: rows are copied with a running
            /// balance, and when the period changes after a row that is not an opening row, a month
            /// total (Detail and Columnar only) and, with DisplayYearTotal, a year total are
            /// inserted. Opening rows are those whose init-flag column converts to 0; such a row
            /// replaces the running balance with its own balance column instead of adding
            /// movements. The table must not be empty.
            /// </summary>
            private void FormatPeriodYear()
            {
                DataRow firstRow = dataSet.Rows[0];
                object iPeriod = firstRow[periodField];
                bool isIniRow = false;
                if (isUseInitFlag)
                    isIniRow = AppUtils.ToInt32(firstRow[iniFlagField]) == 0;

                int tagCount = 0;
                foreach (DataRow dr in dataSet.Rows)
                {
                    tagCount++;
                    AppendResultSet();
                    // isIniRow describes the previous row, so a period change right after an
                    // opening row adds no totals.
                    if (!object.Equals(iPeriod, dr[periodField]) && !isIniRow)
                    {
                        if (formatType == DataSetFormatType.Detail || formatType == DataSetFormatType.Columnar)                                
                        {
                            AppendPeriodTotal(iPeriod);
                            AppendResultSet();
                        }

                        if (displayYearTotal)
                        {
                            AppendYearTotal(iPeriod);
                            AppendResultSet();
                        }
                    }

                    CopyCurrentRecord(dr);
                    if (isNeedBalance)
                    {
                        // An opening row replaces band 0 with its balance columns and adds them to
                        // band 1; other rows add their movements through CalcBalance.
                        if (isUseInitFlag && AppUtils.ToInt32(dr[iniFlagField]) == 0)
                        {
                            for (int i = 0; i < balanceFields.Count; i++)
                            {
                                balances[i] = Convert.ToDecimal(dr[balanceFields[i]]);
                                balances[i + balanceFieldCount] = balances[i + balanceFieldCount] + Convert.ToDecimal(dr[balanceFields[i]]);
                            }
                        }
                        else
                        {
                            CalcBalance(dr);
                        }
                        FormatDirectionAndBanlance1();
                    }

                    // When the very first row is an opening row, its summed fields become band 2,
                    // so they carry into the year totals, and the copied row shows them as 0.
                    // Every other row, including later opening rows, adds its summed fields to
                    // bands 1 and 2.
                    if (isUseInitFlag && AppUtils.ToInt32(dr[iniFlagField]) == 0 && tagCount == 1)
                    {
                        for (int i = 0; i < needCalcFields.Count; i++)
                        {
                            calcVariants[i + calcFieldCount * 2] = Convert.ToDecimal(resultSetNewRow[needCalcFields[i]]);
                            resultSetNewRow[needCalcFields[i]] = 0;
                        }
                    } else
                    {
                        for (int i = 0; i < needCalcFields.Count; i++)
                        {
                            calcVariants[i + calcFieldCount] = calcVariants[i + calcFieldCount] + Convert.ToDecimal(resultSetNewRow[needCalcFields[i]]);
                            calcVariants[i + calcFieldCount * 2] = calcVariants[i + calcFieldCount * 2] + Convert.ToDecimal(resultSetNewRow[needCalcFields[i]]);
                        }
                    }

                    // Only the Detail layout keeps per-currency sums here; each row adds to the
                    // day, month and year levels at once.
                    if (formatType == DataSetFormatType.Detail && isCalcForeignTotal)
                    {
                        CalcForeign(dr[foreignName].ToString(), foreignDayTotal, dr);
                        CalcForeign(dr[foreignName].ToString(), foreignPeriodTotal, dr);
                        CalcForeign(dr[foreignName].ToString(), foreignYearTotal, dr);
                    }

                    iPeriod = dr[periodField];
                    if (isUseInitFlag)
                        isIniRow = AppUtils.ToInt32(dr[iniFlagField]) == 0;
                }

                // Closing totals are added unless the last row is an opening row; layouts other
                // than Detail add them even then when a period is present. Unlike the totals
                // inside the loop, the closing month total is written for all three layouts.
                if (!isIniRow || (formatType != DataSetFormatType.Detail && iPeriod != null))
                {
                    AppendResultSet();
                    AppendPeriodTotal(iPeriod);

                    if (displayYearTotal)
                    {
                        AppendResultSet();
                        AppendYearTotal(iPeriod);
                    }
                }
            }

            /// <summary>
            /// Adds one row's foreign debit and lend to the totals of its currency, and grows the
            /// currency balance by debit minus lend plus the row's own balance column; debit 100,
            /// lend 30 and balance column 0 add 70. The first row of a currency creates its entry,
            /// and rows with an empty currency name are skipped. The foreignName parameter is the
            /// currency value and hides the field that holds the column name.
            /// </summary>
            private void CalcForeign(string foreignName, Dictionary<string, Dictionary<string, decimal>> totalDic, DataRow dr)
            {
                if (!string.IsNullOrEmpty(foreignName))
                {

                    Dictionary<string, decimal> value;
                    if (totalDic.ContainsKey(foreignName))
                    {
                        totalDic[foreignName][foreignDebitField] += Convert.ToDecimal(dr[foreignDebitField]);
                        totalDic[foreignName][foreignLendField] += Convert.ToDecimal(dr[foreignLendField]);
                        totalDic[foreignName][foreignBalanceField] += (Convert.ToDecimal(dr[foreignDebitField]) - Convert.ToDecimal(dr[foreignLendField]) + Convert.ToDecimal(dr[foreignBalanceField]));
                    }
                    else
                    {
                        value = new Dictionary<string, decimal>();
                        value[foreignDebitField] = Convert.ToDecimal(dr[foreignDebitField]);
                        value[foreignLendField] = Convert.ToDecimal(dr[foreignLendField]);
                        value[foreignBalanceField] = Convert.ToDecimal(dr[foreignDebitField]) - Convert.ToDecimal(dr[foreignLendField]) + Convert.ToDecimal(dr[foreignBalanceField]);
                        totalDic[foreignName] = value;
                    }
                }
            }

            /// <summary>
            /// Journal layout with three total levels: a day total when the day or the period
            /// changes, then month and year totals when the period changes, and all three after the
            /// last row. Every row adds its summed fields to bands 0, 1 and 2 and its movements to
            /// the running balance, which is never cleared, so the balance runs across days and
            /// months. The table must not be empty.
            /// </summary>
            private void FormatDayPeriodYear()
            {
                DataRow firstRow = dataSet.Rows[0];
                object iDay = firstRow[dayField],
                       iPeriod = firstRow[periodField],
                       iMonth = dataSet.Columns.Contains("cmonth") ? firstRow["cmonth"] : iPeriod;

                foreach (DataRow dr in dataSet.Rows)
                {
                    AppendResultSet();
                    // This is the same as testing that the day or the period differs; a new period
                    // closes the day even when the day text repeats, as with day 05 of 202404
                    // followed by day 05 of 202405.
                    if ((!object.Equals(iDay, dr[dayField]) && object.Equals(iPeriod, dr[periodField])) || !object.Equals(iPeriod, dr[periodField]))
                    {
                        AppendDayTotal(iPeriod, iMonth, iDay);
                        AppendResultSet();
                    }
                    // AppendPeriodAndYear fills the row already appended (after the day total, if
                    // any) and leaves a new empty row for this record.
                    if (!object.Equals(iPeriod, dr[periodField]))
                        AppendPeriodAndYear(iPeriod);

                    CopyCurrentRecord(dr);
                    CalcBalance(dr);
                    FormatDirectionAndBanlance1();

                    for (int i = 0; i < needCalcFields.Count; i++)
                    {
                        calcVariants[i] = calcVariants[i] + Convert.ToDecimal(dr[needCalcFields[i]]);
                        calcVariants[i + calcFieldCount] = calcVariants[i + calcFieldCount] + Convert.ToDecimal(dr[needCalcFields[i]]);
                        calcVariants[i + calcFieldCount * 2] = calcVariants[i + calcFieldCount * 2] + Convert.ToDecimal(dr[needCalcFields[i]]);
                    }

                    if (isCalcForeignTotal)
                    {
                        CalcForeign(dr[foreignName].ToString(), foreignDayTotal, dr);
                        CalcForeign(dr[foreignName].ToString(), foreignPeriodTotal, dr);
                        CalcForeign(dr[foreignName].ToString(), foreignYearTotal, dr);
                    }

                    iDay = dr[dayField];
                    iPeriod = dr[periodField];
                    // The month shown on day totals is the cmonth value when the source has that
                    // column, otherwise the period itself.
                    iMonth = dataSet.Columns.Contains("cmonth") ? dr["cmonth"] : iPeriod;
                }
                // Closing block: the last day, month and year totals, each in its own appended
                // row.
                AppendResultSet();
                AppendDayTotal(iPeriod, iMonth, iDay);
                AppendResultSet();
                AppendPeriodTotal(iPeriod);
                AppendResultSet();
                AppendYearTotal(iPeriod);
            }

            /// <summary>
            /// Copies rows without balances, summing the needed fields into band 0 for rows marked
            /// 借 and into band 1 for rows marked 贷; rows with any other direction are copied but
            /// not summed. Two closing rows follow: the first, labelled 合计, carries the debit sums
            /// with direction 借, the second the credit sums with direction 贷. An empty table still
            /// gets both closing rows, with sums of 0.
            /// </summary>
            private void FormatChronological()
            {
                foreach (DataRow dr in dataSet.Rows)
                {
                    AppendResultSet();
                    CopyCurrentRecord(dr);
                    if (dr[directionField].ToString() == "借")
                    {
                        for (int i = 0; i < needCalcFields.Count; i++)
                        {
                            calcVariants[i] = calcVariants[i] + Convert.ToDecimal(dr[needCalcFields[i]]);
                        }
                    }
                    else if (dr[directionField].ToString() == "贷")
                    {
                        for (int i = 0; i < needCalcFields.Count; i++)
                        {
                            calcVariants[i + calcFieldCount] = calcVariants[i + calcFieldCount] + Convert.ToDecimal(dr[needCalcFields[i]]);
                        }
                    }
                }
                AppendResultSet();
                resultSetNewRow[hejiPosition1] = "合计";
                resultSetNewRow[directionField] = "借";
                for (int i = 0; i < needCalcFields.Count; i++)
                {
                    resultSetNewRow[needCalcFields[i]] = calcVariants[i];
                }
                AppendResultSet();
                resultSetNewRow[directionField] = "贷";
                for (int i = 0; i < needCalcFields.Count; i++)
                {
                    resultSetNewRow[needCalcFields[i]] = calcVariants[i + calcFieldCount];
                }
            }

            /// <summary>
            /// Balance layout with one output row per source row: each row shows its own opening
            /// and closing direction and magnitude, rows failing the direction or range filter are
            /// removed, and a 合计 row with optional per-currency rows closes the table. For the
            /// Daily type with DailyNeedBalanceDown, balances are not cleared between rows, so each
            /// row's closing balance includes all rows above it; otherwise each row stands alone.
            /// The balance types also use this when details are on and subtotals off.
            /// </summary>
            private void FormatDaily()
            {
                // Per-currency signed sums of the NEED_CALC_FIELD columns, local to this pass.
                Dictionary<string, Dictionary<string, decimal>> foreignTotal = new Dictionary<string, Dictionary<string, decimal>>();
                foreach (DataRow dr in dataSet.Rows)
                {
                    AppendResultSet();
                    CopyCurrentRecord(dr);
                    FormatIniDirectionAndBalance(dr);
                    if (formatType != DataSetFormatType.Daily || !dailyNeedBalanceDown)
                    {
                        for (int i = 0; i < balances.Count; i++)
                            balances[i] = 0;
                    }
                    CalcBalance(dr);
                    FormatDirectionAndBanlance1();

                    // The filter reads the result row after formatting, so it compares shown
                    // magnitudes and directions; a dropped row adds nothing to any total.
                    if (!ProcessBalance(resultSetNewRow))
                        continue;

                    // With an end-flag column set, only rows whose flag converts to true count
                    // toward the 合计 row; without one every kept row counts. Opening balances are
                    // summed signed, straight from the source row.
                    if (string.IsNullOrEmpty(endField) || Convert.ToBoolean(dr[endField]))
                    {
                        for (int i = 0; i < needCalcFields.Count; i++)
                            calcVariants[i] = calcVariants[i] + Convert.ToDecimal(dr[needCalcFields[i]]);

                        for (int i = 0; i < iniBalanceFields.Count; i++)
                            iniBalances[i] = iniBalances[i] + Convert.ToDecimal(dr[iniBalanceFields[i]]);
                    }

                    if (isCalcForeignTotal)
                    {
                        // The currency column name cforeignname is fixed here, independent of
                        // SetForeignFieldName.
                        if (!string.IsNullOrEmpty(dr["cforeignname"].ToString()))
                        {
                            string foreign = dr["cforeignname"].ToString();
                            // The result row shows magnitudes, so its opening and closing
                            // directions give the signs back: a closing foreign balance shown as
                            // 50 借 adds +50 and one shown as 80 贷 adds -80, for a signed sum of
                            // -30.
                            int iniM = (resultSetNewRow[iniDirectionField].ToString() == "贷") ? -1 : 1;
                            int calcM = (resultSetNewRow[directionField].ToString() == "贷") ? -1 : 1;
                            if (foreignTotal.ContainsKey(foreign))
                            {
                                foreignTotal[foreign][NEED_CALC_FIELD[0]] += Convert.ToDecimal(resultSetNewRow[NEED_CALC_FIELD[0]]) * iniM;
                                for (int i = 1; i < 5; i++)
                                    foreignTotal[foreign][NEED_CALC_FIELD[i]] += Convert.ToDecimal(resultSetNewRow[NEED_CALC_FIELD[i]]);
                                foreignTotal[foreign][NEED_CALC_FIELD[5]] += Convert.ToDecimal(resultSetNewRow[NEED_CALC_FIELD[5]]) * calcM;
                            }
                            else
                            {
                                Dictionary<string, decimal> t = new Dictionary<string, decimal>();
                                t[NEED_CALC_FIELD[0]] = Convert.ToDecimal(resultSetNewRow[NEED_CALC_FIELD[0]]) * iniM;
                                for (int i = 1; i < 5; i++)
                                    t[NEED_CALC_FIELD[i]] = Convert.ToDecimal(resultSetNewRow[NEED_CALC_FIELD[i]]);
                                t[NEED_CALC_FIELD[5]] = Convert.ToDecimal(resultSetNewRow[NEED_CALC_FIELD[5]]) * calcM;

                                foreignTotal[foreign] = t;
                            }
                        }
                    }
                }

                // When no row is left, because the input was empty or every row was filtered, no
                // total row is written.
                if (resultSet.Rows.Count == 0)
                    return;

                // The total row takes the default-direction value of the last row written, which
                // decides the signs when the total balance is zero.
                string defValue = string.IsNullOrEmpty(defaultDirectionField) ? string.Empty : resultSet.Rows[resultSet.Rows.Count - 1][defaultDirectionField].ToString();
                AppendResultSet();
                // The result schema needs an isHeji column for this marker.
                resultSetNewRow["isHeji"] = true;
                resultSetNewRow[hejiPosition1] = "合计";
                if (!string.IsNullOrEmpty(defaultDirectionField))
                    resultSetNewRow[defaultDirectionField] = defValue;
                for (int i = 0; i < needCalcFields.Count; i++)
                    resultSetNewRow[needCalcFields[i]] = calcVariants[i];

                for (int i = 0; i < iniBalanceFields.Count; i++)
                    resultSetNewRow[iniBalanceFields[i]] = iniBalances[i];

                // The closing balance of the total is recomputed from the sums just written, using
                // the same expression: for finibalance+fdebittotal-flendtotal with sums 100, 40
                // and 10 it is 130. Only band 0 is used here, and the opening fields of the row
                // are still signed at this point.
                for (int i = 0; i < balances.Count; i++)
                    balances[i] = 0;

                for (int i = 0; i < plusFields.Count; i++)
                    for (int j = 0; j < plusFields[i].Count; j++)
                        balances[i] = balances[i] + Convert.ToDecimal(resultSetNewRow[plusFields[i][j]]);

                for (int i = 0; i < minusFields.Count; i++)
                    for (int j = 0; j < minusFields[i].Count; j++)
                        balances[i] = balances[i] - Convert.ToDecimal(resultSetNewRow[minusFields[i][j]]);

                // The signed opening and closing values are now turned into directions and
                // magnitudes.
                FormatIniDirectionAndBalance1();
                FormatDirectionAndBanlance1();

                // AssBalance2 shows 0 in these four columns on the total row.
                if (formatType == DataSetFormatType.AssBalance2)
                {
                    resultSetNewRow["qcqty"] = 0;
                    resultSetNewRow["qcoutmoney"] = 0;
                    resultSetNewRow["endqty"] = 0;
                    resultSetNewRow["endoutmoney"] = 0;
                }

                // Per-currency rows turn the signed sums back into magnitudes by the total row's
                // own directions: with the -30 above and a total direction of 贷, the currency row
                // shows 30.
                if (isCalcForeignTotal)
                {
                    int iniM = (resultSetNewRow[iniDirectionField].ToString() == "贷") ? -1 : 1;
                    int calcM = (resultSetNewRow[directionField].ToString() == "贷") ? -1 : 1;
                    foreach (string key in foreignTotal.Keys)
                    {
                        AppendResultSet();
                        resultSetNewRow[hejiPosition1] = string.Format("  {0}", key);
                        resultSetNewRow[NEED_CALC_FIELD[0]] = foreignTotal[key][NEED_CALC_FIELD[0]] * iniM;
                        resultSetNewRow[NEED_CALC_FIELD[5]] = foreignTotal[key][NEED_CALC_FIELD[5]] * calcM;
                        for (int i = 1; i < 5; i++)
                            resultSetNewRow[NEED_CALC_FIELD[i]] = foreignTotal[key][NEED_CALC_FIELD[i]];
                    }
                }
            }

            /// <summary>
            /// Balance table grouped by the first group column: every kept row shows its own
            /// opening and closing balance (balances are cleared before each row), a subtotal
            /// closes each group and a 合计 row closes the table. Summed fields and opening balances
            /// go to band 0 for the subtotal and band 1 for the grand total, and subtotals clear
            /// band 0. Rows should be sorted by the group column, and the table must not be empty.
            /// </summary>
            private void FormatAssBalance1()
            {
                DataRow firstRow = dataSet.Rows[0];
                string lastAss1 = string.Empty,
                       lastAss2 = firstRow[assField1].ToString();

                int tagCount = 0;
                bool isInitRow = false;
                foreach (DataRow dr in dataSet.Rows)
                {
                    AppendResultSet();
                    // lastAss2 holds the group of the last kept row and lastAss1 the one before
                    // it; no subtotal is written while lastAss1 is still empty, and tagCount
                    // counts kept rows of the current group.
                    if (lastAss2 != dr[assField1].ToString() && !string.IsNullOrEmpty(lastAss1))
                    {
                        AppendAssBalanceSubtotal();
                        AppendResultSet();
                        tagCount = 0;
                    }
                    tagCount++;
                    CopyCurrentRecord(dr);
                    FormatIniDirectionAndBalance(dr);

                    for (int i = 0; i < balances.Count; i++)
                        balances[i] = 0;

                    CalcBalance(dr);
                    FormatDirectionAndBanlance1();

                    // For a filtered row the group trackers step back and the kept-row count
                    // drops; if the last source row is filtered and leaves its group without kept
                    // rows, the closing subtotal is skipped.
                    if (!ProcessBalance(resultSetNewRow))
                    {
                        tagCount--;
                        lastAss2 = lastAss1;
                        if (tagCount == 0 && dr == dataSet.Rows[dataSet.Rows.Count - 1])
                            isInitRow = true;
                        continue;
                    }

                    for (int i = 0; i < needCalcFields.Count; i++)
                    {
                        calcVariants[i] = calcVariants[i] + Convert.ToDecimal(dr[needCalcFields[i]]);
                        calcVariants[i + calcFieldCount] = calcVariants[i + calcFieldCount] + Convert.ToDecimal(dr[needCalcFields[i]]);
                    }

                    for (int i = 0; i < iniBalanceFields.Count; i++)
                    {
                        iniBalances[i] = iniBalances[i] + Convert.ToDecimal(dr[iniBalanceFields[i]]);
                        iniBalances[i + iniBalanceFieldCount] = iniBalances[i + iniBalanceFieldCount] + Convert.ToDecimal(dr[iniBalanceFields[i]]);
                    }

                    // Display values come from each kept row, so a subtotal repeats the values of
                    // its group's last row.
                    for (int i = 0; i < hejiDisplayValues.Count; i++)
                        hejiDisplayValues[i] = dr[hejiDisplayFields[i]].ToString();

                    lastAss1 = lastAss2;
                    lastAss2 = dr[assField1].ToString();
                }

                if (!isInitRow)
                {
                    AppendResultSet();
                    AppendAssBalanceSubtotal();
                }

                // Grand total: the group column is left out of the display fields, and the closing
                // balance is recomputed from the band 1 sums through CalcBalance after clearing
                // every balance band, then shown from band 1 together with the band 1 opening
                // balance.
                AppendResultSet();
                resultSetNewRow[hejiPosition1] = "合计";

                for (int i = 0; i < hejiDisplayFields.Count; i++)
                {
                    if (hejiDisplayFields[i] != assField1)
                        resultSetNewRow[hejiDisplayFields[i]] = hejiDisplayValues[i];
                }

                for (int i = 0; i < balances.Count; i++)
                    balances[i] = 0;

                for (int i = 0; i < needCalcFields.Count; i++)
                    resultSetNewRow[needCalcFields[i]] = calcVariants[i + calcFieldCount];

                for (int i = 0; i < iniBalanceFields.Count; i++)
                    resultSetNewRow[iniBalanceFields[i]] = iniBalances[i + iniBalanceFieldCount];

                CalcBalance(resultSetNewRow);
                FormatDirectionAndBanlance2();
                FormatIniDirectionAndBalance2();

                if (formatType == DataSetFormatType.AssBalance2)
                {
                    resultSetNewRow["qcqty"] = 0;
                    resultSetNewRow["qcoutmoney"] = 0;
                    resultSetNewRow["endqty"] = 0;
                    resultSetNewRow["endoutmoney"] = 0;
                }
            }

            /// <summary>
            /// Fills the current row as a group subtotal: band 0 sums and opening balances are
            /// written, the closing balance is recomputed from them through CalcBalance on the
            /// subtotal row itself, and both are shown with directions. Band 0 of calcVariants,
            /// balances and iniBalances is then cleared for the next group, while band 1 keeps the
            /// grand total. Example: opening 100, debit 40 and lend 10 with balance
            /// finibalance+fdebittotal-flendtotal give a closing 130 借.
            /// </summary>
            private void AppendAssBalanceSubtotal()
            {
                if (formatType == DataSetFormatType.ItemDtype)
                {
                    resultSetNewRow[hejiPosition1] = string.Format("{0}小计", subtotalName1);
                    for (int i = 0; i < hejiDisplayFields.Count; i++)
                        resultSetNewRow[hejiDisplayFields[i]] = hejiDisplayValues[i];
                }
                else
                    resultSetNewRow[hejiPosition1] = "小计";

                for (int i = 0; i < balances.Count; i++)
                    balances[i] = 0;

                for (int i = 0; i < needCalcFields.Count; i++)
                {
                    resultSetNewRow[needCalcFields[i]] = calcVariants[i];
                    calcVariants[i] = 0;
                }

                for (int i = 0; i < iniBalanceFields.Count; i++)
                    resultSetNewRow[iniBalanceFields[i]] = iniBalances[i];

                CalcBalance(resultSetNewRow);
                FormatDirectionAndBanlance1();
                FormatIniDirectionAndBalance1();

                for (int i = 0; i < balanceFields.Count; i++)
                    balances[i] = 0;

                for (int i = 0; i < iniBalanceFields.Count; i++)
                    iniBalances[i] = 0;
            }

            /// <summary>
            /// Balance table with one merged row per value of the first group column:
            /// CalcSourceBalance filters source rows into tmpTable, JoinSameAss adds rows sharing a
            /// group value into one result row, and CalcDetailAndTotal sums the merged rows and
            /// sets their opening directions. A 合计 row follows whose closing balance is recomputed
            /// from its own sums, then optional per-currency rows. The three steps run in this
            /// order because each reads what the one before wrote.
            /// </summary>
            private void FormatAssBalance2()
            {
                // Clone copies only the schema, so tmpTable starts empty.
                DataTable tmpTable = dataSet.Clone();
                CalcSourceBalance(tmpTable);
                JoinSameAss(tmpTable);
                CalcDetailAndTotal();

                AppendResultSet();
                resultSetNewRow[hejiPosition1] = "合计";
                for (int i = 0; i < iniBalanceFields.Count; i++)
                    resultSetNewRow[iniBalanceFields[i]] = iniBalances[i];

                for (int i = 0; i < needCalcFields.Count; i++)
                    resultSetNewRow[needCalcFields[i]] = calcVariants[i];

                for (int i = 0; i < balances.Count; i++)
                    balances[i] = 0;

                for (int i = 0; i < plusFields.Count; i++)
                    for (int j = 0; j < plusFields[i].Count; j++)
                        balances[i] = balances[i] + Convert.ToDecimal(resultSetNewRow[plusFields[i][j]]);

                for (int i = 0; i < minusFields.Count; i++)
                    for (int j = 0; j < minusFields[i].Count; j++)
                        balances[i] = balances[i] - Convert.ToDecimal(resultSetNewRow[minusFields[i][j]]);

                FormatDirectionAndBanlance1();
                FormatIniDirectionAndBalance1();

                string iniM = (resultSetNewRow[iniDirectionField].ToString());
                string m = (resultSetNewRow[directionField].ToString());
                if (formatType == DataSetFormatType.AssBalance2)
                {
                    resultSetNewRow["qcqty"] = 0;
                    resultSetNewRow["qcoutmoney"] = 0;
                    resultSetNewRow["endqty"] = 0;
                    resultSetNewRow["endoutmoney"] = 0;
                }

                if (isCalcForeignTotal)
                {
                    int tin = (iniM == "贷") ? -1 : 1;
                    int t = (m == "贷") ? -1 : 1;
                    // The currency totals built by JoinSameAss are kept signed under the
                    // summed-column names; entries 0 and 5 become magnitudes by the total row's
                    // opening and closing directions. This reads needCalcFields up to index 5, so
                    // at least six summed fields are needed.
                    foreach (string key in foreignDayTotal.Keys)
                    {
                        AppendResultSet();
                        resultSetNewRow[hejiPosition1] = string.Format("  {0}", key);
                        resultSetNewRow[NEED_CALC_FIELD[0]] = foreignDayTotal[key][needCalcFields[0]] * tin;
                        resultSetNewRow[NEED_CALC_FIELD[5]] = foreignDayTotal[key][needCalcFields[5]] * t;
                        for (int i = 1; i < 5; i++)
                            resultSetNewRow[NEED_CALC_FIELD[i]] = foreignDayTotal[key][needCalcFields[i]];
                    }
                }
            }
    #region 辅助累计
                /// <summary>
                /// Walks the merged result rows, adding each row's summed fields and signed opening
                /// balances to band 0 for the 合计 row, then setting the row's opening direction and
                /// turning its opening fields into magnitudes. The sums are taken before the sign
                /// flip so the totals stay signed; each row's movements go through CalcBalance with
                /// the balances cleared first.
                /// </summary>
                private void CalcDetailAndTotal()
            {
                foreach (DataRow dr in resultSet.Rows)
                {
                    for (int i = 0; i < balances.Count; i++)
                        balances[i] = 0;

                    CalcBalance(dr);
                    FormatDirectionAndBanlance1();

                    for (int i = 0; i < needCalcFields.Count; i++)
                        calcVariants[i] = calcVariants[i] + Convert.ToDecimal(dr[needCalcFields[i]]);

                    for (int i = 0; i < iniBalanceFields.Count; i++)
                        iniBalances[i] = iniBalances[i] + Convert.ToDecimal(dr[iniBalanceFields[i]]);

                    decimal tv = Convert.ToDecimal(dr[iniBalanceFields[0]]);
                    if (BasicFun.TotalIsZero(tv))
                        dr[iniDirectionField] = "平";
                    else if (tv > 0)
                        dr[iniDirectionField] = "借";
                    else
                        dr[iniDirectionField] = "贷";

                    if (tv < 0)
                        for (int i = 0; i < iniBalanceFields.Count; i++)
                            dr[iniBalanceFields[i]] = -Convert.ToDecimal(dr[iniBalanceFields[i]]);
                }
            }

            /// <summary>
            /// Merges tmpTable into resultSet by the first group column: the first result row with
            /// the same value gets the row's summed and opening fields added to its own, otherwise
            /// the row is copied as a new result row with the second group column blanked, so
            /// merged rows show no second-level value. Single quotes in the value are doubled for
            /// the Select filter, so a'b is searched as 'a''b'.
            /// </summary>
            private void JoinSameAss(DataTable tmpTable)
            {
                foreach (DataRow dr in tmpTable.Rows)
                {
                    string ass1 = dr[assField1].ToString();
                    DataRow[] drs = resultSet.Select(string.Format("{0}='{1}'", assField1, ass1.Replace("'", "''")));
                    if (drs.Length > 0)
                    {
                        for (int i = 0; i < needCalcFields.Count; i++)
                            drs[0][needCalcFields[i]] = Convert.ToDecimal(drs[0][needCalcFields[i]]) + Convert.ToDecimal(dr[needCalcFields[i]]);
                        for (int i = 0; i < iniBalanceFields.Count; i++)
                            drs[0][iniBalanceFields[i]] = Convert.ToDecimal(drs[0][iniBalanceFields[i]]) + Convert.ToDecimal(dr[iniBalanceFields[i]]);
                    }
                    else
                    {
                        AppendResultSet();
                        resultSetNewRow.ItemArray = dr.ItemArray;
                        if (!string.IsNullOrEmpty(assField2))
                            resultSetNewRow[assField2] = "";
                    }

                    // Per-currency sums go to foreignDayTotal under the summed-column names; the
                    // signs come from resultSetNewRow, the result row appended most recently.
                    if (isCalcForeignTotal)
                    {
                        if (!string.IsNullOrEmpty(dr["cforeignname"].ToString()))
                        {
                            string foreign = dr["cforeignname"].ToString();
                            int iniM = (resultSetNewRow[iniDirectionField].ToString() == "贷") ? -1 : 1;
                            int calcM = (resultSetNewRow[directionField].ToString() == "贷") ? -1 : 1;
                            if (foreignDayTotal.ContainsKey(foreign))
                            {
                                foreignDayTotal[foreign][needCalcFields[0]] += Convert.ToDecimal(dr[needCalcFields[0]]) * iniM;
                                for (int i = 1; i < 5; i++)
                                    foreignDayTotal[foreign][needCalcFields[i]] += Convert.ToDecimal(dr[needCalcFields[i]]);
                                foreignDayTotal[foreign][needCalcFields[5]] += Convert.ToDecimal(dr[needCalcFields[5]]) * calcM;
                            }
                            else
                            {
                                Dictionary<string, decimal> t = new Dictionary<string, decimal>();
                                t[needCalcFields[0]] = Convert.ToDecimal(dr[needCalcFields[0]]) * iniM;
                                for (int i = 1; i < 5; i++)
                                    t[needCalcFields[i]] = Convert.ToDecimal(dr[needCalcFields[i]]);
                                t[needCalcFields[5]] = Convert.ToDecimal(dr[needCalcFields[5]]) * calcM;

                                foreignDayTotal[foreign] = t;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Sets direction and positive balance on each source row and applies the balance
            /// filter to it. Each row's balance is computed alone, so band 0 is cleared first.
            /// Each newRow is added to tmpTable, and a row that fails the filter is removed again.
            /// </summary>
            private void CalcSourceBalance(DataTable tmpTable)
            {
                foreach (DataRow dr in dataSet.Rows)
                {
                    DataRow newRow = tmpTable.NewRow();
                    newRow.ItemArray = dr.ItemArray;

                    for (int i = 0; i < balances.Count; i++)
                        balances[i] = 0;

                    CalcBalance(dr);
                    for (int i = 0; i < balanceFields.Count; i++)
                    {
                        if (BasicFun.TotalIsZero(balances[0]))
                            newRow[directionField] = "平";
                        else if (balances[0] > 0)
                            newRow[directionField] = "借";
                        else
                            newRow[directionField] = "贷";

                        newRow[balanceFields[i]] = balances[0] < 0 ? -balances[i] : balances[i];   
                    }

                    tmpTable.Rows.Add(newRow);
                    // ProcessBalance runs after the row is added, so a failing row is removed from
                    // tmpTable by Delete and never reaches JoinSameAss.
                    ProcessBalance(newRow);
                }
            }
    #endregion 辅助累计
            /// <summary>
            /// AssDetail entry point: formats all source rows with no account code or name.
            /// </summary>
            private void FormatAssDetail(DataRow[] drs)
            {
                FormatAssDetail("", "", drs);
            }

            /// <summary>
            /// Detail rows grouped by up to three group columns, each group closed by a subtotal
            /// and the table by a grand total. Opening rows (init flag 0) start a group's balance
            /// through AddSubTotalSelf1; other rows go through AddSubTotalSelf2, which writes a
            /// subtotal when any group column changes. Summed fields go to band 0 for subtotals and
            /// band 1 for the total, and balances run in band 0 and collect in band 1. For
            /// AtypeAssDetail the grand total is 科目合计 with the given account code and name; drs
            /// must not be empty and the second group column must be set.
            /// </summary>
            private void FormatAssDetail(string code, string name, DataRow[] drs)
            {
                DataRow firstRow = drs[0];
                string lastAss1 = firstRow[assField1].ToString(),
                       lastAss2 = firstRow[assField2].ToString(),
                       lastAss3 = "";
                if (isUseThirdAss)
                    lastAss3 = firstRow[assField3].ToString();

                bool lastRowIni = AppUtils.ToInt32(firstRow[iniFlagField]) == 0;

                string foreign = "";
                if (formatType == DataSetFormatType.AssDetail && isCalcForeignTotal)
                    foreign = firstRow[foreignName].ToString();

                foreach (DataRow dr in drs)
                {
                    AppendResultSet();
                    if (AppUtils.ToInt32(dr[iniFlagField]) == 0)
                        AddSubTotalSelf1(firstRow, lastRowIni, foreign, dr);
                    else
                        AddSubTotalSelf2(firstRow, lastAss1, lastAss2, lastAss3, lastRowIni, foreign, dr);

                    if (formatType == DataSetFormatType.AssDetail && isCalcForeignTotal)
                        CalcForeign(dr[foreignName].ToString(), foreignYearTotal, dr);

                    lastAss1 = dr[assField1].ToString();
                    lastAss2 = dr[assField2].ToString();
                    if (isUseThirdAss)
                        lastAss3 = dr[assField3].ToString();

                    lastRowIni = AppUtils.ToInt32(dr[iniFlagField]) == 0;
                    if (formatType == DataSetFormatType.AssDetail && isCalcForeignTotal)
                        foreign = dr[foreignName].ToString();                        

                    for (int i = 0; i < hejiDisplayValues.Count; i++)
                        hejiDisplayValues[i] = dr[hejiDisplayFields[i]].ToString();
                }

                // A closing subtotal is written unless the last row was an opening row;
                // AtypeAssDetail always writes it.
                if (formatType == DataSetFormatType.AtypeAssDetail || !lastRowIni)
                {
                    AppendResultSet();
                    AppendSubtotal(foreign);
                }
                if (formatType == DataSetFormatType.AtypeAssDetail)
                {
                    AppendResultSet();
                    resultSetNewRow[hejiPosition1] = "科目合计";
                    resultSetNewRow[atypeCodeField] = code;
                    resultSetNewRow[atypeNameField] = name;
                    // iarec is copied only when it is the first display field and a column of the
                    // result.
                    if (resultSet.Columns.Contains("iarec") && hejiDisplayFields[0] == "iarec")
                        resultSetNewRow["iarec"] = hejiDisplayValues[0];

                    FormatDirectionAndBanlance2();
                    for (int i = 0; i < needCalcFields.Count; i++)
                        resultSetNewRow[needCalcFields[i]] = calcVariants[i + calcFieldCount];
                }
                else
                {
                    AppendResultSet();
                    resultSetNewRow[hejiPosition1] = "合计";

                    FormatDirectionAndBanlance2();
                    for (int i = 0; i < needCalcFields.Count; i++)
                        resultSetNewRow[needCalcFields[i]] = calcVariants[i + calcFieldCount];


                    // The grand total row's own foreign columns are set to 0, and per-currency
                    // rows follow with balances shown as magnitudes by the total's direction.
                    if (isCalcForeignTotal)
                    {
                        resultSetNewRow[foreignDebitField] = 0;
                        resultSetNewRow[foreignLendField] = 0;
                        resultSetNewRow[foreignBalanceField] = 0;
                        int t = (resultSetNewRow[directionField].ToString() == "贷") ? -1 : 1;
                        foreach (string key in foreignYearTotal.Keys)
                        {
                            AppendResultSet();
                            resultSetNewRow[hejiPosition1] = string.Format("  {0}", key);
                            resultSetNewRow[foreignDebitField] = foreignYearTotal[key][foreignDebitField];
                            resultSetNewRow[foreignLendField] = foreignYearTotal[key][foreignLendField];
                            resultSetNewRow[foreignBalanceField] = foreignYearTotal[key][foreignBalanceField] * t;
                        }
                    }
                }
            }

            /// <summary>
            /// Handles a row that is not an opening row. When any group column differs from the
            /// previous row, the previous group is closed by a subtotal unless the previous row was
            /// an opening row, in which case only band 0 of the balances is cleared; AtypeAssDetail
            /// writes the subtotal for every row but the first. The row is then copied, its
            /// movements added to the running balance, and its summed fields to bands 0 and 1.
            /// </summary>
            private void AddSubTotalSelf2(DataRow first, string assValue1, string assValue2, string assValue3, bool lastRowIni, string foreign, DataRow dr)
            {
                if (assValue1 != dr[assField1].ToString() || assValue2 != dr[assField2].ToString() ||
                    (isUseThirdAss && assValue3 != dr[assField3].ToString()))
                {
                    if ((formatType == DataSetFormatType.AtypeAssDetail && dr != first) || !lastRowIni)
                    {
                        AppendSubtotal(foreign);
                        AppendResultSet();
                    }
                    else
                        for (int i = 0; i < balanceFields.Count; i++)
                            balances[i] = 0; 
                }

                CopyCurrentRecord(dr);
                CalcBalance(dr);
                FormatDirectionAndBanlance1();
                for (int i = 0; i < needCalcFields.Count; i++)
                {
                    calcVariants[i] = calcVariants[i] + Convert.ToDecimal(dr[needCalcFields[i]]);
                    calcVariants[i + calcFieldCount] = calcVariants[i + calcFieldCount] + Convert.ToDecimal(dr[needCalcFields[i]]);
                }
            }

            /// <summary>
            /// Handles an opening row: closes the previous group under the same rule as
            /// AddSubTotalSelf2 but without comparing group columns, then sets band 0 of the
            /// balances to the row's balance columns and adds them to band 1. Its summed fields are
            /// not added to any total.
            /// </summary>
            private void AddSubTotalSelf1(DataRow first, bool lastRowIni, string foreign, DataRow dr)
            {
                if ((formatType == DataSetFormatType.AtypeAssDetail && dr != first) || !lastRowIni)
                {
                    AppendSubtotal(foreign);
                    AppendResultSet();
                }

                CopyCurrentRecord(dr);
                for (int i = 0; i < balanceFields.Count; i++)
                {
                    balances[i] = Convert.ToDecimal(dr[balanceFields[i]]);
                    balances[i + balanceFieldCount] = balances[i + balanceFieldCount] + Convert.ToDecimal(dr[balanceFields[i]]);
                }
                FormatDirectionAndBanlance1();
            }

            /// <summary>
            /// Entry point for the item and account detail layouts: all rows, no account code or
            /// name.
            /// </summary>
            private void FormatItemAtypeDetail(DataRow[] drs)
            {
                FormatItemAtypeDetail("", "", drs);
            }

            /// <summary>
            /// Appends a separator row with every column set to DBNull, overriding the 0 defaults
            /// of numeric columns; resultSetNewRow then points to this blank row, so callers append
            /// again before copying a record.
            /// </summary>
            private void AppendEmptyRow()
            {
                AppendResultSet();
                foreach (DataColumn dc in resultSetNewRow.Table.Columns)
                {
                    resultSetNewRow[dc.ColumnName] = DBNull.Value;
                }
            }

            /// <summary>
            /// Detail layout by group and period for AtypeAndAss, ItemDetail, DtypeDetail,
            /// DetailOther and ItemClassMulti, and per account for AtypeAssDetail. Each row takes
            /// one of four branches chosen by whether the previous and the current row are opening
            /// rows (init flag 0); month and year totals close each period and group, blank rows
            /// separate groups, and an opening row for the new year follows a year change.
            /// Per-period sums collected in atypeTotal feed the closing account block or 合计 row. An
            /// empty drs returns without output.
            /// </summary>
            private void FormatItemAtypeDetail(string code, string name, DataRow[] drs)
            {
                if (drs.Length == 0)
                    return;

                // atypeTotal maps a period key (FormatPeriod of the period) to per-field sums and
                // is sorted by key, so keys of equal length come out in period order.
                // arrIniBalance1 is scratch for saving a row's balances, arrIniCalcValue sums the
                // summed fields of opening rows and arrIniShow sums the balance columns of opening
                // rows.
                SortedDictionary<string, List<decimal>> atypeTotal = new SortedDictionary<string, List<decimal>>();
                List<decimal> arrIniBalance1 = new List<decimal>(),
                              arrIniCalcValue = new List<decimal>(),
                              arrIniShow = new List<decimal>();
                InitDecimalList(arrIniBalance1, balanceFields.Count);
                InitDecimalList(arrIniCalcValue, calcFieldCount);
                InitDecimalList(arrIniShow, balanceFields.Count);

                DataRow firstRow = drs[0];
                string tmpPeriod = firstRow[periodField].ToString();

                bool isIniRow = AppUtils.ToInt32(firstRow[iniFlagField]) == 0;
                string itemClass;
                // For DetailOther the account code column replaces the first group column, so
                // groups change with the account, and atypeCode and atypeName follow the current
                // row for the labels of total rows.
                if (formatType == DataSetFormatType.DetailOther)
                {
                    assField1 = atypeCodeField;
                    itemClass = firstRow[atypeCodeField].ToString();
                    atypeName = firstRow[atypeNameField].ToString();
                    atypeCode = itemClass;
                }
                else
                    itemClass = firstRow[assField1].ToString();

                // Each opening row records its typeid, and any row whose typeid differs from the
                // last recorded one is skipped, so rows before the first opening row are skipped
                // unless their typeid is empty. The source needs a typeid column.
                string itemClassIniTypeId = "";
                foreach (DataRow dr in drs)
                {
                    var drIniFlag = AppUtils.ToInt32(dr[iniFlagField]) == 0;
                    if (drIniFlag)
                        itemClassIniTypeId = dr["typeid"].ToString();

                    if (!dr["typeid"].ToString().Equals(itemClassIniTypeId))
                        continue;

                    // Previous and current rows are opening rows. For DtypeDetail a change of
                    // group first closes the previous group with month and year totals, a blank
                    // row and totals restarted from this row; then the opening row is copied, its
                    // balance replaces band 0 and adds to band 1, and its summed fields go to the
                    // opening sums through CalcIniAddUp.
                    if (isIniRow && drIniFlag)
                    {
                        if (formatType == DataSetFormatType.DtypeDetail && itemClass != dr[assField1].ToString())
                        {
                            // The month and year total methods rewrite direction and balance from
                            // the balance bands, so the direction and balances of the last detail
                            // row are saved here and written back onto both total rows.
                            string direction = resultSetNewRow[directionField].ToString();
                            for (int i = 0; i < balanceFields.Count; i++)
                                arrIniBalance1[i] = Convert.ToDecimal(resultSetNewRow[balanceFields[i]]);

                            AppendResultSet();
                            AppendPeriodTotal(tmpPeriod, itemClass);
                            resultSetNewRow[directionField] = direction;
                            for (int i = 0; i < balanceFields.Count; i++)
                                resultSetNewRow[balanceFields[i]] = arrIniBalance1[i];

                            AppendResultSet();
                            AppendYearTotal(tmpPeriod);
                            resultSetNewRow[directionField] = direction;
                            for (int i = 0; i < balanceFields.Count; i++)
                                resultSetNewRow[balanceFields[i]] = arrIniBalance1[i];

                            AppendEmptyRow();
                            ClearTotalData(dr);
                        }
                        AppendResultSet();
                        CalcIniBalance(arrIniShow, dr);
                        if (formatType == DataSetFormatType.DetailOther || formatType == DataSetFormatType.ItemDetail)
                            ClearTotalData(dr);
                        CopyCurrentRecord(dr);
                        for (int i = 0; i < balanceFields.Count; i++)
                        {
                            balances[i] = Convert.ToDecimal(dr[balanceFields[i]] == DBNull.Value ? 0 : dr[balanceFields[i]]);
                            balances[i + balanceFieldCount] = balances[i + balanceFieldCount] + Convert.ToDecimal(dr[balanceFields[i]] == DBNull.Value ? 0 : dr[balanceFields[i]]);
                        }
                        FormatDirectionAndBanlance1();
                        CalcIniAddUp(arrIniCalcValue);
                    }
                    else if (isIniRow && !drIniFlag)
                    {
                        AppendResultSet();
                        if (itemClass != dr[assField1].ToString())
                            ClearTotalData(dr);
                        CopyCurrentRecord(dr);
                        CalcBalance(dr);
                        FormatDirectionAndBanlance1();
                        CalcAllTotal(atypeTotal, dr);
                    }
                    else if (!isIniRow && drIniFlag)
                    {
                        string direction = resultSetNewRow[directionField].ToString();
                        for (int i = 0; i < balanceFields.Count; i++)
                            arrIniBalance1[i] = Convert.ToDecimal(resultSetNewRow[balanceFields[i]]);

                        AppendResultSet();
                        CalcIniBalance(arrIniShow, dr);
                        AppendPeriodTotal(tmpPeriod, itemClass);
                        resultSetNewRow[directionField] = direction;
                        for (int i = 0; i < balanceFields.Count; i++)
                            resultSetNewRow[balanceFields[i]] = arrIniBalance1[i];

                        AppendResultSet();
                        AppendYearTotal(tmpPeriod);
                        resultSetNewRow[directionField] = direction;
                        for (int i = 0; i < balanceFields.Count; i++)
                            resultSetNewRow[balanceFields[i]] = arrIniBalance1[i];

                        AppendEmptyRow();
                        AppendResultSet();
                        ClearTotalData(dr);
                        CopyCurrentRecord(dr);
                        for (int i = 0; i < balanceFields.Count; i++)
                        {
                            balances[i] = Convert.ToDecimal(dr[balanceFields[i]] == DBNull.Value ? 0 : dr[balanceFields[i]]);
                            balances[i + balanceFieldCount] = balances[i + balanceFieldCount] + Convert.ToDecimal(dr[balanceFields[i]] == DBNull.Value ? 0 : dr[balanceFields[i]]);
                        }
                        FormatDirectionAndBanlance1();

                        CalcIniAddUp(arrIniCalcValue);
                    }
                    else
                    {
                        // Two movement rows: a new period or group closes the month and year; a
                        // new year (period / 100 differs, as with 202412 then 202501) adds an
                        // opening row for the new year, and a new group adds a separator row
                        // holding only column defaults and restarts the totals from this row's
                        // balance columns.
                        if (tmpPeriod != dr[periodField].ToString() || itemClass != dr[assField1].ToString())
                        {
                            string direction = resultSetNewRow[directionField].ToString();
                            for (int i = 0; i < balanceFields.Count; i++)
                                arrIniBalance1[i] = Convert.ToDecimal(resultSetNewRow[balanceFields[i]]);

                            AppendResultSet();
                            AppendPeriodTotal(tmpPeriod, itemClass);
                            resultSetNewRow[directionField] = direction;
                            for (int i = 0; i < balanceFields.Count; i++)
                                resultSetNewRow[balanceFields[i]] = arrIniBalance1[i];

                            AppendResultSet();
                            AppendYearTotal(tmpPeriod);
                            resultSetNewRow[directionField] = direction;
                            for (int i = 0; i < balanceFields.Count; i++)
                                resultSetNewRow[balanceFields[i]] = arrIniBalance1[i];

                            // AppendIniTotalRow clears sum bands 0 and 2, so the new year's totals
                            // start at zero.
                            if (AppUtils.ToInt32(tmpPeriod) / 100 != AppUtils.ToInt32(dr[periodField]) / 100)
                            {
                                AppendResultSet();
                                AppendIniTotalRow(AppUtils.ToInt32(dr[periodField]));
                            }

                            AppendResultSet();
                            if (itemClass != dr[assField1].ToString())
                            {
                                AppendResultSet();
                                ClearTotalData(dr);
                            }
                        }
                        else
                            AppendResultSet();

                        CopyCurrentRecord(dr);
                        CalcBalance(dr);
                        FormatDirectionAndBanlance1();

                        CalcAllTotal(atypeTotal, dr);
                    }

                    // For ItemClassMulti an opening row's summed fields replace band 2 of
                    // calcVariants, the base of its year totals.
                    if (drIniFlag && formatType == DataSetFormatType.ItemClassMulti)
                    {
                        for (int i = 0; i < needCalcFields.Count; i++)
                            calcVariants[i + calcFieldCount * 2] = resultSetNewRow[needCalcFields[i]] == DBNull.Value ? 0 : Convert.ToDecimal(resultSetNewRow[needCalcFields[i]]);
                    }

                    tmpPeriod = dr[periodField].ToString();
                    // A DBNull init flag counts as 0, so such a row is treated as an opening row
                    // on the next iteration.
                    isIniRow = (dr[iniFlagField] == DBNull.Value ? 0 : AppUtils.ToInt32(dr[iniFlagField])) == 0;
                    if (formatType == DataSetFormatType.DetailOther)
                    {
                        itemClass = dr[atypeCodeField].ToString();
                        atypeName = dr[atypeNameField].ToString();
                        atypeCode = itemClass;
                    }
                    else
                        itemClass = dr[assField1].ToString();

                    for (int i = 0; i < hejiDisplayValues.Count; i++)
                        hejiDisplayValues[i] = dr[hejiDisplayFields[i]].ToString();
                }

                // Closing month and year totals for the last period, with the last row's direction
                // and balances, unless the last row was an opening row; DtypeDetail writes them in
                // either case.
                if (resultSetNewRow != null && (!isIniRow || formatType == DataSetFormatType.DtypeDetail))
                {
                    string direction = resultSetNewRow[directionField].ToString();
                    for (int i = 0; i < balanceFields.Count; i++)
                        arrIniBalance1[i] = Convert.ToDecimal(resultSetNewRow[balanceFields[i]]);

                    AppendResultSet();
                    AppendPeriodTotal(tmpPeriod, itemClass);
                    resultSetNewRow[directionField] = direction;
                    for (int i = 0; i < balanceFields.Count; i++)
                        resultSetNewRow[balanceFields[i]] = arrIniBalance1[i];

                    AppendResultSet();
                    AppendYearTotal(tmpPeriod);
                    resultSetNewRow[directionField] = direction;
                    for (int i = 0; i < balanceFields.Count; i++)
                        resultSetNewRow[balanceFields[i]] = arrIniBalance1[i];
                }

                // AtypeAndAss and AtypeAssDetail end with the per-period account block,
                // ItemClassMulti with one 合计 row; the other types end after the totals above.
                if (formatType == DataSetFormatType.AtypeAndAss || formatType == DataSetFormatType.AtypeAssDetail)
                    AppendAtypeTotal(code, name, atypeTotal, arrIniShow, arrIniCalcValue);
                else if (formatType == DataSetFormatType.ItemClassMulti)
                    AppendHeji(atypeTotal, arrIniShow);
            }

            /// <summary>
            /// Writes one 合计 row whose summed fields add up all periods in atypeTotal and whose
            /// balance is the opening balance total plus the movements of those sums. Band 0 of the
            /// balances is overwritten with the opening sums first and CalcBalance then adds to it;
            /// opening 100, debit 50 and lend 20 with fbalance = fdebittotal-flendtotal show 130 借.
            /// </summary>
            private void AppendHeji(SortedDictionary<string, List<decimal>> atypeTotal, List<decimal> arrIniBalance)
            {
                AppendResultSet();
                resultSetNewRow[hejiPosition1] = "合计";

                for (int i = 0; i < needCalcFields.Count; i++)
                    resultSetNewRow[needCalcFields[i]] = 0;

                foreach (string key in atypeTotal.Keys)
                {
                    for (int i = 0; i < needCalcFields.Count; i++)
                        resultSetNewRow[needCalcFields[i]] = Convert.ToDecimal(resultSetNewRow[needCalcFields[i]]) + atypeTotal[key][i];
                }

                for (int i = 0; i < balanceFields.Count; i++)
                    balances[i] = arrIniBalance[i];

                CalcBalance(resultSetNewRow);
                FormatDirectionAndBanlance1();
            }

            /// <summary>
            /// Writes an account block: an opening row (科目合计 in the second label column, 期初余额 in
            /// the first) with the summed opening balances as direction and magnitude, then for
            /// each period key in ascending order a 当前合计 row with that period's sums and a 当前累计 row
            /// with the sums since the start plus the opening rows' summed fields. Band 0 of the
            /// balances starts at the opening balance and moves with each period, so opening 100
            /// then debit 30 and lend 10 gives 120, and a further debit 5 gives 125.
            /// </summary>
            private void AppendAtypeTotal(string code, string name, 
                                          SortedDictionary<string, List<decimal>> atypeTotal, 
                                          List<decimal> arrIniBalance, List<decimal> arrIniCalcValue)
            {
                AppendResultSet();
                resultSetNewRow[hejiPosition2] = "科目合计";
                resultSetNewRow[hejiPosition1] = "期初余额";
                
                for (int i = 0; i < hejiDisplayFields.Count; i++)
                    resultSetNewRow[hejiDisplayFields[i]] = hejiDisplayValues[i];
                
                if (formatType == DataSetFormatType.AtypeAssDetail)
                {
                    resultSetNewRow[atypeCodeField] = code;
                    resultSetNewRow[atypeNameField] = name;
                }

                if (BasicFun.TotalIsZero(arrIniBalance[0]))
                    resultSetNewRow[directionField] = "平";
                else if (arrIniBalance[0] > 0)
                    resultSetNewRow[directionField] = "借";
                else
                    resultSetNewRow[directionField] = "贷";

                for (int i = 0; i < balanceFields.Count; i++)
                {
                    resultSetNewRow[balanceFields[i]] = arrIniBalance[0] < 0 ? -arrIniBalance[i] : arrIniBalance[i];
                    balances[i] = arrIniBalance[i];
                }

                // Every band of calcVariants is cleared so band 0 can collect the running sums of
                // this block.
                for (int i = 0; i < calcVariants.Count; i++)
                    calcVariants[i] = 0;

                foreach (string key in atypeTotal.Keys)
                {
                    List<decimal> arrTmp = atypeTotal[key];
                    AppendResultSet();
                    resultSetNewRow[hejiPosition1] = "当前合计";
                    resultSetNewRow[periodField] = key;
                    if (resultSet.Columns.Contains("cmonth"))
                        resultSetNewRow["cmonth"] = FormatPeriod(key);
                    for (int i = 0; i < hejiDisplayFields.Count; i++)
                        resultSetNewRow[hejiDisplayFields[i]] = hejiDisplayValues[i];
                    for (int i = 0; i < needCalcFields.Count; i++)
                    {
                        resultSetNewRow[needCalcFields[i]] = arrTmp[i];
                        calcVariants[i] = calcVariants[i] + arrTmp[i];
                    }
                    // The period row's own sums drive CalcBalance, so each period moves the
                    // running balance once; the cumulative row after it repeats the same balance.
                    CalcBalance(resultSetNewRow);
                    FormatDirectionAndBanlance1();

                    AppendResultSet();
                    resultSetNewRow[hejiPosition1] = "当前累计";
                    resultSetNewRow[periodField] = key;
                    if (resultSet.Columns.Contains("cmonth"))
                        resultSetNewRow["cmonth"] = FormatPeriod(key);
                    for (int i = 0; i < hejiDisplayFields.Count; i++)
                        resultSetNewRow[hejiDisplayFields[i]] = hejiDisplayValues[i];
                    for (int i = 0; i < needCalcFields.Count; i++)
                        resultSetNewRow[needCalcFields[i]] = calcVariants[i] + arrIniCalcValue[i];

                    FormatDirectionAndBanlance1();
                }
            }

            /// <summary>
            /// Adds one movement row's summed fields, DBNull as 0, to bands 1 and 2 and to the list
            /// of its period in atypeTotal, creating that list with zeros the first time the period
            /// is seen.
            /// </summary>
            private void CalcAllTotal(SortedDictionary<string, List<decimal>> atypeTotal, DataRow dr)
            {
                for (int i = 0; i < needCalcFields.Count; i++)
                {
                    decimal value = Convert.ToDecimal(dr[needCalcFields[i]] == DBNull.Value ? 0 : dr[needCalcFields[i]]);
                    calcVariants[i + calcFieldCount] = calcVariants[i + calcFieldCount] + value;
                    calcVariants[i + calcFieldCount * 2] = calcVariants[i + calcFieldCount * 2] + value;

                    string newkey = FormatPeriod(dr[periodField].ToString());
                    List<decimal> arrTmp;
                    if (atypeTotal.ContainsKey(newkey))
                        arrTmp = atypeTotal[newkey];
                    else
                    {
                        arrTmp = new List<decimal>();
                        InitDecimalList(arrTmp, needCalcFields.Count);
                        atypeTotal[newkey] = arrTmp;
                    }
                    arrTmp[i] = arrTmp[i] + value;
                }
            }

            /// <summary>
            /// Reads the summed fields of the opening row just copied into the current row, adds
            /// them to arrIniCalcValue and band 2, and shows them as 0 on that row except for
            /// ItemClassMulti, DtypeDetail and ItemDetail, which keep them visible.
            /// </summary>
            private void CalcIniAddUp(List<decimal> arrIniCalcValue)
            {
                for (int i = 0; i < needCalcFields.Count; i++)
                {
                    decimal value = resultSetNewRow[needCalcFields[i]] == DBNull.Value ? 0 : Convert.ToDecimal(resultSetNewRow[needCalcFields[i]]);
                    arrIniCalcValue[i] = arrIniCalcValue[i] + value;
                    calcVariants[i + calcFieldCount * 2] = calcVariants[i + calcFieldCount * 2] + value;
                    if (formatType != DataSetFormatType.ItemClassMulti && formatType != DataSetFormatType.DtypeDetail && formatType != DataSetFormatType.ItemDetail)
                        resultSetNewRow[needCalcFields[i]] = 0;
                }
            }

            /// <summary>
            /// Starts a new group: clears every band of calcVariants and sets band 0 of the
            /// balances to dr's balance columns, DBNull as 0; bands 1 and 2 of the balances are
            /// untouched.
            /// </summary>
            private void ClearTotalData(DataRow dr)
            {
                for (int i = 0; i < calcVariants.Count; i++)
                    calcVariants[i] = 0;

                for (int i = 0; i < balanceFields.Count; i++)
                    balances[i] = dr[balanceFields[i]] == DBNull.Value ? 0 : Convert.ToDecimal(dr[balanceFields[i]]);
            }

            /// <summary>
            /// Adds dr's balance columns, DBNull as 0, to the given opening-balance sums.
            /// </summary>
            private void CalcIniBalance(List<decimal> arrIniBalance, DataRow dr)
            {
                for (int i = 0; i < balanceFields.Count; i++)
                    arrIniBalance[i] = arrIniBalance[i] + (dr[balanceFields[i]] == DBNull.Value ? 0 : Convert.ToDecimal(dr[balanceFields[i]]));
            }

            /// <summary>
            /// Detail rows with two nested groups: an inner subtotal (second name) when the second
            /// group column changes, an outer subtotal (first name) when the first changes, and a
            /// 合计 row at the end. Balances run in band 0 for the inner group, band 1 for the outer
            /// group and band 2 for the table, all seeded from the first row's balance columns, and
            /// summed fields use the same three bands. An inner subtotal is skipped when the
            /// previous row was an opening row. The table must not be empty and should be sorted by
            /// both group columns.
            /// </summary>
            private void FormatTwoSubtotal()
            {
                DataRow firstRow = dataSet.Rows[0];
                string ass1 = firstRow[assField1].ToString(),
                       ass2 = firstRow[assField2].ToString();

                bool isIniRow = AppUtils.ToInt32(firstRow[iniFlagField]) == 0;
                for (int i = 0; i < balanceFields.Count; i++)
                {
                    balances[i] = Convert.ToDecimal(firstRow[balanceFields[i]]);
                    balances[i + balanceFieldCount] = Convert.ToDecimal(firstRow[balanceFields[i]]);
                    balances[i + balanceFieldCount * 2] = Convert.ToDecimal(firstRow[balanceFields[i]]);
                }

                foreach (DataRow dr in dataSet.Rows)
                {
                    AppendResultSet();
                    bool tagIniValue = AppUtils.ToInt32(dr[iniFlagField]) == 0;
                    // Within the same outer group, ProcessSameAssValue handles both a plain row
                    // and a change of inner group.
                    if (ass1 == dr[assField1].ToString())
                        ProcessSameAssValue(ass2, isIniRow, dr, tagIniValue);
                    else
                    {
                        // Outer change: the inner group is closed first because the outer subtotal
                        // clears band 0, which the inner subtotal still needs to read.
                        if (!isIniRow)
                        {
                            AppendSubtotal1();
                            AppendResultSet();
                        }

                        AppendSubtotal2();
                        AppendResultSet();

                        CopyCurrentRecord(dr);
                        // An opening row sets the inner and outer balances to its balance columns
                        // and adds them to the table balance.
                        if (tagIniValue)
                        {
                            for (int i = 0; i < balanceFields.Count; i++)
                            {
                                balances[i] = Convert.ToDecimal(dr[balanceFields[i]]);
                                balances[i + balanceFieldCount] = Convert.ToDecimal(dr[balanceFields[i]]);
                                balances[i + balanceFieldCount * 2] = balances[i + balanceFieldCount * 2] + Convert.ToDecimal(dr[balanceFields[i]]);
                            }
                        }
                        CalcBalance(dr);
                        FormatDirectionAndBanlance1();
                    }

                    // Every row, opening or not, adds its summed fields to all three bands.
                    for (int i = 0; i < needCalcFields.Count; i++)
                    {
                        calcVariants[i] = calcVariants[i] + Convert.ToDecimal(dr[needCalcFields[i]]);
                        calcVariants[i + calcFieldCount] = calcVariants[i + calcFieldCount] + Convert.ToDecimal(dr[needCalcFields[i]]);
                        calcVariants[i + calcFieldCount * 2] = calcVariants[i + calcFieldCount * 2] + Convert.ToDecimal(dr[needCalcFields[i]]);
                    }

                    ass1 = dr[assField1].ToString();
                    ass2 = dr[assField2].ToString();
                    isIniRow = AppUtils.ToInt32(dr[iniFlagField]) == 0;

                    for (int i = 0; i < subTotalDisplayFields1.Count; i++)
                        subTotalDisplayValues1[i] = dr[subTotalDisplayFields1[i]].ToString();

                    for (int i = 0; i < subTotalDisplayFields2.Count; i++)
                        subTotalDisplayValues2[i] = dr[subTotalDisplayFields2[i]].ToString();
                }

                // Closing inner and outer subtotals, then the grand total from band 2.
                if (!isIniRow)
                {
                    AppendResultSet();
                    AppendSubtotal1();
                }

                AppendResultSet();
                AppendSubtotal2();

                AppendResultSet();
                resultSetNewRow[hejiPosition1] = "合计";
                FormatDirectionAndBanlance3();
                for (int i = 0; i < needCalcFields.Count; i++)
                    resultSetNewRow[needCalcFields[i]] = calcVariants[i + calcFieldCount * 2];
            }

            /// <summary>
            /// Fills the current row as the outer subtotal: sums and balance from band 1, display
            /// values from the first subtotal list. Sum bands 0 and 1 are cleared, and balance
            /// bands 0 and 1 only after FormatDirectionAndBanlance2 has shown them, so the next
            /// outer group starts at zero while band 2 keeps the table totals.
            /// </summary>
            private void AppendSubtotal2()
            {
                resultSetNewRow[hejiPosition1] = subtotalName1 + "小计";

                for (int i = 0; i < subTotalDisplayFields1.Count; i++)
                    resultSetNewRow[subTotalDisplayFields1[i]] = subTotalDisplayValues1[i];

                for (int i = 0; i < needCalcFields.Count; i++)
                {
                    resultSetNewRow[needCalcFields[i]] = calcVariants[i + calcFieldCount];
                    calcVariants[i] = 0;
                    calcVariants[i + calcFieldCount] = 0;
                }

                FormatDirectionAndBanlance2();
                for (int i = 0; i < balanceFields.Count; i++)
                {
                    balances[i] = 0;
                    balances[i + balanceFieldCount] = 0;
                }
            }

            /// <summary>
            /// Same outer group. With the same inner group the row is copied and its movements
            /// added. With a new inner group the previous one is closed unless the previous row was
            /// an opening row; then an opening row sets band 0 to its balance and adds it to bands
            /// 1 and 2, while a movement row starts band 0 at zero, and the row's movements are
            /// added either way.
            /// </summary>
            private void ProcessSameAssValue(string assValue2, bool lastRowIni, DataRow dr, bool currRowIni)
            {
                if (assValue2 == dr[assField2].ToString())
                {
                    CopyCurrentRecord(dr);
                    CalcBalance(dr);
                    FormatDirectionAndBanlance1();
                }
                else
                {
                    if (!lastRowIni)
                    {
                        AppendSubtotal1();
                        AppendResultSet();
                    }

                    CopyCurrentRecord(dr);
                    for (int i = 0; i < balanceFields.Count; i++ )
                    {
                        if (currRowIni)
                        {
                            balances[i] = Convert.ToDecimal(dr[balanceFields[i]]);
                            balances[i + balanceFieldCount] = balances[i + balanceFieldCount] + Convert.ToDecimal(dr[balanceFields[i]]);
                            balances[i + balanceFieldCount * 2] = balances[i + balanceFieldCount * 2] + Convert.ToDecimal(dr[balanceFields[i]]);
                        }
                        else
                        {
                            balances[i] = 0;
                        }
                    }
                    CalcBalance(dr);
                    FormatDirectionAndBanlance1();
                }
            }

            /// <summary>
            /// Fills the current row as the inner subtotal from band 0 of sums and balances, with
            /// display values from the second subtotal list, and clears both band 0 parts for the
            /// next inner group.
            /// </summary>
            private void AppendSubtotal1()
            {
                resultSetNewRow[hejiPosition1] = subtotalName2 + "小计";
                for (int i = 0; i < subTotalDisplayFields2.Count; i++)
                    resultSetNewRow[subTotalDisplayFields2[i]] = subTotalDisplayValues2[i];

                for (int i = 0; i < needCalcFields.Count; i++)
                {
                    resultSetNewRow[needCalcFields[i]] = calcVariants[i];
                    calcVariants[i] = 0;
                }

                FormatDirectionAndBanlance1();
                for (int i = 0; i < balanceFields.Count; i++)
                    balances[i] = 0;
            }

            /// <summary>
            /// Runs FormatItemAtypeDetail once per account: codes are collected in first-seen order
            /// with the name of their first row, balances and sums are cleared, and the rows
            /// matching both code and name are formatted. A row holding only column defaults is
            /// appended between accounts but not after the last.
            /// </summary>
            private void FormatAtypeAssDetail1()
            {
                List<string> atypeCodes = new List<string>();
                List<string> atypeNames = new List<string>();

                foreach (DataRow dr in dataSet.Rows)
                {
                    if (!atypeCodes.Contains(dr[atypeCodeField].ToString()))
                    {
                        atypeCodes.Add(dr[atypeCodeField].ToString());
                        atypeNames.Add(dr[atypeNameField].ToString());
                    }
                }
                for (int i = 0; i < atypeCodes.Count; i++)
                {
                    for (int j = 0; j < balances.Count; j++)
                        balances[j] = 0;

                    for (int j = 0; j < calcVariants.Count; j++)
                        calcVariants[j] = 0;
                    string rowFilter = string.Format("{0} = '{1}' And {2} = '{3}'",
                                                    atypeCodeField, atypeCodes[i], atypeNameField, atypeNames[i]);
                    FormatItemAtypeDetail(atypeCodes[i], atypeNames[i], dataSet.Select(rowFilter));

                    if (i != atypeCodes.Count - 1)
                        AppendResultSet();
                }
            }

            /// <summary>
            /// The same per-account loop over FormatAssDetail, used when a second or third group
            /// column is set. The group columns are first appended to the display fields, and
            /// SetHejiDisplayFields rebuilds both lists from that copy, so the display values start
            /// empty.
            /// </summary>
            private void FormatAtypeAssDetail2()
            {
                List<string> atypeCodes = new List<string>();
                List<string> atypeNames = new List<string>();

                if (isUseThirdAss)
                {
                    hejiDisplayFields.Add(assField1);
                    hejiDisplayFields.Add(assField2);
                    hejiDisplayFields.Add(assField3);
                    SetHejiDisplayFields(hejiDisplayFields.ToArray());
                }
                else
                {
                    hejiDisplayFields.Add(assField1);
                    hejiDisplayFields.Add(assField2);
                    SetHejiDisplayFields(hejiDisplayFields.ToArray());
                }

                foreach (DataRow dr in dataSet.Rows)
                {
                    if (!atypeCodes.Contains(dr[atypeCodeField].ToString()))
                    {
                        atypeCodes.Add(dr[atypeCodeField].ToString());
                        atypeNames.Add(dr[atypeNameField].ToString());
                    }
                }

                for (int i = 0; i < atypeCodes.Count; i++)
                {
                    for (int j = 0; j < balances.Count; j++)
                        balances[j] = 0;

                    for (int j = 0; j < calcVariants.Count; j++)
                        calcVariants[j] = 0;
                    string rowFilter = string.Format("{0} = '{1}' And {2} = '{3}'",
                                                    atypeCodeField, atypeCodes[i], atypeNameField, atypeNames[i]);
                    FormatAssDetail(atypeCodes[i], atypeNames[i], dataSet.Select(rowFilter));

                    if (i != atypeCodes.Count - 1)
                        AppendResultSet();
                }
            }

            /// <summary>
            /// Summary grouped by account code and first group column: each row shows its own
            /// balance recomputed from its fields, a group subtotal closes each group when a second
            /// group column is set, and an account subtotal closes each account. Sums and opening
            /// balances go to band 0 for the group and band 1 for the account. The table must not
            /// be empty and should be sorted by account and group.
            /// </summary>
            private void FormatAtypeAssSummary()
            {
                string lastType = dataSet.Rows[0][atypeCodeField].ToString();
                string lastAss = dataSet.Rows[0][assField1].ToString();

                foreach (DataRow dr in dataSet.Rows)
                {
                    AppendResultSet();
                    // A change of account also closes the open group, so the group subtotal comes
                    // first and the account subtotal after it.
                    if (lastType != dr[atypeCodeField].ToString() || lastAss != dr[assField1].ToString())
                    {
                        AppendAssSummarySubtotal1();
                        AppendResultSet();
                    }

                    if (lastType != dr[atypeCodeField].ToString())
                    {
                        AppendAssSummarySubtotal2();
                        AppendResultSet();
                    }

                    CopyCurrentRecord(dr);
                    for (int i = 0; i < balances.Count; i++)
                        balances[i] = 0;

                    // The balance is recomputed from the copied row's own fields after clearing
                    // every band, so it does not run from row to row.
                    CalcBalance(resultSetNewRow);
                    FormatDirectionAndBanlance1();
                    FormatIniDirectionAndBalance1();

                    for (int i = 0; i < needCalcFields.Count; i++)
                    {
                        calcVariants[i] = calcVariants[i] + Convert.ToDecimal(dr[needCalcFields[i]]);
                        calcVariants[i + calcFieldCount] = calcVariants[i + calcFieldCount] + Convert.ToDecimal(dr[needCalcFields[i]]);
                    }

                    for (int i = 0; i < iniBalanceFields.Count; i++)
                    {
                        iniBalances[i] = iniBalances[i] + Convert.ToDecimal(dr[iniBalanceFields[i]]);
                        iniBalances[i + iniBalanceFieldCount] = iniBalances[i + iniBalanceFieldCount] + Convert.ToDecimal(dr[iniBalanceFields[i]]);
                    }

                    lastType = dr[atypeCodeField].ToString();
                    lastAss = dr[assField1].ToString();

                    for (int i = 0; i < hejiDisplayValues.Count; i++)
                        hejiDisplayValues[i] = dr[hejiDisplayFields[i]].ToString();
                }

                AppendResultSet();
                AppendAssSummarySubtotal1();
                AppendResultSet();
                AppendAssSummarySubtotal2();
            }

            /// <summary>
            /// Fills the current row as the account subtotal, labelled 合计 when no account code
            /// column is set: band 1 sums and opening balances are written, the closing balance is
            /// recomputed from them through CalcBalance, and both are shown from band 1. Afterwards
            /// sum bands 0 and 1, both opening-balance bands and balance bands 0 and 2 are cleared;
            /// balance band 1 is cleared at the start of the next subtotal.
            /// </summary>
            private void AppendAssSummarySubtotal2()
            {
                resultSetNewRow[hejiPosition1] = string.IsNullOrEmpty(atypeCodeField) ? "合计" : "科目合计";

                for (int i = 0; i < hejiDisplayFields.Count; i++)
                {
                    if (hejiDisplayFields[i] != assField1)
                        resultSetNewRow[hejiDisplayFields[i]] = hejiDisplayValues[i];
                }

                for (int i = 0; i < balances.Count; i++)
                    balances[i] = 0;

                for (int i = 0; i < needCalcFields.Count; i++)
                {
                    resultSetNewRow[needCalcFields[i]] = calcVariants[i + calcFieldCount];
                    calcVariants[i + calcFieldCount] = 0;
                    calcVariants[i] = 0;
                }

                for (int i = 0; i < iniBalanceFields.Count; i++)
                    resultSetNewRow[iniBalanceFields[i]] = iniBalances[i + iniBalanceFieldCount];

                CalcBalance(resultSetNewRow);
                FormatDirectionAndBanlance2();
                FormatIniDirectionAndBalance2();

                for (int i = 0; i < balanceFields.Count; i++)
                {
                    balances[i + balanceFieldCount * 2] = 0;
                    balances[i] = 0;
                }

                for (int i = 0; i < iniBalanceFields.Count; i++)
                {
                    iniBalances[i + iniBalanceFieldCount] = 0;
                    iniBalances[i] = 0;
                }
            }

            /// <summary>
            /// Fills the current row as the group subtotal when a second group column is set, and
            /// writes nothing otherwise. Band 0 sums and opening balances are written, the balance
            /// is recomputed from them, and band 0 of sums, balances and opening balances is
            /// cleared for the next group.
            /// </summary>
            private void AppendAssSummarySubtotal1()
            {
                if (!isUseSecAss)
                    return;

                resultSetNewRow[hejiPosition1] = subtotalName1 + "小计";

                for (int i = 0; i < hejiDisplayFields.Count; i++)
                    resultSetNewRow[hejiDisplayFields[i]] = hejiDisplayValues[i];

                for (int i = 0; i < balances.Count; i++)
                    balances[i] = 0;

                for (int i = 0; i < needCalcFields.Count; i++)
                {
                    resultSetNewRow[needCalcFields[i]] = calcVariants[i];
                    calcVariants[i] = 0;
                }

                for (int i = 0; i < iniBalanceFields.Count; i++)
                    resultSetNewRow[iniBalanceFields[i]] = iniBalances[i];

                CalcBalance(resultSetNewRow);
                FormatDirectionAndBanlance1();
                FormatIniDirectionAndBalance1();

                for (int i = 0; i < balanceFields.Count; i++)
                    balances[i] = 0;

                for (int i = 0; i < iniBalanceFields.Count; i++)
                    iniBalances[i] = 0;
            }
            #endregion

            /// <summary>
            /// 构造函数
            /// </summary>
            /// <param name="dt">需要格式化的DataSet</param>
            /// <param name="formatType">格式化类型</param>
            public AccountDataSetFormater(DataTable dt, DataSetFormatType formatType)
            {
                dataSet = dt;
                // The result copies the source columns; computed expressions are removed and
                // read-only is lifted so total rows can write any column, and numeric columns
                // default to 0 so columns a total row leaves unset read as 0 instead of DBNull,
                // which Convert.ToDecimal cannot convert.
                resultSet = dt.Clone();
                foreach (DataColumn dc in resultSet.Columns)
                {
                    dc.Expression = string.Empty;
                    dc.ReadOnly = false;
                    if (dc.DataType == typeof(double) || dc.DataType == typeof(decimal))
                        dc.DefaultValue = 0;
                }
                this.formatType = formatType;
                Init();
            }

            /// <summary>
            /// 构造函数
            /// </summary>
            /// <param name="dt">需要格式化的DataTable</param>
            /// <param name="drs">需要格式化的DataRow数组</param>
            /// <param name="formatType">格式化类型</param>
            public AccountDataSetFormater(DataTable dt, DataRow[] drs, DataSetFormatType formatType)
            {
                // Only the given rows are formatted: they are imported into an empty clone of the
                // table.
                dataSet = dt.Clone();
                foreach (DataRow dr in drs)
                    dataSet.ImportRow(dr);

                resultSet = dt.Clone();
                foreach (DataColumn dc in resultSet.Columns)
                {
                    dc.Expression = string.Empty;
                    dc.ReadOnly = false;
                    if (dc.DataType == typeof(double) || dc.DataType == typeof(decimal))
                        dc.DefaultValue = 0;
                }
                this.formatType = formatType;
                Init();
            }

            /// <summary>
            /// Defaults before the Set methods run: balances are shown for every type but
            /// SynthColumnar, there is no opening row, no direction column until SetDirectionField
            /// and no balance filter.
            /// </summary>
            private void Init()
            {
                isNeedBalance = !(formatType == DataSetFormatType.SynthColumnar);
                isNeedIniBalance = false;
                isUseInitFlag = false;
                isUseDetail = true;
                isUseDirection = false;
                displayIniCalcFieldValue = false;
                displayYearTotal = false;
                dailyNeedBalanceDown = false;
                balanceDirection = BalanceDirection.All;
                minBalance = null;
                maxBalance = null;
            }

            /// <summary>
            /// 设置默认的字段
            /// </summary>
            public void SetDefaultFields()
            {
                SetMonthDayFields("iPeriod", "cDay");
                SetHejiPosition("cSummary");
                // The types listed here read an opening balance column per row, so their balance
                // is opening plus debit minus lend and twelve fields are summed; the other types
                // start each balance from zero and sum six fields.
                if (formatType != DataSetFormatType.Ledger && formatType != DataSetFormatType.AssBalance &&
                    formatType != DataSetFormatType.AssBalance2 && formatType != DataSetFormatType.Daily && 
                    formatType != DataSetFormatType.AtypeAssSummary && formatType != DataSetFormatType.ItemDtype)
                {
                    SetBalanceFields(new string[] { "fBalance", "fBalance_f", "fBalanceQty" },
                                     new string[] { "fDebitTotal - fLendTotal", "fDebitTotal_f - fLendTotal_f", "fDebitQty - fLendQty" });
                    SetNeedCalcField(new string[] { "fDebitTotal", "fDebitTotal_f", "fDebitQty", "fLendTotal", "fLendTotal_f", "fLendQty" });
                }
                else
                {
                    SetIniBalanceFields(new string[] { "fIniBalance", "fIniBalance_f", "fIniBalanceQty", });
                    SetBalanceFields(new string[] { "fBalance", "fBalance_f", "fBalanceQty" },
                                     new string[] { "fIniBalance + fDebitTotal - fLendTotal", "fIniBalance_f + fDebitTotal_f - fLendTotal_f", "fIniBalanceQty + fDebitQty - fLendQty" });
                    SetNeedCalcField(new string[] { "fDebitTotal", "fDebitTotal_f", "fDebitQty", "fLendTotal", "fLendTotal_f", "fLendQty",
                                                    "fAddUpDebitTotal", "fAddUpDebitTotal_f", "fAddUpDebitQty", "fAddUpLendTotal", "fAddUpLendTotal_f", "fAddUpLendQty" });
                }
                // These two setters also turn on isUseDirection and isUseInitFlag.
                SetDirectionField("cDirection", "cIniDirection");
                SetIniFlagField("IniFlag");
                SetAtypeField("cATypeCode", "cATypeName");
            }

            /// <summary>
            /// 设置日期字段
            /// </summary>
            /// <param name="fieldName">日期字段</param>
            public void SetMonthDayFields(string fieldName)
            {
                SetMonthDayFields(fieldName, "");
            }
            
            /// <summary>
            ///设置结转期
            /// </summary>
            /// <param name="fieldName">结转期</param>
            public void SetPeriodFields(int fieldName)
            {
                 curPeriod = fieldName;
            }

            /// <summary>
            /// 是否结转12期
            /// </summary>
            /// <param name="fieldName"></param>
            public void SetCheckOut12Fields(bool fieldName)
            {

                CheckOut12 = fieldName;
            }

            /// <summary>
            /// 设置月份和日期字段
            /// </summary>
            /// <param name="fieldName1">月份字段</param>
            /// <param name="fieldName2">日期字段</param>
            public void SetMonthDayFields(string fieldName1, string fieldName2)
            {
                // Column names are lowercased here and in every other setter; DataColumnCollection
                // lookups ignore case when the name is unambiguous, so mixed-case source columns
                // are still found.
                periodField = fieldName1.ToLower();
                dayField = fieldName2.ToLower();
            }

            /// <summary>
            /// 设置合计行的位置（也就是摘要字段的名字）
            /// </summary>
            /// <param name="fieldName">摘要字段</param>
            public void SetHejiPosition(string fieldName)
            {
                SetHejiPosition(fieldName, "");
            }

            /// <summary>
            /// 设置合计行的位置（也就是摘要字段的名字）
            /// </summary>
            /// <param name="fieldName1">摘要名</param>
            /// <param name="fieldName2">摘要名2</param>
            public void SetHejiPosition(string fieldName1, string fieldName2)
            {
                hejiPosition1 = fieldName1.ToLower();
                hejiPosition2 = fieldName2.ToLower();
            }

            /// <summary>
            /// 设置需要求和的余额字段
            /// </summary>
            /// <param name="fieldNames">余额字段的名字</param>
            /// <param name="expressions">余额字段的计算方法</param>
            public void SetBalanceFields(string[] fieldNames, string[] expressions)
            {
                // Sizes balances to three bands of fieldNames.Length and parses each expression
                // after lowercasing it and removing spaces: fDebitTotal - fLendTotal becomes
                // fdebittotal-flendtotal, giving plus fdebittotal and minus flendtotal.
                // expressions must have at least as many entries as fieldNames.
                balanceFieldCount = fieldNames.Length;
                InitStringList(balanceFields, balanceFieldCount);
                InitDecimalList(balances, balanceFieldCount * 3);
                for (int i = 0; i < balanceFieldCount; i++)
                    plusFields.Add(new List<string>());
                for (int i = 0; i < balanceFieldCount; i++)
                    minusFields.Add(new List<string>());

                for (int i = 0; i < fieldNames.Length; i++)
                {
                    balanceFields[i] = fieldNames[i].ToLower();
                    SplitExpression(i, expressions[i].ToLower().Replace(" ", ""));
                }
            }

            public void SetIniBalanceFields(string[] fieldNames)
            {
                // Sizes iniBalances to two bands, subtotal and total.
                iniBalanceFieldCount = fieldNames.Length;
                InitStringList(iniBalanceFields, iniBalanceFieldCount);
                InitDecimalList(iniBalances, iniBalanceFieldCount * 2);
                for (int i = 0; i < iniBalanceFields.Count; i++)
                    iniBalanceFields[i] = fieldNames[i].ToLower();
            }

            /// <summary>
            /// 设置需要求和的字段
            /// </summary>
            /// <param name="fieldNames">需要求和的字段名字</param>
            public void SetNeedCalcField(params string[] fieldNames)
            {
                // Sizes calcVariants to three bands; SetIniBalances writes into band 2, so this
                // must run before it.
                calcFieldCount = fieldNames.Length;
                InitStringList(needCalcFields, calcFieldCount);
                for (int i = 0; i < needCalcFields.Count; i++)
                    needCalcFields[i] = fieldNames[i].ToLower();

                InitDecimalList(calcVariants, calcFieldCount * 3);
            }

            public void SetDefaultDirectionField(string fieldName)
            {
                // A result-row column whose value l, in any case, makes a zero balance show its
                // other fields negated.
                defaultDirectionField = fieldName.ToLower();
            }

            /// <summary>
            /// 设置方向字段的名字（借贷标志）
            /// </summary>
            /// <param name="fieldName">方向名字段</param>
            public void SetDirectionField(string fieldName)
            {
                SetDirectionField(fieldName, "");
            }

            /// <summary>
            /// 设置方向字段的名字（借贷标志）
            /// </summary>
            /// <param name="fieldName1">方向读名</param>
            /// <param name="fieldName2">方向名2</param>
            public void SetDirectionField(string fieldName1, string fieldName2)
            {
                // Also turns on isUseDirection, which makes FormatDirectionAndBanlance1 write
                // directions and magnitudes instead of signed balances.
                directionField = fieldName1.ToLower();
                iniDirectionField = fieldName2.ToLower();
                isUseDirection = true;
            }

            /// <summary>
            /// Seeds band 0 of the balances with opening values and band 2 of the sums with
            /// year-to-date values, and marks that DoFormat must write a 期初余额 row: for Ledger
            /// always, for other types when a balance value is nonzero or sums are given, in both
            /// cases only when balanceValues has entries. SetNeedCalcField must have run, and
            /// needCalcValues must not be longer than its field count.
            /// </summary>
            public void SetIniBalances(decimal[] balanceValues, decimal[] needCalcValues)
            {
                // Without SetBalanceFields only band 0 exists, sized to the given values.
                if (balances.Count == 0)
                    InitDecimalList(balances, balanceValues.Length);

                for (int i = 0; i < balanceValues.Length; i++)
                {
                    balances[i] = balanceValues[i];
                    if (formatType == DataSetFormatType.Ledger)
                        isNeedIniBalance = true;
                    else if (balances[i] != 0 || (needCalcValues != null && needCalcValues.Length > 0))
                        isNeedIniBalance = true;
                }

                for (int i = 0; i < needCalcValues.Length; i++)
                    calcVariants[i + calcFieldCount * 2] = needCalcValues[i];
            }

            public void SetIsUseSubtotal(bool value)
            {
                isUseSubtotal = value;
            }

            /// <summary>
            /// Runs the whole format: the optional opening row, one layout method chosen by
            /// formatType, then the commit. BeginLoadData turns off notifications, index upkeep and
            /// constraints while rows are added, AcceptChanges marks every added row Unchanged, and
            /// EndLoadData turns them back on. Fields, options and sort must be set before this
            /// call.
            /// </summary>
            public void DoFormat()
            {
                resultSet.BeginLoadData();
                DoSetIniBalance();
                switch (formatType)
                {
                    case DataSetFormatType.Ledger:
                    case DataSetFormatType.ColumnBalance:
                        FormatYear();
                        break;
                    case DataSetFormatType.Detail:
                    case DataSetFormatType.Columnar:
                    case DataSetFormatType.SynthColumnar:
                        FormatPeriodYear();
                        break;
                    case DataSetFormatType.Diary:
                        FormatDayPeriodYear();
                        break;
                    case DataSetFormatType.Chronological:
                        FormatChronological();
                        break;
                    case DataSetFormatType.Daily:
                        FormatDaily();
                        break;
                    case DataSetFormatType.AssBalance:
                    case DataSetFormatType.AssBalance2:
                    case DataSetFormatType.ItemClassBalance:
                        // Balance types: without details rows are merged per group, with subtotals
                        // they are grouped, otherwise listed one per row through FormatDaily.
                        if (!isUseDetail)
                            FormatAssBalance2();
                        else if (isUseSubtotal)
                            FormatAssBalance1();
                        else
                            FormatDaily();
                        break;
                    case DataSetFormatType.ItemDtype:
                        FormatAssBalance1();
                        break;
                    case DataSetFormatType.AssDetail:
                        FormatAssDetail(dataSet.Select());
                        break;
                    case DataSetFormatType.AtypeAndAss:
                    case DataSetFormatType.ItemDetail:
                    case DataSetFormatType.DtypeDetail:
                    case DataSetFormatType.DetailOther:
                    case DataSetFormatType.ItemClassMulti:
                        FormatItemAtypeDetail(dataSet.Select());
                        break;
                    case DataSetFormatType.TwoSubtotal:
                        FormatTwoSubtotal();
                        break;
                    case DataSetFormatType.AtypeAssDetail:
                        // With only a first group column the rows go through the item and account
                        // detail layout per account, otherwise through the group-subtotal detail
                        // layout.
                        if (string.IsNullOrEmpty(assField2) && string.IsNullOrEmpty(assField3))
                            FormatAtypeAssDetail1();
                        else
                            FormatAtypeAssDetail2();
                        break;
                    case DataSetFormatType.AtypeAssSummary:
                        FormatAtypeAssSummary();
                        break;
                }
                //应该在最后加上
                resultSet.AcceptChanges();
                resultSet.EndLoadData();
            }

            /// <summary>
            /// When SetIniBalances asked for it, writes the first result row, 期初余额, with band 0
            /// balances. Its summed fields show band 2 when DisplayIniCalcFieldValue is set, are
            /// zeroed for Detail, and otherwise keep the row defaults. Currency rows from
            /// SetForeignIniBalance follow with their opening balances shown as magnitudes by this
            /// row's direction.
            /// </summary>
            private void DoSetIniBalance()
            {
            
                if (isNeedIniBalance)
                {
                    AppendResultSet();
                    resultSetNewRow[hejiPosition1] = "期初余额";
                    FormatDirectionAndBanlance1();
                    if (displayIniCalcFieldValue)
                    {
                        for (int i = 0; i < needCalcFields.Count; i++)
                            resultSetNewRow[needCalcFields[i]] = calcVariants[i + calcFieldCount * 2];
                    }
                    else if (formatType == DataSetFormatType.Detail)
                    {
                        for (int i = 0; i < needCalcFields.Count; i++)
                            resultSetNewRow[needCalcFields[i]] = 0;
                    }

                    if (isCalcForeignTotal && foreignYearTotal.Count > 0)
                    {
                        int iniM = (resultSetNewRow[directionField].ToString() == "贷") ? -1 : 1;
                        foreach (string key in foreignYearTotal.Keys)
                        {
                            AppendResultSet();
                            resultSetNewRow[hejiPosition1] = string.Format("  {0}", key);
                            resultSetNewRow[foreignDebitField] = 0;
                            resultSetNewRow[foreignLendField] = 0;
                            resultSetNewRow[foreignBalanceField] = iniM * foreignYearTotal[key][foreignBalanceField];
                        }
                    }
                }
            }

            /// <summary>
            /// 对数据进行排序
            /// </summary>
            /// <param name="fieldNames">排序字段的名字</param>
            public void SetSortFields(string fieldNames)
            {
                // Semicolons become commas and names are lowercased, so iPeriod;cDay gives
                // iperiod,cday; dataSet is then replaced by a sorted copy, so this must run before
                // DoFormat, and the layout methods rely on the sort to keep group and period rows
                // together.
                dataSet.DefaultView.Sort = fieldNames.ToLower().Replace(";", ",");
                dataSet = dataSet.DefaultView.ToTable(); 
            }

            /// <summary>
            /// 设置合计字段
            /// </summary>
            /// <param name="fieldNames">合计字段的名字</param>
            public void SetHejiDisplayFields(params string[] fieldNames)
            {
                // Values start empty and are filled from each detail row, so total rows repeat the
                // last row's display values. Fields set before are replaced.
                hejiDisplayFields.Clear();
                hejiDisplayValues.Clear();
                InitStringList(hejiDisplayFields, fieldNames.Length);
                InitStringList(hejiDisplayValues, fieldNames.Length);
                for (int i = 0; i < fieldNames.Length; i++)
                {
                    hejiDisplayFields[i] = fieldNames[i].ToLower();
                }
            }

            /// <summary>
            /// 统一分组字段
            /// </summary>
            /// <param name="fieldName">要汇总的字段名字</param>
            public void SetGroupFields(string fieldName)
            {
                SetGroupFields(fieldName, "");
            }

            /// <summary>
            /// 统一分组字段
            /// </summary>
            /// <param name="fieldName1">要汇总的字段名字1</param>
            /// <param name="fieldName2">要汇总的字段名字2</param>
            public void SetGroupFields(string fieldName1, string fieldName2)
            {
                 SetGroupFields(fieldName1, fieldName2, "");
            }

            /// <summary>
            /// 统一分组字段
            /// </summary>
            /// <param name="fieldName1">要汇总的字段名字1</param>
            /// <param name="fieldName2">要汇总的字段名字2</param>
            /// <param name="fieldName3">要汇总的字段名字3</param>
            public void SetGroupFields(string fieldName1, string fieldName2, string fieldName3)
            {
                // Group values are compared as strings between consecutive rows, so rows must be
                // sorted by these columns; an empty second or third name switches that level off.
                assField1 = fieldName1.ToLower();
                assField2 = fieldName2.ToLower();
                assField3 = fieldName3.ToLower();
                isUseSecAss = !string.IsNullOrEmpty(assField2);
                isUseThirdAss = !string.IsNullOrEmpty(assField3);
            }

            /// <summary>
            /// 设置是否是期初行字段
            /// </summary>
            /// <param name="fieldName">期初行字段名字</param>
            public void SetIniFlagField(string fieldName)
            {
                // Rows whose value in this column converts to 0 are treated as opening rows by the
                // layout methods.
                iniFlagField = fieldName.ToLower();
                isUseInitFlag = true;
            }

            /// <summary>
            /// 设置小计名字
            /// </summary>
            /// <param name="name">小计名</param>
            public void SetSubtotalName(string name)
            {
                SetSubtotalName(name, "");
            }

            /// <summary>
            /// 设置小计名字
            /// </summary>
            /// <param name="name1">小计名1</param>
            /// <param name="name2">小计名2</param>
            public void SetSubtotalName(string name1, string name2)
            {
                // Names are shown with 小计 appended and are lowercased like column names.
                subtotalName1 = name1.ToLower();
                subtotalName2 = name2.ToLower();
            }

            /// <summary>
            /// 设置科目字段
            /// </summary>
            /// <param name="codeField">科目代码字段</param>
            /// <param name="nameField">科目名字字段</param>
            public void SetAtypeField(string codeField, string nameField)
            {
                atypeCodeField = codeField.ToLower();
                atypeNameField = nameField.ToLower();
            }

            /// <summary>
            /// 是否需要格式化明细
            /// </summary>
            /// <param name="value"></param>
            public void SetIsUseDetail(bool value)
            {
                // False makes the balance types merge rows per group through FormatAssBalance2.
                isUseDetail = value;
            }

            /// <summary>
            /// 设置过滤条件（余额方向）
            /// </summary>
            /// <param name="value"></param>
            public void SetBalanceDirection(BalanceDirection value)
            {
                // ProcessBalance compares this with the direction shown on each row, 借 for Debit
                // and 贷 for Lend.
                balanceDirection = value;
            }

            /// <summary>
            /// 设置过滤条件（余额大小）
            /// </summary>
            /// <param name="minValue"></param>
            /// <param name="maxValue"></param>
            public void SetBalanceFilter(decimal? minValue, decimal? maxValue)
            {
                // A null argument leaves the earlier bound in place, so this method cannot remove
                // a bound once set.
                if (minValue != null)
                    minBalance = minValue;
                if (maxValue != null)
                    maxBalance = maxValue;
            }

            /// <summary>
            /// Display lists for the outer (1) and inner (2) subtotals of FormatTwoSubtotal; their
            /// values are refreshed from each row.
            /// </summary>
            public void SetSubtotalDislplayFields1(string[] fieldNames)
            {
                InitStringList(subTotalDisplayFields1, fieldNames.Length);
                InitStringList(subTotalDisplayValues1, fieldNames.Length);
                for (int i = 0; i < fieldNames.Length; i++)
                {
                    subTotalDisplayFields1[i] = fieldNames[i].ToLower();
                }
            }

            public void SetSubtotalDislplayFields2(string[] fieldNames)
            {
                InitStringList(subTotalDisplayFields2, fieldNames.Length);
                InitStringList(subTotalDisplayValues2, fieldNames.Length);
                for (int i = 0; i < fieldNames.Length; i++)
                {
                    subTotalDisplayFields2[i] = fieldNames[i].ToLower();
                }
            }

            public void SetEndFlagField(string name)
            {
                // Used by FormatDaily: rows whose value in this column converts to false do not
                // count toward the 合计 row.
                endField = name.ToLower();
            }

            public void SetIsCalcForeignTotal(bool value)
            {
                isCalcForeignTotal = value;
            }

            public void SetForeignFieldName(string name)
            {
                // Setting the currency column also turns on per-currency totals.
                foreignName = name.ToLower();
                isCalcForeignTotal = true;
            }

            /// <summary>
            /// These names are the inner keys of every per-currency map, so they must be set before
            /// SetForeignIniBalance.
            /// </summary>
            public void SetForeignCalcField(string debit, string lend, string balance)
            {
                foreignDebitField = debit.ToLower();
                foreignLendField = lend.ToLower();
                foreignBalanceField = balance.ToLower();
            }

            /// <summary>
            /// Each value list holds opening debit, lend and balance at indexes 0, 1 and 2. The
            /// year level gets all three; the day and month levels get only the balance, with debit
            /// and lend at 0, and only for currencies whose balance is nonzero, so other currencies
            /// join those levels at their first row.
            /// </summary>
            public void SetForeignIniBalance(Dictionary<string, List<decimal>> values)
            {
                foreach (string key in values.Keys)
                {
                    Dictionary<string, decimal> dayTotal = new Dictionary<string, decimal>();
                    dayTotal[foreignDebitField] = 0;
                    dayTotal[foreignLendField] = 0;
                    dayTotal[foreignBalanceField] = values[key][2];

                    Dictionary<string, decimal> periodTotal = new Dictionary<string, decimal>();
                    periodTotal[foreignDebitField] = 0;
                    periodTotal[foreignLendField] = 0;
                    periodTotal[foreignBalanceField] = values[key][2];

                    Dictionary<string, decimal> yearTotal = new Dictionary<string, decimal>();
                    yearTotal[foreignDebitField] = values[key][0];
                    yearTotal[foreignLendField] = values[key][1];
                    yearTotal[foreignBalanceField] = values[key][2];

                    if (values[key][2] != 0)
                    {
                        foreignDayTotal[key] = dayTotal;
                        foreignPeriodTotal[key] = periodTotal;
                    }
                    foreignYearTotal[key] = yearTotal;
                }
            }

            /// <summary>
            /// When true, the opening row shows the year-to-date sums given to SetIniBalances
            /// instead of zeros.
            /// </summary>
            public bool DisplayIniCalcFieldValue
            {
                get 
                {
                    return displayIniCalcFieldValue;
                }
                set
                {
                    displayIniCalcFieldValue = value;
                }
            }

            /// <summary>
            /// When true, FormatPeriodYear adds a year total after each month total.
            /// </summary>
            public bool DisplayYearTotal
            {
                get
                {
                    return displayYearTotal;
                }
                set
                {
                    displayYearTotal = value;
                }
            }

            /// <summary>
            /// For the Daily type, keeps balances from row to row in FormatDaily so each row's
            /// balance includes those above it.
            /// </summary>
            public bool DailyNeedBalanceDown
            {
                get
                {
                    return dailyNeedBalanceDown;
                }
                set
                {
                    dailyNeedBalanceDown = value;
                }
            }

        #region 公用方法
            /// <summary>
            /// Appends count entries to the list as it stands, so a list sized this way grows by
            /// count on every call.
            /// </summary>
            private void InitStringList(List<string> list, int count)
            {
                for (int i = 0; i < count; i++)
                    list.Add(string.Empty);
            }

            /// <summary>
            /// Appends count zeros to the list as it stands; the band layouts assume it starts
            /// empty.
            /// </summary>
            private void InitDecimalList(List<decimal> list, int count)
            {
                for (int i = 0; i < count; i++)
                    list.Add(0);
            }

            /// <summary>
            /// Creates a row with the column defaults, adds it to resultSet at once and makes it
            /// the current row; callers fill it afterwards, so rows appear in the order they were
            /// appended, not the order they are filled.
            /// </summary>
            private void AppendResultSet()
            {
                resultSetNewRow = resultSet.NewRow();
                resultSet.Rows.Add(resultSetNewRow);
            }
        #endregion
        }
}
