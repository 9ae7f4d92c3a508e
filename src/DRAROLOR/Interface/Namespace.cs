namespace com.lordazo.DRAROLOR.Interface
{
}
