/*
 * Drives a timed progress bar and starts loading a scene once the bar fills. Each physics step
 * adds a fraction, updates the bar and percentage text, and the first time progress reaches 1 the
 * chosen scene goes to the scene manager. SetLoadingScene supplies the duration and scene; until
 * it is called, the duration is 10 seconds.
 */
using DebugTool;
using UnityEngine;
using UnityEngine.UI;

public class LoadingPanel : MonoBehaviour
{
    private float loadingTime;
    //总的加载时间
    private SceneType sceneType;
    //想要加载的场景
    private float helpLoadingTime = 0;
    //帮助计算加载时间
    private Image fillImg;
    private Text fillTxt;
    //进度条，文本
    private bool isLoading = false;
    //是够开始加载场景


    private void Awake()
    {
        Init();
    }

    private void Init()
    {
        loadingTime = 10;
        helpLoadingTime = 0;
        fillImg = transform.Find("Root/BackImg/FillImg").GetComponent<Image>();
        fillTxt = transform.Find("Root/BackImg/FillTxt").GetComponent<Text>();
        fillImg.fillAmount = 0;
        fillTxt.text = 0f+"%";
    }

    private void FixedUpdate()
    {
        // Each step adds fixedDeltaTime / loadingTime, so the bar fills after loadingTime seconds.
        // With 2.6 seconds and a 0.02 step, that is about 0.0077 per step, shown as 1%.
        helpLoadingTime += Time.fixedDeltaTime / loadingTime;
        fillImg.fillAmount = helpLoadingTime;
        // The text reads the Image's fillAmount, which Unity clamps to 0..1, so it stops at 100%
        // while helpLoadingTime keeps growing.
        fillTxt.text = $"{Mathf.CeilToInt(fillImg.fillAmount*100)}%";
        if (helpLoadingTime>=1 && !isLoading)
        {
            Debuger.Log("正在加载"+sceneType+"场景");
            LoadScene(sceneType);
            // isLoading stops LoadScene from being called again on later steps.
            isLoading = true;
        }
    }

    /// <summary>
    ///设置加载面板的属性
    /// </summary>
    public void SetLoadingScene(float loadingTime,SceneType sceneType)
    {
        this.loadingTime = loadingTime;
        this.sceneType = sceneType;
    }
    
    private void LoadScene(SceneType sceneType)
    {
        GameFacade.Instance.scenesMng.LoadingScene(sceneType);
    }
}
