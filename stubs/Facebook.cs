// Stand-in for the Facebook SDK (Facebook.Unity): the ad manager imports the namespace and calls
// nothing from it, so it holds nothing but the type that makes the namespace exist.
namespace Facebook.Unity
{
	internal class FB
	{
	}
}
