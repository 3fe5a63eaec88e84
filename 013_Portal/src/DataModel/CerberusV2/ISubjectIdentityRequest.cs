/*
 * Request that exposes the subject identity it concerns, read-only.
 */
namespace Portal.DataModel.CerberusV2
{
	public interface ISubjectIdentityRequest
	{
		ISubjectIdentity SubjectIdentity { get; }
	}
}
