/*
 * Two quality tiers: Mobile has the value 0 and Standard has the value 1.
 */
namespace AmplifyColor
{
	public enum Quality
	{
		Mobile,
		Standard
	}
}
