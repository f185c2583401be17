/*
 * Describes a theme as a name, an optional assembly file to load, a resource dictionary URI and
 * child themes merged beneath it. Equality is by value: name, assembly path and URI must match and
 * the merged themes must agree as a multiset, and == and != use the same comparison.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace ThermoFisher.UXLibrary.Themes
{
	[DebuggerDisplay("Name = {Name}, ResourceDictionaryUri = {ResourceDictionaryUri}, MergedThemes = {MergedThemes.Count}")]
	public sealed class Theme : IEquatable<Theme>
	{
		public string Name { get; private set; }

		public string AssemblyPath { get; private set; }

		public Uri ResourceDictionaryUri { get; private set; }

		/// <summary>
		/// Each constructor fills this with its own copy of the sequence passed in, so later
		/// changes to the caller's collection do not reach the theme, but MergedThemes hands out
		/// this list itself, so edits made through it do.
		/// </summary>
		private readonly List<Theme> _mergedThemes;

		public IList<Theme> MergedThemes
		{
			get { return _mergedThemes; }
		}

		public Theme( string name, string assemblyPath, Uri resourceDictionaryUri, IEnumerable<Theme> mergedThemes = null )
		{
			Requires.NotNullOrEmpty( name, "name" );
			Requires.NotNull( resourceDictionaryUri, "resourceDictionaryUri" );

			Name = name;
			AssemblyPath = assemblyPath;
			ResourceDictionaryUri = resourceDictionaryUri;
			_mergedThemes = mergedThemes == null ? new List<Theme>() : new List<Theme>( mergedThemes );
		}

		public Theme( string name, Uri resourceDictionaryUri, IEnumerable<Theme> mergedThemes = null )
			: this( name, null, resourceDictionaryUri, mergedThemes ) { }

		/// <summary>
		/// The string is parsed as a relative URI, so a string with a scheme, such as a full pack
		/// URI, throws UriFormatException.
		/// </summary>
		public Theme( string name, string assemblyPath, string resourceDictionaryUriString, IEnumerable<Theme> mergedThemes = null )
			: this( name, assemblyPath, new Uri( resourceDictionaryUriString, UriKind.Relative ), mergedThemes ) { }

		public Theme( string name, string assemblyPath, string resourceDictionaryUriString, params Theme[] mergedThemes )
			: this( name, assemblyPath, new Uri( resourceDictionaryUriString, UriKind.Relative ), mergedThemes ) { }

		/// <summary>
		/// Builds a theme made only of child themes: AssemblyPath and ResourceDictionaryUri stay
		/// null, and the list must be non-null with no null entries.
		/// </summary>
		public Theme( string name, IEnumerable<Theme> mergedThemes )
		{
			Requires.NotNullOrEmpty( name, "name" );
			Requires.NotNullOrNullElements( mergedThemes, "mergedThemes" );

			Name = name;
			_mergedThemes = mergedThemes == null ? new List<Theme>() : new List<Theme>( mergedThemes );
		}

		public bool Equals( Theme other )
		{
			if (ReferenceEquals( null, other )) return false;
			if (ReferenceEquals( this, other )) return true;
			// Counts are compared first so the multiset test only runs on lists of equal length;
			// that test compares child themes with ==, so equality recurses through the whole
			// tree.
			if (other.Name != Name || other.AssemblyPath != AssemblyPath || other.ResourceDictionaryUri != ResourceDictionaryUri || other.MergedThemes.Count != MergedThemes.Count) return false;
			// Merged themes are compared ignoring order: each one must occur as often on both sides.
			if (MergedThemes.Any( t => MergedThemes.Count( mt => mt == t ) != other.MergedThemes.Count( ot => ot == t ) )) return false;
			return true;
		}

		public override bool Equals( object comparand )
		{
			return Equals( comparand as Theme );
		}

		public override int GetHashCode()
		{
			unchecked
			{
				var result = Name != null ? Name.GetHashCode() : 0;
				result = (result * 397) ^ (AssemblyPath != null ? AssemblyPath.GetHashCode() : 0);
				result = (result * 397) ^ (ResourceDictionaryUri != null ? ResourceDictionaryUri.GetHashCode() : 0);
				// Only the number of merged themes is mixed in, which keeps the hash independent
				// of their order, as the equality requires.
				result = (result * 397) ^ _mergedThemes.Count;
				return result;
			}
		}

		public static bool operator ==( Theme left, Theme right )
		{
			return Equals( left, right );
		}

		public static bool operator !=( Theme left, Theme right )
		{
			return !Equals( left, right );
		}
	}
}
