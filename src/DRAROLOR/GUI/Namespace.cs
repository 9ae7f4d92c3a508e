namespace com.lordazo.DRAROLOR.GUI
{
}
