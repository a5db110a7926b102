using System.Windows;

namespace Midgard_Lernprogramm_wpf_v1
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
}
