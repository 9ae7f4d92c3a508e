/*
 * Stats interface; UpdateStat takes a stat name and an increment, default 1.
 */
namespace com.lordazo.shaqfu.SystemManagers
{
    public interface IStatsApi
    {
        void LateUpdate();
        void UpdateStat(string name, int incrementValue = 1);
        void RequestCurrentStats();
    }
}
