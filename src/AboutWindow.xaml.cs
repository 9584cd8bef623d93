/*
 * Shows an about box whose version line comes from the running assembly; OK closes it.
 */
using System.Reflection;
using System.Windows;

namespace GATTBrowser
{
    /// <summary>
    /// AboutWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();

            // Prints all four version parts, such as 1.0.0.0.
            TextBlockVersion.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
