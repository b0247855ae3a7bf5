/*
 * Collects double samples in a list and reports their mean and standard deviation, computing both
 * only when they are read. addMeasure appends a value and marks the results as stale. The first
 * read of mean or dev after that runs recalc once, which caches both results and clears the mark,
 * so later reads cost nothing. The nested list type does the arithmetic, with range overloads that
 * sum over indices from start up to, but not including, end.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Common
{
    /// <summary>
    /// <para>
    /// Calculates mean and standard deviation.
    /// </para>
    /// <para>
    /// Usage:
    /// </para>
    /// <para>
    /// 1. Call <see cref="addMeasure"/> to add measurement/value.
    /// </para>
    /// <para>
    /// 2. Use <see cref="mean"/> and <see cref="dev"/>.
    /// </para>
    /// </summary>
    public class Statistical
    {
        /// <summary>
        /// Stale mark: every addMeasure sets it and only recalc clears it, so the cached fields
        /// hold current results exactly while it is false.
        /// </summary>
        bool changed = false;
        StatisticalArray values = new StatisticalArray();

        /// <summary>
        /// Add value/meansurment.
        /// </summary>
        /// <param name="value">Added value.</param>
        public void addMeasure(double value)
        {
            values.Add(value);
            changed = true;
        }

        /// <summary>
        /// Both caches are set to NaN first, so with no samples mean and dev read as NaN rather
        /// than the zero StatisticalArray.Mean returns for an empty list.
        /// </summary>
        private void recalc()
        {
            cached_mean = double.NaN;
            cached_dev = double.NaN;
            changed = false;
            if (values.Count == 0)
                return;
            cached_mean = values.Mean();
            // The mean is computed once and passed in, and start is 0, so the divisor is the full
            // count; e.g. 2, 4, 6 give mean 4, squared distances 4 + 0 + 4 = 8, variance 8/3 and
            // dev about 1.63.
            cached_dev = values.StandardDeviation(cached_mean, 0, values.Count);
        }

        double cached_mean = double.NaN;

        /// <summary>
        /// Return mean.
        /// </summary>
        public double mean
        {
            get
            {
                if (changed) recalc();
                return cached_mean;
            }
        }

        double cached_dev = double.NaN;

        /// <summary>
        /// Return standard deviation.
        /// </summary>
        public double dev
        {
            get
            {
                if (changed) recalc();
                return cached_dev;
            }
        }

        public override string ToString()
        {
            // Both values are rounded to one decimal, e.g. mean 4 and dev 1.633 print as "4.0 +-
            // 1.6".
            return string.Format("{0:0.0} +- {1:0.0}", mean, dev);
        }

        /// <summary>
        /// Distance of value from the mean, measured in deviations; e.g. value 7 with mean 4 and
        /// dev 1.5 gives 2.
        /// </summary>
        public double Discordancy(double value)
        {
            return Math.Abs(value - this.mean) / dev;
        }

        public int sample_count { get { return values.Count; } }

        /// <summary>
        /// Range overloads take end as exclusive, so end - start is the number of elements summed,
        /// e.g. Mean(1, 3) averages items 1 and 2.
        /// </summary>
        internal class StatisticalArray : List<double>
        {
            public double Mean()
            {
                return this.Count == 0 ? 0 : Mean(0, this.Count);
            }

            public double Mean(int start, int end)
            {
                double sum = 0;

                for (int i = start; i < end; i++)
                {
                    sum += this[i];
                }

                return sum / (end - start);
            }

            public double Variance()
            {
                return Variance(Mean(), 0, this.Count);
            }

            public double Variance(double mean)
            {
                return Variance(mean, 0, this.Count);
            }

            public double Variance(double mean, int start, int end)
            {
                double variance = 0;

                for (int i = start; i < end; i++)
                {
                    variance += Math.Pow(this[i] - mean, 2);
                }

                int n = (end - start);
                if (start > 0) n -= 1;

                return variance / n;
            }

            public double StandardDeviation()
            {
                return this.Count == 0 ? 0 : StandardDeviation(0, this.Count);
            }

            public double StandardDeviation(int start, int end)
            {
                double mean = Mean(start, end);
                return StandardDeviation(mean, start, end);
            }

            public double StandardDeviation(double mean, int start, int end)
            {
                double variance = Variance(mean, start, end);
                return Math.Sqrt(variance);
            }
        }
    }
}
