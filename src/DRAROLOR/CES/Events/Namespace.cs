namespace com.lordazo.DRAROLOR.CES.Events
{
}
