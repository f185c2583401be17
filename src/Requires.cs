/*
 * Argument guards that throw ArgumentNullException for a null argument and ArgumentException for
 * an empty string or for a collection holding null entries, naming the parameter at fault. The
 * element checks let a null collection pass, so the NotNullOrNullElements variants reject null
 * first and then inspect the elements. DebuggerStepThrough keeps the debugger from stepping into
 * these one-line checks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using ThermoFisher.UXLibrary.Themes.Properties;

namespace ThermoFisher.UXLibrary.Themes
{
	internal static class Requires
	{
		[DebuggerStepThrough]
		public static void NotNull<T>( T value, string parameterName ) where T : class
		{
			if (value == null) throw new ArgumentNullException( parameterName );
		}

		[DebuggerStepThrough]
		public static void NotNullOrEmpty( string value, string parameterName )
		{
			NotNull( value, parameterName );
			// The null check runs first so Length is never read on null; the message is the
			// resource text formatted with the parameter name.
			if (value.Length == 0) throw new ArgumentException( string.Format( CultureInfo.CurrentCulture, Resources.ArgumentException_EmptyString, parameterName ), parameterName );
		}

		[DebuggerStepThrough]
		public static void NotNullElements<T>( IEnumerable<T> values, string parameterName ) where T : class
		{
			if (values == null) return;
			// Any stops at the first null element, so a lazy sequence is enumerated only until one
			// is found.
			if (values.Any( i => i == null )) throw new ArgumentException( string.Format( Resources.ArgumentException_ElementNull, parameterName ), parameterName );
		}

		[DebuggerStepThrough]
		public static void NotNullElements<TKey, TValue>( IEnumerable<KeyValuePair<TKey, TValue>> values, string parameterName )
			where TKey : class
			where TValue : class
		{
			if (values == null) return;
			if (values.Any( keyValuePair => keyValuePair.Key == null || keyValuePair.Value == null )) throw new ArgumentException( string.Format( Resources.ArgumentException_ElementNull, parameterName ), parameterName );
		}

		[DebuggerStepThrough]
		public static void NotNullOrNullElements<T>( IEnumerable<T> values, string parameterName ) where T : class
		{
			NotNull( values, parameterName );
			NotNullElements( values, parameterName );
		}

		[DebuggerStepThrough]
		public static void NotNullOrNullElements<TKey, TValue>( IEnumerable<KeyValuePair<TKey, TValue>> values, string parameterName )
			where TKey : class
			where TValue : class
		{
			NotNull( values, parameterName );
			NotNullElements( values, parameterName );
		}
	}
}
