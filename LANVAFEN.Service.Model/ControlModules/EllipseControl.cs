/*
 * Describes one ellipse for binding: its index, key name, stroke and fill. Only Fill raises change
 * notification via SetProperty, so runtime recoloring works through Fill. Changes to Stroke or
 * StrokeThickness made after binding do not reach the view.
 */
using Prism.Mvvm;
using System;

namespace LANVAFEN.Service.Model.ControlModules
{
    public class EllipseControl: BindableBase
    {
        /// <summary>
        /// 展示的对象序号
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 对象的Key 唯一
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 椭圆边框颜色
        /// </summary>
        public string Stroke { get; set; }


        /// <summary>
        /// 椭圆边框粗细
        /// </summary>
        public double StrokeThickness { get; set; }

        /// <summary>
        /// 椭圆内部颜色
        /// </summary>
        private string _fill;
        public string Fill
        {
            get { return _fill; }
            set { SetProperty(ref _fill, value); }
        }
        /// <summary>
        /// Every new ellipse starts with these border and fill colors and a thickness of 2.
        /// </summary>
        public EllipseControl()
        {
            Stroke = "#99CCFF";
            StrokeThickness = 2;
            Fill = "#4F71FF";
        }
    }
}
