// Stand-in for Prime31's P31RestKit: the game imports the namespace but calls nothing in it; the placeholder makes the namespace exist.
namespace P31RestKit
{
	internal static class Placeholder
	{
	}
}
