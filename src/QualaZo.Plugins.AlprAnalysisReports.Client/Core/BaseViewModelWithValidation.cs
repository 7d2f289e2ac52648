/*
 * Adds INotifyDataErrorInfo on top of the view model base. A subclass calls ValidateProperty from
 * a setter with a function that returns an error message, or null when the value is valid. The
 * result replaces any earlier error for that property, so each property holds at most one message.
 * A single-slot semaphore serializes each clear, validate and store sequence, ErrorsChanged is
 * raised when a property's error is stored or cleared, and PropertyChanged after every completed
 * validation.
 */
namespace QualaZo.Plugins.AlprAnalysisReports.Client.Core
{
    using System;
    using System.Collections;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading;

    using Light.GuardClauses;

    /// <summary>
    /// Base class to manage the view model with validation.
    /// </summary>
    public abstract class BaseViewModelWithValidation : BaseViewModel, INotifyDataErrorInfo
    {
        #region Events and indexers

        /// <summary>
        /// Occurs when the validation errors have changed for a property or for the entire object. 
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;
        #endregion

        #region Properties

        /// <summary>
        /// Gets if the viewmodel has any error.
        /// </summary>
        public bool HasErrors => _errors.Any();

        /// <summary>
        /// Maps a property name to a one-element list with its current message. A missing key means
        /// no error, so HasErrors is true as soon as any key exists.
        /// </summary>
        private readonly IDictionary<string, IEnumerable<string>> _errors = new ConcurrentDictionary<string, IEnumerable<string>>();
        /// <summary>
        /// Initial and maximum count of 1 make this a non-reentrant mutex around the error store.
        /// </summary>
        private readonly SemaphoreSlim _errorsLock = new SemaphoreSlim(1, 1);
        #endregion

        #region Methods

        /// <summary>
        /// Gets the validation errors for a specified property or for the entire entity.
        /// </summary>
        /// <param name="propertyName">The name of the property to retrieve validation errors for, or String.Empty to retrieve entity-level errors.</param>
        /// <returns>The validation errors for the property or entity.</returns>
        public IEnumerable GetErrors(string propertyName)
        {
            // A null name throws. String.Empty is looked up like any other key.
            propertyName.MustNotBeNull(nameof(propertyName));

            // Returns null, not an empty sequence, when the property has no error.
            return _errors.TryGetValue(propertyName, out var errors)
                ? errors
                : null;
        }

        /// <summary>
        /// Invokes the provided function to detect validation errors then invokes the <see cref="INotifyPropertyChanged.PropertyChanged"/> event handler.
        /// </summary>
        /// <param name="validationFunc">The function to invoke to detect validation errors.</param>
        /// <param name="propertyName">The name of the property.</param>
        protected bool ValidateProperty(Func<string> validationFunc, [CallerMemberName] string propertyName = null)
        {
            // Only reached with an explicit null. No validation runs and the result reports
            // failure.
            if (propertyName == null)
            {
                return false;
            }

            // Blocks synchronously. validationFunc, PropertyChanged and ErrorsChanged handlers must
            // not call ValidateProperty again, because the second Wait would never return.
            _errorsLock.Wait();
            try
            {
                // Clearing first means a passing or throwing validation leaves no stale message
                // behind.
                ClearError(propertyName);

                var errors = validationFunc();

                // Only null counts as valid. An empty string is still stored as an error, and the
                // method returns false.
                if (errors == null)
                {
                    OnPropertyChanged(propertyName);
                    return true;
                }

                AddOrUpdateError(propertyName, errors);

                // Raised in both outcomes, while the lock is still held.
                OnPropertyChanged(propertyName);

                return false;
            }
            catch (Exception ex)
            {
                // Any exception from validationFunc or from a PropertyChanged handler is reported
                // as false, with its message stored as the property's error.
                AddOrUpdateError(propertyName, ex.Message);
                return false;
            }
            finally
            {
                _errorsLock.Release();
            }
        }

        /// <summary>
        /// Detects and adds validation errors for specified property.
        /// </summary>
        /// <param name="propertyName">The name of the property to validate.</param>
        /// <param name="errorMessage">The error message to be added if required.</param>
        private void AddOrUpdateError(string propertyName, string errorMessage)
        {
            if (_errors.ContainsKey(propertyName))
            {
                // Replaces rather than appends, so only the latest message is kept.
                _errors[propertyName] = new List<string> { errorMessage };
            }
            else
            {
                // Add throws on a duplicate key. The ContainsKey check above, done under the lock,
                // keeps this branch to new keys.
                _errors.Add(propertyName, new List<string> { errorMessage });
            }

            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Clears validation errors for specified property.
        /// </summary>
        /// <param name="propertyName">The name of the property to validate.</param>
        private void ClearError(string propertyName)
        {
            if (_errors.ContainsKey(propertyName))
            {
                _errors.Remove(propertyName);
                ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
