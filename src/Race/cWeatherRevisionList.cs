/*
 * Keeps one Parameter per integer type key. Set replaces an entry, Add accumulates into it, and
 * Calculate runs an input value through it, so callers can mix revisions from several sources per
 * type.
 */
using System.Collections.Generic;

namespace Race {
	public class cWeatherRevisionList {
		private Dictionary<int, Parameter> RevisionList = new Dictionary<int, Parameter>();

		public void Clear ()
		{
			RevisionList.Clear();
		}

		public void Set ( int type, float plus, float mul )
		{
			RevisionList[ type ] = new Parameter( plus, mul );
		}

		public void Add ( int type, float plus, float mul )
		{
			// A missing type gets a default Parameter first, so the chained AddValue and
			// AddPercentage calls build on a fresh entry.
			if( RevisionList.ContainsKey( type ) == false ) { RevisionList[ type ] = new Parameter(); }
			RevisionList[ type ].AddValue( plus ).AddPercentage( mul );
		}

		public float Calculate ( int type, float param )
		{
			// Lookup creates and keeps a default entry, so an unknown type still goes through
			// Parameter.Calculate.
			if( RevisionList.ContainsKey( type ) == false ) { RevisionList[ type ] = new Parameter(); }
			return RevisionList[ type ].Calculate( param );
		}
	}
}
