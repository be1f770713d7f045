/*
 * Fills a job details panel from the player's current job, perks and work buffs whenever the panel
 * is enabled. OnEnable shows the details object only when Tramp.hasJob is set, and otherwise
 * writes only a description. SetupMenu reads perks from GameManager and the job and buff list from
 * JobsMenu. It writes the title, pay, start time and hours, then maps each current buff onto one
 * WorkBuffIcon and hides the rest. It needs JobsMenu.theJobsMenu to exist, or it returns before
 * writing any field.
 */
using UnityEngine;
using UnityEngine.UI;

public class JobInfoMenu : MonoBehaviour {

    public Text jobTitleText;
    public Text jobHoursText;
    public Text startTimeText;
    public Text cashPerHourText;
    public Text descText;
    public GameObject mainObject;

    public WorkBuffIcon[] workBuffIcons;

    void OnEnable()
    {
        mainObject.SetActive(Tramp.hasJob);

        if (Tramp.hasJob)
        {
            SetupMenu();
        }
        else
        {
            descText.text = "没有工作";
        }
    }

    public void SetupMenu()
    {
        // Start-hour shift: the EMPLOYEE perk pushes every hourly job's start one hour later, e.g.
        // shop assistant 10AM becomes 11AM and fast food 11PM becomes 12PM.
        int adjust = 0;

        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.EMPLOYEE))
        {
            adjust++;
        }

        // Pay multiplier: 1 by default, 1.15 with a PAY_RISE buff, plus 0.10 for WORKETHICS, so
        // both together give 1.25 and a shop assistant shows 3.25 × 1.25 = 4.0625, printed as
        // £4.06.
        float buff = 1f;

        // Pay rise
        if (!JobsMenu.theJobsMenu)
        {
            return;
        }

        if (JobsMenu.theJobsMenu.currentWorkBuffs.Contains(WORK_BUFFS.PAY_RISE))
        {
            buff = 1.15f;
        }

        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.WORKETHICS))
        {
            buff += 0.10f;
        }

        // A job with no case here falls to default and keeps whatever texts the panel held before.
        switch (JobsMenu.currentJob)
        {
            case JobsMenu.jobTypes.BIG_ISSUE:
                jobTitleText.text = "日用品小贩";
                descText.text = "采购报纸进行转售，每日结束前卖完所有的报纸！";
                startTimeText.text = string.Empty;
                jobHoursText.text = "?H";

                // Newspaper pay is per copy sold and ignores the buff multiplier. WORKETHICS
                // raises it from 1.50 to 1.75.
                float bigIssueValue = 1.50f;

                if (GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.WORKETHICS])
                {
                    bigIssueValue = 1.75f;
                }

                cashPerHourText.text = "£" + bigIssueValue.ToString("F2") + "每卖一份报纸";
                break;

            case JobsMenu.jobTypes.SHOP_ASSISTANT:
                jobTitleText.text = "商店店员";
                descText.text = "摆放货品和服务顾客";
                cashPerHourText.text = "£" + (3.25f *  buff).ToString("F2") + "每小时";
                startTimeText.text = "开始时间：" + (10 + adjust) + "AM";
                jobHoursText.text = 5.ToString() + "H";
                break;

            case JobsMenu.jobTypes.CAFE:
                jobTitleText.text = "咖啡店店员";
                descText.text = "洗盘子和擦桌子";
                cashPerHourText.text = "£" + (3.00f * buff).ToString("F2") + "每小时";
                startTimeText.text = "开始时间：" + (10 + adjust) + "PM";
                jobHoursText.text = 6.ToString() + "H";
                break;

            case JobsMenu.jobTypes.CONSTRUCTION:
                jobTitleText.text = "建筑工人";
                descText.text = "挖掘、搬运重物和重体力劳动";
                cashPerHourText.text = "£" + (4.25f * buff).ToString("F2") + "每小时";
                startTimeText.text = "开始时间：" + (9 + adjust) + "AM";
                jobHoursText.text = 5.ToString() + "H";
                break;

            case JobsMenu.jobTypes.FAST_FOOD:
                jobTitleText.text = "快餐服务员";
                descText.text = "卖汉堡和服务顾客";
                cashPerHourText.text = "£" + (2.75f * buff).ToString("F2") + "每小时";
                startTimeText.text = "开始时间：" + (11 + adjust) + "PM";
                jobHoursText.text = 4.ToString() + "H";
                break;

            case JobsMenu.jobTypes.STREET_CLEANER:
                jobTitleText.text = "清洁工";
                descText.text = "拖地板，清理垃圾，刷马桶";
                cashPerHourText.text = "£" + (2.25f * buff).ToString("F2") + "每小时";
                startTimeText.text = "开始时间：" + (9 + adjust) + "AM";
                jobHoursText.text = 6.ToString() + "H";
                break;

            default:
                break;
        }

        // The icon array must be at least as long as the current buff list, or the first loop
        // indexes past its end; slots beyond the list get WORK_BUFFS.NUM as an empty marker.
        if (JobsMenu.theJobsMenu)
        {
            for (int i = 0; i < JobsMenu.theJobsMenu.currentWorkBuffs.Count; i++)
            {
                workBuffIcons[i].buff = JobsMenu.theJobsMenu.currentWorkBuffs[i];
            }

            for (int i = JobsMenu.theJobsMenu.currentWorkBuffs.Count; i < workBuffIcons.Length; i++)
            {
                workBuffIcons[i].buff = WORK_BUFFS.NUM;
            }
        }

        // Setup runs before activation so a shown icon already has its sprite and tooltip; NUM
        // slots are hidden.
        for (int i = 0; i < workBuffIcons.Length; i++)
        {
            if (workBuffIcons[i].buff != WORK_BUFFS.NUM)
            {
                workBuffIcons[i].Setup();
                workBuffIcons[i].gameObject.SetActive(true);
            }
            else
            {
                workBuffIcons[i].gameObject.SetActive(false);
            }
        }
    }
}
