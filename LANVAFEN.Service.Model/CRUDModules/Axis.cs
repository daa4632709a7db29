namespace LANVAFEN.Service.Model.CRUDModules
{
    /// <summary>
    /// 匹配行坐标
    /// </summary>
    public record Axis
    {
        /// <summary>
        ///  X
        /// </summary>
        public double LocationX { get; set; }

        /// <summary>
        /// Y
        /// </summary>
        public double LocationY { get; set; }

        /// <summary>
        /// 移动滑台轴
        /// </summary>
        public double LocationZ { get; set; }

        /// <summary>
        /// 转动轴
        /// </summary>
        public double LocationT { get; set; }
    }
}
