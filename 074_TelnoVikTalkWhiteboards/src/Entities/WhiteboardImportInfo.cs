/*
 * Records a board's import source and the id of the import task.
 */
namespace TelnoVik.Talk.Whiteboards.Entities;

public record WhiteboardImportInfo(
    WhiteboardImportSource Source,
    string TaskId);
