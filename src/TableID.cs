/// <summary>
/// Assigns fixed integers 0 to 7 to table identifiers, from farm_table to cash_config.
/// </summary>
public enum TableID
{
    farm_table = 0,
    farm_feed_table = 1,
    plot_table = 2,
    level_table = 3,
    task_table = 4,
    task_active_reward_table = 5,
    luckyDraw_table = 6,
    cash_config = 7
}
