// Stand-in for the Boo runtime (Boo.Lang, not served by NuGet): the one call the scripts make, a string
// and an int joined.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string lhs, int rhs)
		{
			return lhs + rhs;
		}
	}
}
