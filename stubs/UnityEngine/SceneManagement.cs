// Stand-in for the Unity engine's scene loading: the host builds the scene again.
namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    public static void LoadScene(string sceneName) => Engine.Load();
}
