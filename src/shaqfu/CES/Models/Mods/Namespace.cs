namespace com.lordazo.shaqfu.CES.Models.Mods
{
}
