/*
 * Derives the blank titration volume from repeated blank runs and the titrant concentration from
 * calibration runs, returning both through out parameters. The blank routine trims its list
 * recursively and passes each level's average through the shared temp buffer.
 */
using LANVAFEN.Service.Model.Dao;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LANVAFEN.Service.Common.Calculate
{
    /// <summary>
    /// 空白值与标定浓度计算
    /// </summary>
    public static class SampleCalculate
    {
        private static readonly double[] temp = new double[50];
        public static int tempCount = 0;

        /// <summary>
        /// 空白体积V0：去掉达到最大体积的值，极差大于0.8时去掉最小值，取平均
        /// </summary>
        public static void GeBlankTaskResult(List<EquipmentTask> noneTasks, double maxVolume, out double blankValue)
        {
            if (noneTasks?.Count > 1)
            {
                double noneMaxValue = noneTasks.Max(item => item.Amount);
                double noneMinValue = noneTasks.Min(item => item.Amount);

                if (noneMaxValue >= maxVolume)
                {
                    // Filters by value, so every run equal to the maximum goes at once. When all
                    // runs equal it, the next level gets an empty list and yields 0.
                    GeBlankTaskResult(noneTasks.Where(item => !(item.Amount == noneMaxValue)).ToList(), maxVolume, out blankValue);
                }
                else if ((noneMaxValue - noneMinValue) > 0.8)
                {
                    GeBlankTaskResult(noneTasks.Where(item => !(item.Amount == noneMinValue)).ToList(), maxVolume, out blankValue);
                }
                // Each level writes after its recursive call returns, so the innermost level fills
                // the lowest slot, and temp[0] holds that average only if tempCount was 0 on
                // entry. Example with amounts 5.0, 5.5 and 6.5 and maxVolume 10: 5.0 is dropped,
                // then 5.5, and 6.5 lands in temp[0] and is returned.
                temp[tempCount++] = Math.Round(noneTasks.Average(item => item.Amount), 2);
                blankValue = temp[0];
            }
            else
            {
                var noneTask = noneTasks?.FirstOrDefault();
                temp[tempCount++] = noneTask != null && noneTask.Amount >= maxVolume ? 0 : Math.Round(noneTask?.Amount ?? 0, 2);
                blankValue = temp[0];
            }
        }

        /// <summary>
        /// 标定：去掉达到最大体积的值后取平均体积V，全部超限时取最大体积；
        /// 5.00 ml 重铬酸钾(高 0.250 / 低 0.0250 mol/L)，滴定液浓度 T = 1.25 / V 或 0.125 / V
        /// </summary>
        public static void GetBDTaskResult(List<EquipmentTask> bdTasks, double maxVolume, string level, out double bdValue)
        {
            double volume = 0;
            if (bdTasks != null && bdTasks.Any())
            {
                var inRange = bdTasks.Where(item => item.Amount < maxVolume).ToList();
                volume = inRange.Count == 0 ? Math.Round(maxVolume, 2) : Math.Round(inRange.Average(item => item.Amount), 2);
            }
            // Example: "High" with an average of 25.00 gives 1.25 / 25 = 0.05. Any other level
            // uses 0.125, and no runs give 0.
            bdValue = volume > 0 ? (level == "High" ? 1.25 : 0.125) / volume : 0;
        }
    }
}
