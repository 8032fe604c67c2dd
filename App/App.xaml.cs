namespace NGConfigTabApp
{
    using System.Windows;

    public partial class App : Application
    {
    }
}
