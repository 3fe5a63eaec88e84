/*
 * Hands out string z-index keys for whiteboard elements, so that within one board each new key is
 * issued from a counter that moves up by 1000 per call. The counter for a domain and board pair
 * sits in the injected in-memory cache: Generate reads it, starting at 0 with a 180-second
 * lifetime, then writes it back raised by 1000. The number is encoded as base-62 digits behind a
 * prefix character that tells how many digits follow.
 */
using TelnoVik.Talk.DistributedCache.Abstractions;
using TelnoVik.Talk.Whiteboards.Models;

namespace TelnoVik.Talk.Whiteboards
{
    public class WhiteboardZIndexGenerator : IWhiteboardZIndexGenerator
    {
        public WhiteboardZIndexGenerator(ITalkInMemoryCache memoryCache)
        {
            _memoryCache = memoryCache;
        }

        public string Generate(WhiteboardKey whiteboardKey)
        {
            var key = GetKey(whiteboardKey);
            // The cache call is async; blocking on it here keeps Generate synchronous for its
            // callers.
            var indexBase = _memoryCache.GetOrCreate(key, _ => new ValueTask<int>(0), _expireIndexBaseTimespan).GetAwaiter().GetResult();
            _memoryCache.Set(key, indexBase + IndexIncrementor).GetAwaiter().GetResult();
            return Generate(indexBase);
        }

        private static string Generate(int indexBase)
        {
            var indexSize = 0;
            // Seven slots hold up to six base-62 digits plus the prefix; six digits cover any int,
            // since 62^6 is larger than int.MaxValue.
            var position = 7;
            var buffer = new char[position];
            var length = Base62Digits.Length;
            do
            {
                var @byte = Base62Digits[indexBase % length];
                buffer[--position] = @byte;
                indexBase /= length;
                indexSize++;
            } while (indexBase > 0);

            // The prefix is 'a' for one digit, 'b' for two and so on, so under ordinal comparison
            // a longer number sorts after a shorter one. Example: 1000 becomes digits "G8" (16·62
            // + 8), giving "bG8"; 0 becomes "a0".
            var firstByteIndex = GetLeadingIndexChar(indexSize);
            buffer[--position] = firstByteIndex;
            indexSize++;

            var result = new char[indexSize];
            // Digits were filled from the end of the buffer, so the result starts at the last
            // position written.
            Array.Copy(buffer, position, result, 0, indexSize);
            return new string(result);
        }

        private static char GetLeadingIndexChar(int indexSize)
        {
            return Base62Digits[FirstPositiveIndex + indexSize - 1];
        }

        private static string GetKey(WhiteboardKey whiteboardKey)
        {
            return $"miro_zindex_{whiteboardKey.DomainId}_{whiteboardKey.BoardId}";
        }

        private readonly ITalkInMemoryCache _memoryCache;
        private readonly TimeSpan _expireIndexBaseTimespan = TimeSpan.FromSeconds(180);
        private const string Base62Digits = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
        private const int FirstPositiveIndex = 36;
        private const int IndexIncrementor = 1000;
    }
}
