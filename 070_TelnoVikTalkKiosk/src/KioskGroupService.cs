/*
 * Keeps each user domain's kiosk groups as a tree held in a repository, and lets callers create,
 * rename, move and remove groups and build their title paths. Every public operation first loads
 * the whole domain through Find, which also clears parent links in memory to break cycles, then
 * checks parent existence, the depth limit and cycles before writing anything. Siblings are kept
 * in dense positions from 0 up, renumbered and saved together by UpdateGroupsPositions. Callers
 * name the top level "root", while stored top-level groups have a null ParentKey, and
 * GetInternalGroupKey converts between the two.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Backyard.Data.Extensions;
using Microsoft.Extensions.Logging;
using MongoDB.Bson;
using MongoDB.Driver;
using TelnoVik.Talk.Common;
using TelnoVik.Talk.Kiosk.Domain;
using TelnoVik.Talk.Kiosk.Exceptions.Groups;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Kiosk
{
    public class KioskGroupService : IKioskGroupService
    {
        public KioskGroupService(IKioskGroupRepository repository, IKioskRepository kioskRepository, ILogger<KioskGroupService> logger)
        {
            _repository = repository;
            _kioskRepository = kioskRepository;
            _logger = logger;
        }

        public async Task<KioskGroup> Create(UserDomain domain, string title, string parentKey, int? position)
        {
            var groups = await Find(domain.Id);
            // Turns "root" into null so that the parent lookup and the sibling count below work on
            // top-level groups.
            parentKey = GetInternalGroupKey(parentKey);
            KioskGroup? parent = groups.FirstOrDefault(x => x.GroupKey == parentKey);
            if (parentKey != null && parent == null)
                throw new KioskGroupNotFoundException(parentKey);
            // GetGroupDepth returns 1 for a null parent and counts the parent itself otherwise.
            // For a parent under two ancestors that is 3, so the new group counts as 4 against
            // MaxTreeDepth.
            if (GetGroupDepth(groups, parent) + 1 > MaxTreeDepth)
                throw new KioskGroupTooDeepException(MaxTreeDepth);
            var siblingsCount = groups.Count(x => x.ParentKey == parentKey);
            // A null position fails both lifted comparisons and passes. A position equal to
            // siblingsCount appends the group.
            if (position < 0 || position > siblingsCount)
                throw new ArgumentOutOfRangeException(nameof(position));
            var group = await CreateNewGroup(domain, title, parent, position ?? siblingsCount);
            // groups was loaded before the insert, so UpdateGroupsPositions adds the new group to
            // its sibling list itself and shifts the later siblings.
            if (position != null)
                await UpdateGroupsPositions(groups, group, position);
            return group;
        }

        public async Task<IReadOnlyCollection<KioskGroup>> Find(string domainId)
        {
            var groups = await _repository.GetAll().Where(x => x.DomainId == domainId).ToListAsync().ConfigureAwait(false);
            // UnlinkCycles changes ParentKey only on these loaded objects. The change reaches
            // storage only if a later save writes that group.
            UnlinkCycles(groups);
            return groups;
        }

        public async Task<KioskGroup> Update(UserDomain domain, string groupKey, string title, string parentKey, int? position)
        {
            var groups = await Find(domain.Id);
            var group = groups.FirstOrDefault(x => x.GroupKey == groupKey) ?? throw new KioskGroupNotFoundException(groupKey);
            // Stays null when no title is given, so an unchanged group may issue no write at all.
            UpdateDefinition<KioskGroup>? update = null;
            if (!string.IsNullOrWhiteSpace(title))
            {
                group.Title = title;
                update = Builders<KioskGroup>.Update.Set(x => x.Title, group.Title);
            }
            parentKey = GetInternalGroupKey(parentKey);
            // Both keys are in internal form here, so passing "root" for a top-level group does
            // not count as a move.
            var parentChanged = parentKey != group.ParentKey;
            if (parentChanged)
            {
                var parent = groups.FirstOrDefault(x => x.GroupKey == parentKey);
                if (parentKey != null && parent == null)
                    throw new KioskGroupNotFoundException(parentKey);
                // The new parent may not be the group itself or any of its descendants, or the
                // tree would form a loop.
                if (parent != null && FindDescendantsAndSelf(groups, group).Any(x => x == parent))
                    throw new KioskGroupCycleException(groupKey, parentKey);
                // Set before the depth check so that GetChildGroupsMaxDepth measures the subtree
                // at its new place. If the check throws, only the in-memory object has changed.
                group.ParentKey = parentKey;

                if (GetChildGroupsMaxDepth(groups, group) > MaxTreeDepth)
                    throw new KioskGroupTooDeepException(MaxTreeDepth);
            }

            // A move with no position appends the group under its new parent. This path saves the
            // group through UpdateAll and does not send the title definition separately.
            if (position != null || parentChanged)
                group.Position = await UpdateGroupsPositions(groups, group, position);
            else if (update != null)
                await _repository.TryUpdateOne(group.Id, update).ConfigureAwait(false);

            return group;
        }

        /// <summary>
        /// Drops the group from its sibling list by key, orders the rest by stored position,
        /// inserts the group and renumbers. Siblings A, B and C at 0, 2 and 5 with the group
        /// inserted at 1 become A, G, B, C at 0 to 3. List.Insert throws
        /// ArgumentOutOfRangeException for an index above the sibling count.
        /// </summary>
        private async Task<int> UpdateGroupsPositions(IEnumerable<KioskGroup> groups, KioskGroup group, int? position)
        {
            var groupsWithSameParent = groups
                .Where(x => x.ParentKey == group.ParentKey && x.GroupKey != group.GroupKey)
                .OrderBy(x => x.Position)
                .ToList();
            groupsWithSameParent.Insert(position ?? groupsWithSameParent.Count, group);
            for (var i = 0; i < groupsWithSameParent.Count; i++)
            {
                groupsWithSameParent[i].Position = i;
            }
            await _repository.UpdateAll(groupsWithSameParent).ConfigureAwait(false);
            return groupsWithSameParent.Single(g => g.Id == group.Id).Position;
        }

        public async Task Remove(UserDomain domain, string groupKey)
        {
            var groups = await Find(domain.Id);
            var group = groups.FirstOrDefault(x => x.GroupKey == groupKey) ?? throw new KioskGroupNotFoundException(groupKey);
            // Null for a top-level group, so its kiosks end up with no group key.
            var parent = groups.FirstOrDefault(x => x.GroupKey == group.ParentKey);
            var keys = FindDescendantsAndSelf(groups, group).Select(x => x.GroupKey).ToList();
            // Kiosks in any group of the removed subtree are moved to the removed group's parent
            // before the groups are deleted.
            await _kioskRepository.TryUpdateMany(x => x.GroupKey != null && keys.Contains(x.GroupKey), Builders<KioskDaemon>.Update.Set(x => x.GroupKey, parent?.GroupKey)).ConfigureAwait(false);
            await _repository.DeleteAllAsync(x => x.DomainId == domain.Id && keys.Contains(x.GroupKey)).ConfigureAwait(false);
        }

        /// <summary>
        /// Keys without a matching group are skipped. Each found key maps to the titles from the
        /// top level down, such as "A, B, C".
        /// </summary>
        public async Task<IDictionary<string, string>> GetPathsToGroupsByGroupKeys(string domainId, IEnumerable<string> groupKeys)
        {
            var groups = (await Find(domainId)).ToDictionary(x => x.GroupKey);
            var pathsToGroup = new Dictionary<string, string>();
            foreach (var groupKey in groupKeys)
            {
                if (!groups.TryGetValue(groupKey, out var group))
                    continue;
                var path = GetPathToGroup(group, groups);
                pathsToGroup[groupKey] = GetStringPathToGroup(path);
            }

            return pathsToGroup;
        }

        /// <summary>
        /// Walks ParentKey links upward from the group. It stops at a top-level group or, with a
        /// warning, at a parent key that matches no group.
        /// </summary>
        private IReadOnlyCollection<KioskGroup> GetPathToGroup(KioskGroup group, IReadOnlyDictionary<string, KioskGroup> groupsByKey)
        {
            var path = new List<KioskGroup>
            {
                group
            };
            while (true)
            {
                var parentGroupKey = path.Last().ParentKey;
                if (parentGroupKey == null)
                    break;
                if (!groupsByKey.TryGetValue(parentGroupKey, out var parentGroup))
                {
                    _logger.LogWarning("Для группы {groupKey} не найдена родительская группа {parentGroupKey}", path.Last().GroupKey, parentGroupKey);
                    break;
                }

                path.Add(parentGroup);
            }

            // Reversed so that the path runs from the top-level ancestor down to the group.
            path.Reverse();
            return path;
        }

        public static string? GetInternalGroupKey(string? groupKey)
        {
            return groupKey == RootGroupKey ? null : groupKey;
        }

        /// <summary>
        /// Maps each parent key to its children, with top-level groups filed under "root". The
        /// "root" entry exists even when empty, and keys of parents absent from the list still get
        /// entries.
        /// </summary>
        public static Dictionary<string, List<KioskGroup>> GetStraightRelations(IEnumerable<KioskGroup> groups)
        {
            var straightRelations = new Dictionary<string, List<KioskGroup>>
            {
                [RootGroupKey] = new List<KioskGroup>()
            };
            foreach (var group in groups)
            {
                var parentGroupKey = group.ParentKey ?? RootGroupKey;
                if (!straightRelations.TryGetValue(parentGroupKey, out var relations))
                    straightRelations.Add(parentGroupKey, relations = new List<KioskGroup>());
                relations.Add(group);
            }
            return straightRelations;
        }

        /// <summary>
        /// Runs a depth-first walk from a sentinel root. When a popped group has a child that was
        /// already visited, the popped group's own ParentKey is cleared. For A→B→A entered at A, B
        /// is reached second, finds A visited and becomes top-level.
        /// </summary>
        public static void UnlinkCycles(IList<KioskGroup> groups)
        {
            var straightRelations = GetStraightRelations(groups);

            var unvisitedGroups = new HashSet<KioskGroup>(groups);
            var visitingGroups = new Stack<KioskGroup>();
            // The sentinel is not in unvisitedGroups; it only seeds the walk with the top-level
            // children.
            visitingGroups.Push(new KioskGroup
            {
                GroupKey = RootGroupKey
            });

            while (unvisitedGroups.Count != 0)
            {
                // Groups not reachable from the root, such as those in cycles or under missing
                // parents, start a new walk from an arbitrary unvisited group.
                if (visitingGroups.Count == 0)
                {
                    var randomGroup = unvisitedGroups.First();
                    visitingGroups.Push(randomGroup);
                }

                var group = visitingGroups.Pop();
                if (!straightRelations.TryGetValue(group.GroupKey, out var childGroups))
                {
                    unvisitedGroups.Remove(group);
                    continue;
                }

                unvisitedGroups.Remove(group);
                foreach (var child in childGroups)
                    if (unvisitedGroups.Contains(child))
                        visitingGroups.Push(child);
                    else
                        group.ParentKey = null;
            }
        }

        private static IEnumerable<KioskGroup> FindDescendantsAndSelf(IEnumerable<KioskGroup> groups, KioskGroup group)
        {
            return FindDescendantsAndSelf(GetStraightRelations(groups), group);
        }

        /// <summary>
        /// Lazy and depth-first, it yields the group first and then each child's subtree in list
        /// order. Any() in Update stops at the first match.
        /// </summary>
        private static IEnumerable<KioskGroup> FindDescendantsAndSelf(IDictionary<string, List<KioskGroup>> groups, KioskGroup group)
        {
            yield return group;
            if (!groups.TryGetValue(group.GroupKey, out var children))
                yield break;

            var descendants = children.SelectMany(x => FindDescendantsAndSelf(groups, x));
            foreach (var descendant in descendants)
                yield return descendant;
        }

        private static int GetGroupDepth(IEnumerable<KioskGroup> groups, KioskGroup? group)
        {
            // DistinctBy keeps ToDictionary from throwing on duplicate keys. The walk counts the
            // group itself, so a group under two ancestors has depth 3. It stops at a missing
            // parent.
            var groupsByKey = groups.DistinctBy(x => x.GroupKey).ToDictionary(x => x.GroupKey);
            var depth = 1;
            while (group != null && group.ParentKey != null && groupsByKey.TryGetValue(group.ParentKey, out group))
                depth++;
            return depth;
        }

        /// <summary>
        /// Adds one for each descendant level found breadth-first. A group at depth 2 with
        /// grandchildren yields 4.
        /// </summary>
        private static int GetChildGroupsMaxDepth(IReadOnlyCollection<KioskGroup> groups, KioskGroup group)
        {
            var currentDepth = GetGroupDepth(groups, group);
            var childGroups = groups.Where(g => g.ParentKey == group.GroupKey).ToArray();

            while (childGroups.Length != 0)
            {
                currentDepth++;
                var childGroupsKeys = childGroups.Select(child => child.GroupKey);
                childGroups = groups.Where(g => childGroupsKeys.Contains(g.ParentKey)).ToArray();
            }

            return currentDepth;
        }

        private static string GetStringPathToGroup(IEnumerable<KioskGroup> path)
        {
            return string.Join(", ", path.Select(x => x.Title));
        }

        private async Task<KioskGroup> CreateNewGroup(UserDomain domain, string title, KioskGroup? parent, int position)
        {
            // A false result from TryAdd becomes an InvalidOperationException, so callers never
            // receive an unsaved group.
            var group = KioskGroup.Create(domain.Id, title, parent, position);
            if (!await _repository.TryAdd(group))
                throw new InvalidOperationException("Не удалось создать новую группу");
            return group;
        }

        /// <summary>
        /// Compared with depths counted from 1 by GetGroupDepth.
        /// </summary>
        public const int MaxTreeDepth = 10;
        public const string RootGroupKey = "root";
        private readonly IKioskGroupRepository _repository;
        private readonly IKioskRepository _kioskRepository;
        private readonly ILogger<KioskGroupService> _logger;
    }
}
