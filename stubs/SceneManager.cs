// A stand-in for Unity's SceneManager: it records the scene asked for, which the host loads at the frame's end.
namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    public static string loading;

    public static void LoadScene(string sceneName) => loading = sceneName;
}
