using LANVAFEN.Service.Model.CRUDModules;

namespace LANVAFEN.Service.Model.MethodArgs
{
    /// <summary>
    /// 滴定参数
    /// </summary>
    public class TitrationArg
    {
        /// <summary>
        /// 滴定范围
        /// </summary>
        public double RangeValue { get; set; }

        /// <summary>
        /// [滴定1前等待时长]:滴定1前要等待的时间
        /// </summary>
        public int BeforeWaitTime { get; set; }

        /// <summary>
        /// 判断是否到达30s持续次数
        /// </summary>
        public int ArriveCheckCount { get; set; }

        /// <summary>
        /// 间隔时间(滴定结束到下次滴定开始)
        /// </summary>
        public int IntervalTime { get; set; }

        /// <summary>
        /// 最大加液量
        /// 如果滴定过程值达到最大加液量，可判定滴定结束
        /// </summary>
        public double MaxDropVolume { get; set; }

        /// <summary>
        /// 液体数量(滴)
        /// </summary>
        public double LiquidAmount { get; set; }

        /// <summary>
        /// 泵容量(L)
        /// </summary>
        public double PumpCapacity { get; set; }

        /// <summary>
        /// 转换值比例(毫升)
        /// </summary>
        public double LiquidConvertRatio { get; set; }

        /// <summary>
        /// 获取图片所需的范围值
        /// </summary>
        public int CameraRange { get; set; }

        /// <summary>
        /// 快速判定
        /// </summary>
        public bool WhetherQuicklyTitration { get; set; }

        /// <summary>
        /// 快速判定值
        /// </summary>
        public double QuicklyTitrationValue { get; set; }

        /// <summary>
        /// 防爆相机参数
        /// </summary>
        public CameraValue explosion { get; set; }
    }
}
