// Stand-in for UnityEngine.Random (Unity engine): Range with an exclusive int maximum and an inclusive float one.
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random source = new System.Random();

		public static float value => (float)source.NextDouble();

		public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)source.NextDouble() * (maxInclusive - minInclusive);

		// As in Unity, equal bounds give min and reversed bounds give (max, min].
		public static int Range(int minInclusive, int maxExclusive)
		{
			if (maxExclusive < minInclusive)
			{
				return source.Next(maxExclusive + 1, minInclusive + 1);
			}
			return maxExclusive == minInclusive ? minInclusive : source.Next(minInclusive, maxExclusive);
		}
	}
}
