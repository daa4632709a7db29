/*
 * Holds one row of table camera2_value, the explosion-proof camera settings, shown as an editable
 * grid whose column headers carry the expected value ranges.
 */
using Panuon.UI.Silver.Core;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LANVAFEN.Service.Model.CRUDModules
{
    /// <summary>
    /// 防爆相机参数
    /// </summary>
    [Table("camera2_value")]
    public class Camera2Value
    {
        /// <summary>
        /// Primary key, kept out of the grid.
        /// </summary>
        [Key, IgnoreColumn]
        public int SerialKey { get; set; }

        /// <summary>
        /// The ranges in the headers are label text only; nothing in this type clamps or checks the
        /// values.
        /// </summary>
        [ColumnWidth("0.9*"), DisplayName("亮度(50-200)")]
        public int Brightness { get; set; }

        [ColumnWidth("1*"), DisplayName("对比度(0-255)")]
        public int Contrast { get; set; }

        [ColumnWidth("1*"), DisplayName("饱和度0-255")]
        public int Saturation { get; set; }

        /// <summary>
        /// This header reads 0-10000, where CameraValue's reads 0-9990.
        /// </summary>
        [ColumnWidth("1.1*"), DisplayName("白平衡0-10000")]
        public int WhiteBalance { get; set; }

        [ColumnWidth("0.9*"), DisplayName("锐度(0-255)")]
        public int Sharpness { get; set; }

        [ColumnWidth("0.9*"), DisplayName("增益(0-255)")]
        public int Gain { get; set; }
    }
}
