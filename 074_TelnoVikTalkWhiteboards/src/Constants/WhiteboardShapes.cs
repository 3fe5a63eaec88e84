/*
 * Shape name strings for shape elements. Each value is its constant name written in lower
 * snake_case, for example LeftRightArrow is "left_right_arrow", and the constants are listed
 * alphabetically. 22 of the 47 values carry a "flowchart_" prefix. Most other shapes come in
 * separate left and right variants rather than one shape with a direction.
 */
namespace TelnoVik.Talk.Whiteboards.Constants;

public static class WhiteboardShapes
{
    public const string Actor                   = "actor";
    public const string ArrowLeft               = "arrow_left";
    public const string ArrowRight              = "arrow_right";
    public const string ChevronLeft             = "chevron_left";
    public const string ChevronRight            = "chevron_right";
    public const string Cloud                   = "cloud";
    public const string Comment                 = "comment";
    public const string Cross                   = "cross";
    /// <summary>
    /// The plain curly brackets and the flowchart curly brackets are separate values. An equality
    /// match on "curly_bracket_left" does not catch "flowchart_curly_bracket_left".
    /// </summary>
    public const string CurlyBracketLeft        = "curly_bracket_left";
    public const string CurlyBracketRight       = "curly_bracket_right";
    public const string Ellipse                 = "ellipse";
    public const string FlowchartConnector      = "flowchart_connector";
    public const string FlowchartCurlyBracketLeft  = "flowchart_curly_bracket_left";
    public const string FlowchartCurlyBracketRight = "flowchart_curly_bracket_right";
    public const string FlowchartData           = "flowchart_data";
    public const string FlowchartDatabase       = "flowchart_database";
    public const string FlowchartDecision       = "flowchart_decision";
    public const string FlowchartDelay          = "flowchart_delay";
    public const string FlowchartDisplay        = "flowchart_display";
    public const string FlowchartDocument       = "flowchart_document";
    public const string FlowchartExclude        = "flowchart_exclude";
    public const string FlowchartInternalStorage = "flowchart_internal_storage";
    public const string FlowchartManualInput    = "flowchart_manual_input";
    public const string FlowchartManualOperation = "flowchart_manual_operation";
    public const string FlowchartMerge          = "flowchart_merge";
    public const string FlowchartMultipleDocuments = "flowchart_multiple_documents";
    public const string FlowchartOr             = "flowchart_or";
    public const string FlowchartPredefinedProcess = "flowchart_predefined_process";
    public const string FlowchartPreparation    = "flowchart_preparation";
    public const string FlowchartProcess        = "flowchart_process";
    public const string FlowchartSquareBracket  = "flowchart_square_bracket";
    public const string FlowchartStoredData     = "flowchart_stored_data";
    public const string FlowchartTerminator     = "flowchart_terminator";
    public const string Hexagon                 = "hexagon";
    public const string LeftRightArrow          = "left_right_arrow";
    public const string Octagon                 = "octagon";
    public const string ParallelogramLeft       = "parallelogram_left";
    public const string ParallelogramRight      = "parallelogram_right";
    public const string Pentagon                = "pentagon";
    /// <summary>
    /// Rect, RoundedRect and Square are three distinct values; a square is not stored as a rect.
    /// </summary>
    public const string Rect                    = "rect";
    public const string Rhombus                 = "rhombus";
    public const string RoundedRect             = "rounded_rect";
    public const string Square                  = "square";
    public const string Star                    = "star";
    public const string Trapezoid               = "trapezoid";
    public const string Triangle                = "triangle";
    /// <summary>
    /// "upsidedown" is one word in both the name and the value, and must be spelled that way when
    /// matching.
    /// </summary>
    public const string UpsidedownTriangle      = "upsidedown_triangle";
}
