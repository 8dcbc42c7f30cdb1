/*
 * Each trailing comment lists start, midpoint and end, so ZeroToOne runs 0.0, 0.5, 1.0.
 */
namespace InControl
{
	public enum InputRangeType
	{
		None,                     //      --      --
		MinusOneToOne,            // -1.0 --  0.0 --  1.0
		OneToMinusOne,            //  1.0 --  0.0 -- -1.0
		ZeroToOne,                //  0.0 -- +0.5 -- +1.0
		ZeroToMinusOne,           //  0.0 -- -0.5 -- -1.0
		OneToZero,                // +1.0 -- +0.5 --  0.0
		MinusOneToZero,           // -1.0 -- -0.5 --  0.0
		/// <summary>
		/// With no finite midpoint, the middle column repeats the infinite end.
		/// </summary>
		ZeroToNegativeInfinity,   //  0.0 -- -INF -- -INF
		ZeroToPositiveInfinity,   //  0.0 -- +INF -- +INF
		Everything                // -INF -- +INF -- +INF
	}
}
