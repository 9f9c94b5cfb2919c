/*
 * Recomputes stock cost for a list of materials while showing progress. Initialize loads the
 * materials for the PTypeId page parameter through CommonCostCalcAction. It returns early,
 * skipping base initialization, when the account is not formal or the list is empty. On load, a
 * 200 ms timer animates the hint text while CalcEachPtype works through the list one item at a
 * time. Each item starts only from the callback of the previous CalculateCost call, and the form
 * closes after the last. Closing stops the timer and calls DoClose on the calculator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Common;
using CommonServer.CostCalculate.Proxy;
using ClientCommonLibrary.Common;

namespace CommonClient.CostCalculate
{
    public class ReportCostCalculateAction
           : PageAction<ReportCostCalculateForm, ReportCostCalculateServiceProxy>
    {
        private const int MOVE = 0;     //调拨单象限             
        private const int SINGLE = 3;   //单品的象限
        private const int MONTH = 4;    //月成本象限

        //需要计算的物料类表
        IList FPtypelist = new HashObjectList();
        CommonCostCalcAction calc = new CommonCostCalcAction(true,null);
        DispatcherTimer timer = new DispatcherTimer() { Interval = new TimeSpan(0, 0, 0, 0, 200) };

        public ReportCostCalculateAction(ReportCostCalculateForm form)
            : base(form)
        {
        }

        public ReportCostCalculateAction() : base()
        {

        }

        protected override ReportCostCalculateForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<ReportCostCalculateForm>("CostCalculate/ReportCostCalculate.gaml");
        }

        /// <summary>
        /// 初始化方法
        /// </summary>
        public override void Initialize()
        {
            //免费版不需要计算
            if (!VersionSystem.AccountFormally)
                return;
            
            // Without a PTypeId parameter, the string "00000" is passed to GetPtypeForCalc.
            string ptypeIds = PageParams.GetValue<string>("PTypeId", "00000");
            FPtypelist = calc.GetPtypeForCalc(ptypeIds);
            if (FPtypelist.Count <= 0)
                return;            
            base.Initialize();
        }

        #region 事件

        /// <summary>
        ///执行计算
        /// </summary>
        internal void DoLoaded(object sender, EventArgs e)
        {
            CalcCost();
        }

        /// <summary>
        ///开始计算成本
        /// </summary>
        private void CalcCost()
        {
            // Tick is attached on load, so the hint animation starts with the calculation;
            // reaching the end of the list and DoClosing both stop the timer.
            this.timer.Tick += this.timer_Tick;
            this.timer.Start();
            CostClaculate();
        }

        public void CostClaculate()
        {
            // The maximum is at least 1, so the bar has a range even for an empty list. An empty
            // list is shown as 100% and closes the form at once.
            this.Form.pbPtype.Maximum = FPtypelist.Count <= 0 ? 1 : FPtypelist.Count;
            this.Form.pbPtype.Minimum = 0;
            this.Form.pbPtype.Value = 0;
            if (FPtypelist.Count <= 0)
            {
                this.Form.pbPtype.Value = this.Form.pbPtype.Maximum;
                this.Form.lblPercent.Text = "100%";
                this.Form.Close();
            }
            else
                CalcEachPtype(0);
        }

        /// <summary>
        /// 计算商品
        /// </summary>
        /// <param name="Index"></param>
        private void CalcEachPtype(int Index)
        {
            // Index equal to Count means every item has been calculated; a finished run stops the
            // timer and closes the form here.
            if (Index == FPtypelist.Count)
            {
                this.timer.Stop();
                this.Form.Close();
                return;
            }
            int lastindex = 0;
            //计算当前品,每循环到一个商品调用，进行计算
            HashObject ret = FPtypelist[Index] as HashObject;
            // Items run in sequence: the next CalcEachPtype call is made from this callback, so a
            // second CalculateCost never starts before the previous one has called back.
            calc.CalculateCost(ret, 0, out lastindex, delegate(bool IsSuccessed)
            {
                ProgressBarStep();
                CalcEachPtype(Index + 1);
            });
        }

        /// <summary>
        /// 进度条走一次
        /// </summary>
        private void ProgressBarStep()
        {
            // Value is capped at Maximum, so extra steps leave the bar full. The label shows Value
            // over Maximum as a percentage, converted through AppUtils.ToInt32.
            if (this.Form.pbPtype.Value < this.Form.pbPtype.Maximum)
                this.Form.pbPtype.Value = this.Form.pbPtype.Value + 1;
            else
                this.Form.pbPtype.Value = this.Form.pbPtype.Maximum;
            this.Form.lblPercent.Text = AppUtils.ToInt32(this.Form.pbPtype.Value / this.Form.pbPtype.Maximum * 100).ToString() + "%";
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            try
            {
                // The text starts as the 4-character 正在计算 and gains one dot per tick. Once it
                // reaches 14 characters (ten dots), the next tick resets it, so one cycle is 11
                // ticks, about 2.2 s.
                if (this.Form.lblHint.Text == "" || this.Form.lblHint.Text.Length >= 14)
                {
                    this.Form.lblHint.Text = "正在计算";
                }
                else
                {
                    this.Form.lblHint.Text += ".";
                }
            }
            catch(Exception )
            {
                // Any exception while updating the label stops the animation, so it is not raised
                // again on each later tick.
                this.timer.Stop();
            }
        }
        #endregion

        internal void DoClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs on any close of the form, including the Close calls made when the list is
            // finished or empty.
            this.timer.Stop();
            this.calc.DoClose();
        }
    }
}
