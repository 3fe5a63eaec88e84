/*
 * Registers the chat channel and message entities with their Mongo class maps and one repository
 * singleton per entity.
 */
using Backyard.Modules;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.Chat.Entities;
using TelnoVik.Talk.Chat.Maps;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.MongoDb.Extensions.Extensions;

namespace TelnoVik.Talk.Chat;

public class ChatModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.TryRegisterMongoMap<ChatChannel, ChatChannelMap>();
        dependencies.TryRegisterMongoMap<ChatMessage, ChatMessageMap>();
        // AddSingleton adds a registration even when one already exists; resolving a single
        // service then returns the last one registered.
        dependencies.AddSingleton<IExtendedRepository<ChatChannel>, ExtendedRepository<ChatChannel>>();
        dependencies.AddSingleton<IExtendedRepository<ChatMessage>, ExtendedRepository<ChatMessage>>();
    }
}
