/*
 * Pairs a WebCamera with a ColorDataGraber; both are set once in the constructor and cannot be
 * replaced.
 */
using LANVAFEN.Service.Common.Camera;

namespace LANVAFEN.Service.Common.Model
{
    /// <summary>
    /// 滴定相机及其采集器
    /// </summary>
    public class LiquidDropArgs
    {
        public LiquidDropArgs(WebCamera camera, ColorDataGraber graber)
        {
            Camera = camera;
            Graber = graber;
        }

        public WebCamera Camera { get; }

        public ColorDataGraber Graber { get; }
    }
}
