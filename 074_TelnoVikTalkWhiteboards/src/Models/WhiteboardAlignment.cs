/*
 * Pairs a horizontal and a vertical alignment mode, each with an integer offset.
 */
using TelnoVik.Talk.Whiteboards.Enums;

namespace TelnoVik.Talk.Whiteboards.Models;

public record WhiteboardAlignment(
    WhiteboardHorizontalAlignment Horizontal,
    int X,
    WhiteboardVerticalAlignment Vertical,
    int Y);
