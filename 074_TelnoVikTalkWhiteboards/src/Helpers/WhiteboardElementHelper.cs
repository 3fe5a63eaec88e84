/*
 * Builds one curved connector element in memory; nothing here stores it. A fresh object key is
 * created, and every property is built for that key with element type "arrow", then added by name
 * to the dictionary the element already holds. The private helper turns the optional direction
 * into the relative start and end points. Stroke type, label text and the label's font and text
 * style are added only when their inputs allow it.
 */
using System.Collections.Generic;
using TelnoVik.Talk.Whiteboards.Common.Models;
using TelnoVik.Talk.Whiteboards.Constants;
using TelnoVik.Talk.Whiteboards.Entities;
using TelnoVik.Talk.Whiteboards.Models;
using TelnoVik.Talk.Whiteboards.Properties;
using TelnoVik.Talk.Whiteboards.Properties.Values;

namespace TelnoVik.Talk.Whiteboards.Helpers;

public static class WhiteboardElementHelper
{
    /// <summary>
    /// Creates the connector between the two target ids at the given position. Properties are keyed
    /// by their Name, and Dictionary.Add throws on a repeated key, so no two properties added here
    /// may share a name.
    /// </summary>
    public static WhiteboardElement CreateCurvedConnector(WhiteboardKey boardKey
                                                        , string startTargetId
                                                        , string endTargetId
                                                        , Point position
                                                        , string zIndex
                                                        , string? strokeType = null
                                                        , ConnectorDirection? direction = null
                                                        , string? color = null
                                                        , string? label = null)
    {
        var properties = new Dictionary<string, WhiteboardSingleProperty>();
        var objId = WhiteboardsHelper.CreateKey();
        // The element takes the dictionary before it is filled; every later Add still shows on the
        // element because both refer to the same dictionary instance.
        var element = new WhiteboardElement {BoardKey = boardKey, ObjId = objId, Properties = properties};

        var whiteboardProperty = WhiteboardPropertyHelper.CreateProperty(objId, "shape", "arrow", "curved");
        properties.Add(whiteboardProperty.Name, whiteboardProperty);
        whiteboardProperty = WhiteboardPropertyHelper.CreateProperty(objId, "deleted", "arrow", false);
        properties.Add(whiteboardProperty.Name, whiteboardProperty);
        whiteboardProperty = WhiteboardPropertyHelper.CreateProperty(objId, "scale", "arrow", new[] {1, 1});
        properties.Add(whiteboardProperty.Name, whiteboardProperty);
        whiteboardProperty = WhiteboardPropertyHelper.CreateProperty(objId, "angle", "arrow", 0);
        properties.Add(whiteboardProperty.Name, whiteboardProperty);
        whiteboardProperty = WhiteboardPropertyHelper.CreateProperty(objId, "zIndex", "arrow", zIndex);
        properties.Add(whiteboardProperty.Name, whiteboardProperty);

        whiteboardProperty = WhiteboardPropertyHelper.CreateProperty(objId, "startTarget", "arrow", startTargetId);
        properties.Add(whiteboardProperty.Name, whiteboardProperty);

        // Both relative points come from one direction value, so start and end always sit on
        // opposite ends of the same axis; a null direction puts both at the origin.
        var (relativeStart, relativeEnd) = CreateConnectorRelativePositions(direction);
        whiteboardProperty = WhiteboardPropertyHelper.CreateProperty(objId, "start", "arrow", [relativeStart.X, relativeStart.Y]);
        properties.Add(whiteboardProperty.Name, whiteboardProperty);

        whiteboardProperty = WhiteboardPropertyHelper.CreateProperty(objId, "endTarget", "arrow", endTargetId);
        properties.Add(whiteboardProperty.Name, whiteboardProperty);
        whiteboardProperty = WhiteboardPropertyHelper.CreateProperty(objId, "end", "arrow", [relativeEnd.X, relativeEnd.Y]);
        properties.Add(whiteboardProperty.Name, whiteboardProperty);

        var capsPropertyValue = WhiteboardPropertyHelper.CreateObjectPropertyValue(("start", "none"), ("end", "none"));
        whiteboardProperty = WhiteboardPropertyHelper.CreateProperty(objId, "capsStyle", "arrow", capsPropertyValue);
        properties.Add(whiteboardProperty.Name, whiteboardProperty);

        whiteboardProperty = WhiteboardPropertyHelper.CreatePositionProperty(objId, "arrow", position.X, position.Y);
        properties.Add(whiteboardProperty.Name, whiteboardProperty);

        // Falls back to the named default colour only when color is null; an empty string is kept
        // as given.
        whiteboardProperty = WhiteboardPropertyHelper.CreateProperty(objId, "color", "arrow", color ?? "connector-sonic-silver");
        properties.Add(whiteboardProperty.Name, whiteboardProperty);
        // The cast makes the stroke width a double value rather than the int 3.
        whiteboardProperty = WhiteboardPropertyHelper.CreateProperty(objId, "strokeWidth", "arrow", (double)3);
        properties.Add(whiteboardProperty.Name, whiteboardProperty);
        // Only a null stroke type is skipped; an empty or blank string is still stored.
        if (strokeType != null)
        {
            whiteboardProperty = WhiteboardPropertyHelper.CreateProperty(objId, "strokeType", "arrow", strokeType);
            properties.Add(whiteboardProperty.Name, whiteboardProperty);
        }

        // A null, empty or whitespace-only label adds no text, font or text style at all. For a
        // label such as "  yes ", the stored text is "yes".
        if (!string.IsNullOrWhiteSpace(label))
        {
            whiteboardProperty = WhiteboardPropertyHelper.CreateProperty(objId, "text", "arrow", label.Trim());
            properties.Add(whiteboardProperty.Name, whiteboardProperty);

            var fontPropertyValue = WhiteboardPropertyHelper.CreateObjectPropertyValue(
                ("color", "text-fill-nero"),
                ("textBackgroundColor", "transparent"),
                ("fontWeight", "normal"),
                ("fontStyle", "normal"));
            whiteboardProperty = WhiteboardPropertyHelper.CreateProperty(objId, "font", "arrow", fontPropertyValue);
            properties.Add(whiteboardProperty.Name, whiteboardProperty);

            var textStylePropertyValue = WhiteboardPropertyHelper.CreateObjectPropertyValue(
                ("hAlign", "center"),
                ("vAlign", "middle"));
            whiteboardProperty = WhiteboardPropertyHelper.CreateProperty(objId, "textStyle", "arrow", textStylePropertyValue);
            properties.Add(whiteboardProperty.Name, whiteboardProperty);
        }

        return element;
    }

    /// <summary>
    /// Maps a direction to relative start and end points along one axis using the range bounds,
    /// with the other coordinate at 0. Right puts the start at the range max and the end at the min
    /// on x; Left swaps them. Up starts at the min and ends at the max on y; Down swaps them. Any
    /// other value, including null, gives the origin for both points.
    /// </summary>
    private static (Point relativeStart, Point relativeEnd)
        CreateConnectorRelativePositions(ConnectorDirection? direction) =>
        direction switch
        {
            ConnectorDirection.Right => (new Point(WhiteboardArrowConstants.RelativePointRange.max, 0.0),
                                         new Point(WhiteboardArrowConstants.RelativePointRange.min, 0.0)),
            ConnectorDirection.Left => (new Point(WhiteboardArrowConstants.RelativePointRange.min, 0.0),
                                        new Point(WhiteboardArrowConstants.RelativePointRange.max, 0.0)),
            ConnectorDirection.Up => (new Point(0.0, WhiteboardArrowConstants.RelativePointRange.min),
                                      new Point(0.0, WhiteboardArrowConstants.RelativePointRange.max)),
            ConnectorDirection.Down => (new Point(0.0, WhiteboardArrowConstants.RelativePointRange.max),
                                        new Point(0.0, WhiteboardArrowConstants.RelativePointRange.min)),
            _ => (new Point(0.0, 0.0), new Point(0.0, 0.0)),
        };
}
