/*
 * Lists proxy configuration modes with fixed numeric values from zero to three.
 */
namespace Elvera
{
	public enum ProxyMode
	{
		NoProxy = 0,
		Auto = 1,
		Manual = 2,
		Script = 3
	}
}
