/*
 * Holds the grouping state for series that share a combine mode. A CombinedSeries gathers its
 * series and CombineGroup entries, each group holds CombineStack entries, and each stack keeps
 * separate positive and negative sums plus its points.
 */
using System;
using System.Collections.Generic;
using Telerik.WinControls.UI;

namespace Telerik.Charting
{
    class CombinedSeries
    {
        public Type SeriesType;
        public ChartSeriesCombineMode CombineMode;
        public int CombineIndex;
        public AxisModel StackAxis;
        public List<ChartSeriesModel> Series = new List<ChartSeriesModel>();
        public List<CombineGroup> Groups = new List<CombineGroup>();
        public AxisModel StackValueAxis;
    }

    class CombineGroup
    {
        public object Key;
        public void ProcessPoint(DataPoint point)
        {
            object parent = point.parent;
        }
        public List<CombineStack> Stacks = new List<CombineStack>();
        /// <summary>
        /// Cluster mode always gets a fresh stack, so clustered series never share one. Other modes
        /// reuse the first stack whose Key equals the series' StackGroupKey, and object.Equals lets
        /// two null keys match.
        /// </summary>
        public CombineStack GetStack(ISupportCombineMode series)
        {
            if (series.CombineMode == ChartSeriesCombineMode.Cluster)
            {
                return CreateNewStack(series);
            }
            object key = series.StackGroupKey;

            foreach (CombineStack combineStack in Stacks)
            {
                if (object.Equals(combineStack.Key, key))
                {
                    return combineStack;
                }
            }
            return CreateNewStack(series);
        }

        /// <summary>
        /// The new stack is appended to Stacks, so a later non-cluster series with the same key
        /// finds it.
        /// </summary>
        private CombineStack CreateNewStack(ISupportCombineMode series)
        {
            CombineStack result = new CombineStack();
            result.SeriesModel = series;
            result.Key = series.StackGroupKey;
            this.Stacks.Add(result);
            return result;
        }
    }

    class CombineStack
    {
        public object Key;
        public double PositiveSum;
        public double NegativeSum;
        public ISupportCombineMode SeriesModel;
        public List<DataPoint> Points = new List<DataPoint>();
    }
}
