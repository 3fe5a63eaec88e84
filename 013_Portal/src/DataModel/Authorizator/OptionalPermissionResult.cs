using Newtonsoft.Json;
using System;

namespace Portal.DataModel.Authorizator
{
    /// <summary>
    /// Result of an optional access check. On success it carries a level. On failure the level is
    /// null and ObjectIdExist is false.
    /// </summary>
    public class OptionalPermissionResult
    {
        /// <summary>
        /// Установка результата
        /// </summary>
        /// <param name="objectId">Идентификатор аккаунта или родительского аккаунта</param>
        /// <param name="accessLevel">Уровень доступа (уровень времени выполнения)</param>
        /// <param name="objectIdExist"> Существует ли идентификатор </param>
        [JsonConstructor]
        private OptionalPermissionResult(Identifier objectId, AuthorizatorAccessLevel? accessLevel, bool objectIdExist)
        {
            ObjectId = objectId;
            AccessLevel = accessLevel;
            ObjectIdExist = objectIdExist;
        }

        /// <summary>
        /// Rejects a null objectId, so every result built through the factories has an ObjectId.
        /// </summary>
        public static OptionalPermissionResult CreateSuccessful(Identifier objectId, AuthorizatorAccessLevel accessLevel)
        {
            if (objectId == null)
            {
                throw new ArgumentNullException(nameof(objectId));
            }

            return new OptionalPermissionResult(objectId, accessLevel, true);
        }

        public static OptionalPermissionResult CreateFailed(Identifier objectId)
        {
            if (objectId == null)
            {
                throw new ArgumentNullException(nameof(objectId));
            }

            // A failed result always has a null AccessLevel.
            return new OptionalPermissionResult(objectId, null, false);
        }

        /// <summary>
        /// Идентификатор аккаунта или родительского аккаунта
        /// </summary>
        public Identifier ObjectId { get; }

        /// <summary>
        /// Уровень доступа (уровень времени выполнения)
        /// </summary>
        public AuthorizatorAccessLevel? AccessLevel { get; }

        /// <summary>
        /// Существует ли идентификатор
        /// </summary>
        public bool ObjectIdExist { get; }
    }
}
