namespace Elvera
{
	public enum ViewModes
	{
		Grammar,
		Spelling,
		Enhancement
	}
}
