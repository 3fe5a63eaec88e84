namespace Backyard.Extensions
{
    /// <summary>
    /// Letter trigram weights for pseudo-words, counted once from a small list of common English words.
    /// </summary>
    internal static class TrigramData
    {
        private const string Corpus =
            "about above across after again against almost along already also although always among another answer " +
            "around because become before began begin behind being believe below between both bring brother build " +
            "called came change children city close color come common complete could country course different " +
            "during early earth enough even every example family father feel field final follow found friend " +
            "general give going great ground group grow happen hard head hear heart help here high history hold " +
            "home hundred important include interest island keep kind king known land large later learn leave letter " +
            "light line listen little live long look machine made make many mark matter mean measure might mind " +
            "minute money more morning mother mountain move much music must name nation natural near never next " +
            "night north nothing notice number object often open order other over paper part pattern people " +
            "perhaps picture place plan plant point power present problem produce question quick rather reach read " +
            "ready record remember rest river round same school science second seem sentence several shape short " +
            "should show side simple since single small sound south special stand start state still stood story " +
            "strong study such sure surface system table take teacher tell than their them then there these thing " +
            "think those though thought through together told toward travel tree true under until usual very voice " +
            "wait walk want warm watch water weather week well went were west what where which while white whole " +
            "wind winter with without woman wonder word work world would write year young";

        /// <summary>Total weight of the starting trigrams.</summary>
        public static readonly int Sigma;

        /// <summary>Lower bound of each starting trigram (index a*676 + b*26 + c) in [0, Sigma).</summary>
        public static readonly int[] CumulativeSums = new int[26 * 26 * 26];

        /// <summary>For each letter pair: 26 lower bounds of the following letter, then their total at index 26.</summary>
        public static readonly int[][] PairLookups = new int[26 * 26][];

        static TrigramData()
        {
            var starts = new int[26 * 26 * 26];
            var followers = new int[26 * 26, 26];

            foreach (var word in Corpus.Split(' '))
            {
                if (word.Length < 3)
                    continue;

                starts[(word[0] - 'a') * 676 + (word[1] - 'a') * 26 + (word[2] - 'a')]++;
                for (var i = 2; i < word.Length; i++)
                    followers[(word[i - 2] - 'a') * 26 + (word[i - 1] - 'a'), word[i] - 'a']++;
            }

            for (var i = 0; i < starts.Length; i++)
            {
                CumulativeSums[i] = Sigma;
                Sigma += starts[i];
            }

            for (var pair = 0; pair < PairLookups.Length; pair++)
            {
                var bounds = new int[27];
                for (var letter = 0; letter < 26; letter++)
                {
                    bounds[letter] = bounds[26];
                    bounds[26] += followers[pair, letter];
                }

                PairLookups[pair] = bounds;
            }
        }
    }
}
