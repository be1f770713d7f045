/*
 * A single on-screen tooltip panel that follows the mouse and shows text for a chosen tip type.
 * Awake registers the instance in the static theTooltip, saves the text's starting font size and
 * hides the panel. ShowTip fills the text from a switch over TIP_TYPE and sets isShowing. Update
 * then moves the panel near the pointer each frame until Hide clears isShowing. Some tips build
 * their text from live game state, such as library book days, deodorant days, sanitizer uses or
 * remaining stories.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tooltip : MonoBehaviour
{
	/// <summary>
	/// Static handle that other scripts use to reach the tooltip. It is set in both Awake and
	/// OnEnable, so a re-enabled instance takes it back.
	/// </summary>
	public static Tooltip theTooltip;

	public Canvas theUICanvas;
	public Camera uiCam;
	public Text theTipText;
	public Image theTipImage;
	public Image theTipImageBackground;

	bool isShowing;
	int theFontSize;

	RectTransform theRect;

	void Awake()
	{
		theTooltip = this;
		theRect = GetComponent<RectTransform>();
		// The font size is saved before anything changes it, so ShowTip can restore this size
		// every time.
		theFontSize = theTipText.fontSize;

		// Hides the panel at startup so no empty tooltip shows, and so Update skips positioning
		// until ShowTip runs.
		Hide();

		isShowing = false;
	}

	void OnEnable()
	{
		theTooltip = this;
	}

	void Update()
	{
		if(!isShowing)
			return;

		Vector2 localPos;
		// Turns the mouse's screen position into the canvas's local space, using the canvas's own
		// world camera.
		RectTransformUtility.ScreenPointToLocalPointInRectangle(theUICanvas.transform as RectTransform, Input.mousePosition, theUICanvas.worldCamera, out localPos);

		// Near the top, y is scaled down to keep the tip on screen; lower down, it is nudged 25
		// units up. For example, y=100 becomes 46, and y=40 becomes 65.
		if (localPos.y > 70.0f) 
		{
			localPos.y = localPos.y * 0.460f;
		} 
		else 
		{
			localPos.y = localPos.y + 25.0f;
		}

		// The same rule applies on x with a 250 threshold: x=300 becomes 138, and x=100 becomes
		// 125.
		if (localPos.x > 250.0f) 
		{
			localPos.x = localPos.x * 0.460f;
		} 
		else 
		{
			localPos.x = localPos.x + 25.0f;
		}

		transform.position = theUICanvas.transform.TransformPoint (localPos);
	}

	public void ShowTip(TIP_TYPE theTipType)
	{
		theTipImage.enabled = true;
		theTipImageBackground.enabled = true;

		// The font size and alignment are reset on every call, so each tip starts from the layout
		// saved in Awake.
		theTipText.fontSize = theFontSize;

		theTipText.alignment = TextAnchor.MiddleLeft;
		
		// Without a GameManager the days count stays 0. With one, it is MAX_BOOK_DAYS minus the
		// days already used. For example, a max of 5 with 3 used gives 2.
		int daysRemaining = 0;

		string daysText = daysRemaining + "日剩余。";

		if(GameManager.theGameManager)
		{
			daysRemaining = LibraryMenu.MAX_BOOK_DAYS - GameManager.theGameManager.currentLibraryBookDays;
			daysText = daysRemaining + "日剩余。";
			if(daysRemaining<2)
			{
				daysText = daysRemaining + "日剩余。";
			}
		}

		// Enum values with no case here, such as TYPE_WITHDRAWAL or the building entries, leave
		// the text unchanged from the last tip, but the panel is still shown.
		switch(theTipType)
		{
		case TIP_TYPE.TYPE_HAPPY_STAT:
			theTipText.text = "这是幸福值，它显示的是你的动力和整体幸福感。如果幸福值归零就全完了……";
			break;
		case TIP_TYPE.TYPE_HUNGER_STAT:
			theTipText.text = "这是饥饿值，如果过低会降低幸福值。所以要一直保持食物储备。";
			break;
		case TIP_TYPE.TYPE_HYGIENE_STAT:
			theTipText.text = "这是清洁值，如果降低，人们对你的友善程度也会降低。";
			break;
		case TIP_TYPE.TYPE_BADHYGIENE:
			theTipText.text = "你的整洁度降低，人们对你的友善程度会降低。";
			break;
		case TIP_TYPE.TYPE_STUDY_STAT:
			theTipText.text = "这是你的知识水平知识水平越高越能找到好工作；去图书馆多多学习吧！一段时间不学习会导致脑力流失。";
			break;
		case TIP_TYPE.TYPE_DOG_STAT:
			theTipText.text = "你的狗狗饿了吗?记得定期去商店买狗粮。";
			break;
		case TIP_TYPE.TYPE_CRIME_STAT:
			theTipText.text = "这是你的犯罪水平。别在乞讨的时候被警察逮着。";
			break;
		case TIP_TYPE.TYPE_HUNGRY:
			theTipText.text = "肚子饿了。幸福值降低速度加快！";
			break;
		case TIP_TYPE.TYPE_EXPOSED:
			theTipText.text = "外面冷死了。如果不找地方让自己暖合起来，幸福值降低速度会加快，行走速度会减慢。快找个室内待着！";
			break;
		case TIP_TYPE.TYPE_STINKY:
			theTipText.text = "你的清洁值过低，快找个地方洗澡。";
			break;
		case TIP_TYPE.TYPE_SICK:
			theTipText.text = "你生病了。饥饿值降低速度加快，但也许几天后你会好起来的。";
			break;
		case TIP_TYPE.TYPE_DRUNK:
			theTipText.text = "你醉了。人们对你的友善度会降低，不过你在长椅上睡一觉就没事了。";
			break;
		case TIP_TYPE.TYPE_RAIN:
			theTipText.text = "你浑身又湿又冷，幸福值逐渐降低。想办法待在室内等雨停";
			break;
		case TIP_TYPE.TYPE_DEO:
			// The number shown is 2 minus Tramp.deoDays, so deoDays=1 shows 1.
			if (Tramp.deoDays > 1) 
			{
				theTipText.text = "体香剂阻止了清洁值的下降。"+(2-Tramp.deoDays)+"日剩余。";
			} 
			else 
			{
				theTipText.text = "体香剂阻止了清洁值的下降。"+(2-Tramp.deoDays)+"日剩余。";
			}
			break;
		case TIP_TYPE.TYPE_POLICEWARNING:
			theTipText.text = "警察已经盯上你了。如果乞讨再次被抓就会被驱逐出这片区域。";
			break;
		case TIP_TYPE.TYPE_DOG_HUNGRY:
			theTipText.text = "狗狗饿得快不行了。快去商店里买狗粮。";
			break;
		case TIP_TYPE.TYPE_THOUGHT_BUTTON:
			theTipText.text = "有啥想法？感觉如何？";
			break;

		case TIP_TYPE.TYPE_PAUSE_BUTTON:
			theTipText.text = "查看背包、天赋和选项。";
			break;
		case TIP_TYPE.TYPE_REP_BAR:
			theTipText.text = "这是你在流浪人员中的名声。它会影响夜间事件和其他的因素……";
			break;
		case TIP_TYPE.TYPE_AUTO_EAT:
			theTipText.text = "勾选后，在非饱食状态下，不用将食物放入背包便可自动食用。";
			break;
		case TIP_TYPE.TYPE_LAYLOW:
			theTipText.text = "避避风头。你今天偷东西被当场抓住了；金天无法再进入商店了。";
			break;

		case TIP_TYPE.OPTIONS_FASTSTART:
			theTipText.text = "勾选后会跳过过场动画直接进行游戏。";
			break;
		
		case TIP_TYPE.COFFEE_STATUS:
			theTipText.text = "你喝了咖啡之后精力充沛，可以继续走路了。";
			break;

		case TIP_TYPE.SANITIZER_STATUS:
			theTipText.text = "预防下一个"+Tramp.theTramp.sanitizerCountRemaining+"会影响清洁值的行为。";
			break;
		case TIP_TYPE.TIME_STAT:
			theTipText.text = "事件会影响很多因素……一天的时间会在晚上9点结束。";
			break;
		case TIP_TYPE.WARMED:
			theTipText.text = "待在室内能让你暖和起来，抵御严寒。";
			break;
		case TIP_TYPE.ILL_PREVENT:
			theTipText.text = "今天不会生病。";
			break;
		case TIP_TYPE.ILL_NEGATE:
			theTipText.text = "下一场疾病已被预防。";
			break;
		case TIP_TYPE.BRAIN_DRAIN:
			theTipText.text = "脑力流失：你有一段时间没学习了。知识水平每天都在快速下降！";
			break;
		case TIP_TYPE.SUBWAY_ANGER:
			theTipText.text = "其他乘客怎么样了?火车上乘客越多，赚钱的机会就越大，但也更容易把人惹恼。";
			break;
		case TIP_TYPE.LIBRARY_CONCENTRATION:
			// All eight library cases append the same days text built above.
			theTipText.text = "专注：工作或学习时消耗的饥饿值减少。" + daysText;
			break;
		case TIP_TYPE.LIBRARY_IDEALISM:
			theTipText.text = "理想主义：增加提升幸福值的几率。" + daysText;
			break;
		case TIP_TYPE.LIBRARY_INSPIRATION:
			theTipText.text = "鼓舞：增加知识获取。" + daysText;
			break;
		case TIP_TYPE.LIBRARY_SCRAP_MASTER:
			theTipText.text = "废品大师：自动收集，以及提升携带量。" + daysText;
			break;
		case TIP_TYPE.LIBRARY_PEOPLE_SKILLS:
			theTipText.text = "交际能力：增加乞讨成功几率。" + daysText;
			break;
		case TIP_TYPE.LIBRARY_REALISM:
			theTipText.text = "现实主义：减少幸福值降低几率。" + daysText;
			break;
		case TIP_TYPE.LIBRARY_MUSIC_THEORY:
			theTipText.text = "乐理：街头卖艺更为有效。" + daysText;
			break;
		case TIP_TYPE.LIBRARY_SURVIVAL_SKILLS:
			theTipText.text = "生存技能：获取温暖的速度提升" + daysText;
			break;
		case TIP_TYPE.WORK_BUFF_WATCHED:
			theTipText.text = "被人盯梢：无法在该工作中获得更多增益。";
			break;
		case TIP_TYPE.WORK_BUFF_DISLIKED:
			theTipText.text = "惹人嫌弃：他们一有机会就会解雇你";
			break;
		case TIP_TYPE.WORK_BUFF_PAY_RISE:
			theTipText.text = "加薪：工资上涨";
			break;
		case TIP_TYPE.WORK_BUFF_PUNCTUAL:
			theTipText.text = "准时：可以工作更多班次";
			break;
		case TIP_TYPE.WORK_BUFF_SORE_BACK:
			theTipText.text = "腰酸背痛：工作时损失更多幸福值";
			break;
		case TIP_TYPE.WORK_BUFF_TRUSTED:
			theTipText.text = "取信于人：首次被解雇时会以警告来代替。";
			break;
		case TIP_TYPE.SPECIAL_INVENTORYBUTTON:
			theTipText.text = "查看衣物和特殊物品。";
			break;
		case TIP_TYPE.NORMAL_INVENTORYBUTTON:
			theTipText.text = "查看食物和一次性用品。";
			break;
		case TIP_TYPE.MENU_LEVELXP:
			theTipText.text = "每次通关会获得经验奖励，每个等级会为下次游戏奖励新功能和物品。";
			break;
		case TIP_TYPE.MENU_LEVELREWARDS:
			theTipText.text = "如果在游戏中走的距离够长，下次通关会囊括这些物品。";
			break;
		case TIP_TYPE.MANIC:
			theTipText.text = "你很疯狂。增加积极和消极的幸福效果，提升行走速度和更多知识。";
			break;
		case TIP_TYPE.DEPRESSIVE:
			theTipText.text = "你很抑郁。一天结束时会损失幸福值，学习也会变得无效";
			break;
		case TIP_TYPE.EAT_BUTTON:
			// The text depends on the current eat reminder mode. Any mode other than highest or
			// lowest uses the plain line.
			switch (PauseMenu.currentEatReminderMode) 
			{
			case EatReminderMode.HIGHEST_VALUE_FOOD:
				theTipText.text = "肚子饿了！点击进食最高值食物。";
				break;
			case EatReminderMode.LOWEST_VALUE_FOOD:
				theTipText.text = "肚子饿了！点击进食最低值食物。";
				break;
				default:
					theTipText.text = "肚子饿了！点击进食。";
				break;
			}
			break;
		case TIP_TYPE.EAT_REMINDER:
			theTipText.text = "选择进食提醒选项:\n最低值: 进食最低值食物\n最高值: 进食最高值食物\nOFF: 不显示进食按钮";
			break;
		case TIP_TYPE.STAT_DETAILS_OPTIONS:
			theTipText.text = "勾选后，当基本属性发生变化时会出现浮动信息提示。";
			break;
		case TIP_TYPE.SWEARING_OPTION:
			theTipText.text = "勾选后会屏蔽粗口";
			break;
		case TIP_TYPE.V_SYNC:
			theTipText.text = "垂直同步可防止画面撕裂。关掉可提高性能。";
			break;
		case TIP_TYPE.POST_PROCESSING:
			theTipText.text = "后处理可增强视觉效果。关掉可提高性能。";
			break;
		case TIP_TYPE.PEP_DRINK:
			theTipText.text = "疾病严重程度降低。"+GameManager.theGameManager.pepDrinkDays+"日剩余";
			break;
		case TIP_TYPE.UNLOCK_ENDING:
			// This is the configured character count minus completed characters. A result of zero
			// or less shows only the completion line.
			int storiesRemaining = ProgressionManager.UNLOCK_ENDING_CHAR_COUNT - ProgressionManager.instance.GetCompletedCharactersCount();
			if(storiesRemaining > 0)
			{
				theTipText.text = "本故事已完成。完成"+storiesRemaining+"更多故事来揭开真相……";
			}
			else
			{
				theTipText.text = "本故事已完成……";
			}
			break;
		case TIP_TYPE.POCKET:
			theTipText.text = "将快捷使用物品放入口袋。打开口袋，右键单击来设置栏位。";
			break;
		case TIP_TYPE.PERIOD:
			theTipText.text = "你的生理期来了，而你还没有上过厕所。清洁值正在快速下降";
			break;
		}


		// isShowing is set last, so Update starts following the mouse only after the text is
		// ready.
		isShowing = true;
		theTipText.enabled = true;
	}

	public void Hide()
	{
		// Clearing isShowing stops Update from moving the panel. The text and both images are
		// disabled together.
		isShowing = false;
		theTipText.enabled = false;
		theTipImage.enabled = false;
		theTipImageBackground.enabled = false;

	}
	
	/// <summary>
	/// Lists the tip kinds that callers pass to ShowTip. Not every value has text of its own.
	/// </summary>
	public enum TIP_TYPE
	{
		TYPE_HAPPY_STAT,
		TYPE_HUNGER_STAT,
		TYPE_HYGIENE_STAT,
		TYPE_BADHYGIENE,
		TYPE_STUDY_STAT,
		TYPE_DOG_STAT,
		TYPE_CRIME_STAT,
		TYPE_HUNGRY,
		TYPE_EXPOSED,
		TYPE_WITHDRAWAL,
		TYPE_STINKY,
		TYPE_SICK,
		TYPE_DRUNK,
		TYPE_RAIN,
		TYPE_DEO,
		TYPE_POLICEWARNING,
		TYPE_DOG_HUNGRY,
		TYPE_THOUGHT_BUTTON,
		TYPE_PAUSE_BUTTON,
		TYPE_REP_BAR,
		TYPE_AUTO_EAT,
		TYPE_LAYLOW,
		SHOP,
		BAR,
		SHELTER,
		TOILETS,
		LIBRARY,
		CLINIC,
		POLICE,
		PARK,
		REAL_ESTATE,
		RECYCLING,
		OPTIONS_FASTSTART,
		COFFEE_STATUS,
		SANITIZER_STATUS,
		TIME_STAT,
		WARMED,
		ILL_PREVENT,
		ILL_NEGATE,
		BRAIN_DRAIN,
		SUBWAY_ANGER,
		LIBRARY_CONCENTRATION,
		LIBRARY_IDEALISM,
		LIBRARY_INSPIRATION,
		LIBRARY_SCRAP_MASTER,
		LIBRARY_PEOPLE_SKILLS,
		LIBRARY_REALISM,
		LIBRARY_MUSIC_THEORY,
		LIBRARY_SURVIVAL_SKILLS,
		WORK_BUFF_WATCHED,
		WORK_BUFF_DISLIKED,
		WORK_BUFF_PAY_RISE,
		WORK_BUFF_PUNCTUAL,
		WORK_BUFF_SORE_BACK,
		WORK_BUFF_TRUSTED,
		SPECIAL_INVENTORYBUTTON,
		NORMAL_INVENTORYBUTTON,
		MENU_LEVELXP,
		MENU_LEVELREWARDS,
		MANIC,
		DEPRESSIVE,
		EAT_BUTTON,
		EAT_REMINDER,
		STAT_DETAILS_OPTIONS,
		SWEARING_OPTION,
		V_SYNC,
		POST_PROCESSING,
		PEP_DRINK,
		UNLOCK_ENDING,
		POCKET,
		PERIOD,
	}
}
