namespace com.lordazo.DRAROLOR.GUI.Controllers
{
}
