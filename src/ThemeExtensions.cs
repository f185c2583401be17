/*
 * Lets an Application or FrameworkElement replace its themes directly, forwarding to the shared
 * ThemeManager.Default.
 */
using System.Windows;

namespace ThermoFisher.UXLibrary.Themes
{
	public static class ThemeExtensions
	{
		public static void ApplyTheme( this Application application, Theme theme )
		{
			ThemeManager.Default.ApplyTheme( application, theme );
		}

		public static void ApplyTheme( this FrameworkElement element, Theme theme )
		{
			ThemeManager.Default.ApplyTheme( element, theme );
		}
	}
}
