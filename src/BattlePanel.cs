/*
 * Drives the battle HUD. It covers the weapon toggles, the attack and reload buttons, the ammo and
 * health readouts, the crosshair colour, the grenade radius marker, the wave and award banners,
 * and the remaining-role cards. Awake caches the screen size, child UI references and button
 * listeners. Start fetches the battle equipment from battleSystem and enables each toggle whose
 * camera mount has a child. Each frame, Update refreshes the ammo text and fills and casts a ray
 * through the screen centre to colour the crosshair and move the grenade marker. The toggle
 * handlers set Player.currEquip, which the attack and reload buttons then use.
 */
using DebugTool;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattlePanel : BasePanel
{
    public Button pauseBtn;
    public Button atkBtn;
    public Button reloadBtn;

    private CanvasGroup canvasGroup;

    public Toggle bigToggle;
    public Toggle bombToggle;
    private Text bigTxt;
    private Text bombTxt;
    private Image bigFill;
    private Image bombFill;

    public Text waveTxt;
    public Text awardTxt;
    public Image behurtImg;

    public Image bigPosImg;
    public Image bombPosImg;

    Player _player;
    /// <summary>
    /// Fetched lazily from battle slot 0 of the character manager and cached. A null result is not
    /// cached, so the lookup is retried on every read.
    /// </summary>
    private Player Player
    {
        get
        {
            if (_player == null)
            {
                _player = GameFacade.Instance.characterMng.GetBattleCha(0) as Player;
            }
            return _player;
        }
    }

    private Transform bombRadius;

    private BattleSystem battleSystem
    {
        get { return GameFacade.Instance.gameMng.battleSystem; }
    }

    private StageData stageData
    {
        get { return GameFacade.Instance.dataMng.stageData; }
    }

    private CharacterManager chaMng
    {
        get
        {
            return GameFacade.Instance.characterMng;
        }
    }

    private float screenX;
    private float screenY;

    /// <summary>
    /// Filled in Start. Until then the toggle handlers skip setting the equipment.
    /// </summary>
    private Dictionary<EquipType, EquipModel> CreateEquipDic;

    private void Awake()
    {
        Init();
    }

    private void Init()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        // The screen size is read once, so the centre ray keeps using the size taken at Awake.
        screenX = Screen.width;
        screenY = Screen.height;
        pauseBtn.onClick.AddListener(OnPauseBtn);
        atkBtn.onClick.AddListener(OnAtkBtn);
        reloadBtn.onClick.AddListener(OnReloadBtn);//实际改为炸弹切换Toggle

        audioMng.PlayBGAudio(MusicType.Bgm01);

        CreateEquipDic = null;
        bigTxt = bigToggle.transform.Find("BigBack/Txt").GetComponent<Text>();
        bombTxt = bombToggle.transform.Find("BombBack/Txt").GetComponent<Text>();
        bigFill = bigToggle.transform.Find("BigBack/Fill").GetComponent<Image>();
        bombFill = bombToggle.transform.Find("BombBack/Fill").GetComponent<Image>();
        if (MediaTool.Instance.battleType == BattleType.EndLess)
        {
            // In EndLess battles the wave text is made fully transparent, though its text is still
            // updated.
            waveTxt.color = new Color(1, 1, 1, 0);
        }
    }

    private void Start()
    {
        // Sibling index 0 makes this panel draw behind its later siblings.
        transform.SetSiblingIndex(0);
        // This must be set before OnBigToggleIson runs, because that handler does nothing while
        // the dictionary is null.
        CreateEquipDic = battleSystem.GetCreateEquip();
        // The big toggle is offered only when the camera's BigPos/Pos mount has a child.
        if (Camera.main.transform.Find("BigPos/Pos").childCount > 0)
        {
            bigToggle.gameObject.SetActive(true);
            bigToggle.isOn = true;
            OnBigToggleIson(true);
        }
        if (Camera.main.transform.Find("BombPos/Pos").childCount > 0)
        {
            bombToggle.gameObject.SetActive(true);
            bombToggle.isOn = true;
        }
        ShowRoleIcon();
    }

    /// <summary>
    /// 设置波次UI
    /// </summary>
    public void SetWaveTxt(int waveCount)
    {
        string waveStr = "第" + waveCount + "波";
        waveTxt.text = waveStr;
        Text warningTxt = waveTxt.transform.Find("WarningComingTxt").GetComponent<Text>();
        //警报状态
        warningTxt.text = waveStr;
        // Fades the warning in and out twice, 0.5 s per step, for 2 s in all.
        warningTxt.DOFade(1, 0.5f).OnComplete(() =>
        {
            warningTxt.DOFade(0, 0.5f).OnComplete(() =>
            {
                warningTxt.DOFade(1, 0.5f).OnComplete(() =>
                {
                    warningTxt.DOFade(0, 0.5f).OnComplete(() => { });
                });
            });
        });
    }

    /// <summary>
    /// 设置结算显示
    /// </summary>
    /// <param name="txt"></param>
    public void SetAwardTxt(string txt)
    {
        awardTxt.text = txt;
        //警报状态
        awardTxt.DOFade(1, 0.5f).OnComplete(() =>
        {
            awardTxt.DOFade(0, 1.5f);
        });
    }

    /// <summary>
    /// 播放玩家被打到效果
    /// </summary>
    public void SetBeHurtEffect()
    {
        // A 0.2 s flash in followed by a 0.1 s fade out.
        behurtImg.DOFade(1, 0.2f).OnComplete(() => { behurtImg.DOFade(0, 0.1f); });
    }

    /// <summary>
    /// 设置玩家当前血量图片
    /// </summary>
    /// <param name="value">当前血量 / 总血量</param>
    public void SetPlayerFillImg(float value)
    {
        Image fillImg = transform.Find("Root/HpBack/Fill").GetComponent<Image>();
        fillImg.fillAmount = value;//UI图片横向血条
        // Green and blue follow the ratio: 1 gives white, 0.5 gives a pink of (1, 0.5, 0.5), and 0
        // gives red.
        fillImg.color = new Color(1, value, value, 1);
    }

    public void SetFriePosColor(Color color)
    {
        bigPosImg.color = color;
    }

    /// <summary>
    /// 使图片主动瞄准射线检测到的物体
    /// </summary>
    private void UpdatePosImg()
    {
        // The ray passes through the screen centre, where the crosshair sits.
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(screenX / 2, screenY / 2));
        RaycastHit hit;

        // Only hits within 300 units count. With no hit, the crosshair colour and the marker keep
        // their last state.
        if (Physics.Raycast(ray, out hit, 300) && hit.collider != null)
        {
            //变色提示
            if (hit.collider.tag == "Enemy")
            {
                SetFriePosColor(Color.red);
            }
            else
            {
                SetFriePosColor(Color.white);
            }
            //手雷轨迹

            if (bombRadius == null)
            {
                // The marker is found on the first OnBombToggleIson call. Before that, only the
                // crosshair colour is updated.
                return;
            }
            if (bombRadius.gameObject.activeSelf)
            {
                // An air wall hit does not move the marker onto the wall; it is sent to a fixed
                // point at y = -50 instead.
                if (hit.collider.tag == "AirBox")
                {
                    //空气墙代替Y轴0
                    bombRadius.position = new Vector3(0, -50, 0);
                }
                else
                {
                    bombRadius.position = hit.point;
                }
            }
        }
    }

    private void Update()
    {
        // This reads the backing field, so nothing updates until Player has been read once, for
        // example by OnBigToggleIson in Start or by a button press.
        if (_player == null)
        {
            return;
        }
        bigTxt.text = _player.CurBigSCap + "/" + _player.CurBigBCap;
        bombTxt.text = _player.CurBombSCap + "/" + _player.CurBombBCap;
        // Current over configured magazine size; for example, 6 of 30 gives a fill of 0.2.
        bigFill.fillAmount = (float)_player.CurBigSCap / _player.ConfBigSCap;
        bombFill.fillAmount = (float)_player.CurBombSCap / _player.ConfBombSCap;
        UpdatePosImg();
    }

    public override void OnEnter()
    {
        if (canvasGroup != null)
        {
            canvasGroup.blocksRaycasts = true;
            canvasGroup.alpha = 1;
        }

    }

    public override void OnPause()
    {
        if (canvasGroup != null)
        {
            // Alpha is left at 1, so the HUD stays visible under a pushed panel while its input is
            // blocked.
            canvasGroup.blocksRaycasts = false;
        }
        Debuger.LogError("我执行暂停了");
    }

    public override void OnResume()
    {
        if (canvasGroup != null)
        {
            canvasGroup.blocksRaycasts = true;
            canvasGroup.alpha = 1;
        }
        Debuger.LogError("我执行恢复了");
    }

    public override void OnExit()
    {
        if (canvasGroup != null)
        {
            canvasGroup.blocksRaycasts = false;
            canvasGroup.alpha = 0;
        }
    }

    /// <summary>
    /// 暂停按钮
    /// </summary>
    private void OnPauseBtn()
    {
        (uiMng.PushPanel(PanelType.TipsPanel) as TipsPanel).SetShowTxt("确认离开战斗？", ActionType.ExitBattle);
    }

    /// <summary>
    /// 攻击按钮
    /// </summary>
    private void OnAtkBtn()
    {
        // If no equipment has been chosen yet, the button does nothing.
        if (Player.currEquip == null)
        {
            return;
        }
        Player.Atk();
    }

    /// <summary>
    /// 切换大装备
    /// </summary>
    public void OnBigToggleIson(bool ison)
    {
        // Shows or hides the big weapon mount under the camera.
        Camera.main.transform.Find("BigPos").gameObject.SetActive(ison);
        if (ison && CreateEquipDic != null)
        {
            // Big must be a key of CreateEquipDic, or the indexer throws.
            Player.currEquip = CreateEquipDic[EquipType.Big];
            bigPosImg.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 切换爆炸装备
    /// </summary>
    public void OnBombToggleIson(bool ison)
    {
        if (bombRadius == null)
        {
            // Looks up the marker once by the scene path Plane/BombRadius and keeps the reference.
            bombRadius = GameObject.Find("Plane").transform.Find("BombRadius").transform;
        }
        Camera.main.transform.Find("BombPos").gameObject.SetActive(ison);
        if (ison && CreateEquipDic != null)
        {
            Player.currEquip = CreateEquipDic[EquipType.Bomb];
            bombPosImg.gameObject.SetActive(true);
            bombRadius.gameObject.SetActive(true);
        }
        else
        {
            // Turning the toggle off, or having no equipment dictionary, hides the marker.
            bombRadius.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 展示可战斗卡牌
    /// </summary>
    public void ShowRoleIcon()
    {
        Dictionary<RoleType, int> configDic = chaMng.GetAllBattleConfigTCha();
        Dictionary<RoleType, int> currentDic = chaMng.GetAllBattleCurTCha();

        //遍历当前战斗人员卡
        foreach (var item in currentDic)
        {
            // The card is found by its RoleType name, so each type needs a matching child under
            // Root/AllRole.
            Transform roleTf = transform.Find("Root/AllRole/" + item.Key);
            if (MediaTool.Instance.battleType == BattleType.EliminateStage)
            {
                // Remaining count over configured count; for example, 2 of 5 gives a fill of 0.4.
                roleTf.Find("Back/Fill").GetComponent<Image>().fillAmount = item.Value / (float)configDic[item.Key];
                // The CanvasGroup check stops repeated calls from adding a second component. A
                // card is dimmed to half alpha once its count reaches zero.
                if (item.Value <= 0 && roleTf.GetComponent<CanvasGroup>() == null)
                {
                    roleTf.gameObject.AddComponent<CanvasGroup>().alpha = 0.5f;
                }
                roleTf.Find("Txt").GetComponent<Text>().text = item.Value.ToString();
            }
            else
            {
                // Outside EliminateStage battles the count text is hidden.
                roleTf.Find("Txt").GetComponent<Text>().gameObject.SetActive(false);
                roleTf.Find("Txt").GetComponent<Text>().text = "999";
            }
            roleTf.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 强行换弹
    /// </summary>
    private void OnReloadBtn()
    {
        if (Player.currEquip == null)
        {
            return;
        }
        // Reloads the equipment type of the weapon currently selected.
        Player.HardReload(Player.currEquip.EquipType, false);
    }
}
