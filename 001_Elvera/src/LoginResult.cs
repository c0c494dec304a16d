/*
 * Lists the outcomes of a login or registration attempt, from success to network, account, key and
 * limit errors.
 */
namespace Elvera
{
	public enum LoginResult
	{
		Ok,
		EmailIsUsed,
		WrongPassword,
		WrongLogin,
		UserNotFound,
		NoInternet,
		UnknowAnswer,
		UserFree,
		UserFreeWasPremium,
		InstitutionalLicenseNotFound,
		UnknownErrorDuringRegistrationProcess,
		KeyUsed,
		LimitsOver,
		OptionalUpdate,
		NotLoggedIn
	}
}
