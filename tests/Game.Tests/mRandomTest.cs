/*
 * Checks that two mRandom instances given the same seed return identical srange values for five
 * draws.
 */
using Xunit;

public class mRandomTest
{
	[Fact]
	public void TheSameSeedRepeatsTheSameSequence()
	{
		var a = new mRandom();
		var b = new mRandom();
		a.seed(42);
		b.seed(42);
		for (int i = 0; i < 5; i++)
			Assert.Equal(a.srange(0, 1000), b.srange(0, 1000));
	}

}
