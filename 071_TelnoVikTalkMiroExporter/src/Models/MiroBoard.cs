/*
 * Immutable record pairing a board id with its title.
 */
namespace TelnoVik.Talk.MiroExporter.Models;

public record MiroBoard(string BoardId, string Title);
