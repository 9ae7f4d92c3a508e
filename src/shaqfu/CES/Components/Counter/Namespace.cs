namespace com.lordazo.shaqfu.CES.Components.Counter
{
}
