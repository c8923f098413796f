/*
 * Holds two flags, both true by default, named for skipping the tutorial and the first game
 * tutorial; Instance creates one object on first access and returns that same object afterwards.
 */
using UnityEngine;

public class TestControl
{
    #region Instancee
    static TestControl _instance;
    public static TestControl Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TestControl();
            }

            return _instance;
        }
    }
    #endregion

    [Header("跳过引导")]
    public bool SkipTutorial = true;
    [Header("跳过第一次游戏引导")]
    public bool SkipTutorualGame = true;
}
