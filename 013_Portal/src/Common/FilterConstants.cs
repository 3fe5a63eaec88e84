/*
 * Placeholder tokens, a wildcard and comparison operator strings for filters; as const fields,
 * their values are compiled into every caller.
 */
namespace Portal.Common
{
	public static class FilterConstants
	{
		public const string BaseAny = "{base-any}";
		public const string ScopeAny = "{scope-any}";		

		public const string Blank = "{blank}";
		public const string Wildcard = "*";

		public const string EqualOperator = "=";
		public const string NotEqualOperator = "!=";
		public const string SimilarOperator = "~";
		public const string NotSimilarOperator = "!~";
		public const string GreateOrEquals = ">=";
		public const string LessOrEquals = "<=";
	}

}
