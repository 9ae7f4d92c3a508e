namespace com.lordazo.DRAROLOR.Utils.Pooling
{
}
