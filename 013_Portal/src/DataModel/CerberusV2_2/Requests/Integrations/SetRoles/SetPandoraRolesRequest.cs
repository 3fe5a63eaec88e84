using System;
using System.Collections.Generic;
using System.Linq;

using Portal.DataModel.CerberusV2;
using Portal.DataModel.CerberusV2_2.Entities.Integrations.PandoraResource;
using Portal.DataModel.CerberusV2_2.Entities.Integrations.Updates;
using PandoraResourceId = Portal.DataModel.CerberusV2_2.Entities.Integrations.PandoraResource.PandoraResourceId;

namespace Portal.DataModel.CerberusV2_2.Requests.Integrations.SetRoles
{
    /// <summary>
    /// Request that sets allowed and denied roles on a Pandora resource. It is built only through
    /// Create and the builder, because the constructor is internal.
    /// </summary>
    public class SetPandoraResourceRolesRequest : IServiceNameRequest
    {
        internal SetPandoraResourceRolesRequest(string service, PandoraResourceId id, PandoraPermissionsRolesUpdate update)
        {
            Service = service;
            Id = id;
            Update = update;
        }

        public PandoraResourceId Id { get; }

        public string Service { get; }

        public PandoraPermissionsRolesUpdate Update { get; }

        /// <summary>
        /// Возвращает новый пустой <see cref="SetPandoraResourceRolesRequestBuilder"/> запрос
        /// </summary>
        /// <param name="service">Название сервиса</param>
        /// <param name="id">Объект интеграции с pandora</param>
        public static SetPandoraResourceRolesRequestBuilder Create(string service, PandoraResourceId id) => new SetPandoraResourceRolesRequestBuilder(service, id);

        /// <summary>
        /// Возвращает новый пустой <see cref="SetPandoraResourceRolesRequestBuilder"/> запрос
        /// </summary>
        /// <param name="service">Название сервиса</param>
        /// <param name="id">Guid объекта интеграции с pandora</param>
        public static SetPandoraResourceRolesRequestBuilder Create(string service, Guid id) => new SetPandoraResourceRolesRequestBuilder(service, new PandoraResourceId(id));
    }

    /// <summary>
    /// Collects roles through chained calls. Repeated roles merge into one entry because the sets
    /// are HashSets.
    /// </summary>
    public class SetPandoraResourceRolesRequestBuilder
    {
        /// <summary>
        /// <inheritdoc cref="SetPandoraResourceRolesRequest.Service" path="/summary"/>
        /// </summary>
        private readonly string service;

        /// <summary>
        /// <inheritdoc cref="SetPandoraResourceRolesRequest.Id" path="/summary"/>
        /// </summary>
        private readonly PandoraResourceId id;

        /// <summary>
        /// Ролей, разрешённых прикрепить к новой связи.
        /// <remarks>Может быть <see cref="HashSet{T}.Contains"/> роли из <see cref="deniedRoles"/> или <see langword="null"/>.</remarks>
        /// </summary>
        private readonly HashSet<string> allowedRoles;

        /// <summary>
        /// Ролей, разрешённых отзывать из новой связи.
        /// <remarks>Может быть <see cref="HashSet{T}.Contains"/> роли из <see cref="allowedRoles"/> или <see langword="null"/>.</remarks>
        /// </summary>
        private readonly HashSet<string> deniedRoles;

        internal SetPandoraResourceRolesRequestBuilder(string service, PandoraResourceId id)
        {
            this.service = service;
            this.id = id;
            // Both sets start empty and are never null, so Build always has lists to copy.
            allowedRoles = new HashSet<string>();
            deniedRoles = new HashSet<string>();
        }

        /// <inheritdoc cref="AllowRoles(System.Collections.Generic.IEnumerable{string})"/>
        public SetPandoraResourceRolesRequestBuilder AllowRoles(params string[] roles) => AllowRoles(roles?.AsEnumerable());

        /// <summary>
        /// Добавляет роли, разрешённые к прикреплению
        /// </summary>
        /// <param name="roles">Прикрепляемые к запросу роли. При <see langword="null"/> ничего не делает.</param>
        public SetPandoraResourceRolesRequestBuilder AllowRoles(IEnumerable<string> roles)
        {
            // UnionWith merges the roles. For example, allowing {"a","b"} and then {"b","c"}
            // leaves three roles. A role may be in both sets, because nothing removes it from the
            // other set.
            if (roles != null)
                allowedRoles.UnionWith(roles);
            return this;
        }

        /// <inheritdoc cref="DenyRoles(System.Collections.Generic.IEnumerable{string})"/>
        public SetPandoraResourceRolesRequestBuilder DenyRoles(params string[] roles) => DenyRoles(roles?.AsEnumerable());

        /// <summary>
        /// Добавляет роли, разрешённые к отзыву
        /// </summary>
        /// <param name="roles">Роли, ограниченные к отзыву. При <see langword="null"/> ничего не делает.</param>
        public SetPandoraResourceRolesRequestBuilder DenyRoles(IEnumerable<string> roles)
        {
            // Denied roles are merged the same way as allowed roles, with duplicates collapsed.
            if (roles != null)
                deniedRoles.UnionWith(roles);
            return this;
        }

        /// <summary>
        /// Возвращает <see cref="SetPandoraResourceRolesRequest"/> с указанными ролями
        /// </summary>
        public SetPandoraResourceRolesRequest Build()
        {
            var update = new PandoraPermissionsRolesUpdate(allowedRoles.ToList(), deniedRoles.ToList());
            return new SetPandoraResourceRolesRequest(service, id, update);
        }
    }
}
