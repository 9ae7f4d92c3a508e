namespace com.lordazo.shaqfu.Kernel.Grid
{
}
