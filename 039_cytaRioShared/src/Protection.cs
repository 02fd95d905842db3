using System.Security.Cryptography;

namespace cytaRio.Shared
{
	/// <summary>
	/// Defines which type of protection was used
	/// </summary>
	public enum ProtectionHashType
	{
		Default,
        Sha256 = Default,
        SHA256 = Default
    }

	/// <summary>
	/// Outcome of a protection check; NoProblem means the check passed.
	/// </summary>
	public enum ProtectionProblem
	{
		NoProblem,
		ProtectionNotAvailable,
		PasswordIncorrect,
		PasswordNotUsable,
		None = NoProblem,
		IncorrectPassword = PasswordIncorrect,
		BadPassword = PasswordIncorrect
	}
}
