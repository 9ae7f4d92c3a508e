/*
 * One member for each DRAROLOR subsystem namespace: RMS, CES and RIS.
 */
namespace com.lordazo.DRAROLOR.Utils.Exceptions
{
    public enum ErrorTypes
    {
        RMS,
        CES,
        RIS
    } 
}
