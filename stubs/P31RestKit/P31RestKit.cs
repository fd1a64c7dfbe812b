// Replaces Prime31's P31RestKit, which the game names only in `using P31RestKit;`: a namespace is
// seen from another assembly only through a type in it, so it holds one empty internal class.
namespace P31RestKit
{
    class Unused
    {
    }
}
