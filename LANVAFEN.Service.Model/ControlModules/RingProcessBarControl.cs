/*
 * Holds the bindable state of one ring progress bar: whether the ring shows, the message text, the
 * cycle progress value and the center color. These four notify through SetProperty, which fires
 * only when the new value differs. Index, Name and TagCurrentTagNo are plain properties.
 */
using Prism.Mvvm;
using System;

namespace LANVAFEN.Service.Model.ControlModules
{
    public class RingProcessBarControl : BindableBase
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

        public bool _roundVisiable;
        public bool RoundVisiable
        {
            get { return _roundVisiable; }
            set { SetProperty(ref _roundVisiable, value); }
        }

        /// <summary>
        /// 当前提示信息
        /// </summary>
        public string _currentText;
        public string CurrentText
        {
            get { return _currentText; }
            set { SetProperty(ref _currentText, value); }
        }

        /// <summary>
        /// 当前循环进度值
        /// </summary>
        public double _currentCycleValue;
        public double CurrentCycleValue
        {
            get { return _currentCycleValue; }
            set { SetProperty(ref _currentCycleValue, value); }
        }

        /// <summary>
        /// 中心颜色
        /// </summary>
        public string _centerColor;
        public string CenterColor
        {
            get { return _centerColor; }
            set { SetProperty(ref _centerColor, value); }
        }

        /// <summary>
        /// A new bar starts hidden, with empty text and color and progress 0. Since the setters
        /// compare against the field defaults, only the two empty strings actually raise
        /// PropertyChanged here.
        /// </summary>
        public RingProcessBarControl()
        {
            RoundVisiable = false;
            CurrentText = string.Empty;
            CurrentCycleValue = 0;
            CenterColor = string.Empty;
        }
    }
}
