/*
 * Immutable record holding one board name string.
 */
namespace TelnoVik.Talk.MiroExporter.Models;

public record BoardMetaInfo(string BoardName);
