/*
 * Key strings for whiteboard element properties, so that code reading and writing properties
 * spells each key the same way. Many keys are short forms ("pos2", "coords", "dims", "src",
 * "hAlign"); changing a value changes the key every user of the constant looks for. Several
 * constants share a string with another: FontSize with Size, LabelText with Text, StartCapStyle
 * with Start and EndCapStyle with End. The two members of each pair can't be told apart by the key
 * string alone.
 */
using System;

namespace TelnoVik.Talk.Whiteboards.Constants;

public static class WhiteboardPropertyNames
{
    public const string   Shape             = "shape";
    public const string   OriginalType      = "originalType";
    public const string   Text              = "text";
    public const string   Title             = "title";
    public const string   Deleted           = "deleted";
    /// <summary>
    /// Marked obsolete in favour of Position2 ("pos2"). The attribute sets no error flag, so using
    /// Position gives only a compiler warning and the constant still compiles.
    /// </summary>
    [Obsolete("Заменено на pos2. Используется для сохранения ОС")]
    public const string   Position          = "pos";
    public const string   Position2         = "pos2";
    public const string   Coordinates       = "coords";
    public const string   ParentId          = "parentId";
    public const string   Size              = "size";
    public const string   Width             = "width";
    public const string   WidthFixed        = "widthFixed";
    public const string   Scale             = "scale";
    public const string   Angle             = "angle";
    public const string   ZIndex            = "zIndex";
    public const string   Dimensions        = "dims";
    public const string   Offset            = "offset";
    public const string   Font              = "font";
    /// <summary>
    /// Same string as Size; only the constant's name differs.
    /// </summary>
    public const string   FontSize          = "size";
    public const string   AutoSize          = "autoSize";
    public const string   Color             = "color";
    public const string   TextStyle         = "textStyle";
    public const string   TextHorizontalAlign = "hAlign";
    public const string   TextVerticalAlign   = "vAlign";
    public const string   TextOrientation   = "orientation";
    public const string   FillColor         = "fillColor";
    public const string   BorderRadius      = "borderRadius";
    public const string   StrokeWidth       = "strokeWidth";
    public const string   StrokeType        = "strokeType";
    public const string   StrokeColor       = "strokeColor";
    public const string   StartTarget       = "startTarget";
    public const string   EndTarget         = "endTarget";
    public const string   Start             = "start";
    public const string   End               = "end";
    public const string   MidPoints         = "midPoints";
    public const string   Labels            = "labels";
    public const string   LabelStyle        = "labelStyle";
    public const string   LabelId           = "id";
    /// <summary>
    /// Same string as Text; only the constant's name differs.
    /// </summary>
    public const string   LabelText         = "text";
    public const string   PositionOnPath    = "positionOnPath";
    public const string   NormalSign        = "normalSign";
    public const string   CapsStyle         = "capsStyle";
    /// <summary>
    /// StartCapStyle and EndCapStyle reuse the strings of Start and End.
    /// </summary>
    public const string   StartCapStyle     = "start";
    public const string   EndCapStyle       = "end";
    public const string   Source            = "src";
    public const string   Url               = "url";
    /// <summary>
    /// ContentType maps to "type"; the constant name and its key string differ.
    /// </summary>
    public const string   ContentType       = "type";
    public const string   Thumb             = "thumb";
    public const string   Styles            = "styles";
    public const string   Fill              = "fill";
    public const string   FontWeight        = "fontWeight";
    public const string   TextBackgroundColor = "textBackgroundColor";
    public const string   FontStyle         = "fontStyle";
    public const string   Link              = "link";
    public const string   LineThrough       = "linethrough";
    public const string   Underline         = "underline";
    public const string   Line              = "line";
    public const string   Value             = "value";
    public const string   Points            = "points";
    public const string   ContentHidden     = "contentHidden";
    public const string   Locked            = "locked";
    public const string   Reactions         = "reactions";
    public const string   Emoji             = "emoji";
    public const string   CreatedAt         = "createdAt";
}
