/*
 * Carries one titration reading, a count with its volume and balance, built either empty or from
 * all three values.
 */
namespace LANVAFEN.Service.Model.EventArgs
{
    /// <summary>
    /// 滴定值参数
    /// </summary>
    public class TitrationValueArgs
    {
        /// <summary>
        /// 计数
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// 体积
        /// </summary>
        public double Volume { get; set; }

        /// <summary>
        /// 平衡
        /// </summary>
        public double Balance { get; set; }

        /// <summary>
        /// Leaves all three values at zero, the same as their defaults.
        /// </summary>
        public TitrationValueArgs()
        {
            Count = 0;
            Volume = 0;
            Balance = 0;
        }

        /// <summary>
        /// Sets the count, volume and balance in one call, stored exactly as given.
        /// </summary>
        public TitrationValueArgs(int count, double volume, double balance)
        {
            Count = count;
            Volume = volume;
            Balance = balance;
        }
    }
}
