/*
 * Tests whether two rects overlap after turning negative sizes positive; edges that only touch do
 * not count.
 */
using UnityEngine;

public static class MapUtilities {

    public static bool RectIntersect(Rect a, Rect b)
    {
		FlipNegative (ref a);
		FlipNegative (ref b);

        bool c1 = a.x < (b.x + b.width);
        bool c2 = (a.x + a.width) > b.x;
        bool c3 = a.y < (b.y + b.height);
        bool c4 = (a.y + a.height) > b.y;

		return c1 && c2 && c3 && c4;
    }


	static void FlipNegative(ref Rect r)
	{
		if (r.width < 0)
		{
			float x = r.x;
			r.width = -r.width;
			// For example, x 5 with width -3 becomes x 2 with width 3.
			r.x = x - r.width;
		}

		if (r.height < 0)
		{
			float y = r.y;
			r.height = -r.height;
			r.y = y - r.height;
		}
	}
}
