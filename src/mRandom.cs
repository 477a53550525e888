/// <summary>
/// Wraps two System.Random generators. rand is seeded from time and serves value and range; srand
/// serves the s-members and stays null until seed() runs. The max bounds are exclusive.
/// </summary>
public class mRandom
{
	public System.Random rand;
	public System.Random srand;

	public mRandom()
	{
		rand = new System.Random();
	}

	public void seed(int seed)
	{
		srand = new System.Random(seed);
	}

	public int value
	{
		get { return rand.Next(); }
	}

	public int range(int max)
	{
		return rand.Next(max);
	}

	public int range(int min, int max)
	{
		return rand.Next(min, max);
	}

	public int svalue
	{
		get { return srand.Next(); }
	}

	public int srange(int max)
	{
		return srand.Next(max);
	}

	public int srange(int min, int max)
	{
		return srand.Next(min, max);
	}
}
