/*
 * Registers how Survey objects are stored in the "surveys" MongoDB collection. It marks every
 * stored field as required and makes SurveyFrequency values serialize as strings.
 */
using Backyard.Data.MongoDb;

using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Serializers;

namespace TelnoVik.Talk.Surveys.Entities.Configuration;

public class SurveyMap : MongoClassMap<Survey>
{
    public SurveyMap()
    {
        ToCollection("surveys");

        MapProperty(x => x.DomainId).SetIsRequired(true);
        MapProperty(x => x.Name).SetIsRequired(true);
        MapProperty(x => x.Url).SetIsRequired(true);
        MapProperty(x => x.Frequency).SetIsRequired(true);
        // False is the default for bool, so without SetIgnoreIfDefault(false) an unpublished
        // survey would be written without this field.
        MapProperty(x => x.IsPublished).SetIsRequired(true).SetIgnoreIfDefault(false);
        MapProperty(x => x.Period).SetIsRequired(true);

        // The registration is global, so every SurveyFrequency serialized anywhere is stored by
        // member name. Renaming an enum member changes what old documents must contain.
        BsonSerializer.RegisterSerializer<SurveyFrequency>(new EnumSerializer<SurveyFrequency>(BsonType.String));
    }
}
