namespace com.lordazo.DRAROLOR.UI
{
}
