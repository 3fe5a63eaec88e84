/*
 * Provides the wallpaper repository by inheriting ExtendedRepository over KioskWallpaper, passing
 * it the injected Mongo client factory and context configuration. It adds no members of its own.
 */
using Backyard.Data;
using Backyard.Data.MongoDb;
using Backyard.Data.MongoDb.Configuration;

using MongoDB.Driver;

using TelnoVik.Talk.Kiosk.Models.Wallpaper;
using TelnoVik.Talk.MongoDb.Extensions;

namespace TelnoVik.Talk.Kiosk.Domain;

public class KioskWallpaperRepository(IMongoClientFactory clientFactory, IMongoDbContextConfiguration<MongoContext> configuration) : ExtendedRepository<KioskWallpaper>(clientFactory, configuration), IKioskWallpaperRepository;
