namespace LANVAFEN.Service.Model.EventArgs
{
    /// <summary>
    /// 读取温度参数
    /// </summary>
    public class ReadTemperatureArgs
    {
        /// <summary>
        /// 设置温度
        /// </summary>
        public double SettingTemperature { get; set; }

        /// <summary>
        /// 当前温度
        /// </summary>
        public double CurrentTemperature { get; set; }
    }
}
