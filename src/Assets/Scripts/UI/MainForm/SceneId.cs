/*
 * The values equal the build indexes that Scene.OnSceneLoaded maps to the logon and city managers.
 */
namespace WELRINOR
{
    /// <summary>
    /// 场景id(Scene.LoadScene)
    /// </summary>
    public enum SceneId
    {
        LogonScene = 1,
        CityScene = 2,
    }
}
