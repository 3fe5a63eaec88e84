/*
 * Record bundling the task, domain, user and board ids with a root path, access token and upload
 * URL.
 */
namespace TelnoVik.Talk.MiroExporter.Models;

public record BoardProcessingInfo(string TaskId, string DomainId, string UserId, string BoardId, string BoardRootPath, string AccessToken, string UploadFilesUrl);
