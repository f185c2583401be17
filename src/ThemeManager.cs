/*
 * Manages themes as dedicated merged dictionaries inside a WPF ResourceDictionary, so they can be
 * added, listed, replaced and removed without touching other merged dictionaries. Each Theme
 * becomes a ThemeResourceDictionary that loads the theme's assembly if needed, sets Source to its
 * URI and nests one dictionary per child theme. Application and FrameworkElement overloads check
 * for null and forward to the ResourceDictionary versions, and the Theme attached property reaches
 * ApplyTheme when its value changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace ThermoFisher.UXLibrary.Themes
{
	public sealed class ThemeManager
	{
		/// <summary>
		/// Setting this on a FrameworkElement replaces all of its themes with the new value;
		/// setting null removes them.
		/// </summary>
		public static DependencyProperty ThemeProperty = DependencyProperty.RegisterAttached( "Theme", typeof( Theme ), typeof( ThemeManager ), new PropertyMetadata( null, ThemeChanged ) );

		private static void ThemeChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			var element = d as FrameworkElement;
			var theme = e.NewValue as Theme;
			// Values set on other DependencyObject types are ignored, since only FrameworkElement
			// has Resources.
			if (element != null) Default.ApplyTheme( element, theme );
		}

		public static Theme GetTheme( FrameworkElement frameworkElement )
		{
			return frameworkElement.GetValue( ThemeProperty ) as Theme;
		}

		public static void SetTheme( FrameworkElement frameworkElement, Theme value )
		{
			frameworkElement.SetValue( ThemeProperty, value );
		}

		private static ThemeManager _default;

		public static ThemeManager Default
		{
			// Created on first access and then shared by the attached property and the extension
			// methods.
			get { return _default ?? (_default = new ThemeManager()); }
		}

		public void ApplyTheme( ResourceDictionary resourceDictionary, Theme theme )
		{
			// Removing first means the dictionary afterwards holds exactly the given theme, or no
			// theme for null; merged dictionaries that are not ThemeResourceDictionary stay.
			RemoveAllThemes( resourceDictionary );
			if (theme != null) AddTheme( resourceDictionary, theme );
		}

		public void ApplyTheme( Application application, Theme theme )
		{
			Requires.NotNull( application, "application" );
			ApplyTheme( application.Resources, theme );
		}

		public void ApplyTheme( FrameworkElement element, Theme theme )
		{
			Requires.NotNull( element, "element" );
			ApplyTheme( element.Resources, theme );
		}

		public void AddTheme( ResourceDictionary resourceDictionary, Theme theme )
		{
			Requires.NotNull( resourceDictionary, "resourceDictionary" );
			Requires.NotNull( theme, "theme" );

			var themeDictionary = new ThemeResourceDictionary( theme );
			// Appended last, and WPF searches later merged dictionaries first, so this theme's
			// keys win over those of earlier themes.
			resourceDictionary.MergedDictionaries.Add( themeDictionary );
		}

		public void AddTheme( Application application, Theme theme )
		{
			Requires.NotNull( application, "application");
			AddTheme( application.Resources, theme );
		}

		public void AddTheme( FrameworkElement element, Theme theme )
		{
			Requires.NotNull( element, "element" );
			AddTheme( element.Resources, theme );
		}

		public Theme[] GetThemes( ResourceDictionary resourceDictionary )
		{
			Requires.NotNull( resourceDictionary, "resourceDictionary" );
			// Only top-level theme dictionaries are returned, in collection order; nested child
			// themes are reached through MergedThemes.
			return resourceDictionary.MergedDictionaries.OfType<ThemeResourceDictionary>().Select( d => d.Theme ).ToArray();
		}

		public Theme[] GetThemes( Application application )
		{
			Requires.NotNull( application, "application" );
			return GetThemes( application.Resources );
		}

		public Theme[] GetThemes( FrameworkElement element )
		{
			Requires.NotNull( element, "element" );
			return GetThemes( element.Resources );
		}

		public void RemoveTheme( ResourceDictionary resourceDictionary, Theme theme )
		{
			Requires.NotNull( resourceDictionary, "resourceDictionary" );
			Requires.NotNull( theme, "theme" );
			// Matches by Theme value equality, so every equal entry is removed, not just the same
			// instance; the array snapshot lets the loop change MergedDictionaries.
			var dictionariesToRemove = resourceDictionary.MergedDictionaries.OfType<ThemeResourceDictionary>().Where( d => d.Theme == theme ).ToArray();
			foreach (var dictionaryToRemove in dictionariesToRemove) resourceDictionary.MergedDictionaries.Remove( dictionaryToRemove );
		}

		public void RemoveTheme( Application application, Theme theme )
		{
			Requires.NotNull( application, "application" );
			RemoveTheme( application.Resources, theme );
		}

		public void RemoveTheme( FrameworkElement element, Theme theme )
		{
			Requires.NotNull( element, "element" );
			RemoveTheme( element.Resources, theme );
		}

		public void RemoveAllThemes( ResourceDictionary resourceDictionary )
		{
			Requires.NotNull( resourceDictionary, "resourceDictionary" );
			var dictionariesToRemove = resourceDictionary.MergedDictionaries.OfType<ThemeResourceDictionary>().ToArray();
			foreach (var dictionaryToRemove in dictionariesToRemove) resourceDictionary.MergedDictionaries.Remove( dictionaryToRemove );
		}

		public void RemoveAllThemes( FrameworkElement element )
		{
			Requires.NotNull( element, "element" );
			RemoveAllThemes( element.Resources );
		}

		public void RemoveAllThemes( Application application )
		{
			Requires.NotNull( application, "application" );
			RemoveAllThemes( application.Resources );
		}
	}

	/// <summary>
	/// Remembers the Theme it was built from, which is how the manager tells its own dictionaries
	/// apart from others.
	/// </summary>
	internal class ThemeResourceDictionary : ResourceDictionary
	{
		public Theme Theme { get; private set; }

		public ThemeResourceDictionary( Theme theme )
		{
			Requires.NotNull( theme, "theme" );

			Theme = theme;

			// The assembly is loaded before Source is set so it is already in the app domain when
			// the URI is resolved.
			if (!string.IsNullOrEmpty( theme.AssemblyPath )) EnsureAssemblyIsLoaded( theme.AssemblyPath );
			if (theme.ResourceDictionaryUri != null)
			{
				Source = theme.ResourceDictionaryUri;
			}
			foreach (var childTheme in theme.MergedThemes) MergedDictionaries.Add( new ThemeResourceDictionary( childTheme ) );
		}

		private static string NormalizeAssemblyLocation( string location )
		{
			Uri result;
			if (!Uri.TryCreate( location, UriKind.Absolute, out result ))
			{
				var entryAssemblyLocation = new Uri( Assembly.GetEntryAssembly()?.Location ?? AppDomain.CurrentDomain.BaseDirectory );
				if (entryAssemblyLocation.IsFile)
				{
					var directoryPath = Path.GetDirectoryName( entryAssemblyLocation.LocalPath );
					if (!String.IsNullOrEmpty( directoryPath ))
					{
						// The trailing separator marks the path as a folder; without it C:\App
						// combined with Lib.dll would replace the last segment and give
						// C:/Lib.dll.
						var directoryLocation = new Uri( directoryPath + Path.DirectorySeparatorChar, UriKind.Absolute );
						Uri.TryCreate( directoryLocation, new Uri( location, UriKind.Relative ), out result );
					}
				}

				if (result == null) throw new ArgumentException( string.Format( "Unable to normalize relative assembly location \"{0}\".", location ), location );
			}
			return result.AbsoluteUri.ToLower();
		}

		private static Assembly LoadAssembly( string assemblyPath )
		{
			// Reads the identity from the file's metadata and loads by that name; a missing or
			// non-assembly file throws here.
			var assemblyName = AssemblyName.GetAssemblyName( assemblyPath );
			return AppDomain.CurrentDomain.Load( assemblyName );
		}

		/// <summary>
		/// Returns the loaded assembly whose normalized location matches the path, loading it only
		/// when none does; if both load attempts fail, the error names the last path tried and
		/// wraps the second failure.
		/// </summary>
		protected static Assembly EnsureAssemblyIsLoaded( string assemblyPath )
		{
			Requires.NotNullOrEmpty( assemblyPath, "assemblyPath" );
			var normalized = NormalizeAssemblyLocation( assemblyPath );
			var assemblies = AppDomain.CurrentDomain.GetAssemblies();
			// Every loaded assembly's CodeBase is normalized for comparison; dynamic assemblies
			// have no CodeBase (it throws) and are skipped.
			var result = assemblies.FirstOrDefault( a => !a.IsDynamic && NormalizeAssemblyLocation( a.CodeBase ) == normalized );
			
			if (result == null)
			{
				try
				{
					result = LoadAssembly( assemblyPath );
				}
				catch (Exception)
				{
					// The first load uses the path against the current directory; the retry
					// combines it with the executable's directory (the application's base folder
					// when there is no entry assembly, as in a designer or test host).
					try
					{
						var entryAssemblyLocation = new Uri( Assembly.GetEntryAssembly()?.Location ?? AppDomain.CurrentDomain.BaseDirectory );
						var exeDirectory = Path.GetDirectoryName( entryAssemblyLocation.LocalPath ) ?? string.Empty;
						assemblyPath = Path.Combine( exeDirectory, assemblyPath );
						result = LoadAssembly( assemblyPath );
					}
					catch (Exception ex)
					{
						throw new Exception( "Unable to load assembly " + assemblyPath, ex );	
					}
				}
			}

			return result;

		}
	}

	/// <summary>
	/// Two predefined themes, each naming a control library file relative to the executable and its
	/// root dictionary through a component URI.
	/// </summary>
	public static class Themes
	{
		static Themes()
		{
			Standard = new Theme( "Standard", "ThermoFisher.UXLibrary.Controls.Infragistics.dll", "/ThermoFisher.UXLibrary.Controls.Infragistics;component/LibDictionary.xaml", null );
			Basic = new Theme( "Basic", "ThermoFisher.UXLibrary.Controls.dll", "/ThermoFisher.UXLibrary.Controls;component/ControlLibDictionary.xaml", null );
		}
		public static Theme Standard { get; private set; }

		public static Theme Basic { get; private set; }
	}
}
