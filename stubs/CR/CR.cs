// Stand-in for the maker's CR library (CR, CR.Config, CR.Logging), which no registry serves: only the members CodeEx calls.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CR
{
    [Serializable()]
    public class NotifyChangeObject : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnValueChanged(string propName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }
    }

    public interface IFormWithEXHandler
    {
        Form Form { get; }
        void Handlefail(string preamble, Exception ex);
    }
}

namespace CR.Config
{
    public static class DateFMT
    {
        public const string LongDate = "dddd, d MMMM yyyy HH:mm";

        public static string GetLongDate(DateTime dt)
        {
            return Microsoft.VisualBasic.Strings.Format(dt, LongDate);
        }
    }
}

namespace CR.Logging
{
    public class LoggingClass
    {
    }
}
