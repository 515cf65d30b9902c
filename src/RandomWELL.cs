/// <summary>
/// WELL512 random numbers (Panneton, L'Ecuyer and Matsumoto), in integers only, so every client
/// seeded alike draws the same sequence.
/// </summary>
public class RandomWELL
{
	uint[] state = new uint[16];
	int index;

	public RandomWELL()
	{
		srand(0);
	}

	/// <summary>
	/// Fills the state from the seed with the Mersenne Twister's initialiser, which never leaves it
	/// all zero.
	/// </summary>
	public void srand(int seed)
	{
		state[0] = (uint)seed;
		for (uint i = 1; i < 16; i++)
		{
			state[i] = 1812433253u * (state[i - 1] ^ (state[i - 1] >> 30)) + i;
		}
		index = 0;
	}

	uint next()
	{
		uint a = state[index];
		uint c = state[(index + 13) & 15];
		uint b = a ^ c ^ (a << 16) ^ (c << 15);
		c = state[(index + 9) & 15];
		c ^= c >> 11;
		a = state[index] = b ^ c;
		uint d = a ^ ((a << 5) & 0xDA442D24u);
		index = (index + 15) & 15;
		a = state[index];
		state[index] = a ^ b ^ d ^ (a << 2) ^ (b << 18) ^ (c << 28);
		return state[index];
	}

	/// <summary>
	/// A number from min up to, but not including, max.
	/// </summary>
	public int Range(int min, int max)
	{
		return min + (int)(next() % (uint)(max - min));
	}
}
