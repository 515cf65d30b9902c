using System;
using UnityEngine;

namespace Locksync
{
    public class Random
    {
	    static public long Range(long seed, long min, long max)
	    {
		    var num = max - min;
		    // seed / 100 truncates before the multiply, so seed 250 scales num by 2.
		    return min + FixedMath.Round(num * (seed / 100L));
	    }
    }
}
