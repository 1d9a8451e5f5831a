/*
 * Static helpers that keep array indices and spline positions inside a valid range.
 */
using UnityEngine;

public class SplineUtil
{
	
	public SplineUtil() {
	}
	
	/// <summary>
	/// Clamps into 0..len-1; for example idx 7 with len 5 gives 4.
	/// </summary>
	public static int ClampIndex(int idx, int len) {
		
		if (idx < 0) {
			idx = 0;
		}
		else if (idx > (len - 1)) {
			idx = len - 1;
		}
		return idx;
	}
	
	public static int WrapIndex(int idx, int len) {
		
		if (idx < 0) {
			// For idx -1 and len 5, (5 + -1) % 5 gives 4.
			idx = (len + (idx % len)) % len;
		}
		else if (idx >= (len  - 1)) {
			idx %= len;
		}
		return idx;
	}
	
	/// <summary>
	/// Loop and Repeat wrap the same way: pos -3 with len 10 gives times 1 and pos 7. PingPong
	/// mirrors on odd passes: pos 13 gives times 1 and pos 10 - 3 = 7, while pos 25 gives times 2
	/// and pos 5. Once clamps to 0..len.
	/// </summary>
	public static float WrapPosition(BaseSpline.SplineWrapMode wrapmode, float pos, float len) {
		
		switch (wrapmode) {
		case BaseSpline.SplineWrapMode.Loop:
			if (pos < 0f) {
				int times = (int)(-pos / len) + 1;
				pos += times * len;
			}
			else if (pos >= len) {
				int times = (int)(pos / len);
				pos -= times * len;
			}
			break;
			
		case BaseSpline.SplineWrapMode.PingPong:
			if (pos < 0f) {
				int times = (int)(-pos / len) + 1;
				if (times % 2 == 0) {
					pos += times * len;
				}
				else {
					pos = len - (pos + (times * len));
				}
			}
			else if (pos >= len) {
				int times = (int)(pos / len);
				if (times % 2 == 0) {
					pos -= times * len;
				}
				else {
					pos = len - (pos - (times * len));
				}
			}
			break;
			
		case BaseSpline.SplineWrapMode.Repeat:
			if (pos < 0f) {
				int times = (int)(-pos / len) + 1;
				pos += times * len;
			}
			else if (pos >= len) {
				int times = (int)(pos / len);
				pos -= times * len;
			}
			break;
			
		case BaseSpline.SplineWrapMode.Once:
			if (pos < 0f) {
				pos = 0f;
			}
			else if (pos > len) {
				pos = len;
			}
			break;
		}
		
		return pos;
	}
}
