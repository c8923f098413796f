/*
 * Shows a string in a text mesh and calls the given callback once the display loop is done.
 */
using UnityEngine;
using System.Collections;

public class BubbleBoxUI : MonoBehaviour
{
    public tk2dTextMesh text;
    public GameObject arrow;

    System.Action onEnd;
    bool isPlay;
public bool IsPlay
    {
        get { return isPlay; }
    }

    public void Play(string str, System.Action endDelegate)
    {
        onEnd = endDelegate;
        StartCoroutine(StringAni(str));
    }

    /// <summary>
    /// Trace: tick starts below zero, so the first pass shows one character, then sets index to the
    /// full length and shows the whole string; the next pass meets index == str.Length and breaks,
    /// and onEnd runs. An empty string breaks on the first pass.
    /// </summary>
    IEnumerator StringAni(string str)
    {
        text.text = string.Empty;
        long prevTick = System.DateTime.Now.Ticks;
        long tick = -1;
        string strText = string.Empty;
        int index = 0;

        while (true)
        {
            tick -= (System.DateTime.Now.Ticks - prevTick);
            prevTick = System.DateTime.Now.Ticks;

            if (tick < 0)
            {
                tick = 500000;
                if (index < str.Length)
                {
                    index++;
                    strText = str.Substring(0, index);
                    text.text = strText;
                }
            }

            if (index == str.Length)
            {
                text.text = str;
                break;
            }

            index = str.Length;
            text.text = str;
            yield return 0;
        }

        onEnd();
    }
}
