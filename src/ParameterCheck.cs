using System;
using System.Collections.Generic;

namespace NationalInstruments
{
    /// <summary>
    /// Argument checks that throw ArgumentNullException or ArgumentException naming the parameter.
    /// </summary>
    public static class ParameterCheck
    {
        public static void ValidateNotNull<T>(T value, string parameterName)
        {
            if (value == null)
                throw new ArgumentNullException(parameterName);
        }

        public static void ValidateNotNull<T>(T[] value, string parameterName)
        {
            ValidateNotNull<T[]>(value, parameterName);
        }

        public static void ValidateNotNull<TKey, TValue>(IDictionary<TKey, TValue> value, string parameterName)
        {
            ValidateNotNull<IDictionary<TKey, TValue>>(value, parameterName);
        }

        public static void ValidateNotEmpty(string value, string parameterName)
        {
            ValidateNotNull(value, parameterName);
            if (value.Length == 0)
                throw new ArgumentException("The value must not be empty.", parameterName);
        }

        public static void ValidateLength<T>(T[] value, int length, string parameterName)
        {
            ValidateNotNull(value, parameterName);
            if (value.Length != length)
                throw new ArgumentException(String.Format("Exactly {0} values are required.", length), parameterName);
        }

        public static void ValidateLengthAtLeast<T>(T[] value, int length, string parameterName)
        {
            ValidateNotNull(value, parameterName);
            if (value.Length < length)
                throw new ArgumentException(String.Format("At least {0} values are required.", length), parameterName);
        }

        public static void ValidateNotZero(IntPtr value, string parameterName)
        {
            if (value == IntPtr.Zero)
                throw new ArgumentException("The value must not be zero.", parameterName);
        }
    }
}
