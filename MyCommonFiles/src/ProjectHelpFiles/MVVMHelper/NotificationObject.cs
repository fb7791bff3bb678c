/*
 * Raises PropertyChanged for the named property; the null-conditional call does nothing when no
 * one is subscribed.
 */
using System.ComponentModel;

namespace ProjectHelpFiles.MVVMHelper
{
    /// <summary>
    /// 属性变化通知
    /// </summary>
    public class NotificationObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChange(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
