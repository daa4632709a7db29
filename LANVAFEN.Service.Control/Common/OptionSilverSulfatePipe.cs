/*
 * Holds a silver sulfate pipe position for the lifetime of the object. The constructor calls
 * Start(position) on the storage operation named SilverSulfatePipe, and Dispose calls Stop; each
 * repeats until the call returns true, so both block for as long as the call keeps failing. Inside
 * a using block, Stop runs even when the body returns or throws.
 */
using LANVAFEN.Service.Control.Interface;
using LANVAFEN.Service.Control.PortOperate;
using System;

namespace LANVAFEN.Service.Control.Common
{
    /// <summary>
    /// 硫酸银管的选择和释放
    /// </summary>
    public class OptionSilverSulfatePipe : IDisposable
    {
        /// <summary>
        /// 需要占用的管道的位置
        /// </summary>
        private readonly string Position;
        /// <summary>
        /// 需要控制的管道的名称
        /// </summary>
        private const string OpName = "SilverSulfatePipe";
        public OptionSilverSulfatePipe(string position)
        {
            this.Position = position;
            bool writRes;
            do
            {
                writRes = DataCentre.GetStorageContent.Factory(OpName).Start(Position);
            } while (!writRes);
        }

        /// <summary>
        /// 释放管道的占用信息
        /// </summary>
        public void Dispose()
        {
            bool writRes;
            do
            {
                writRes = DataCentre.GetStorageContent.Factory(OpName).Stop(Position);
            } while (!writRes);
        }
    }
}
