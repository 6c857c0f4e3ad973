using UnityEngine;

public enum FileType { prefab }

/// <summary>
/// State shared by the running game, and resource loading.
/// </summary>
public static class Common
{
    public static InGameManager InGameManager;
    public static StageData nowStageData;
    public static UserInfo mainUserInfo = new UserInfo();

    /// <summary>
    /// Loads from Resources; isErrorLog logs a path that holds nothing.
    /// </summary>
    public static Object ResourceLoad(string path, FileType fileType, bool isErrorLog)
    {
        var resource = Resources.Load(path);
        if (null == resource && isErrorLog)
            Debug.LogError("Resource not found: " + path);

        return resource;
    }
}
