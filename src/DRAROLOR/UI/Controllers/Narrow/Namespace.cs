namespace com.lordazo.DRAROLOR.UI.Controllers.Narrow
{
}
