/*
 * Produces random values: integers and doubles from the cryptographic generator, lowercase
 * pseudo-words built from a trigram weight table, and random splits of a length into contiguous
 * Range slices whose sizes stay within given bounds. Each pseudo-word entry point has an overload
 * that uses RandomNumberGenerator and an extension on Random, and both lead to FillPseudoWord.
 * FillPseudoWord picks a starting trigram by weight, then extends it one letter at a time with
 * binary searches over cumulative weights. FillRanges validates the bounds, picks a range count,
 * tries trivial layouts, and otherwise turns sorted random cut points into range lengths.
 * GetBoundedUInt32 draws bounded values from a byte buffer and cursor that the caller owns.
 */
using System;
using System.Buffers;
using System.Buffers.Binary;
using System.Buffers.Text;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace Backyard.Extensions
{
    public static class RandomExtensions
    {
        public static int GetInt32()
        {
            // The upper bound is exclusive, so the result lies in 0 to Int32.MaxValue - 1.
            return RandomNumberGenerator.GetInt32(Int32.MaxValue);
        }

        public static double GetDouble()
        {
            return GetDouble(0, 1);
        }

        public static double GetDouble(double toExclusive)
        {
            ArgumentOutOfRangeException.ThrowIfNegativeOrZero(toExclusive);
            return GetDouble(0, toExclusive);
        }

        public static double GetDouble(double fromInclusive, double toExclusive)
        {
            ArgumentOutOfRangeException.ThrowIfGreaterThanOrEqual(fromInclusive, toExclusive);

            Span<ulong> buffer = stackalloc ulong[1];
            // Fills 8 random bytes through a byte view of the single ulong, so no array is
            // allocated.
            RandomNumberGenerator.Fill(MemoryMarshal.AsBytes(buffer));

            // Маска для 53 бит: 0x001FFFFFFFFFFFFF
            const ulong maxMantissa = (1UL << 53) - 1;
            // Keeping 53 bits, the precision of a double's significand, and dividing by 2^53 gives
            // evenly spaced values in [0, 1); all 53 bits set gives 1 - 2^-53, so 1 itself is
            // never reached.
            double normalized = (buffer[0] & maxMantissa) / (double)(1UL << 53);

            double range = toExclusive - fromInclusive;

            // Linear scaling: with fromInclusive 2, toExclusive 6 and normalized 0.5 the result is
            // 4.
            return fromInclusive + (normalized * range);
        }

        /// <summary>
        /// Генератор псевдослов по триграммам
        /// </summary>
        /// <param name="stringLength">Длина строки</param>
        /// <returns></returns>
        public static string GetPseudoWord(int stringLength)
        {
            ArgumentOutOfRangeException.ThrowIfNegative(stringLength);
            if (stringLength == 0)
                return String.Empty;

            return String.Create(stringLength, stringLength, (Span<char> chars, int length) =>
            {
                int cur = 0;
                // Each call writes one word at the start of the remaining span and returns its
                // length, so words are joined without separators until the string is full.
                while (cur < length)
                    cur += GetPseudoWord(chars[cur..]);
             });
        }

        public static int GetPseudoWord(Span<char> chars)
        {
            return FillPseudoWord(chars);
        }

        /// <summary>
        /// Разбивает последовательность указанной длины на диапазоны, размеры которых строго находятся между minLength и maxLength.
        /// После попадания в диапазоны minLength и maxLength аллоцирует память и разбить последовательность на диапазоны
        /// По возвожности работает на Span
        /// </summary>
        /// <param name="random"></param>
        /// <param name="totalLength"></param>
        /// <param name="minLength"></param>
        /// <param name="maxLength"></param>
        /// <returns></returns>
        public static int FillRanges(this Random random, 
            int totalLength, 
            Span<Range> destination,
            int minLength, 
            int maxLength)
        {
            // Throws on nonpositive lengths, maxLength below minLength, or limits that no number
            // of ranges can satisfy.
            var (minRangesCount, maxRangesCount) = GetRangesCountBounds(totalLength, minLength, maxLength);

            if (minRangesCount > destination.Length)
                throw new ArgumentException("Буфер destination слишком мал для записи диапазонов.", nameof(destination));

            maxRangesCount = Math.Min(maxRangesCount, destination.Length);
            // Random.Next excludes its upper bound, hence the + 1; the earlier cap keeps every
            // write inside destination.
            int rangesCount = random.Next(minRangesCount, maxRangesCount + 1);

            // Вызываем оптимизированный путь
            if (TryFillFast(totalLength, destination, minLength, rangesCount, out int fastResult))
            {
                return fastResult;
            }

            int cutsCount = rangesCount - 1;
            // rangesCount ranges need rangesCount - 1 cuts; more than 256 cuts go to the heap
            // instead of the stack.
            Span<int> cuts = cutsCount > 256 ? new int[cutsCount] : stackalloc int[cutsCount];
            // Every range first gets minLength, and leftoverSpace is what remains to share out;
            // for totalLength 10, minLength 2 and 3 ranges it is 4, and cuts 1 and 3 give extras
            // 1, 2, 1 and lengths 3, 4, 3.
            int leftoverSpace = totalLength - rangesCount * minLength;

            // Генерируем точки разрезов внутри пространства превышения
            for (int i = 0; i < cutsCount; i++)
            {
                int val = random.Next(0, leftoverSpace + 1);
                // Insertion keeps cuts[0..i] ascending; equal cuts are allowed and give a range no
                // extra length.
                InsertSorted(cuts, i, val);
            }

            return FillFromCuts(totalLength, destination, minLength, maxLength, rangesCount, cuts, leftoverSpace);
        }

        public static string GetPseudoWord(this Random random, int stringLength)
        {
            ArgumentOutOfRangeException.ThrowIfNegative(stringLength);
            if (stringLength == 0)
                return String.Empty;

            // Упаковываем random и stringLength в кортеж (ValueTuple)
            // Это ZERO-allocation, потому что кортеж этой длины целиком умещается в стек/регистры
            return String.Create(stringLength, (random: random, stringLength), (Span<char> chars, (Random random, int length) state) =>
            {
                // The tuple carries the Random instance into the lambda, so the lambda captures
                // nothing.
                int cur = GetPseudoWord(state.random, chars);
                while (cur < state.length)
                    cur += GetPseudoWord(state.random, chars[cur..]);
            });
        }

        public static int GetPseudoWord(this Random random, Span<char> chars)
        {
            return FillPseudoWord(chars, random);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static bool TryFillFast(int totalLength, Span<Range> destination, int minLength, int rangesCount, out int result)
        {
            if (rangesCount == 1)
            {
                // A single range covers the whole length.
                destination[0] = new Range(0, totalLength);
                result = 1;
                return true;
            }
            else if (totalLength == rangesCount * minLength)
            {
                // When the total equals rangesCount * minLength there is nothing left over, so
                // every range is exactly minLength.
                int offset = 0;
                for (int i = 0; i < rangesCount; i++)
                {
                    destination[i] = new Range(offset, offset + minLength);
                    offset += minLength;
                }
                result = rangesCount;
                return true;
            }
            result = 0;
            return false;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void InsertSorted(Span<int> cuts, int currentIndex, int value)
        {
            int j = currentIndex;
            // Сдвигаем более крупные элементы вправо
            while (j > 0 && cuts[j - 1] > value)
            {
                cuts[j] = cuts[j - 1];
                j--;
            }
            cuts[j] = value;
        }

        private static int FillFromCuts(
            int totalLength,
            Span<Range> destination,
            int minLength,
            int maxLength,
            int rangesCount,
            ReadOnlySpan<int> cuts,
            int leftoverSpace)
        {
            int currentStart = 0;
            int lastCut = 0;
            // maxExcess is the most any range may exceed minLength.
            int maxExcess = maxLength - minLength;

            // Распределяем промежутки с жесткой проверкой maxLength
            for (int i = 0; i < rangesCount; i++)
            {
                // There is one fewer cut than ranges, so the last range runs from the last cut to
                // leftoverSpace.
                int cut = i < cuts.Length ? cuts[i] : leftoverSpace;
                int gap = cut - lastCut;

                // An oversized gap is clipped to maxExcess and the cut moved back with it, so the
                // next gap is measured from the clipped point; this leaves the total short, which
                // the deficit pass below makes up.
                if (gap > maxExcess)
                {
                    cut = lastCut + maxExcess;
                    gap = maxExcess;
                }
                
                int rangeLength = minLength + gap;

                destination[i] = new Range(currentStart, currentStart + rangeLength);
                currentStart += rangeLength;
                lastCut = cut;
            }

            // Эта ветвь сработает только при краях цикла, когда произошло сокращение длины
            if (currentStart < totalLength)
            {
                int deficit = totalLength - currentStart;
                // Walks from the last range backward, growing each up to maxLength and shifting
                // the following ranges so they stay contiguous.
                for (int i = rangesCount - 1; i >= 0 && deficit > 0; i--)
                {
                    int currentSize = destination[i].End.Value - destination[i].Start.Value;
                    int canAddMax = maxLength - currentSize;

                    if (canAddMax > 0)
                    {
                        int add = Math.Min(deficit, canAddMax);
                        deficit -= add;
                        ShiftRanges(destination, i, rangesCount, add);
                    }
                }
            }

            return rangesCount;
        }

        private static void ShiftRanges(Span<Range> destination, int fromIndex, int count, int shift)
        {
            // Lengthens the range at fromIndex by shift and moves every later range up to count by
            // the same amount.
            int start = destination[fromIndex].Start.Value;
            int end = destination[fromIndex].End.Value + shift;
            destination[fromIndex] = new Range(start, end);

            for (int j = fromIndex + 1; j < count; j++)
                destination[j] = new Range(destination[j].Start.Value + shift, destination[j].End.Value + shift);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static (int Min, int Max) GetRangesCountBounds(int totalLength, int minLength, int maxLength)
        {
            ArgumentOutOfRangeException.ThrowIfNegativeOrZero(totalLength);
            ArgumentOutOfRangeException.ThrowIfNegativeOrZero(minLength);
            ArgumentOutOfRangeException.ThrowIfLessThan(maxLength, minLength);

            // Математическая проверка на невозможность разбиения при строгих границах длин
            int minRangesCount = (totalLength + maxLength - 1) / maxLength;
            // The minimum count is the ceiling of totalLength / maxLength and the maximum the
            // floor of totalLength / minLength; totalLength 7, minLength 4, maxLength 5 gives 2 >
            // 1 and throws.
            int maxRangesCount = totalLength / minLength;
            if (minRangesCount > maxRangesCount)
                throw new ArgumentException("Невозможно разбить последовательность с заданными лимитами длин.");

            return (minRangesCount, maxRangesCount);
        }

        private static (int Min, int Max) GetStepBounds(int reminder, int rangesCount, int maxStepReminder)
        {
            // The lower bound is what remains if the other rangesCount - 1 steps each take
            // maxStepReminder; reminder 10, rangesCount 3, maxStepReminder 4 gives (2, 4).
            return (
                Math.Max(0, reminder - (rangesCount - 1) * maxStepReminder),
                Math.Min(maxStepReminder, reminder)
                );
        }

        private static int FillPseudoWord(Span<char> chars, Random? random = null)
        {
            // Letter index 0 to 25 maps to 'a' to 'z'.
            static char ToChar(int letterIndex) => (char)('a' + letterIndex);

            if (chars.IsEmpty)
                return 0;

            int sigma = TrigramData.Sigma;
            // The weight lies in [0, Sigma), the range GetStartingIndices requires.
            int weight = random is null ? RandomNumberGenerator.GetInt32(sigma) : random.Next(sigma);
            var (letter0, letter1, letter2) = GetStartingIndices(weight);

            chars[0] = ToChar(letter0);

            // Spans shorter than three characters take only a prefix of the starting trigram.
            switch (chars.Length)
            {
                case 1:
                    return 1;
                case 2:
                    chars[1] = ToChar(letter1);
                    return 2;
                default:
                    chars[0] = ToChar(letter0);
                    chars[1] = ToChar(letter1);
                    chars[2] = ToChar(letter2);

                    if (chars.Length == 3)
                        return 3;

                    // The table is indexed by the last two letters; entries 0 to 25 act as
                    // cumulative lower bounds for the next letter, and entry 26 is their total
                    // weight.
                    int[] lowerBounds = TrigramData.PairLookups[letter1 * 26 + letter2];

                    int cur = 3;
                    int latest = letter2;

                    while (cur < chars.Length)
                    {
                        int bound = lowerBounds[26];
                        // A zero total means the pair has no continuation; the word ends early and
                        // callers start a new word in the rest of the span.
                        if (bound == 0)
                            break;

                        weight = random is null ? RandomNumberGenerator.GetInt32(bound) : random.Next(bound);

                        int letter = FindIndexByLowerBound(lowerBounds.AsSpan(0, 26), weight);
                        chars[cur++] = ToChar(letter);

                        // Slides the two-letter window forward to the newest pair.
                        lowerBounds = TrigramData.PairLookups[latest * 26 + letter];
                        latest = letter;
                    }

                    return cur;
            }
        }

        private static (int, int, int) GetStartingIndices(int weight)
        {
            ArgumentOutOfRangeException.ThrowIfNegative(weight);
            ArgumentOutOfRangeException.ThrowIfGreaterThanOrEqual(weight, TrigramData.Sigma);

            // The combined index encodes three letters as letter0 * 676 + letter1 * 26 + letter2;
            // 731 decodes to (1, 2, 3), which is "bcd".
            int outerIndex = FindIndexByLowerBound(TrigramData.CumulativeSums, weight);
            int letter0 = outerIndex / 676;
            int remain = outerIndex % 676;
            int letter1 = remain / 26;
            int letter2 = remain % 26;

            return (letter0, letter1, letter2);
        }

        private static int FindIndexByLowerBound(ReadOnlySpan<int> lowerBounds, int weight)
        {
            int lo = 0;
            int hi = lowerBounds.Length;

            while (lo < hi)
            {
                // Searches for the first entry greater than weight; the entry before it is the one
                // whose interval contains weight.
                int mid = lo + ((hi - lo) >> 1);
                if (lowerBounds[mid] <= weight)
                {
                    lo = mid + 1;
                }
                else
                {
                    hi = mid;
                }
            }

            // Возвращаем lo - 1. Выход за границы невозможен, так как
            // сумма всех весов (sigma) строго больше любого входящего weight, который генерируется через RandomNumberGenerator.GetInt32(sigma)
            return lo - 1;
        }

        internal static uint GetBoundedUInt32(
            Span<byte> buffer,
            ref int offset,
            int bufferLength,
            uint range)
        {
            ulong multiresult;
            uint leastSignificantPart;
            uint leftOver;

            do
            {
                // Refills once fewer than 4 bytes remain before bufferLength; only the first
                // bufferLength bytes are used, and the cursor goes back to 0.
                if (offset + sizeof(uint) > bufferLength)
                {
                    // Transparent Refill: Когда буфер исчерпан, сбрасываем курсор и заполняем заново
                    RandomNumberGenerator.Fill(buffer.Slice(0, bufferLength));
                    offset = 0;
                }

                uint random32bit = BinaryPrimitives.ReadUInt32LittleEndian(buffer.Slice(offset));
                offset += sizeof(uint);

                // The high 32 bits of random32bit * range lie in [0, range); for example 2^31 * 10
                // has high part 5.
                multiresult = (ulong)random32bit * range;
                leastSignificantPart = (uint)multiresult;

                // The rejection threshold is always below range, so a low part at or above range
                // can never be rejected and the threshold is not computed.
                if (leastSignificantPart >= range)
                    break; // Пересечение случается почти всегда

                // In uint arithmetic 0 - range is 2^32 - range, so this yields 2^32 mod range; for
                // range 3 it is 1, and draws whose low part falls below it are redrawn so every
                // result is equally likely.
                leftOver = (0 - range) % range;
            }
            while (leastSignificantPart < leftOver);

            return (uint)(multiresult >> 32);
        }
    }
}
