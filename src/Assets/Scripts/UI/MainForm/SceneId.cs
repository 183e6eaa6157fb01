namespace WELRINOR
{
    /// <summary>
    /// 场景id(Scene.LoadScene)
    /// </summary>
    public enum SceneId
    {
        MainScene = 1,
        RankScene = 2,
    }
}
