/*
 * Carries the settings for one device read or write: a type name, a WriteWay, a distance, free
 * Reserve data, and mode and read-way strings.
 */
namespace LANVAFEN.Service.Model.Control
{
    /// <summary>
    /// 设备读写参数
    /// </summary>
    public class PortArgs
    {
        public string TypeName { get; set; }

        public WriteWay WriteWay { get; set; }

        public long Distance { get; set; }

        public object Reserve { get; set; }

        /// <summary>
        /// Auto/Manul
        /// </summary>
        public string ManualOrAuto { get; set; }

        /// <summary>
        /// OriginalPosition/Judge
        /// </summary>
        public string ReadWay { get; set; }
    }

    /// <summary>
    /// 写入方式
    /// </summary>
    public enum WriteWay
    {
        /// <summary>
        /// Members are numbered implicitly from 0 in order, so _0手动 is 1 and _1自动 is 2. The digit
        /// in a name is not its value, and inserting or moving a member renumbers every later one.
        /// </summary>
        None,
        _0手动,
        _1自动,
        _1普通写,
        _2回原点,
        _7设置速度,
        Speed,
        AcSpeed,
        DeSpeed,
        Input,
        MoveAuto,
        SettingSpeed,
        SettingAcSpeed,
        SettingDeSpeed,
        GoBack,
        LiftingStartStir,
        Motor,
        MotorForward,
        OpenDianCurrent,
        ShutDownCurrent,
        OpenCmd,
        StopCmd,
        ResetValveCmd,
        SetValveCmd,
        SetLowConcentrationCmd,
        SetHighConcentrationCmd,
        TitrationCmd,
        SevenCoil,
        QuickMove,
        RelativeMove,
        ShortMoveNegative,
        Stop,
    }
}
