/*
 * Events that can occur during a work shift, one set per job.
 */
using UnityEngine;

public enum JOB_EVENT_TYPES
{
    /// <summary>
    /// Three members per workplace, in this order: shop, cleaner, cafe, construction, fast food.
    /// </summary>
    SHOP_CUSTOMER_STEALING, //Shop

    SHOP_OVERTIME, 

    SHOP_KEEP_THE_CHANGE,

    CLEANER_CAN_STEAL, //Cleaner

    CLEANER_DIRTY_WASH,

    CLEANER_ALREADY_CLEAN, //Cleaner, All Clean

    CAFE_TIP, //Cafe

    CAFE_LEAVE_EARLY,

    CAFE_BREAK_PLATE,

    CONSTRUCT_DROP_TOOLS, //Construction

    CONSTRUCT_SAVE_SOMEONE,

    CONSTRUCT_INJURED,

    FASTFOOD_CATCH_STEALING, //Fastfood

    FASTFOOD_DISCARDED_FOOD_RAID,

    FASTFOOD_MESSED_UP_ORDER,
}
