/*
 * Modal picker that lists the WaveKey strings of the given records. After ShowDialog, a true
 * result means WaveKey holds the chosen key.
 */
using LANVAFEN.Service.Model.Dao;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace LANVAFEN.Service.CustomControl
{
    /// <summary>
    /// 批次选择窗口
    /// </summary>
    public class OptionWindows : Window
    {
        public string WaveKey { get; private set; }

        public OptionWindows(List<Wavekey> wavekeys)
        {
            Title = "选择批次";
            Width = 300;
            Height = 400;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            var list = new ListBox { ItemsSource = wavekeys.Select(item => item.WaveKey).ToList() };
            var ok = new Button { Content = "确定", IsDefault = true };
            ok.Click += (sender, e) =>
            {
                WaveKey = list.SelectedItem as string;
                // Setting DialogResult closes a window shown with ShowDialog, so OK with nothing
                // selected closes it with false and a null WaveKey.
                DialogResult = WaveKey != null;
            };
            var panel = new DockPanel();
            DockPanel.SetDock(ok, Dock.Bottom);
            panel.Children.Add(ok);
            // Added last, the list fills the space the bottom-docked button leaves.
            panel.Children.Add(list);
            Content = panel;
        }
    }
}
