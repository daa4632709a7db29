namespace LANVAFEN.Service.Model.Control
{
    /// <summary>
    /// Speed, acceleration and deceleration are kept as separate integers for one node, and NodeId
    /// is the key that selects which node the values apply to.
    /// </summary>
    public class MotorSpeed
    {
        /// <summary>
        /// 选择的节点Id
        /// </summary>
        public string NodeId { get; set; }

        /// <summary>
        /// 节点名称
        /// </summary>
        public string NodeName { get; set; }

        /// <summary>
        /// 设置速度
        /// </summary>
        public int Speed { get; set; }

        /// <summary>
        /// 设置加速度
        /// </summary>
        public int AcSpeed { get; set; }

        /// <summary>
        /// 设置减速度
        /// </summary>
        public int DeSpeed { get; set; }

        /// <summary>
        /// 节点描述
        /// </summary>
        public string Description { get; set; }
    }
}
