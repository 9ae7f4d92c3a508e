namespace com.lordazo.DRAROLOR.Memory
{
}
