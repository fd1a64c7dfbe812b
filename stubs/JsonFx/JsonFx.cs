// Replaces the JsonFx library, which the game names only in `using JsonFx.Json;`: a namespace is
// seen from another assembly only through a type in it, so it holds one empty internal class.
namespace JsonFx.Json
{
    class Unused
    {
    }
}
