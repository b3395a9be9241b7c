// Stand-in for UnityEngine.Random (Unity engine): Range with an exclusive int maximum and an inclusive float one. Engine.Reset
// (the tests' new run) starts it again from one fixed seed, so a test's rolls are the same on every run.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random source = new System.Random();

		internal static void Reset()
		{
			source = new System.Random(0);
		}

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
