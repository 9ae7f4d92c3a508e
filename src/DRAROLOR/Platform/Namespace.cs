namespace com.lordazo.DRAROLOR.Platform
{
}
