namespace com.lordazo.DRAROLOR.Collections
{
}
