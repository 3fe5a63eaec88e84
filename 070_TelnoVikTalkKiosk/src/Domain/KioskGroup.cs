/*
 * A titled node in a tree of kiosk groups, where ParentKey holds another group's GroupKey and
 * Position is kept as an ordering number.
 */
using Backyard.Data;

namespace TelnoVik.Talk.Kiosk.Domain
{
    public class KioskGroup : IHasPrimaryKey<string>
    {
        public string Id { get; set; }
        public string DomainId { get; set; }
        public string GroupKey { get; set; }
        public string Title { get; set; }
        public string? ParentKey { get; set; }
        public int Position { get; set; }

        /// <summary>
        /// Returns the generated key, not the title.
        /// </summary>
        public override string ToString()
        {
            return GroupKey;
        }

        /// <summary>
        /// GroupKey comes from IdGenerator.Generate called with 32. A null parent gives a null
        /// ParentKey, which makes a top-level group. Position is stored as passed.
        /// </summary>
        public static KioskGroup Create(string domainId, string title, KioskGroup parent, int position)
        {
            return new KioskGroup
                {
                    DomainId = domainId,
                    GroupKey = IdGenerator.Generate(32),
                    Title = title,
                    ParentKey = parent?.GroupKey,
                    Position = position
                };
        }
    }
}
