/*
 * A packing list in table wavekey that tracks how many of its items are finished out of the total,
 * together with its state.
 */
using LANVAFEN.Service.Model.Enums;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LANVAFEN.Service.Model.Dao
{
    /// <summary>
    /// 装箱单
    /// </summary>
    [Table("wavekey")]
    public class Wavekey
    {
        /// <summary>
        /// 自增键
        /// </summary>
        [Key]
        public int SerialKey { get; set; }

        /// <summary>
        /// 装箱单号
        /// </summary>
        public string WaveKey { get; set; }

        /// <summary>
        /// 装箱单完成数量
        /// </summary>
        public int FinishValue { get; set; }

        /// <summary>
        /// 装箱单总数量
        /// </summary>
        public int TotalValue { get; set; }

        /// <summary>
        /// 装箱单状态
        /// </summary>
        public WavekeyState State { get; set; }

        /// <summary>
        /// A new list starts with the placeholder number "None", zero finished out of zero total,
        /// and the Doing state until a caller fills it in.
        /// </summary>
        public Wavekey()
        {
            WaveKey = "None";
            FinishValue = 0;
            TotalValue = 0;
            // New lists count as in progress, not done.
            State = WavekeyState.Doing;
        }
    }
}
