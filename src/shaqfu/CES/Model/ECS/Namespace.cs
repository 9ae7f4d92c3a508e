namespace com.lordazo.shaqfu.CES.Model.ECS
{
}
