namespace com.lordazo.shaqfu.platform
{
}
