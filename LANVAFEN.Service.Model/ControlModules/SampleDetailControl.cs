/*
 * Holds the bindable display state of one sample slot: an info line, a tag brush, the volume, the
 * detection result and the result color. All of these except the brush are text. They notify
 * through SetProperty, while Index, Name and TagCurrentTagNo are plain properties.
 */
using Prism.Mvvm;
using System;
using System.Windows.Media;

namespace LANVAFEN.Service.Model.ControlModules
{
    public class SampleDetailControl : BindableBase
    {
        /// <summary>
        /// 展示的对象序号
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 对象的Key 唯一
        /// </summary>
        public string Name { get; set; }

        public string TagCurrentTagNo { get; set; }

        /// <summary>
        /// 当前提示信息
        /// </summary>
        public string _sampleDetailInfo;
        public string SampleDetailInfo
        {
            get { return _sampleDetailInfo; }
            set { SetProperty(ref _sampleDetailInfo, value); }
        }

        public SolidColorBrush _sampleTagColor;
        public SolidColorBrush SampleTagColor
        {
            get { return _sampleTagColor; }
            set
            {
                SetProperty(ref _sampleTagColor, value);
                // Freezing makes the brush immutable and usable from other threads, so a later
                // color change must assign a new brush rather than edit this one.
                _sampleTagColor.Freeze();//冻结 性能更佳
            }
        }

        public string _sampleVolume;

        /// <summary>
        /// 样品体积
        /// </summary>
        public string SampleVolume
        {
            get => _sampleVolume;
            set { SetProperty(ref _sampleVolume, value); }
        }

        public string _sampleResult;

        /// <summary>
        /// 样品检出结果
        /// </summary>
        public string SampleResult
        {
            get => _sampleResult;
            set { SetProperty(ref _sampleResult, value); }
        }

        public string _sampleResultColor;
        public string SampleResultColor
        {
            get => _sampleResultColor;
            set { SetProperty(ref _sampleResultColor, value); }
        }

        /// <summary>
        /// Volume and result start as the text "0" and the result color as black, "#000000"; the
        /// tag brush stays null until assigned.
        /// </summary>
        public SampleDetailControl()
        {
            SampleDetailInfo = string.Empty;
            SampleVolume = "0";
            SampleResult = "0";
            SampleResultColor = "#000000";
        }
    }
}
