namespace com.lordazo.shaqfu.CES.Components.UI
{
}
