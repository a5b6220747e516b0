/*
 * Floating text prompts. ShowMessage puts a Text named "Message" under the scene's Canvas in the
 * given colour; it rises 100 units over riseTime seconds, then fades out over fadeTime seconds and
 * is destroyed, so it lives riseTime + fadeTime in game time. A prompt shown while others are
 * still up starts 60 units lower for each of them, so they do not cover each other.
 */
using DebugTool;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class MessageTool
{
    private const string MessageName = "Message";
    private const float RiseHeight = 100f;
    private const float LineHeight = 60f;

    /// <summary>
    /// 显示提示文字
    /// </summary>
    /// <param name="msg">文字</param>
    /// <param name="colorType">颜色</param>
    /// <param name="riseTime">上升的时间</param>
    /// <param name="fadeTime">上升后淡出的时间</param>
    public static void ShowMessage(string msg, ColorType colorType, float riseTime, float fadeTime = 1f)
    {
        GameObject canvas = GameObject.Find("Canvas");
        if (canvas == null)
        {
            Debuger.LogWarning("没有Canvas,无法显示提示:" + msg);
            return;
        }
        int showCount = 0;
        for (int i = 0; i < canvas.transform.childCount; i++)
        {
            if (canvas.transform.GetChild(i).name == MessageName)
            {
                showCount++;
            }
        }

        GameObject msgObj = new GameObject(MessageName);
        Text text = msgObj.AddComponent<Text>();
        text.text = msg;
        text.color = GetColor(colorType);
        msgObj.transform.SetParent(canvas.transform);
        msgObj.transform.localScale = Vector3.one;
        float startY = -showCount * LineHeight;
        msgObj.transform.localPosition = new Vector3(0, startY, 0);
        RectTransform rect = msgObj.transform as RectTransform;
        if (rect != null)
        {
            rect.sizeDelta = new Vector2(800, LineHeight);
        }

        msgObj.transform.DOLocalMoveY(startY + RiseHeight, riseTime).OnComplete(() =>
        {
            // The Canvas, and this prompt with it, may have gone with a scene change meanwhile.
            if (msgObj == null)
            {
                return;
            }
            text.DOFade(0, fadeTime).OnComplete(() =>
            {
                if (msgObj != null)
                {
                    Object.Destroy(msgObj);
                }
            });
        });
    }

    private static Color GetColor(ColorType colorType)
    {
        switch (colorType)
        {
            case ColorType.Pink:
                return new Color(1f, 0.41f, 0.71f, 1f);
            case ColorType.Green:
                return new Color(0f, 1f, 0f, 1f);
            default:
                return new Color(1f, 1f, 1f, 1f);
        }
    }
}
