using System.Windows;

namespace F16WGainWPF
{
    /// <summary>
    /// Application entry
    /// </summary>
    public partial class App : Application
    {
    }
}
