/*
 * Pairs a value produced by the cache factory with a flag telling the cache whether to store it.
 */
namespace Portal.ClientEx.Common.Caching
{
	internal class CacheFactoryResult<TValue>
	{
		public CacheFactoryResult(bool shouldBeCached, TValue result)
		{
			ShouldBeCached = shouldBeCached;
			Result = result;
		}

		public bool ShouldBeCached { get; }
		public TValue Result { get; }
	}
}
