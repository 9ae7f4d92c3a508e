// Stand-in for UnityEngine.Assertions: the game only imports the namespace, so it holds the Assert class and nothing is called on it.
namespace UnityEngine.Assertions
{
    public static class Assert { }
}
