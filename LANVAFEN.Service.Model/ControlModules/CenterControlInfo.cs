/*
 * Holds the display state of one ring-style center control for WPF binding. CenterText and
 * BackColor raise change notifications through Prism's SetProperty, so views update when they are
 * set. Index, ControlName and TagNameText are plain properties that notify nothing, so set them
 * before binding.
 */
using Prism.Mvvm;
using System;

namespace LANVAFEN.Service.Model.ControlModules
{
    /// <summary>
    /// 动画圆环控件
    /// </summary>
    public class CenterControlInfo : BindableBase
    {
        /// <summary>
        /// 展示的对象序号
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 对象的Key 唯一
        /// </summary>
        public string ControlName { get; set; }

        /// <summary>
        /// 标题名称
        /// </summary>
        public string TagNameText { get; set; }

        public string _centerText;

        public string CenterText
        {
            get { return _centerText; }
            set { SetProperty(ref _centerText, value); }
        }

        /// <summary>
        /// 背景颜色 
        /// </summary>
        public string _backColor;
        public string BackColor
        {
            get { return _backColor; }
            set { SetProperty(ref _backColor, value); }
        }

        /// <summary>
        /// BackColor is not set here and stays null until assigned.
        /// </summary>
        public CenterControlInfo()
        {
            CenterText = string.Empty;
        }
    }
}
