/*
 * Declares an internal async factory that builds a CacheFactoryResult for a contravariant key
 * type.
 */
using System.Threading.Tasks;

namespace Portal.ClientEx.Common.Caching {
	internal interface ICacheValueFactory<in TKey, TValue> {
		Task<CacheFactoryResult<TValue>> CreateAsync(TKey request);
	}
}
