using System;
using UnityEngine;

namespace jewelpoptreasureisland
{
    // Daily reward dates: seven days from REWARD_START (one claim a day, REWARD_<day>), then one spin a day (DAILYSPIN_TIME).
    public static class JewelPopAlarm
    {
        // Today's unclaimed day of the seven-day reward, else -1.
        public static int GetValidDailyDate()
        {
            string start = PlayerPrefs.GetString("REWARD_START", "NONE");
            if (start == "NONE")
            {
                return 0;
            }
            int day = (DateTime.Now - DateTime.Parse(start)).Days;
            if (day < 7 && PlayerPrefs.GetString("REWARD_" + day, "NONE") == "NONE")
            {
                return day;
            }
            return -1;
        }

        public static bool IsExpiredSevenDaysDailyReward()
        {
            string start = PlayerPrefs.GetString("REWARD_START", "NONE");
            return start != "NONE" && (DateTime.Now - DateTime.Parse(start)).Days >= 7;
        }

        public static bool IsDailyRewardChance()
        {
            return PlayerPrefs.GetString("DAILYSPIN_TIME", "NONE") != DateTime.Now.ToString("yyyy/MM/dd");
        }
    }
}
