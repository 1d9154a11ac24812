/*
 * Checks MathUtil's angle wrapping, range mapping with clamping, per-component lerps and random
 * ranges.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// MathUtil's public calls.
/// </summary>
public class MathUtilTests
{
	/// <summary>
	/// 370 and -30 wrap by 360 into 0 to 360, giving 10 and 330.
	/// </summary>
	[Theory]
	[InlineData(370f, 10f)]
	[InlineData(-30f, 330f)]
	[InlineData(45f, 45f)]
	public void ClampAngleWrapsByWholeTurns(float angle, float expected)
	{
		Assert.Equal(expected, MathUtil.ClampAngle(angle, 0f, 360f));
	}

	[Theory]
	[InlineData(5f, 0f, 10f, 100f, 200f, 150f)]
	[InlineData(20f, 0f, 10f, 100f, 200f, 200f)]
	[InlineData(2f, 10f, 0f, 0f, 100f, 80f)]
	[InlineData(-5f, 10f, 0f, 0f, 100f, 100f)]
	public void ClampScaleMapsAndClampsBothDirections(float ratio, float sa, float ea, float sb, float eb, float expected)
	{
		// In the reversed 10-to-0 range, 2 is 80% of the way, so it maps to 80. Ratios outside the
		// range clamp to the nearer end.
		Assert.Equal(expected, MathUtil.ClampScale(ratio, sa, ea, sb, eb), 3);
	}

	[Fact]
	public void LerpXBlendsEachComponent()
	{
		Assert.Equal(3f, MathUtil.LerpX(2f, 6f, 0.25f));
		Vector3 v = MathUtil.LerpX(new Vector3(0, 2, 4), new Vector3(4, 6, 8), 0.5f);
		Assert.Equal((2f, 4f, 6f), (v.x, v.y, v.z));
		// Quaternions blend per component without normalizing, so halfway to (1,0,0,0) is
		// (0.5,0,0,0.5).
		Quaternion q = MathUtil.LerpX(Quaternion.identity, new Quaternion(1, 0, 0, 0), 0.5f);
		Assert.Equal((0.5f, 0f, 0f, 0.5f), (q.x, q.y, q.z, q.w));
	}

	[Fact]
	public void RandomRangeStaysWithinBoundsAndSpreads()
	{
		bool low = false, high = false;
		for (int i = 0; i < 200; i++)
		{
			float r = MathUtil.RandomRange(-2f, 6f);
			Assert.InRange(r, -2f, 6f);
			low |= r < 2f;
			high |= r > 2f;
		}
		Assert.True(low && high);
	}
}
