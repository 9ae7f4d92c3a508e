namespace com.lordazo.shaqfu.Utils.Extensions
{
}
