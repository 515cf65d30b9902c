/*
 * Offsets min by the span max minus min, scaled by seed over 100.
 */
using System;
using UnityEngine;

namespace Locksync
{
    public class Random
    {
	    static public long Range(long seed, long min, long max)
	    {
		    var num = max - min;
		    return min + FixedMath.Round(num * seed / 100L);
	    }
    }
}
