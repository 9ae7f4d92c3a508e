namespace com.lordazo.shaqfu.CES.Utils
{
}
