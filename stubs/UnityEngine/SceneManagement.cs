// A stand-in for Unity's scene manager, which is not rebuilt here: only the active scene's index.
namespace UnityEngine.SceneManagement;

public struct Scene {

    public int buildIndex;
}

public static class SceneManager {

    private static Scene active;

    public static Scene GetActiveScene() {

        return active;
    }

    /// <summary>
    /// Makes the scene of that index the active one; the host lays its objects, and none is unloaded.
    /// </summary>
    public static void LoadScene(int sceneBuildIndex) {

        active.buildIndex = sceneBuildIndex;
    }
}
