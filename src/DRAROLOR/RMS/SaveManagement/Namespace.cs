namespace com.lordazo.DRAROLOR.RMS.SaveManagement
{
}
