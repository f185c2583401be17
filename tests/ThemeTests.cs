/*
 * Unit tests that pin how Theme is built and compared. The sequence and params constructors must
 * agree, and equality is by value with child order ignored. The constructor guards must throw
 * specific exception types, and the two built-in themes must keep fixed names, assembly paths and
 * relative resource URIs.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace ThermoFisher.UXLibrary.Themes.Tests
{
	public class ThemeTests
	{
		/// <summary>
		/// Shared leaf themes with no children, reused as merged children in every test.
		/// </summary>
		private static readonly Theme ChildA = new Theme( "A", "a.dll", "/a;component/a.xaml" );
		private static readonly Theme ChildB = new Theme( "B", "b.dll", "/b;component/b.xaml" );

		[Fact]
		public void DefineTheme()
		{
			var children = new List<Theme> { ChildA, ChildB };
			var fromSequence = new Theme( "Dark", "dark.dll", "/dark;component/dark.xaml", children );
			var fromParams = new Theme( "Dark", "dark.dll", "/dark;component/dark.xaml", ChildA, ChildB );

			Assert.Equal( fromSequence, fromParams );
			Assert.False( fromSequence.ResourceDictionaryUri.IsAbsoluteUri );
			Assert.Equal( "/dark;component/dark.xaml", fromSequence.ResourceDictionaryUri.OriginalString );

			// Changing the caller's list after construction must leave MergedThemes as it was.
			children.Add( ChildA );
			Assert.Equal( new[] { ChildA, ChildB }, fromSequence.MergedThemes );
		}

		[Fact]
		public void CompareThemesByValue()
		{
			var theme = new Theme( "Dark", "dark.dll", "/dark;component/dark.xaml", ChildA, ChildB );
			// The same children in reverse order must still give equal values and equal hash
			// codes.
			var reordered = new Theme( "Dark", "dark.dll", "/dark;component/dark.xaml", ChildB, ChildA );

			Assert.True( theme == reordered );
			Assert.Equal( theme.GetHashCode(), reordered.GetHashCode() );
			// Dropping a child, or changing only the assembly path, must break equality.
			Assert.NotEqual( theme, new Theme( "Dark", "dark.dll", "/dark;component/dark.xaml", ChildA ) );
			Assert.NotEqual( theme, new Theme( "Dark", "other.dll", "/dark;component/dark.xaml", ChildA, ChildB ) );
			// {A, A} has as many children as {A, B} but must still differ from it.
			Assert.False( new Theme( "Dark", "dark.dll", "/dark;component/dark.xaml", ChildA, ChildA ) == theme );
			// Null on either side of the operators must compare unequal rather than throw.
			Assert.True( theme != null && null != theme );
			Assert.False( theme == null || null == theme );
		}

		[Fact]
		public void ArgumentGuardsRejectInvalidArguments()
		{
			var empty = Assert.Throws<ArgumentException>( () => new Theme( "", "a.dll", "/a;component/a.xaml" ) );
			Assert.StartsWith( "Argument name is an empty string.", empty.Message );
			Assert.Equal( "name", empty.ParamName );

			Assert.Throws<ArgumentNullException>( () => new Theme( null, "a.dll", "/a;component/a.xaml" ) );
			Assert.Throws<ArgumentNullException>( () => new Theme( "A", (Uri)null ) );
			Assert.Throws<ArgumentNullException>( () => new Theme( "Group", (IEnumerable<Theme>)null ) );

			// A null element inside the children sequence raises ArgumentException, not
			// ArgumentNullException.
			var nullChild = Assert.Throws<ArgumentException>( () => new Theme( "Group", new[] { ChildA, null } ) );
			Assert.StartsWith( "Element is null.", nullChild.Message );

			// An absolute URI is refused, so a theme's dictionary location must be relative.
			Assert.Throws<UriFormatException>( () => new Theme( "A", "a.dll", "http://example.com/a.xaml" ) );
		}

		[Fact]
		public void BuiltInThemes()
		{
			// Standard and Basic each point at a different controls assembly and its dictionary
			// XAML.
			Assert.Equal( "Standard", Themes.Standard.Name );
			Assert.Equal( "ThermoFisher.UXLibrary.Controls.Infragistics.dll", Themes.Standard.AssemblyPath );
			Assert.Equal( "/ThermoFisher.UXLibrary.Controls.Infragistics;component/LibDictionary.xaml", Themes.Standard.ResourceDictionaryUri.OriginalString );
			Assert.Equal( "Basic", Themes.Basic.Name );
			Assert.Equal( "ThermoFisher.UXLibrary.Controls.dll", Themes.Basic.AssemblyPath );
			Assert.Equal( "/ThermoFisher.UXLibrary.Controls;component/ControlLibDictionary.xaml", Themes.Basic.ResourceDictionaryUri.OriginalString );
		}
	}
}
