/*
 * Shows a blocking error dialog with one OK button and the error icon; nothing is returned.
 */
using System.Windows;

namespace LANVAFEN.Service.Common.ExtendElement
{
    /// <summary>
    /// 消息提示框
    /// </summary>
    public static class UMessageBox
    {
        public static void Error(string message)
        {
            MessageBox.Show(message, "错误", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
