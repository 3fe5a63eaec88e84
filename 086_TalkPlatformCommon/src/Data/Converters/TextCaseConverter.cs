/*
 * Converts identifier strings between snake, Pascal and camel case.
 */
using System;
using System.Linq;

namespace Talk.Platform.Common.Data.Converters {
    
    public static class TextCaseConverter {
        
        public static string SnakeToCamelCase(string snakeCaseString) {
            if (string.IsNullOrEmpty(snakeCaseString)) return snakeCaseString;
            
            var words = snakeCaseString.Split('_');
            
            // Empty pieces from double underscores stay empty: "user__id" splits into ["user", "",
            // "id"] and gives "userId".
            return words[0] + string.Join( "", words.Skip(1).Select(w => w.Length == 0 ? w : char.ToUpper(w[0]) + w[1..]));
        }
        
        public static string PascalToCamelCase(string pascalCaseString) {
            if (string.IsNullOrEmpty(pascalCaseString)) return pascalCaseString;
            
            // Only the first character changes: "UserID" becomes "userID".
            return char.ToLower(pascalCaseString[0]) + pascalCaseString[1..];
        }
    }
}
