/*
 * Kiosk platforms with fixed numeric values 0 and 1, each marked with a MongoDB BsonElement
 * attribute carrying a lowercase hyphenated name.
 */
using MongoDB.Bson.Serialization.Attributes;

namespace TelnoVik.Talk.Kiosk.Domain
{
    public enum KioskPlatform
    {
        [BsonElement("electron")]
        Electron = 0,

        [BsonElement("android-yealink")]
        AndroidYealink = 1,
    }
}
