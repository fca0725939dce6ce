// Stand-in for Unity's UnityEngine.Networking namespace, for running the game without the engine: two files only name it in a using.
namespace UnityEngine.Networking
{
    internal static class NetworkingPlaceholder
    {
    }
}
