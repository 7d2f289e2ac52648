/*
 * Stand-in for the Light.GuardClauses package (not served by NuGet here): only the guard members
 * that the plug-in calls. Each guard returns its argument so that calls can be chained.
 */
using System;
using System.Collections;

namespace Light.GuardClauses
{
    public static class Check
    {
        public static T MustNotBeNull<T>(this T parameter, string parameterName = null, string message = null)
            where T : class
        {
            return parameter ?? throw new ArgumentNullException(parameterName, message ?? $"{parameterName ?? "The value"} must not be null.");
        }

        public static string MustNotBeNullOrEmpty(this string parameter, string parameterName = null, string message = null)
        {
            parameter.MustNotBeNull(parameterName, message);
            // This stub throws a plain ArgumentException for an empty string, while
            // Light.GuardClauses throws its own EmptyStringException, which derives from
            // ArgumentException.
            return parameter.Length > 0 ? parameter : throw new ArgumentException(message ?? $"{parameterName ?? "The string"} must not be empty.", parameterName);
        }

        public static TCollection MustNotBeNullOrEmpty<TCollection>(this TCollection parameter, string parameterName = null, string message = null)
            where TCollection : class, IEnumerable
        {
            return parameter.MustNotBeNull(parameterName, message).IsNullOrEmpty()
                ? throw new ArgumentException(message ?? $"{parameterName ?? "The collection"} must not be empty.", parameterName)
                : parameter;
        }

        public static T MustBeOfType<T>(this object parameter, string parameterName = null, string message = null)
        {
            return parameter is T value
                ? value
                : throw new ArgumentException(message ?? $"{parameterName ?? "The value"} must be of type {typeof(T)}.", parameterName);
        }

        public static bool IsNullOrEmpty(this IEnumerable collection)
        {
            if (collection == null)
            {
                return true;
            }

            var enumerator = collection.GetEnumerator();
            return !enumerator.MoveNext();
        }
    }
}
