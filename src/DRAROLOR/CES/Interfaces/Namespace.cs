namespace com.lordazo.DRAROLOR.CES.Interfaces
{
}
