/*
 * A two-level dictionary keyed by T1 and then T2. Its indexer adds an empty inner dictionary for
 * an unseen first key, while ContainsKey(key1, key2) adds nothing.
 */
using System.Collections.Generic;
using UnityEngine;


public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
	public new Dictionary<T2, T3> this[T1 key]
	{
		get
		{
			if (this.ContainsKey(key) == false)
				this.Add(key, new Dictionary<T2, T3>());
			Dictionary<T2, T3> retVal;
			this.TryGetValue(key, out retVal);
			return retVal;
		}
	}
	
	public bool ContainsKey(T1 key1, T2 key2)
	{
		Dictionary<T2, T3> t;
		TryGetValue(key1, out t);
		if (t == null) return false;
		return t.ContainsKey(key2);
	}
}
