namespace com.lordazo.DRAROLOR.Core.GUIComponents
{
}
