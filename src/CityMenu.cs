/*
 * Fills a city-events panel from GovEvent's per-type levels each time the panel is enabled, and
 * swaps a shared description text as the player hovers over each event's button. OnEnable writes a
 * "Lv" label for each event, shows a button only for events above level 0, turns on tier texts up
 * to the level, and then calls ResetText, which reads the button states just set. Each Hover
 * method picks one of three descriptions for its event's current level. ResetText either clears
 * that text again or, when no event button is shown, puts up a fixed notice.
 */
using UnityEngine;
using UnityEngine.UI;

public class CityMenu : MonoBehaviour {
    public Text descriptionText;
    public GameObject policeFundingButton;
    public GameObject welfareButton;
    public GameObject antiBenchesButton;
    public GameObject wasteDisposalButton;
    public GameObject inflationButton;
    public GameObject tabloidSlurButton;
    public GameObject pestButton;
    public Text policeFundingLevelText;
    public Text welfareLevelText;
    public Text antiBenchesLevelText;
    public Text wasteDisposalLevelText;
    public Text inflationLevelText;
    public Text tabloidSlurLevelText;
    public Text pestLevelText;
    /// <summary>
    /// Each of these arrays needs at least three entries, because ActivateLevelTexts indexes 0 to 2
    /// of every one. Entry i is enabled when the event's level is above i.
    /// </summary>
    public Text[] policeFundingTexts;
    public Text[] welfareTexts;
    public Text[] antiBenchesTexts;
    public Text[] wasteDisposalTexts;
    public Text[] inflationTexts;
    public Text[] tabloidSlurTexts;
    public Text[] pestTexts;

    /// <summary>
    /// Runs every time the panel becomes active, so labels and buttons pick up level changes made
    /// while it was hidden.
    /// </summary>
    void OnEnable()
    {
        // Level 0 still gets a label, e.g. "Lv 0", even though the matching button is hidden
        // below.
        policeFundingLevelText.text = "Lv " + GovEvent.instance.GetEventLevel(GovEvent.TYPE.POLICE_FUNDING).ToString();
        welfareLevelText.text = "Lv " + GovEvent.instance.GetEventLevel(GovEvent.TYPE.WELFARE_CUTS).ToString();
        antiBenchesLevelText.text = "Lv " + GovEvent.instance.GetEventLevel(GovEvent.TYPE.ANTI_SLEEP_BENCHES).ToString();
        wasteDisposalLevelText.text = "Lv " + GovEvent.instance.GetEventLevel(GovEvent.TYPE.WASTE_DISPOSAL).ToString();
        inflationLevelText.text = "Lv " + GovEvent.instance.GetEventLevel(GovEvent.TYPE.INFLATION).ToString();
        tabloidSlurLevelText.text = "Lv " + GovEvent.instance.GetEventLevel(GovEvent.TYPE.TABLOID_SLUR).ToString();
        pestLevelText.text = "Lv " + GovEvent.instance.GetEventLevel(GovEvent.TYPE.PEST_INFEST).ToString();

        // A button is shown only once its event has reached level 1 or more.
        policeFundingButton.SetActive(GovEvent.instance.GetEventLevel(GovEvent.TYPE.POLICE_FUNDING) > 0);
        welfareButton.SetActive(GovEvent.instance.GetEventLevel(GovEvent.TYPE.WELFARE_CUTS) > 0);
        antiBenchesButton.SetActive(GovEvent.instance.GetEventLevel(GovEvent.TYPE.ANTI_SLEEP_BENCHES) > 0);
        wasteDisposalButton.SetActive(GovEvent.instance.GetEventLevel(GovEvent.TYPE.WASTE_DISPOSAL) > 0);
        inflationButton.SetActive(GovEvent.instance.GetEventLevel(GovEvent.TYPE.INFLATION) > 0);
        tabloidSlurButton.SetActive(GovEvent.instance.GetEventLevel(GovEvent.TYPE.TABLOID_SLUR) > 0);
        pestButton.SetActive(GovEvent.instance.GetEventLevel(GovEvent.TYPE.PEST_INFEST) > 0);

        // ResetText must come after the SetActive calls above, because it chooses its message from
        // those buttons' activeInHierarchy.
        ActivateLevelTexts();
        ResetText();
    }

    /// <summary>
    /// Turns on the first n tier texts of an event at level n, capped at three. Level 2 enables
    /// entries 0 and 1 and hides entry 2, level 0 hides all three, and level 5 shows all three.
    /// </summary>
    void ActivateLevelTexts()
    {
        antiBenchesTexts[0].enabled = GovEvent.instance.GetEventLevel(GovEvent.TYPE.ANTI_SLEEP_BENCHES) > 0;
        antiBenchesTexts[1].enabled = GovEvent.instance.GetEventLevel(GovEvent.TYPE.ANTI_SLEEP_BENCHES) > 1;
        antiBenchesTexts[2].enabled = GovEvent.instance.GetEventLevel(GovEvent.TYPE.ANTI_SLEEP_BENCHES) > 2;

        policeFundingTexts[0].enabled = GovEvent.instance.GetEventLevel(GovEvent.TYPE.POLICE_FUNDING) > 0;
        policeFundingTexts[1].enabled = GovEvent.instance.GetEventLevel(GovEvent.TYPE.POLICE_FUNDING) > 1;
        policeFundingTexts[2].enabled = GovEvent.instance.GetEventLevel(GovEvent.TYPE.POLICE_FUNDING) > 2;

        inflationTexts[0].enabled = GovEvent.instance.GetEventLevel(GovEvent.TYPE.INFLATION) > 0;
        inflationTexts[1].enabled = GovEvent.instance.GetEventLevel(GovEvent.TYPE.INFLATION) > 1;
        inflationTexts[2].enabled = GovEvent.instance.GetEventLevel(GovEvent.TYPE.INFLATION) > 2;

        pestTexts[0].enabled = GovEvent.instance.GetEventLevel(GovEvent.TYPE.PEST_INFEST) > 0;
        pestTexts[1].enabled = GovEvent.instance.GetEventLevel(GovEvent.TYPE.PEST_INFEST) > 1;
        pestTexts[2].enabled = GovEvent.instance.GetEventLevel(GovEvent.TYPE.PEST_INFEST) > 2;

        tabloidSlurTexts[0].enabled = GovEvent.instance.GetEventLevel(GovEvent.TYPE.TABLOID_SLUR) > 0;
        tabloidSlurTexts[1].enabled = GovEvent.instance.GetEventLevel(GovEvent.TYPE.TABLOID_SLUR) > 1;
        tabloidSlurTexts[2].enabled = GovEvent.instance.GetEventLevel(GovEvent.TYPE.TABLOID_SLUR) > 2;

        wasteDisposalTexts[0].enabled = GovEvent.instance.GetEventLevel(GovEvent.TYPE.WASTE_DISPOSAL) > 0;
        wasteDisposalTexts[1].enabled = GovEvent.instance.GetEventLevel(GovEvent.TYPE.WASTE_DISPOSAL) > 1;
        wasteDisposalTexts[2].enabled = GovEvent.instance.GetEventLevel(GovEvent.TYPE.WASTE_DISPOSAL) > 2;

        welfareTexts[0].enabled = GovEvent.instance.GetEventLevel(GovEvent.TYPE.WELFARE_CUTS) > 0;
        welfareTexts[1].enabled = GovEvent.instance.GetEventLevel(GovEvent.TYPE.WELFARE_CUTS) > 1;
        welfareTexts[2].enabled = GovEvent.instance.GetEventLevel(GovEvent.TYPE.WELFARE_CUTS) > 2;
    }

    /// <summary>
    /// Levels 1 and 2 get their own text, and the default branch serves every other level, so level
    /// 0 and anything above 2 share the last description. The other Hover methods follow the same
    /// three-way pattern for their own event type.
    /// </summary>
    public void HoverPolice()
    {
        var des = string.Empty;

        switch(GovEvent.instance.GetEventLevel(GovEvent.TYPE.POLICE_FUNDING))
        {
            case 1:
                des = "该市增加了警局拨款，被警察发现翻垃圾时会被叱责";
                break;
            case 2:
                des = "该市进一步增加了警局拨款，街道上会出现大量警察……";
                break;
            default:
                des = "到处都是警察……他们正在打击流浪行为";
                break;
        }
        descriptionText.text = des;
    }

    public void HoverWelfare()
    {
        var des = string.Empty;

        switch (GovEvent.instance.GetEventLevel(GovEvent.TYPE.WELFARE_CUTS))
        {
            case 1:
                des = "该市削减了福利，导致收容所的慈善事件减少……";
                break;
            case 2:
                des = "该市进一步削减了福利，部分收容所停业";
                break;
            default:
                des = "收容所不再提供食物。";
                break;
        }
        descriptionText.text = des;
    }

    public void HoverBenches()
    {
        var des = string.Empty;

        switch (GovEvent.instance.GetEventLevel(GovEvent.TYPE.ANTI_SLEEP_BENCHES))
        {
            case 1:
                des = "该市正在更改长椅的设计，防止人们在上面过夜";
                break;
            case 2:
                des = "部分城市建筑会将流浪人员拒之门外";
                break;
            default:
                des = "该市安装了许多反流浪人员的长椅";
                break;
        }
        descriptionText.text = des;
    }

    public void HoverWaste()
    {
        var des = string.Empty;

        switch (GovEvent.instance.GetEventLevel(GovEvent.TYPE.WASTE_DISPOSAL))
        {
            case 1:
                des = "这个城市在废物处理上进行了投资，城市里的废物减少了";
                break;
            case 2:
                des = "现在废物处理被投了充足的资金，许多垃圾桶都空了……";
                break;
            default:
                des = "同一地区的废品不会再每晚刷新。";
                break;
        }
        descriptionText.text = des;
    }

    /// <summary>
    /// As with the others, only levels 1 and 2 select specific texts; the default covers the rest.
    /// </summary>
    public void HoverInflation()
    {
        var des = string.Empty;

        switch (GovEvent.instance.GetEventLevel(GovEvent.TYPE.INFLATION))
        {
            case 1:
                des = "经济不景气导致物价上涨……";
                break;
            case 2:
                des = "经济急剧衰退，物价偏高";
                break;
            default:
                des = "经济大萧条，物价极高";
                break;
        }
        descriptionText.text = des;
    }

    public void HoverTabloid()
    {
        var des = string.Empty;

        switch (GovEvent.instance.GetEventLevel(GovEvent.TYPE.TABLOID_SLUR))
        {
            case 1:
                des = "报纸上的一些反流浪人员的报道使人们的友善度降低。";
                break;
            case 2:
                des = "越来越多的反流浪人员的文章使得部分人不相信他们真的是无家可归。乞讨获得的金钱减少。";
                break;
            default:
                des = "大量刊登的反流浪人员的文章使得很多人不相信他们真的是无家可归。行人不再施舍。";
                break;
        }
        descriptionText.text = des;
    }

    /// <summary>
    /// Pest event description; any level other than 1 or 2 lands on the last text.
    /// </summary>
    public void HoverPest()
    {
        var des = string.Empty;

        switch (GovEvent.instance.GetEventLevel(GovEvent.TYPE.PEST_INFEST))
        {
            case 1:
                des = "夜间虫鼠患更为频繁……";
                break;
            case 2:
                des = "街道上的虫鼠患加剧……更多食物被偷走。";
                break;
            default:
                des = "收容所也出现了虫鼠患";
                break;
        }
        descriptionText.text = des;
    }

    /// <summary>
    /// Clears the description while at least one event button is active, leaving it empty for a
    /// hover to fill; with no button showing, it displays a fixed notice instead.
    /// </summary>
    public void ResetText()
    {
        // activeInHierarchy is also false when a parent object is inactive, so this checks whether
        // the buttons are visible in the scene, not just their own active flag.
        if(policeFundingButton.activeInHierarchy ||
           welfareButton.activeInHierarchy ||
           antiBenchesButton.activeInHierarchy ||
           wasteDisposalButton.activeInHierarchy ||
           inflationButton.activeInHierarchy ||
           tabloidSlurButton.activeInHierarchy ||
           pestButton.activeInHierarchy)
        {
            descriptionText.text = string.Empty;
        }
        else
        {
            descriptionText.text = "未遇到城市事件";
        }
    }
}
