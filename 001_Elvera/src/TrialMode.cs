namespace Elvera
{
	public enum TrialMode
	{
		NotTrial,
		Free,
		FreeWasPremium,
		LimitsOver
	}
}
