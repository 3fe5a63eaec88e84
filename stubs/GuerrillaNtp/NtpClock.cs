// Stand-in for GuerrillaNtp's query result: the offset to add to the local clock.
namespace GuerrillaNtp;

public record NtpClock(TimeSpan CorrectionOffset);
