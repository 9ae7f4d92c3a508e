namespace com.lordazo.DRAROLOR.RSS
{
}
