/*
 * Immutable record pairing a file id with its content type.
 */
namespace TelnoVik.Talk.MiroExporter.Models;

public record UploadFileInfo(string FileId, string ContentType);
