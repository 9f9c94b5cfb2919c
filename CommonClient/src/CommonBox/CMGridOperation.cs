/*
 * Keeps dialog state for whichever XWGrid is active, so reopening the filter or locate dialog for
 * the same grid starts from what was left last time. Filter data and locate parameters are cached
 * in two HashObjects keyed by the grid's Name. The constructor or SetActiveGrid chooses the grid
 * that ShowFilterForm, ShowLocateForm and RefreshTargetGrid act on. Each of these three methods
 * does nothing while that grid is null. Grids with the same Name share one cache entry.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using Carpa.Collections;

namespace CommonClient.CommonBox
{
    /// <summary>
    /// 标准公用Grid相关操作
    /// </summary>
    public class CMGridOperation
    {
        #region 变量定义

        private XWGrid TargetGrid;
        /// <summary>
        /// Locate dialog parameters per grid Name, stored as clones of the dialog's PageParams.
        /// </summary>
        private HashObject SaveLocateGridInfo = new HashObject();
        /// <summary>
        /// Filter dialog "GridData" list per grid Name; ClearFilterData removes one entry here and
        /// leaves the locate cache as it is.
        /// </summary>
        private HashObject SaveFilterGridInfo = new HashObject();
        #endregion

        #region 公开方法

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="targetGrid">操作的目标Grid</param>
        public CMGridOperation(XWGrid targetGrid)
        {
            TargetGrid = targetGrid;
        }

        /// <summary>
        /// 设置当前活动的Grid
        /// </summary>
        /// <param name="targetGrid">当前活动的Gird</param>
        public void SetActiveGrid(XWGrid targetGrid)
        {
            TargetGrid = targetGrid;
        }

        /// <summary>
        /// 清除当前Grid过滤器缓存
        /// </summary>
        /// <param name="targetGrid">当前的Gird</param>
        public void ClearFilterData(XWGrid targetGrid)
        {
            if (SaveFilterGridInfo.ContainsKey(targetGrid.Name))
                SaveFilterGridInfo.Remove(targetGrid.Name);
        }

        /// <summary>
        /// 弹出过滤条件窗体
        /// </summary>
        /// <param name="FilterAction">操作过滤条件后需要进行的操作(true表示成功操作后要进行的操作，false表示取消操作后进行的操作)</param>
        public void ShowFilterForm(Action<bool> FilterAction)
        {
            if (TargetGrid != null)
            {
                // Filtering is offered only for grids with a pager; for other grids no dialog
                // opens and FilterAction is not called.
                if (TargetGrid.HasPager)
                {
                    GridFilterAction mGridFilter = new GridFilterAction(this.TargetGrid);
                    mGridFilter.PageParams["GridData"] = SaveFilterGridInfo.GetValue<System.Collections.IList>(TargetGrid.Name);
                    //打开窗体
                    mGridFilter.ExecuteModal();
                    // The handler reads TargetGrid when the form closes, so the returned list is
                    // stored under the Name of whichever grid is active at that moment.
                    mGridFilter.Form.Closed += (s, e) =>
                        {
                            SaveFilterGridInfo[TargetGrid.Name] = mGridFilter.PageParams.GetValue<System.Collections.IList>("GridData");
                        };
                    mGridFilter.Form.Ok += (s, e) =>
                    {
                        FilterAction(true);
                    };
                    mGridFilter.Form.Cancel += (s, e) =>
                    {
                        FilterAction(false);
                    };
                }
            }
        }

        /// <summary>
        /// 弹出定位窗体
        /// </summary>
        public void ShowLocateForm()
        {
            if (TargetGrid != null)
            {
                GridLocateAction mGridLocate = new GridLocateAction(this.TargetGrid);
                // PageParams is replaced outright by whatever was last saved for this grid, if anything.
                if (SaveLocateGridInfo.ContainsKey(TargetGrid.Name))
                    mGridLocate.PageParams = SaveLocateGridInfo.GetValue<IHashObject>(TargetGrid.Name);
                //打开窗体
                mGridLocate.ExecuteModal();
                mGridLocate.Form.Closed += (s, e) =>
                    {
                        // The clone, not the dialog's own PageParams object, is what gets cached
                        // for the next ShowLocateForm.
                        SaveLocateGridInfo[TargetGrid.Name] = mGridLocate.PageParams.Clone();
                    };
            }
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public void RefreshTargetGrid()
        {
            if (TargetGrid != null)
            {
                // Only paged grids are refreshed, through their Pager; other grids are left alone.
                if (TargetGrid.HasPager)
                {
                    TargetGrid.Pager.Refresh();
                }
            }
        }

        #endregion
    }
}
