namespace com.lordazo.DRAROLOR.CES.Model.ECS
{
}
