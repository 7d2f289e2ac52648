/*
 * Test-only stand-in for WPF's message box, which mono lacks: the view models' error paths name
 * it, so it must load for their other paths to run. It records nothing and answers OK.
 */
namespace System.Windows
{
    public enum MessageBoxButton
    {
        OK,
    }

    public enum MessageBoxImage
    {
        Error = 16,
    }

    public enum MessageBoxResult
    {
        OK = 1,
    }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon) => MessageBoxResult.OK;
    }
}
