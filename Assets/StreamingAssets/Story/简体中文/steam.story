[Message|Achievement|ACH_FIRST_STORY]
[Message|SteamStat|stat_finish_game]
