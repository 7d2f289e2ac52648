/*
 * Implements INotifyPropertyChanged for the client's view models. Subclass setters call
 * OnPropertyChanged, and the compiler fills in the calling property's name.
 */
namespace QualaZo.Plugins.AlprAnalysisReports.Client.Core
{
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Base class to manage the view model.
    /// </summary>
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        #region Events
        /// <summary>
        /// The event notifying when a property has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Methods

        /// <summary>
        /// Invokes the event with the specified property name.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // With no subscribers this does nothing. An explicit null name is passed through
            // unchanged, which WPF bindings treat as "all properties changed".
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
