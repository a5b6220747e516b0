/*
 * A bag-screen card for one piece of equipment. It shows the item's icon, name, price and three
 * stat bars, and it has a button that toggles whether the item is dressed. Awake caches the two
 * button sprites and the button, so it must run before Start fills the card in. A click updates
 * the card's own flag and sprite, then passes the change to BagSystem.DressEquipClick, which
 * rewrites the dressed list in BagData. When an item is dressed, the card also reports its type
 * and id to bagPanel.EventAction, and ClickEvent lets a card of the same type switch itself back
 * to undressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class BagCard : MonoBehaviour
{
    public BagPanel bagPanel;

    public EquipModel equipModel;

    public bool IsEquiped;

    Sprite equip;
    Sprite equipd;
    Button dressBtn;

    /// <summary>
    /// Both properties look up the GameFacade singleton on every access rather than caching a
    /// reference.
    /// </summary>
    BagData bagData { get { return UnityInstanceBase<GameFacade>.Instance.dataMng.bagData; } }
    BagSystem bagSystem { get { return UnityInstanceBase<GameFacade>.Instance.gameMng.bagSystem; } }

    private void Awake()
    {
        equip = Resources.Load<Sprite>("Icon/BtnIcon/equip");
        equipd = Resources.Load<Sprite>("Icon/BtnIcon/equipd");
        dressBtn = transform.Find("DressBtn").GetComponent<Button>();
    }

    private void Start()
    {
        InitMsg();
    }

    void InitMsg()
    {
        transform.Find("IconBack/ShowIcon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Icon/EquipIcon/" + equipModel.ID);
        transform.Find("AllTxt/Name").GetComponent<Text>().text = equipModel.Name;
        transform.Find("AllTxt/Price").GetComponent<Text>().text = equipModel.Price;
        // Bars scale against fixed maxima of 200 for attack and defence and 5 for attack timer.
        // For example, PhyAtk 50 gives 0.25 and AtkTimer 2.5 gives 0.5. Image.fillAmount clamps
        // the result to 0–1, so larger stats show a full bar.
        transform.Find("AllTxt/Atk/PBack/Fill").GetComponent<Image>().fillAmount = equipModel.PhyAtk / 200f;
        transform.Find("AllTxt/AtkDef/PBack/Fill").GetComponent<Image>().fillAmount = equipModel.PhyDef / 200f;
        transform.Find("AllTxt/AtkTimer/PBack/Fill").GetComponent<Image>().fillAmount = equipModel.AtkTimer / 5f;

        // With no dressed list the card is marked undressed. If the list exists but lacks this id,
        // the sprite and IsEquiped keep whatever values they already had.
        int[] equiped = bagData.GetDressEquipIds();
        if(equiped == null)
        {
            dressBtn.GetComponent<Image>().sprite = equip;
            IsEquiped = false;
        }
        else
        {
            foreach (int equipedeId in equiped)
            {
                if (equipedeId == equipModel.ID)
                {
                    dressBtn.GetComponent<Image>().sprite = equipd;
                    IsEquiped = true;
                    break;
                }
            }
        }

        // Clearing the listeners first means a repeated InitMsg call still leaves only one click
        // handler.
        dressBtn.onClick.RemoveAllListeners();
        dressBtn.onClick.AddListener(() => {
            DressBtnClick();
        });
    }
    /// <summary>
    /// Only the first entry of the dressed list is examined, because both branches break after it.
    /// A match means the item is dressed, and anything else counts as undressed. With isClick set,
    /// the method also sends the opposite dress state to BagSystem.
    /// </summary>
    void HelpDressBtn(Button dressBtn,bool isClick = false)
    {
        int[] equiped = bagData.GetDressEquipIds();
        if (equiped == null)
        {
            if (isClick)
            {
                bagSystem.DressEquipClick(equipModel.ID, true);
                dressBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("Icon/BtnIcon/equip");
            }
            return;
        }
        foreach (int id in equiped)
        {
            if (id == equipModel.ID)
            {
                if (isClick)
                {
                    bagSystem.DressEquipClick(equipModel.ID, false);
                    dressBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("Icon/BtnIcon/equip");
                }
                else
                {
                    dressBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("Icon/BtnIcon/equipd");
                }

                break;
            }
            else
            {
                if (isClick)
                {
                    bagSystem.DressEquipClick(equipModel.ID, true);
                    dressBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("Icon/BtnIcon/equipd");
                }
                else
                {
                    dressBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("Icon/BtnIcon/equip");
                }


                break;
            }
        }
    }

    /// <summary>
    /// The local flag is flipped before BagSystem is called, so DressEquipClick receives the new
    /// state. Only dressing notifies the panel, so that other cards of the same type can reset.
    /// </summary>
    void DressBtnClick()
    {
        if (IsEquiped)
        {
            dressBtn.GetComponent<Image>().sprite = equip;
            IsEquiped = false;
            bagSystem.DressEquipClick(equipModel.ID, IsEquiped);
        }
        else
        {
            dressBtn.GetComponent<Image>().sprite = equipd;
            IsEquiped = true;
            bagSystem.DressEquipClick(equipModel.ID, IsEquiped);
            bagPanel.EventAction(equipModel.EquipType, equipModel.ID);
        }
    }
    /// <param name="equipType">该卡牌的equipType</param>
    /// <param name="clickId">点击事件卡牌ID</param>
    public void ClickEvent(EquipType equipType,int clickId)
    {
        // Only the sprite and the flag change here, with no BagSystem call. DressEquipClick has
        // already dropped same-type ids from the dressed list when the new item was dressed.
        if(equipModel.EquipType == equipType)
        {
            if(clickId != equipModel.ID)
            {
                dressBtn.GetComponent<Image>().sprite = equip;
                IsEquiped = false;
            }
        }
    }
}
