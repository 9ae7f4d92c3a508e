namespace com.lordazo.DRAROLOR.Managers
{
}
