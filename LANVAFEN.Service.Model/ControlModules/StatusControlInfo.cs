/*
 * Holds the bindable state of one status indicator light: its index, key, title, current text and
 * background color. Only CurrentTextText and BackColor notify through SetProperty. TagNameText is
 * a plain property, so a change made after binding does not reach the view.
 */
using Prism.Mvvm;
using System;

namespace LANVAFEN.Service.Model.ControlModules
{
    /// <summary>
    /// 状态指示灯控件
    /// </summary>
    public class StatusControlInfo : BindableBase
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

        /// <summary>
        /// 当前资料提示
        /// </summary>
        public string _currentTextText;

        public string CurrentTextText
        {
            get { return _currentTextText; }
            set { SetProperty(ref _currentTextText, value); }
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
        /// Both texts start with the same fixed string until replaced, and BackColor stays null.
        /// </summary>
        public StatusControlInfo()
        {
            CurrentTextText = "32423424";
            TagNameText = "32423424";
        }

    }
}
