/*
 * State lifecycle values for IState.Status and PrevStatus; Unknow is zero.
 */
namespace com.lordazo.DRAROLOR.Utils.States
{
    public enum StateStatusEnum
    {
        Unknow,
        Activating,
        Activated,
        Deactivating,
        Deactivated
    }
}
